namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.42 OcaMediaConnectorCommand
    /// 
    /// Enum flags for ACN Media Connector implementation
    /// </summary>
    public enum OcaMediaConnectorCommand : byte
    {
        _Invalid=255,
        null_command=0, //00.00 No action will be performed
        request_stream=1, //00.01 Request to a Receiver Media Connector to connect to a stream from a Sender Media Connector
        release_stream=2, //00.02 Release the connection to a stream from the Sender Media Connector
    }
    public static class EncodersOcaMediaConnectorCommand
    {
        public static uint OCP1EncodedLength(OcaMediaConnectorCommand v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaConnectorCommand v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaMediaConnectorCommand.null_command && b<=(byte)OcaMediaConnectorCommand.release_stream)
                {
                        v = (OcaMediaConnectorCommand)b;
                }
                else
                {
                        v = OcaMediaConnectorCommand._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaMediaConnectorCommand v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
