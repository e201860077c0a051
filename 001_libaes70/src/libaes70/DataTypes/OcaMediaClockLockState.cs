namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.51 OcaMediaClockLockState
    /// 
    /// enumerated values indicating the state of the Media Clock and whether it has locked to a clock.
    /// </summary>
    public enum OcaMediaClockLockState : byte
    {
        _Invalid=255,
        NotSpecified=0, //00.00 Protocol does not support clock lock status monitoring
        Unlocked=1, //00.01 Not synchronized to other network links.
        Locked=2, //00.02 Synchronized with network.
        Holdover=3, //00.03 The subscribed clock was lost, but this clock is still running synchronized with the network.
        Locking=4, //00.04 Transition state.
    }
    public static class EncodersOcaMediaClockLockState
    {
        public static uint OCP1EncodedLength(OcaMediaClockLockState v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaClockLockState v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaMediaClockLockState.NotSpecified && b<=(byte)OcaMediaClockLockState.Locking)
                {
                        v = (OcaMediaClockLockState)b;
                }
                else
                {
                        v = OcaMediaClockLockState._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaMediaClockLockState v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
