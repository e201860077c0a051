/*
 * Converts OcaGrouperStatusChangeType to and from a single OCP.1 byte; each method takes a buffer
 * and position and returns the position just past that byte.
 */
namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 enumeration
	/// </summary>
	public static class EncodersOcaGrouperStatusChangeType
	{
		public static uint OCP1EncodedLength(OcaGrouperStatusChangeType v)
		{
			return 1;
		}
		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaGrouperStatusChangeType v)
		{
			/* Safe decoding */
			byte b;
			pos = OCP1.DecodeUInt8(buffer,pos,out b);
			// A byte outside the inclusive _Min.._Max range decodes to _Invalid instead of being
			// cast as-is, and the position still moves on by one byte.
			if( b >= (byte)OcaGrouperStatusChangeType._Min && b <= (byte)OcaGrouperStatusChangeType._Max ) {
				v = (OcaGrouperStatusChangeType)b;
			} else {
				v = OcaGrouperStatusChangeType._Invalid;
			}
			return pos;
		}
		public static uint OCP1Encode(byte[] buffer, uint pos, OcaGrouperStatusChangeType v)
		{
			return OCP1.EncodeUInt8(buffer,pos,(byte)v);
		}
	}
}
