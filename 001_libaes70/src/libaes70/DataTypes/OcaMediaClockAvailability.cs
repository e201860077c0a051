/*
 * Converts OcaMediaClockAvailability to and from a single OCP1 byte. Only bytes from _Min to _Max
 * inclusive are cast to the enum; the rest decode as _Invalid.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaMediaClockAvailability
    {
        public static uint OCP1EncodedLength(OcaMediaClockAvailability v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaClockAvailability v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                // pos has already been taken from DecodeUInt8, so the next field is read from the
                // same place either way.
                if( b>=(byte)OcaMediaClockAvailability._Min && b<=(byte)OcaMediaClockAvailability._Max)
                {
                        v = (OcaMediaClockAvailability)b;
                }
                else
                {
                        v = OcaMediaClockAvailability._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaMediaClockAvailability v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
