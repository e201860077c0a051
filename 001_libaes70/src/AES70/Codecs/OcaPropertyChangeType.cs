/*
 * Converts OcaPropertyChangeType to and from a single byte in OCP.1 buffers, returning the next
 * position each time.
 */
namespace ZalvaLix.AES70
{
	public static class EncodersOcaPropertyChangeType
	{
		public static uint OCP1EncodedLength(OcaPropertyChangeType v)
		{
			return 1;
		}
		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPropertyChangeType v)
		{
			/* Safe decoding */
			byte b;
			pos = OCP1.DecodeUInt8(buffer,pos,out b);
			// A byte outside _Min.._Max gives _Invalid; decoding does not fail, so that value is
			// the only sign of a bad byte.
			if( b >= (byte)OcaPropertyChangeType._Min && b <= (byte)OcaPropertyChangeType._Max ) {
				v = (OcaPropertyChangeType)b;
			} else {
				v = OcaPropertyChangeType._Invalid;
			}
			return pos;
		}
		public static uint OCP1Encode(byte[] buffer, uint pos, OcaPropertyChangeType v)
		{
			return OCP1.EncodeUInt8(buffer,pos,(byte)v);
		}
	}
}
