/*
 * Codes OcaMediaConnectorState as one OCP.1 byte, returning the position after it.
 */
namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 enumeration
	/// </summary>
	public static class EncodersOcaMediaConnectorState
	{
		public static uint OCP1EncodedLength(OcaMediaConnectorState v)
		{
			return 1;
		}
		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaConnectorState v)
		{
			/* Safe decoding */
			byte b;
			pos = OCP1.DecodeUInt8(buffer,pos,out b);
			// Bytes outside the inclusive _Min.._Max range yield _Invalid rather than a cast
			// value; the byte is consumed either way.
			if( b >= (byte)OcaMediaConnectorState._Min && b <= (byte)OcaMediaConnectorState._Max ) {
				v = (OcaMediaConnectorState)b;
			} else {
				v = OcaMediaConnectorState._Invalid;
			}
			return pos;
		}
		public static uint OCP1Encode(byte[] buffer, uint pos, OcaMediaConnectorState v)
		{
			return OCP1.EncodeUInt8(buffer,pos,(byte)v);
		}
	}
}
