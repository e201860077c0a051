namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.47 OcaTimeSourceAvailability
    /// 
    /// Availability of the time source (interface is present or absent)
    /// </summary>
    public enum OcaTimeSourceAvailability : byte
    {
        _Invalid=255,
        Absent=0, //00.00 Time source is not present
        Present=1, //00.01 Time source is present
    }
    public static class EncodersOcaTimeSourceAvailability
    {
        public static uint OCP1EncodedLength(OcaTimeSourceAvailability v)
                {
                        return 1;
                }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTimeSourceAvailability v)
                {
                        byte b;
                        pos= OCP1.DecodeUInt8(buffer, pos, out b);
                        if( b>=(byte)OcaTimeSourceAvailability.Absent && b<=(byte)OcaTimeSourceAvailability.Present)
                        {
                                v = (OcaTimeSourceAvailability)b;
                        }
                        else
                        {
                                v = OcaTimeSourceAvailability._Invalid;
                        }
                        return pos;
                        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTimeSourceAvailability v)
                {
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
