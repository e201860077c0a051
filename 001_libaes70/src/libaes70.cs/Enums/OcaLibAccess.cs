/*
 * Reads and writes OcaLibAccess as a single OCP1 byte, so its encoded length is always 1.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaLibAccess
    {
        public static uint OCP1EncodedLength(OcaLibAccess v)
        {
            return 1;
        }

        /// <summary>
        /// A byte outside _Min.._Max gives _Invalid instead of an error, so callers must test for
        /// _Invalid.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLibAccess v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaLibAccess._Invalid;
            if ((raw >= (byte)OcaLibAccess._Min && raw <= (byte)OcaLibAccess._Max))
                v = (OcaLibAccess)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaLibAccess v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
