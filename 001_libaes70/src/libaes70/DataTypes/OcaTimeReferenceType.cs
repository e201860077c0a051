/*
 * Converts OcaTimeReferenceType to and from a single OCP1 byte. Decoding replaces bytes outside
 * the inclusive range _Min to _Max with _Invalid.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaTimeReferenceType
    {
        public static uint OCP1EncodedLength(OcaTimeReferenceType v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTimeReferenceType v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                // pos already points wherever DecodeUInt8 left it, whichever branch runs.
                if( b>=(byte)OcaTimeReferenceType._Min && b<=(byte)OcaTimeReferenceType._Max)
                {
                        v = (OcaTimeReferenceType)b;
                }
                else
                {
                        v = OcaTimeReferenceType._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTimeReferenceType v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
