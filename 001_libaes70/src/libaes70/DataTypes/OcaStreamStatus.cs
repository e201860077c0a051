namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.6.9 OcaStreamStatus
    /// 
    /// Status of the endpoint corresponding to the stream ID. This status is used for showing errors when the class is used as an OcaMediaConnector, and it could also be used for showing the configuration status in the future.
    /// </summary>
    public enum OcaStreamStatus : byte
    {
        _Invalid=255,
        Valid=0, //00.00 Valid condition.
        Warning=1, //00.01 Stream in a warning state. (compared to OCP.1 1.0). e.g. disconnected state with different stream parameters.
        Error=2, //00.02 Stream in an error state.
    }
    public static class EncodersOcaStreamStatus
    {
        public static uint OCP1EncodedLength(OcaStreamStatus v)
                {
                        return 1;
                }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaStreamStatus v)
                {                                                                        
                        byte b;
                        pos= OCP1.DecodeUInt8(buffer, pos, out b);
                        if( b>=(byte)OcaStreamStatus.Valid && b<=(byte)OcaStreamStatus.Error)
                        {
                                v = (OcaStreamStatus)b;
                        }
                        else
                        {
                                v = OcaStreamStatus._Invalid;
                        }
                        return pos;
                        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaStreamStatus v)
                {
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
                }
    }
}
