/*
 * Encodes OcaRelationalOperator as a single byte and decodes it with a range check; both
 * directions return the next buffer position.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaRelationalOperator
    {
        public static uint OCP1EncodedLength(OcaRelationalOperator v)
        {
            return 1;
        }

        /// <summary>
        /// Values outside _Min.._Max come back as _Invalid, so a bad operator byte does not stop
        /// decoding.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaRelationalOperator v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaRelationalOperator._Invalid;
            if ((raw >= (byte)OcaRelationalOperator._Min && raw <= (byte)OcaRelationalOperator._Max))
                v = (OcaRelationalOperator)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaRelationalOperator v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
