namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.46 OcaTimeProtocol
    /// 
    /// Types of time protocols
    /// </summary>
    public enum OcaTimeProtocol : byte
    {
        _Invalid=255,
        IEEE1588_2002=0, //00.00 IEEE 1588 Version 1.0 2002
        IEEE1588_2008=1, //00.01 IEEE 1588 Version 2.0 2008
        G8240=2, //00.02 ITU-T G.8240
        G8260=3, //00.03 ITU-T G.8260
        G8265_1=4, //00.04 ITU-T G.8265.1
        NTP=5, //00.05 Network Time Protocol
        Internal=6, //00.06 Time is from internal networking hardware/software
        Word_Clock=7, //00.07 Word clock of specified format
        Video_Sync=8, //00.08 Video sync of specified format
        IRIG=9, //00.09 Inter-range instrumentation group code
    }
    public static class EncodersOcaTimeProtocol
    {
        public static uint OCP1EncodedLength(OcaTimeProtocol v)
                        {
                                return 1;
                        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTimeProtocol v)
                        {
                                byte b;
                                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                                if( b>=(byte)OcaTimeProtocol.IEEE1588_2002 && b<=(byte)OcaTimeProtocol.IRIG)
                                {
                                        v = (OcaTimeProtocol)b;
                                }
                                else
                                {
                                        v = OcaTimeProtocol._Invalid;
                                }
                                return pos;
                                }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTimeProtocol v)
                        {
                                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
                }
    }
}
