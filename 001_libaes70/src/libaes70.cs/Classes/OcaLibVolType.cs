/*
 * Identifies a library volume type by a fixed three-byte authority blob plus a 32-bit ID, and
 * converts it to and from OCP1 bytes in that order. Because Authority is an array, equality and
 * hashing go through StructuralEqualityComparer, so two instances holding the same bytes count as
 * equal.
 */
using System;
using System.Collections;

namespace ZalvaLix.AES70
{
    // Class 1.4.4.1
    public class OcaLibVolType : OCP1.IDataType
    {
        public byte[] Authority;
        public UInt32 ID;

        public OcaLibVolType() {}
        public OcaLibVolType(byte[] Authority, UInt32 ID)
        {
            this.Authority = Authority;
            this.ID = ID;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLibVolType v)
        {
            byte[] authority;
            UInt32 id;
            // The length 3 is passed explicitly to both decode and encode; the same constant
            // appears in OCP1EncodedLength and must stay in step.
            pos = OCP1.DecodeBlobFixedLen(buffer, pos, out authority, 3);
            pos = OCP1.DecodeUInt32(buffer, pos, out id);
            v = new OcaLibVolType(authority, id);
            return pos;
        }

        /// <summary>
        /// The fixed-length blob size plus 4 bytes for ID.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            return 0
            + OCP1.EncodedLengthBlobFixedLen(this.Authority, 3) // this.Authority
            + 4 // this.ID
            ;
        }

        public static uint OCP1EncodedLength(OcaLibVolType v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeBlobFixedLen(buffer, pos, this.Authority, 3);
            pos = OCP1.EncodeUInt32(buffer, pos, this.ID);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaLibVolType v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(Object o)
        {
            if (o is null || this.GetType() != o.GetType())
                return false;

            OcaLibVolType obj = (OcaLibVolType)(o);
            return
            StructuralComparisons.StructuralEqualityComparer.Equals(this.Authority, obj.Authority) &&
            this.ID .Equals(obj.ID ) &&
                true;
        }

        /// <summary>
        /// Hashes the array by content, not by reference, so the result agrees with the structural
        /// check in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return
            StructuralComparisons.StructuralEqualityComparer.GetHashCode(this.Authority) ^
            this.ID .GetHashCode() ^
                0;
        }
    }
}
