namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.48 OcaTimeSourceSyncStatus
    /// 
    /// Synchronization status of the time source (NotSynchronized later merged into NotInSyncAfterTimeOut in AES70-2018)
    /// </summary>
    public enum OcaTimeSourceSyncStatus : byte
    {
        _Invalid=255,
        Synchronized=0, //00.00 Time source is synchronized
        NotSynchronized=1, //00.01 Time source is not synchronized
        NotInSyncAfterTimeOut=1, //00.1 Reserved for future effort. Equivalent to NotSynchronized. In AES70-2018 this is the preferred member to use.
        NotInSyncBeforeTimeOut=2, //00.02 Reserved for future effort. Loss of network or a broken device, e.g. pulled cable.
        LockFreeSynchronized=3, //00.03 Reserved for future effort. Sync achieved using ADP clock, meaning that audio alignment is not known until after a sync-lock time period
    }
    public static class EncodersOcaTimeSourceSyncStatus
    {
        public static uint OCP1EncodedLength(OcaTimeSourceSyncStatus v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTimeSourceSyncStatus v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaTimeSourceSyncStatus.Synchronized && b<=(byte)OcaTimeSourceSyncStatus.LockFreeSynchronized)
                {
                        v = (OcaTimeSourceSyncStatus)b;
                }
                else
                {
                        v = OcaTimeSourceSyncStatus._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaTimeSourceSyncStatus v)
        {
            return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
