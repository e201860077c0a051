/*
 * Reads and writes OcaNetworkControlProtocol as a single OCP1 byte, and OCP1EncodedLength reports
 * that fixed size. A decoded byte is accepted only between _Min and _Max inclusive; any other byte
 * becomes _Invalid.
 */
namespace ZalvaLix.AES70
{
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
                        // Both bounds are cast to byte, so the comparison is made on the raw wire
                        // value.
                        if( b>=(byte)OcaNetworkControlProtocol._Min && b<=(byte)OcaNetworkControlProtocol._Max)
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
                        // Writes the enum cast to one byte, with no range check.
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
