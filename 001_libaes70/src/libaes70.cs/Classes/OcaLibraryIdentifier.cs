/*
 * Pairs a library volume type with an object number and converts the pair to and from OCP1 bytes,
 * the nested type first and then the 32-bit number. The nested OcaLibVolType does its own
 * decoding, encoding and length counting, so this type only adds 4 bytes for ONo.
 */
using System;

namespace ZalvaLix.AES70
{
    // Class 1.4.4.2
    public class OcaLibraryIdentifier : OCP1.IDataType
    {
        public OcaLibVolType Type;
        public UInt32 ONo;

        public OcaLibraryIdentifier() {}
        public OcaLibraryIdentifier(OcaLibVolType Type, UInt32 ONo)
        {
            this.Type = Type;
            this.ONo = ONo;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLibraryIdentifier v)
        {
            OcaLibVolType type;
            UInt32 oNo;
            pos = OcaLibVolType.OCP1Decode(buffer, pos, out type);
            pos = OCP1.DecodeUInt32(buffer, pos, out oNo);
            v = new OcaLibraryIdentifier(type, oNo);
            return pos;
        }

        /// <summary>
        /// Type must be non-null here and in OCP1Encode, since its methods are called.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            return 0
            + this.Type.OCP1EncodedLength()
            + 4 // this.ONo
            ;
        }

        public static uint OCP1EncodedLength(OcaLibraryIdentifier v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = this.Type.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeUInt32(buffer, pos, this.ONo);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaLibraryIdentifier v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// Type comparison goes to OcaLibVolType.Equals, which compares the authority bytes by
        /// content, so two identifiers built from separate but equal arrays are equal.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is null || this.GetType() != o.GetType())
                return false;

            OcaLibraryIdentifier obj = (OcaLibraryIdentifier)(o);
            return
            this.Type .Equals(obj.Type ) &&
            this.ONo .Equals(obj.ONo ) &&
                true;
        }

        public override int GetHashCode()
        {
            return
            this.Type .GetHashCode() ^
            this.ONo .GetHashCode() ^
                0;
        }
    }
}
