/*
 * Codes OcaPortMode as one OCP.1 byte, as used by OcaPortID for its mode field.
 */
namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 enumeration
	/// </summary>
	public static class EncodersOcaPortMode
	{
		public static uint OCP1EncodedLength(OcaPortMode v)
		{
			return 1;
		}
		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPortMode v)
		{
			/* Safe decoding */
			byte b;
			pos = OCP1.DecodeUInt8(buffer,pos,out b);
			// Out-of-range bytes decode to _Invalid; the read position still moves past the byte.
			if( b >= (byte)OcaPortMode._Min && b <= (byte)OcaPortMode._Max ) {
				v = (OcaPortMode)b;
			} else {
				v = OcaPortMode._Invalid;
			}
			return pos;
		}
		public static uint OCP1Encode(byte[] buffer, uint pos, OcaPortMode v)
		{
			return OCP1.EncodeUInt8(buffer,pos,(byte)v);
		}
	}
}
