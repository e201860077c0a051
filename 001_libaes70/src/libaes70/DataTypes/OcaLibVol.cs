namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.6.3 OcaLibVol
    /// 
    /// List of file names and data type names of another library. This class specifies a particular version, revision level and
    /// subrevision level of a library. The version numbers on the newly added device and on mandatory libraries which already
    /// exist on the newly added device are supposed to match exactly. Only the RegisteredName member variable is relevant for
    /// selecting the library to which the Content (library content) of the element refers, and is therefore used when comparing
    /// library content with another OcaLibrary object (library element).
    /// 
    /// </summary>
    public class OcaLibVol : OCP1.IDataType
    {
        public OcaLibVolMetadata Metadata; //00.09

        public byte[] Data; //00.01 The payload of the library volume contains the information of the library.

        public OcaLibVol() { }

        public OcaLibVol(OcaLibVolMetadata Metadata, byte[] Data)
        {
            this.Metadata = Metadata;
            this.Data = Data;
        }
        /// <summary>
        /// Decodes Metadata first, then the Data blob; the order must match OCP1Encode.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLibVol v)
        {
            OcaLibVolMetadata Metadata;
            pos = OcaLibVolMetadata.OCP1Decode(buffer, pos, out Metadata);
            byte[] Data;
            pos = OCP1.DecodeBlob(buffer, pos, out Data);
            v = new OcaLibVol(Metadata, Data);
            return pos;
        }
        /// <summary>
        /// The length depends on the metadata and on the payload size, so compute it after both are
        /// set.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            uint _len = 0;
            _len += Metadata.OCP1EncodedLength();
            _len += OCP1.EncodedLengthBlob(Data);
            return _len;
        }
        public static uint OCP1EncodedLength(OcaLibVol v)
        {
            return v.OCP1EncodedLength();
        }
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = Metadata.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeBlob(buffer, pos, Data);
            return pos;
        }
        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaLibVol v)
        {
            return v.OCP1Encode(buffer, pos);
        }
        public override bool Equals(object o)
        {
            if(o==null || GetType()!=o.GetType())
            {
                return false;
            }
            OcaLibVol my = (OcaLibVol) o;
            // Data is compared byte by byte, not by reference.
            return Metadata.Equals(my.Metadata) && System.Linq.Enumerable.SequenceEqual(Data, my.Data);
        }
        public override int GetHashCode()
        {
            // Only Metadata is hashed. This stays consistent with Equals, since objects with equal
            // Metadata may differ only in Data and still share a hash.
            return Metadata.GetHashCode();
        }
    }
}
