/*
 * Codes OcaMediaStreamCastMode as a single OCP.1 byte, as used inside OcaMediaConnection.
 */
namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 enumeration
	/// </summary>
	public static class EncodersOcaMediaStreamCastMode
	{
		public static uint OCP1EncodedLength(OcaMediaStreamCastMode v)
		{
			return 1;
		}
		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaStreamCastMode v)
		{
			/* Safe decoding */
			byte b;
			pos = OCP1.DecodeUInt8(buffer,pos,out b);
			// Bytes outside _Min.._Max become _Invalid, so a bad cast-mode byte does not stop
			// decoding; pos still advances by one.
			if( b >= (byte)OcaMediaStreamCastMode._Min && b <= (byte)OcaMediaStreamCastMode._Max ) {
				v = (OcaMediaStreamCastMode)b;
			} else {
				v = OcaMediaStreamCastMode._Invalid;
			}
			return pos;
		}
		public static uint OCP1Encode(byte[] buffer, uint pos, OcaMediaStreamCastMode v)
		{
			return OCP1.EncodeUInt8(buffer,pos,(byte)v);
		}
	}
}
