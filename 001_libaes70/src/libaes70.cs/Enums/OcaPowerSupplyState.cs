/*
 * Converts OcaPowerSupplyState to and from a single OCP1 byte; the encoded length is a fixed 1
 * whatever the value.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaPowerSupplyState
    {
        public static uint OCP1EncodedLength(OcaPowerSupplyState v)
        {
            return 1;
        }

        /// <summary>
        /// A byte beyond the enum's range decodes to _Invalid, and the read still consumes that
        /// byte.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPowerSupplyState v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaPowerSupplyState._Invalid;
            if ((raw >= (byte)OcaPowerSupplyState._Min && raw <= (byte)OcaPowerSupplyState._Max))
                v = (OcaPowerSupplyState)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaPowerSupplyState v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
