/*
 * Holds two byte arrays, the interface parameters and a network address, and converts them to and
 * from OCP1 as two consecutive blobs in that order. Both are variable in length, so the encoded
 * size is worked out per value through OCP1.EncodedLengthBlob. A buffer sized from
 * OCP1EncodedLength fits only what OCP1Encode writes for the same, unchanged arrays. Decoding
 * creates a new object, and equality and hashing compare array contents rather than references.
 */
namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.5.27.37 OcaNetworkSystemInterfaceDescriptor
    /// 
    /// Defines the type of object which describes physical network interfaces installed on this device, and which can be used to get statistics.
    /// </summary>
    public class OcaNetworkSystemInterfaceDescriptor : OCP1.IDataType
    {
        public byte[] SystemInterfaceParameters; // 00.02
        public byte[] MyNetworkAddress; //00.03

        public OcaNetworkSystemInterfaceDescriptor() { }

        public OcaNetworkSystemInterfaceDescriptor(byte[] SystemInterfaceParameters, byte[]MyNetworkAddress)
        {
            this.SystemInterfaceParameters=SystemInterfaceParameters;
            this.MyNetworkAddress=MyNetworkAddress;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaNetworkSystemInterfaceDescriptor v)
        {
            byte[] SystemInterfaceParameters;
            // The second blob starts where the first one ends, so this order must match
            // OCP1Encode.
            pos = OCP1.DecodeBlob(buffer, pos, out SystemInterfaceParameters);
            byte[] MyNetworkAddress;
            pos = OCP1.DecodeBlob(buffer, pos, out MyNetworkAddress);
            v = new OcaNetworkSystemInterfaceDescriptor(SystemInterfaceParameters,MyNetworkAddress);
            return pos;
        }
        public uint OCP1EncodedLength()
        {
            uint _len = 0;
            // The sum of both blob lengths, so changing either array changes the total.
            _len += OCP1.EncodedLengthBlob(SystemInterfaceParameters);
            _len += OCP1.EncodedLengthBlob(MyNetworkAddress);
            return _len;
        }
        public static uint OCP1EncodedLength(OcaNetworkSystemInterfaceDescriptor v)
        {
            return v.OCP1EncodedLength();
        }
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeBlob(buffer, pos, SystemInterfaceParameters);
            pos = OCP1.EncodeBlob(buffer, pos, MyNetworkAddress);
            return pos;
        }
        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaNetworkSystemInterfaceDescriptor v)
        {
            return v.OCP1Encode(buffer, pos);
        }
        public override bool Equals(object o)
        {
            if(o==null || GetType()!=o.GetType())
            {
                return false;
            }
            OcaNetworkSystemInterfaceDescriptor my = (OcaNetworkSystemInterfaceDescriptor) o;
            // Both arrays are compared element by element. Two null arrays count as equal, while a
            // null array and a non-null one do not.
            return System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(SystemInterfaceParameters, my.SystemInterfaceParameters) && System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(MyNetworkAddress, my.MyNetworkAddress); 
        }
        public override int GetHashCode()
        {
            // The hashes come from the same structural comparer as Equals, so objects that compare
            // equal always hash alike.
            return System.Collections.StructuralComparisons.StructuralEqualityComparer.GetHashCode(SystemInterfaceParameters) ^  System.Collections.StructuralComparisons.StructuralEqualityComparer.GetHashCode(MyNetworkAddress);
        }
    }
}
