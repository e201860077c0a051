/*
 * Codes OcaSubscriptionManagerState as one OCP.1 byte; OCP1EncodedLength is 1 for every value,
 * matching the single EncodeUInt8 write.
 */
namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 enumeration
	/// </summary>
	public static class EncodersOcaSubscriptionManagerState
	{
		public static uint OCP1EncodedLength(OcaSubscriptionManagerState v)
		{
			return 1;
		}
		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaSubscriptionManagerState v)
		{
			/* Safe decoding */
			byte b;
			pos = OCP1.DecodeUInt8(buffer,pos,out b);
			// Values outside the inclusive _Min.._Max range are mapped to _Invalid instead of
			// being cast as-is.
			if( b >= (byte)OcaSubscriptionManagerState._Min && b <= (byte)OcaSubscriptionManagerState._Max ) {
				v = (OcaSubscriptionManagerState)b;
			} else {
				v = OcaSubscriptionManagerState._Invalid;
			}
			return pos;
		}
		public static uint OCP1Encode(byte[] buffer, uint pos, OcaSubscriptionManagerState v)
		{
			return OCP1.EncodeUInt8(buffer,pos,(byte)v);
		}
	}
}
