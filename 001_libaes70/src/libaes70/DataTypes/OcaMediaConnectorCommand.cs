/*
 * Converts OcaMediaConnectorCommand to and from one OCP1 byte. Decoding casts only bytes in the
 * inclusive range _Min to _Max and maps all others to _Invalid.
 */
namespace ZalvaLix.AES70
{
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
                // The range test is made after pos has moved on, so an unknown command byte does
                // not stop later fields from decoding.
                if( b>=(byte)OcaMediaConnectorCommand._Min && b<=(byte)OcaMediaConnectorCommand._Max)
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
