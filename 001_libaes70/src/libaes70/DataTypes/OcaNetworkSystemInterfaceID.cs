/*
 * Holds a system interface handle and a network address as byte arrays and converts them to and
 * from OCP1 as two blobs, handle first. It uses the same layout and rules as
 * OcaNetworkSystemInterfaceDescriptor, with the handle in place of the parameters. Decoding
 * returns a new object. Encoding and length counting read the current arrays, so the arrays should
 * not change between sizing a buffer and encoding into it. Equality and hashing go by array
 * contents.
 */
namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.49 OcaNetworkSystemInterfaceID
    /// 
    /// Defines the type of object which identifies physical network interfaces installed on this device, and which can be used to get statistics.
    /// </summary>
    public class OcaNetworkSystemInterfaceID : OCP1.IDataType
    {
        public byte[] SystemInterfaceHandle; //00.02
        public byte[] MyNetworkAddress; //00.03

        public OcaNetworkSystemInterfaceID() { }

        public OcaNetworkSystemInterfaceID(byte[] SystemInterfaceHandle, byte[] MyNetworkAddress)
        {
            this.SystemInterfaceHandle=SystemInterfaceHandle;
            this.MyNetworkAddress=MyNetworkAddress;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkSystemInterfaceID v)
        {
            byte[] SystemInterfaceHandle;
            // MyNetworkAddress is read from the position where the handle blob ended, which is
            // also the order the encoder writes them.
            pos = OCP1.DecodeBlob(buffer, pos, out SystemInterfaceHandle);
            byte[] MyNetworkAddress;
            pos = OCP1.DecodeBlob(buffer, pos, out MyNetworkAddress);
            v = new OcaNetworkSystemInterfaceID(SystemInterfaceHandle,MyNetworkAddress);
            return pos;
        }
        public uint OCP1EncodedLength()
        {
            uint _len = 0;
            // Each blob's size depends on its array, so this length differs from value to value.
            _len += OCP1.EncodedLengthBlob(SystemInterfaceHandle);
            _len += OCP1.EncodedLengthBlob(MyNetworkAddress);
            return _len;
        }
        public static uint OCP1EncodedLength(OcaNetworkSystemInterfaceID v)
        {
            return v.OCP1EncodedLength();
        }
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeBlob(buffer, pos, SystemInterfaceHandle);
            pos = OCP1.EncodeBlob(buffer, pos, MyNetworkAddress);
            return pos;
        }
        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaNetworkSystemInterfaceID v)
        {
            return v.OCP1Encode(buffer, pos);
        }
        public override bool Equals(object o)
        {
            if(o==null || GetType()!=o.GetType())
            {
                return false;
            }
            OcaNetworkSystemInterfaceID my = (OcaNetworkSystemInterfaceID) o;
            // Contents, not references, decide equality, and a null array equals only another null
            // array.
            return System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(SystemInterfaceHandle, my.SystemInterfaceHandle) && System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(MyNetworkAddress, my.MyNetworkAddress); 
        }
        public override int GetHashCode()
        {
            // Uses the same structural comparer as Equals, so equal objects give equal hashes.
            return System.Collections.StructuralComparisons.StructuralEqualityComparer.GetHashCode(SystemInterfaceHandle) ^  System.Collections.StructuralComparisons.StructuralEqualityComparer.GetHashCode(MyNetworkAddress);
        }
    }
}
