/*
 * Writes OcaRamperCommand as one OCP1 byte and reads it back with a range check, so
 * OCP1EncodedLength is 1.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaRamperCommand
    {
        public static uint OCP1EncodedLength(OcaRamperCommand v)
        {
            return 1;
        }

        /// <summary>
        /// Out-of-range input becomes _Invalid, so callers must check for it before acting on the
        /// command.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaRamperCommand v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaRamperCommand._Invalid;
            if ((raw >= (byte)OcaRamperCommand._Min && raw <= (byte)OcaRamperCommand._Max))
                v = (OcaRamperCommand)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaRamperCommand v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
