namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.41 OcaNetworkControlProtocol
    /// 
    /// Types of control protocol for RTP Connection Manager and network layer parameters
    /// </summary>
    public enum OcaNetworkControlProtocol : byte
    {
        _Invalid=255,
        None=0, //00.00 Used for objects where this does not apply (but not RTP SAP)
        RTP_SAP=1, //00.01 RTP SAP control protocol
        RTP_IGMP=2, //00.02 RTP IGMP control protocol
        RTP_MLD=3, // 00.03 RTP MLD control protocol
    }
    public static class EncodersOcaNetworkControlProtocol
    {
        public static uint OCP1EncodedLength(OcaNetworkControlProtocol v)
                {
                        return 1;
                }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkControlProtocol v)
                {
                        byte b;
                        pos= OCP1.DecodeUInt8(buffer, pos, out b);
                        if( b>=(byte)OcaNetworkControlProtocol.None && b<=(byte)OcaNetworkControlProtocol.RTP_MLD)
                        {
                                v = (OcaNetworkControlProtocol)b;
                        }
                        else
                        {
                                v = OcaNetworkControlProtocol._Invalid;
                        }
                        return pos;
                        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaNetworkControlProtocol v)
                {
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
