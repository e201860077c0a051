/*
 * Maps OcaLibVolStandardTypeID to one OCP1 byte and back; the value is cast directly, with no
 * lookup table.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaLibVolStandardTypeID
    {
        public static uint OCP1EncodedLength(OcaLibVolStandardTypeID v)
        {
            return 1;
        }

        /// <summary>
        /// Bytes from _Min to _Max inclusive are cast; others become _Invalid, and pos moves on one
        /// byte either way.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLibVolStandardTypeID v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaLibVolStandardTypeID._Invalid;
            if ((raw >= (byte)OcaLibVolStandardTypeID._Min && raw <= (byte)OcaLibVolStandardTypeID._Max))
                v = (OcaLibVolStandardTypeID)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaLibVolStandardTypeID v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
