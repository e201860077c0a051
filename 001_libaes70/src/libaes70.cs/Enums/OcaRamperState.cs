/*
 * Converts OcaRamperState to and from one OCP1 byte, with decoding bounded by the enum's _Min and
 * _Max.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaRamperState
    {
        public static uint OCP1EncodedLength(OcaRamperState v)
        {
            return 1;
        }

        /// <summary>
        /// Unrecognised bytes decode to _Invalid without throwing, and the returned position is one
        /// past the byte.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaRamperState v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaRamperState._Invalid;
            if ((raw >= (byte)OcaRamperState._Min && raw <= (byte)OcaRamperState._Max))
                v = (OcaRamperState)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaRamperState v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
