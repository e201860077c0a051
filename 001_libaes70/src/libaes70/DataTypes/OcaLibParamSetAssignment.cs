/*
 * Pairs a parameter-set identifier with a target object number and converts the pair to and from
 * OCP1 bytes, identifier first and the 32-bit number second. The static OCP1Decode builds a new
 * struct from the buffer. OCP1Encode and OCP1EncodedLength work on an existing value, and the
 * static OCP1EncodedLength and OCP1Encoder only forward to them. Encode and decode must keep the
 * same field order.
 */
namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.6.5.7.20 OcaLibParamSetAssignment
    /// 
    /// Parameter set identifier and target object.
    /// </summary>
    public struct OcaLibParamSetAssignment : OCP1.IDataType
    {
        public OcaLibVolIdentifier ParamSetIdentifier; //00.01 Parameter set identifier. Identifies a parameter set volume in a library of type “OCA.Param.Set”.
        public uint TargetBlockONo; //00.02 Object number of an object to which the parameter set shall be applied.
        public OcaLibParamSetAssignment(OcaLibVolIdentifier ParamSetIdentifier, uint TargetBlockONo)
        {
            this.ParamSetIdentifier = ParamSetIdentifier;
            this.TargetBlockONo = TargetBlockONo;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLibParamSetAssignment v)
        {
            OcaLibVolIdentifier ParamSetIdentifier;
            pos = OcaLibVolIdentifier.OCP1Decode(buffer,pos,out ParamSetIdentifier);
            uint TargetBlockONo;
            pos = OCP1.DecodeUInt32(buffer,pos, out TargetBlockONo);
            v = new OcaLibParamSetAssignment(ParamSetIdentifier, TargetBlockONo);
            return pos;
        }
        public uint OCP1EncodedLength()
        {
            uint _len = 0;
            // The identifier is counted as a fixed 8 bytes rather than asked for its own length.
            // This holds only while OcaLibVolIdentifier always encodes to 8 bytes; with the 4
            // below, the whole struct takes 12.
            _len += 8;
            _len += 4;
            return _len;
        }
        public static uint OCP1EncodedLength(OcaLibParamSetAssignment v)
        {
            return v.OCP1EncodedLength();
        }
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = ParamSetIdentifier.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeUInt32(buffer, pos, TargetBlockONo);
            return pos;
        }
        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaLibParamSetAssignment v)
        {
            return v.OCP1Encode(buffer, pos);
        }
        public override bool Equals(object o)
        {
            // A null or a boxed value of any other type is never equal; otherwise both fields must
            // match.
            if(o==null || GetType()!=o.GetType())
            {
                return false;
            }
            OcaLibParamSetAssignment my = (OcaLibParamSetAssignment) o;
            return ParamSetIdentifier.Equals(my.ParamSetIdentifier) && TargetBlockONo.Equals(my.TargetBlockONo);
        }
        public override int GetHashCode()
        {
            // XOR of the two field hashes, so values that are equal always hash alike.
            return ParamSetIdentifier.GetHashCode() ^ TargetBlockONo.GetHashCode();
        }
    }
}
