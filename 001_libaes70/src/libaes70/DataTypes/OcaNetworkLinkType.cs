/*
 * Converts OcaNetworkLinkType to and from one OCP1 byte. Any decoded byte outside _Min to _Max
 * inclusive is replaced by _Invalid instead of being cast.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaNetworkLinkType
    {
        public static uint OCP1EncodedLength(OcaNetworkLinkType v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkLinkType v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                // pos is already the value DecodeUInt8 returned, so both branches leave the same
                // position.
                if( b>=(byte)OcaNetworkLinkType._Min && b<=(byte)OcaNetworkLinkType._Max)
                {
                        v = (OcaNetworkLinkType)b;
                }
                else
                {
                        v = OcaNetworkLinkType._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaNetworkLinkType v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
