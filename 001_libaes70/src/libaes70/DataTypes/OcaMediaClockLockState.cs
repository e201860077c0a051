/*
 * Reads and writes OcaMediaClockLockState as one OCP1 byte. A decoded byte outside _Min to _Max
 * inclusive yields _Invalid instead of an undefined enum value.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaMediaClockLockState
    {
        public static uint OCP1EncodedLength(OcaMediaClockLockState v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaClockLockState v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaMediaClockLockState._Min && b<=(byte)OcaMediaClockLockState._Max)
                {
                        v = (OcaMediaClockLockState)b;
                }
                else
                {
                        v = OcaMediaClockLockState._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaMediaClockLockState v)
        {
                // Writes the enum cast to a byte, which is the single byte OCP1EncodedLength
                // counts.
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
