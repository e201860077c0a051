/*
 * Reads and writes OcaTimeProtocol as one OCP1 byte and always reports that length. On decode, a
 * byte from _Min to _Max inclusive is cast to the enum, and any other byte produces _Invalid, so
 * callers never receive an undefined value.
 */
namespace ZalvaLix.AES70
{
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
                                // The comparison works on the raw byte, with both bounds cast to
                                // byte as well.
                                if( b>=(byte)OcaTimeProtocol._Min && b<=(byte)OcaTimeProtocol._Max)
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
                                // Writes the enum cast to a byte, with no range check.
                                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
                }
    }
}
