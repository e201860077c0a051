/*
 * Converts OcaStreamType to and from one OCP1 byte, and is what OcaStream calls for its last
 * field. Decoding accepts only _Min through _Max and maps every other byte to _Invalid.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaStreamType
    {
        public static uint OCP1EncodedLength(OcaStreamType v)
                {
                        return 1;
                }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaStreamType v)
                {
                        byte b;
                        pos= OCP1.DecodeUInt8(buffer, pos, out b);
                        // pos has already moved on, so an unknown byte does not disturb the fields
                        // that follow.
                        if( b>=(byte)OcaStreamType._Min && b<=(byte)OcaStreamType._Max)
                        {
                                v = (OcaStreamType)b;
                        }
                        else
                        {
                                v = OcaStreamType._Invalid;
                        }
                        return pos;
                        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaStreamType v)
                {
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
