namespace ZalvaLix.AES70
{
    public enum OcaApplicationNetworkCommand: byte
    {
        /// <summary>
        /// 10.5.27.39 OcaApplicationNetworkCommand
        /// 
        /// Application network configuration command
        /// </summary>
        _Invalid=255,
        None=0, //00.01 None
        Reset=1, //00.02 Reset
        Restart=2, //00.03 Restart
        Save=3, //00.04 Save
        SaveThenRestart=4, //00.05 Save then restart
        Load=5, //00.06 Load
    }
    public static class EncodersOcaApplicationNetworkCommand
    {
        public static uint OCP1EncodedLength(OcaApplicationNetworkCommand v)
        {
                return 1;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaApplicationNetworkCommand v)
        {
                byte b;
                pos= OCP1.DecodeUInt8(buffer, pos, out b);
                if( b>=(byte)OcaApplicationNetworkCommand.None && b<=(byte)OcaApplicationNetworkCommand.Load)
                {
                        v = (OcaApplicationNetworkCommand)b;
                }
                else
                {
                        v = OcaApplicationNetworkCommand._Invalid;
                }
                return pos;
        }
        public static uint OCP1Encode(byte[] buffer, uint pos, OcaApplicationNetworkCommand v)
        {
                return OCP1.EncodeUInt8(buffer, pos, (byte) v);
        }
    }
}
