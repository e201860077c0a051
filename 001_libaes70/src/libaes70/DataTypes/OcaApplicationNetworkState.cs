namespace ZalvaLix.AES70
{
    public enum OcaApplicationNetworkState: byte
    {
        /// <summary>
        /// 10.5.27.38 OcaApplicationNetworkState
        /// 
        /// Application network configuration state
        /// </summary>
        _Invalid=255,
        Active=0, //00.01 Active
        Initializing=1, //00.02 Initializing
        PendingCommand=2, //00.03 Pending command
        InitiateReset=3, //00.04 Initiate reset
        InitiateRestart=4, //00.05 Initiate restart
        InitiateSave=5, //00.06 Initiate save
        NetworkResetting=6, //00.07 Network resetting
        ApplicationResetting=7, //00.08 Application resetting
        ApplicationRestarting=8, //00.09 Application restarting
    }
    public static class EncodersOcaApplicationNetworkState
    {
        public static uint OCP1EncodedLength(OcaApplicationNetworkState v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaApplicationNetworkState v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaApplicationNetworkState.Active && b<=(byte)OcaApplicationNetworkState.ApplicationRestarting)
                {
                        v = (OcaApplicationNetworkState)b;
                }
                else
                {
                        v = OcaApplicationNetworkState._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaApplicationNetworkState v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
