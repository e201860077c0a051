/*
 * Converts OcaNotificationDeliveryMode to and from one OCP.1 byte; decode and encode both return
 * the position after that byte.
 */
namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 enumeration
	/// </summary>
	public static class EncodersOcaNotificationDeliveryMode
	{
		public static uint OCP1EncodedLength(OcaNotificationDeliveryMode v)
		{
			return 1;
		}
		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNotificationDeliveryMode v)
		{
			/* Safe decoding */
			byte b;
			pos = OCP1.DecodeUInt8(buffer,pos,out b);
			// Any byte outside the enum's inclusive _Min.._Max span decodes to _Invalid instead of
			// being cast as-is.
			if( b >= (byte)OcaNotificationDeliveryMode._Min && b <= (byte)OcaNotificationDeliveryMode._Max ) {
				v = (OcaNotificationDeliveryMode)b;
			} else {
				v = OcaNotificationDeliveryMode._Invalid;
			}
			return pos;
		}
		public static uint OCP1Encode(byte[] buffer, uint pos, OcaNotificationDeliveryMode v)
		{
			return OCP1.EncodeUInt8(buffer,pos,(byte)v);
		}
	}
}
