/*
 * Encodes OcaPowerSupplyLocation as one byte and decodes it back, returning the position after
 * that byte so the calls chain with the other OCP1 coders.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaPowerSupplyLocation
    {
        public static uint OCP1EncodedLength(OcaPowerSupplyLocation v)
        {
            return 1;
        }

        /// <summary>
        /// Starts from _Invalid and keeps it unless the byte falls within _Min.._Max.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPowerSupplyLocation v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaPowerSupplyLocation._Invalid;
            if ((raw >= (byte)OcaPowerSupplyLocation._Min && raw <= (byte)OcaPowerSupplyLocation._Max))
                v = (OcaPowerSupplyLocation)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaPowerSupplyLocation v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
