/*
 * Converts OcaStreamStatus to and from a single OCP1 byte. OcaStream uses it for its Status field
 * and counts that field as 1 byte, which matches OCP1EncodedLength here. Bytes outside _Min to
 * _Max inclusive decode to _Invalid.
 */
namespace ZalvaLix.AES70
{
    public static class EncodersOcaStreamStatus
    {
        public static uint OCP1EncodedLength(OcaStreamStatus v)
                {
                        return 1;
                }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaStreamStatus v)
                {                                                                        
                        byte b;
                        pos= OCP1.DecodeUInt8(buffer, pos, out b);
                        // Only bytes in the inclusive range are cast; the rest become _Invalid,
                        // and pos is the same in both cases.
                        if( b>=(byte)OcaStreamStatus._Min && b<=(byte)OcaStreamStatus._Max)
                        {
                                v = (OcaStreamStatus)b;
                        }
                        else
                        {
                                v = OcaStreamStatus._Invalid;
                        }
                        return pos;
                        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaStreamStatus v)
                {
                        return OCP1.EncodeUInt8(buffer, pos, (byte) v);
                }
    }
}
