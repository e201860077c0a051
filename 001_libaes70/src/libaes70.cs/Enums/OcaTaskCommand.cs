/*
 * One-byte OCP1 coder for OcaTaskCommand; its encoded length is always 1.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaTaskCommand
    {
        public static uint OCP1EncodedLength(OcaTaskCommand v)
        {
            return 1;
        }

        /// <summary>
        /// Only bytes between _Min and _Max inclusive become a command; any other byte yields
        /// _Invalid, and the byte is consumed either way.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTaskCommand v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaTaskCommand._Invalid;
            if ((raw >= (byte)OcaTaskCommand._Min && raw <= (byte)OcaTaskCommand._Max))
                v = (OcaTaskCommand)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTaskCommand v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
