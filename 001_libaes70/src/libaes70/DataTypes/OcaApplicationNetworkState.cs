/*
 * Converts OcaApplicationNetworkState to and from one OCP1 byte. A decoded byte is cast only when
 * it lies between _Min and _Max inclusive; every other byte gives _Invalid.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaApplicationNetworkState
    {
        public static uint OCP1EncodedLength(OcaApplicationNetworkState v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaApplicationNetworkState v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaApplicationNetworkState._Min && b<=(byte)OcaApplicationNetworkState._Max)
                {
                        v = (OcaApplicationNetworkState)b;
                }
                else
                {
                        v = OcaApplicationNetworkState._Invalid;
                }
                return pos;
        }
        /// <summary>
        /// The value is written as one byte, the size that OCP1EncodedLength reports.
        /// </summary>
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaApplicationNetworkState v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
