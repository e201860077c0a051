using System.Linq;

namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.6.7 OcaStreamConnectorIdentification
    /// 
    /// Structure for identifying and locating a stream connector (object).
    /// </summary>
    public class OcaStreamConnectorIdentification : OCP1.IDataType
    {
        public byte[] HostID; //00.01 Identifier for the first network interface of the device, e.g. MAC address for ACN / AVB or a unique identifier.
        public byte[] NetworkAddress; //00.04 Network address of the device, where the object resides
        public byte[] NodeID; //00.02 Identifier for the node where the stream connector resides (can be the same as the HostID if there is only one network node within the device).
        public byte[] StreamConnectorID; //00.03 Identifier for the stream connector within the node.
        public OcaStreamConnectorIdentification() { }

        /// <summary>
        /// Parameter order follows wire order, not member numbering.
        /// </summary>
        public OcaStreamConnectorIdentification(byte[] HostID, byte[] NetworkAddress, byte[] NodeID, byte[]StreamConnectorID)
        {
            this.HostID=HostID;
            this.NetworkAddress=NetworkAddress;
            this.NodeID=NodeID;
            this.StreamConnectorID=StreamConnectorID;
        }
        /// <summary>
        /// All four members are blobs, so the read order must match OCP1Encode exactly or the
        /// fields swap silently.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaStreamConnectorIdentification v)
        {
            byte[] HostID;
            pos = OCP1.DecodeBlob(buffer, pos, out HostID);
            byte[] NetworkAddress;
            pos = OCP1.DecodeBlob(buffer, pos, out NetworkAddress);
            byte[] NodeID;
            pos = OCP1.DecodeBlob(buffer, pos, out NodeID);
            byte[] StreamConnectorID;
            pos = OCP1.DecodeBlob(buffer, pos, out StreamConnectorID);
            v = new OcaStreamConnectorIdentification(HostID,NetworkAddress,NodeID,StreamConnectorID);
            return pos;
        }
        public uint OCP1EncodedLength()
        {
            // The sum of four variable-length blobs; recompute it whenever any array changes.
            uint _len = 0;
            _len += OCP1.EncodedLengthBlob(HostID);
            _len += OCP1.EncodedLengthBlob(NetworkAddress);
            _len += OCP1.EncodedLengthBlob(NodeID);
            _len += OCP1.EncodedLengthBlob(StreamConnectorID);
            return _len;
        }
        public static uint OCP1EncodedLength(OcaStreamConnectorIdentification v)
        {
            return v.OCP1EncodedLength();
        }
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeBlob(buffer, pos, HostID);
            pos = OCP1.EncodeBlob(buffer, pos, NetworkAddress);
            pos = OCP1.EncodeBlob(buffer, pos, NodeID);
            pos = OCP1.EncodeBlob(buffer, pos, StreamConnectorID);
            return pos;
        }
        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaStreamConnectorIdentification v)
        {
            return v.OCP1Encode(buffer, pos);
        }
        public override bool Equals(object o)
        {
            if(o==null || GetType()!=o.GetType())
            {
                return false;
            }
            OcaStreamConnectorIdentification my = (OcaStreamConnectorIdentification) o;
            // Each array is compared element by element, not by reference.
            return HostID.SequenceEqual(my.HostID) && NetworkAddress.SequenceEqual(my.NetworkAddress) && NodeID.SequenceEqual(my.NodeID) && StreamConnectorID.SequenceEqual(my.StreamConnectorID); 
        }
        public override int GetHashCode()
        {
            // Only the array lengths are hashed. Arrays with equal contents have equal lengths, so
            // objects that are equal under Equals always hash equal.
            return HostID.Length.GetHashCode() ^  NetworkAddress.Length.GetHashCode() ^  NodeID.Length.GetHashCode() ^  StreamConnectorID.Length.GetHashCode();
        }
    }
}
