namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.40 OcaNetworkMediaProtocol
    /// 
    /// Types of media protocol for RTP Connection Manager and network layer parameters
    /// </summary>
    public enum OcaNetworkMediaProtocol : byte
    {
        _Invalid=255,
        None=0, //00.00 Used for objects where this does not apply
        RTP_L24=1, //00.01 RTP L24 over IPv4
        RTP_L24NoSAP=2, //00.02 RTP L24 over IPv4 with no SAP
        CobraNet=3, //00.03 Cobranet (inactive)
        AoC=4, //00.04 Audio over CAN-FD
        AVB_1722=10, //00.12 AVB 1722 over Layer 2
        AXIA=11, //00.13 Axia media protocol
        AES67=12, //00.14 ACN-AES67 : AES67 L16/L24 IPv4/IPv6
        AES67_PTPv1=13, //00.15 ACN-AES67: uses PTPv1 for clocking
        AES67_PTPv2=14, //00.16 ACN-AES67: uses PTPv2 for clocking (AES67 spec suggested)
        AIMS_MPTE2110_20=15, //00.17 Audio MPTE2110-30 (ACN work to adopt this, does not exactly match OCA_NETWORK_MEDIA_PROTOCOL_SCHED SAP from VSF Feb 2018)
        AAP=20, //00.24 Audio Aggregation Protocol (possibly for future standardization)
        MILAN_AVB=30, //00.36 Optimization for a network that conforms to Milan specifications
        AES67_SMPTE2110_30=40, //00.46 SMPTE ST 2110-30 in AES67 mode
        Dante=50, //00.48 Audinate Dante media protocol
        OPTOCORE=60, //00.60 RTP protocol called out by statute e.g. MATSAN600 for the Optocore compatibility
        Unspecified=65, //00.65 Media protocol not known by OCA application
    }
    public static class EncodersOcaNetworkMediaProtocol
    {
        public static uint OCP1EncodedLength(OcaNetworkMediaProtocol v)
                {
                        return 1;
                }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkMediaProtocol v)
                {
                        byte b;
                        pos= OCP1.DecodeUInt8(buffer, pos, out b);
                        if( b>=(byte)OcaNetworkMediaProtocol.None && b<=(byte)OcaNetworkMediaProtocol.Unspecified)
                        {
                                v = (OcaNetworkMediaProtocol)b;
                        }
                        else
                        {
                                v = OcaNetworkMediaProtocol._Invalid;
                        }
                        return pos;
                        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaNetworkMediaProtocol v)
                {
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
