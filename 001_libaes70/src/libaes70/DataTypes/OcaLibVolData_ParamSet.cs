/*
 * Holds a 32-bit target type and a blob of parameter bytes, and converts them to and from OCP1,
 * type first. Decoding creates a new object from the buffer, while encoding and length counting
 * read the current fields. A buffer sized from OCP1EncodedLength therefore fits only if ParData is
 * not replaced before OCP1Encode. Equality and hashing go by the bytes in ParData, not by the
 * array reference.
 */
namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.6.5.7.3 OcaLibVolData_ParamSet
    /// 
    /// Data extension of a parameter set. This data structure represents an element in a library volume of type
    /// OcaParamSetObjectLibraryVolume.
    /// 
    /// </summary>
    public class OcaLibVolData_ParamSet : OCP1.IDataType
    {
        public uint TargetBlockType; //00.03 Target class identifier or operation type of the parameter set command.
        public byte[] ParData; //00.04 Settable parameter data.
        public OcaLibVolData_ParamSet() { }
        public OcaLibVolData_ParamSet(uint TargetBlockType,byte[] ParData)
        {
            this.TargetBlockType = TargetBlockType;
            this.ParData = ParData;
        }
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLibVolData_ParamSet v)
        {
            uint TargetBlockType;
            pos = OCP1.DecodeUInt32(buffer, pos, out TargetBlockType);
            byte[] ParData;
            pos = OCP1.DecodeBlob(buffer, pos, out ParData);
            v = new OcaLibVolData_ParamSet(TargetBlockType, ParData);
            return pos;
        }
        public uint OCP1EncodedLength()
        {
            uint _len = 0;
            _len += 4;
            // The blob part comes from OCP1.EncodedLengthBlob, so the total grows with the size of
            // ParData.
            _len += OCP1.EncodedLengthBlob(ParData);
            return _len;
        }
        public static uint OCP1EncodedLength(OcaLibVolData_ParamSet v)
        {
            return v.OCP1EncodedLength();
        }
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, TargetBlockType);
            pos = OCP1.EncodeBlob(buffer, pos, ParData);
            return pos;
        }
        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaLibVolData_ParamSet v)
        {
            return v.OCP1Encode(buffer, pos);
        }
        public override bool Equals(object o)
        {
            if(o==null || GetType()!=o.GetType())
            {
                return false;
            }
            OcaLibVolData_ParamSet my = (OcaLibVolData_ParamSet) o;
            // StructuralEqualityComparer compares the arrays element by element. Two distinct
            // arrays holding the same bytes therefore make the objects equal, and two null arrays
            // also count as equal.
            return TargetBlockType.Equals(my.TargetBlockType) && System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(ParData, my.ParData);
        }
        public override int GetHashCode()
        {
            // Hashing the array with the same comparer keeps the hash consistent with Equals; a
            // null ParData contributes 0.
            return TargetBlockType.GetHashCode() ^ System.Collections.StructuralComparisons.StructuralEqualityComparer.GetHashCode(ParData);
        }
    }
}
