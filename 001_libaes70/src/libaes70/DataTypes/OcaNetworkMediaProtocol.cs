/*
 * Reads and writes OcaNetworkMediaProtocol as one OCP1 byte, always reporting a length of 1. On
 * decode, bytes from _Min to _Max inclusive become enum values and every other byte becomes
 * _Invalid.
 */
namespace ZalvaLix.AES70
{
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
                        // The cast happens only inside the checked range, so no undefined enum
                        // value comes out of decoding.
                        if( b>=(byte)OcaNetworkMediaProtocol._Min && b<=(byte)OcaNetworkMediaProtocol._Max)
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
                        // Encoding writes whatever the enum holds, cast to a byte.
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
