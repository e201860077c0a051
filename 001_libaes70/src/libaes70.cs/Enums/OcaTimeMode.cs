/*
 * Reads and writes OcaTimeMode as one OCP1 byte; OcaTask uses it and counts it as 1 byte.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaTimeMode
    {
        public static uint OCP1EncodedLength(OcaTimeMode v)
        {
            return 1;
        }

        /// <summary>
        /// Bytes outside _Min.._Max decode to _Invalid instead of raising an error, and pos still
        /// advances by one.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTimeMode v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaTimeMode._Invalid;
            if ((raw >= (byte)OcaTimeMode._Min && raw <= (byte)OcaTimeMode._Max))
                v = (OcaTimeMode)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTimeMode v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
