/*
 * Single-byte OCP1 encoder and decoder for OcaPowerSupplyType, casting between the enum and byte
 * in both directions.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaPowerSupplyType
    {
        public static uint OCP1EncodedLength(OcaPowerSupplyType v)
        {
            return 1;
        }

        /// <summary>
        /// The range check against _Min and _Max means an unknown byte comes back as _Invalid
        /// rather than as an unnamed enum value.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPowerSupplyType v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaPowerSupplyType._Invalid;
            if ((raw >= (byte)OcaPowerSupplyType._Min && raw <= (byte)OcaPowerSupplyType._Max))
                v = (OcaPowerSupplyType)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaPowerSupplyType v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
