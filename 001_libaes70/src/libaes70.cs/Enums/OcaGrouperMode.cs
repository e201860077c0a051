/*
 * Converts OcaGrouperMode to and from its one-byte OCP1 form: encoding casts the value to a byte,
 * and decoding checks the byte against the enum's _Min and _Max.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaGrouperMode
    {
        public static uint OCP1EncodedLength(OcaGrouperMode v)
        {
            return 1;
        }

        /// <summary>
        /// Out-of-range bytes yield _Invalid, and pos still advances one byte.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaGrouperMode v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaGrouperMode._Invalid;
            if ((raw >= (byte)OcaGrouperMode._Min && raw <= (byte)OcaGrouperMode._Max))
                v = (OcaGrouperMode)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaGrouperMode v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
