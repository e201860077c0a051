/*
 * Carries OcaRamperInterpolationLaw in one OCP1 byte: OCP1Encode casts it to byte, and OCP1Decode
 * casts a checked byte back.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaRamperInterpolationLaw
    {
        public static uint OCP1EncodedLength(OcaRamperInterpolationLaw v)
        {
            return 1;
        }

        /// <summary>
        /// If the byte is below _Min or above _Max, the result is _Invalid, and pos is still
        /// advanced by one.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaRamperInterpolationLaw v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaRamperInterpolationLaw._Invalid;
            if ((raw >= (byte)OcaRamperInterpolationLaw._Min && raw <= (byte)OcaRamperInterpolationLaw._Max))
                v = (OcaRamperInterpolationLaw)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaRamperInterpolationLaw v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
