/*
 * Codes OcaTaskState as one OCP.1 byte, as used by OcaTaskStatus.
 */
namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 enumeration
	/// </summary>
	public static class EncodersOcaTaskState
	{
		public static uint OCP1EncodedLength(OcaTaskState v)
		{
			return 1;
		}
		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTaskState v)
		{
			/* Safe decoding */
			byte b;
			pos = OCP1.DecodeUInt8(buffer,pos,out b);
			// A byte outside _Min.._Max decodes to _Invalid; the position still advances by one
			// byte.
			if( b >= (byte)OcaTaskState._Min && b <= (byte)OcaTaskState._Max ) {
				v = (OcaTaskState)b;
			} else {
				v = OcaTaskState._Invalid;
			}
			return pos;
		}
		public static uint OCP1Encode(byte[] buffer, uint pos, OcaTaskState v)
		{
			return OCP1.EncodeUInt8(buffer,pos,(byte)v);
		}
	}
}
