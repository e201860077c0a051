namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.6.8 OcaStreamType
    /// 
    /// Identifies where the Stream is in the network system broadcast architecture. There are three possible designations: ‘_Invalid’, ‘Source’ and ‘Destination’.
    /// </summary>
    public enum OcaStreamType : byte
    {
        _Invalid=255,
        Source=0, //00.00 This is a stream with media connectors and connection managers for locating other Connection Managers. It may also have a Media Clock (See OcaClockRole).
        Destination=1, //00.01 This is a Media Connector for accessing a stream on another device.
        Passive=2, //00.02 This is an inactive source stream. It is consuming system network resources and telling a Media Clock Manager (See OcaClockRole) to perform as if it is talking. ACN defines a message to decommission passive sources.
    }
    public static class EncodersOcaStreamType
    {
        public static uint OCP1EncodedLength(OcaStreamType v)
                {
                        return 1;
                }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaStreamType v)
                {
                        byte b;
                        pos= OCP1.DecodeUInt8(buffer, pos, out b);
                        if( b>=(byte)OcaStreamType.Source && b<=(byte)OcaStreamType.Passive)
                        {
                                v = (OcaStreamType)b;
                        }
                        else
                        {
                                v = OcaStreamType._Invalid;
                        }
                        return pos;
                        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaStreamType v)
                {
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
