/*
 * Holds receive and transmit packet error counts as two 32-bit numbers and converts them to and
 * from OCP1, receive count first. Both fields have a fixed width, so every value encodes to 8
 * bytes. As a struct, each copy is independent, and a default value has both counts at zero.
 */
namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.50 OcaNetworkStatistics
    /// 
    /// Not necessarily all of the network interfaces available. 
    /// Rather, the network interface for connection to the OCA network.
    /// </summary>
    public struct OcaNetworkStatistics : OCP1.IDataType
    {
        public uint rxPacketErrors; //00.01 Number of bad or dropped packets received.
        public uint txPacketErrors; //00.02 Number of bad or dropped packets transmitted.
        public OcaNetworkStatistics(uint rxPacketErrors, uint txPacketErrors)
        {
            this.rxPacketErrors = rxPacketErrors;
            this.txPacketErrors = txPacketErrors;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkStatistics v)
        {
            uint rxPacketErrors;
            // The transmit count is read from the position returned here, so the two reads must
            // stay in the same order as in OCP1Encode.
            pos = OCP1.DecodeUInt32(buffer,pos, out rxPacketErrors);
            uint txPacketErrors;
            pos = OCP1.DecodeUInt32(buffer,pos, out txPacketErrors);
            v = new OcaNetworkStatistics(rxPacketErrors, txPacketErrors);
            return pos;
        }
        public uint OCP1EncodedLength()
        {
            uint _len = 0;
            _len += 4;
            _len += 4;
            return _len;
        }
        public static uint OCP1EncodedLength(OcaNetworkStatistics v)
        {
            return v.OCP1EncodedLength();
        }
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, rxPacketErrors);
            pos = OCP1.EncodeUInt32(buffer, pos, txPacketErrors);
            return pos;
        }
        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaNetworkStatistics v)
        {
            return v.OCP1Encode(buffer, pos);
        }
        public override bool Equals(object o)
        {
            // A null, or a boxed value of any other type, is rejected before the unboxing cast.
            if(o==null || GetType() != o.GetType())
            {
                return false;
            }
            OcaNetworkStatistics my = (OcaNetworkStatistics) o;
            return rxPacketErrors.Equals(my.rxPacketErrors) && txPacketErrors.Equals(my.txPacketErrors);
        }
        public override int GetHashCode()
        {
            // Because this is an XOR, swapped counts such as (3, 5) and (5, 3) hash alike,
            // although Equals still tells them apart.
            return rxPacketErrors.GetHashCode() ^ txPacketErrors.GetHashCode();
        }
    }
}
