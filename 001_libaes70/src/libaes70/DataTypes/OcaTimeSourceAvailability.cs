/*
 * Reads and writes OcaTimeSourceAvailability as one OCP1 byte, with a fixed length of 1. Decoding
 * casts only bytes between _Min and _Max inclusive; every other byte becomes _Invalid.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaTimeSourceAvailability
    {
        public static uint OCP1EncodedLength(OcaTimeSourceAvailability v)
                {
                        return 1;
                }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTimeSourceAvailability v)
                {
                        byte b;
                        pos= OCP1.DecodeUInt8(buffer, pos, out b);
                        // Keeping the cast inside the range check means an unknown byte surfaces
                        // as _Invalid, not as an undefined enum value.
                        if( b>=(byte)OcaTimeSourceAvailability._Min && b<=(byte)OcaTimeSourceAvailability._Max)
                        {
                                v = (OcaTimeSourceAvailability)b;
                        }
                        else
                        {
                                v = OcaTimeSourceAvailability._Invalid;
                        }
                        return pos;
                        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTimeSourceAvailability v)
                {
                        // The value is written as the one byte counted by OCP1EncodedLength.
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
