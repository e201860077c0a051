namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.36 OcaNetworkLinkType
    /// 
    /// Enumeration flag that identifies a link type
    /// </summary>
    public enum OcaNetworkLinkType: byte
    {
        _Invalid=255,
        Active=0, //00.00 Active LAG/trunk/teaming
        Backup=1, //00.01 Backup LAG/trunk/teaming
        ACN2LLDP=2, //00.02 ACN-ED137A “private” extension link type for two NICs in the system, cabled directly to either other (can be used for a/v or control)
        Connection=3, //00.03 Normal OCP.1 connection, maps to zero-assumption, SAP-discovered OCP.1 endpoint
        System=4, //00.04 Enables master OCP.1 connection optimization
    }
    public static class EncodersOcaNetworkLinkType
    {
        public static uint OCP1EncodedLength(OcaNetworkLinkType v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkLinkType v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaNetworkLinkType.Active && b<=(byte)OcaNetworkLinkType.System)
                {
                        v = (OcaNetworkLinkType)b;
                }
                else
                {
                        v = OcaNetworkLinkType._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaNetworkLinkType v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
