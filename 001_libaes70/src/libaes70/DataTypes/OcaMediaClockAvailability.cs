namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.43 OcaMediaClockAvailability
    /// 
    /// Chooses state whether clock can be published to network or not (as opposed to subscribed)
    /// </summary>
    public enum OcaMediaClockAvailability : byte
    {
        _Invalid=255,
        Unpublished=0, //00.00 Clock that preconfigures publishing when network application starts (only protocol-specific attributes can be changed by control application)
        Published=1, //00.01 Clock that preconfigures publishing when network application starts (any attribute can be changed by control application)
    }
    public static class EncodersOcaMediaClockAvailability
    {
        public static uint OCP1EncodedLength(OcaMediaClockAvailability v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaClockAvailability v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaMediaClockAvailability.Unpublished && b<=(byte)OcaMediaClockAvailability.Published)
                {
                        v = (OcaMediaClockAvailability)b;
                }
                else
                {
                        v = OcaMediaClockAvailability._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaMediaClockAvailability v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
