/*
 * One-byte OCP1 coder for OcaObserverState: OCP1Encode writes (byte)v, and OCP1Decode reads a byte
 * and range-checks it.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaObserverState
    {
        public static uint OCP1EncodedLength(OcaObserverState v)
        {
            return 1;
        }

        /// <summary>
        /// Decoding never fails on a bad value; anything outside _Min.._Max is reported as
        /// _Invalid.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaObserverState v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaObserverState._Invalid;
            if ((raw >= (byte)OcaObserverState._Min && raw <= (byte)OcaObserverState._Max))
                v = (OcaObserverState)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaObserverState v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
