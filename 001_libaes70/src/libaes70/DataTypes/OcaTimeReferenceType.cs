namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.45 OcaTimeReferenceType
    /// 
    /// Enumerated list of time references in ACN
    /// 
    /// </summary>
    public enum OcaTimeReferenceType : byte
    {
        _Invalid=255,
        no_time=0, //00.00 Only for setting in SetTimeReference
        system_time=1, //00.01 Time-source dependent ACN system time (in ptpROOT this references the PTP clock)
        ieee754_double=2, //00.02 IEEE 754 double precision floating point
        t_media=3, //00.03 Reserved for future effort
        res=4, //00.04 Reserved for future effort
        ccn=5, //00.05 Coordinated cluster network (IEEE 1722 AS)
    }
    public static class EncodersOcaTimeReferenceType
    {
        public static uint OCP1EncodedLength(OcaTimeReferenceType v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTimeReferenceType v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaTimeReferenceType.no_time && b<=(byte)OcaTimeReferenceType.ccn)
                {
                        v = (OcaTimeReferenceType)b;
                }
                else
                {
                        v = OcaTimeReferenceType._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTimeReferenceType v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
