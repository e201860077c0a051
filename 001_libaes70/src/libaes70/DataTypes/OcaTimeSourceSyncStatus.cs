/*
 * Converts OcaTimeSourceSyncStatus to and from one OCP1 byte. A decoded byte outside _Min to _Max
 * inclusive becomes _Invalid.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaTimeSourceSyncStatus
    {
        public static uint OCP1EncodedLength(OcaTimeSourceSyncStatus v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTimeSourceSyncStatus v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                // The range test follows the read, so pos advances the same way for valid and
                // invalid bytes.
                if( b>=(byte)OcaTimeSourceSyncStatus._Min && b<=(byte)OcaTimeSourceSyncStatus._Max)
                {
                        v = (OcaTimeSourceSyncStatus)b;
                }
                else
                {
                        v = OcaTimeSourceSyncStatus._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTimeSourceSyncStatus v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
