/*
 * Reads and writes OcaApplicationNetworkCommand as a single OCP1 byte. Decoding checks the byte
 * against the inclusive range _Min to _Max, and any byte outside that range becomes _Invalid
 * instead of being cast.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaApplicationNetworkCommand
    {
        public static uint OCP1EncodedLength(OcaApplicationNetworkCommand v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaApplicationNetworkCommand v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                // The check comes after DecodeUInt8, so pos is kept from that call whether the
                // byte is in range or not.
                if( b>=(byte)OcaApplicationNetworkCommand._Min && b<=(byte)OcaApplicationNetworkCommand._Max)
                {
                        v = (OcaApplicationNetworkCommand)b;
                }
                else
                {
                        v = OcaApplicationNetworkCommand._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaApplicationNetworkCommand v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
