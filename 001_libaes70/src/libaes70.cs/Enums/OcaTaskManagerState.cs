/*
 * Converts OcaTaskManagerState to and from one OCP1 byte by casting, so every value takes exactly
 * one byte on the wire.
 */
namespace ZalvaLix.AES70
{

    public static class EncodersOcaTaskManagerState
    {
        public static uint OCP1EncodedLength(OcaTaskManagerState v)
        {
            return 1;
        }

        /// <summary>
        /// A byte outside the enum's range is reported as _Invalid, and the position still moves
        /// past it.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTaskManagerState v)
        {
            byte raw;
            pos = OCP1.DecodeUInt8(buffer, pos, out raw);
            v = OcaTaskManagerState._Invalid;
            if ((raw >= (byte)OcaTaskManagerState._Min && raw <= (byte)OcaTaskManagerState._Max))
                v = (OcaTaskManagerState)raw;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTaskManagerState v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte)v);
        }
    }
}
