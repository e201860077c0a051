/*
 * Links a group index to a citizen index and converts the pair to and from 4 OCP1 bytes, group
 * first. As a struct it is copied by value, and its parameterless form leaves both indices 0.
 * Equals and GetHashCode compare the two fields.
 */
using System;

namespace ZalvaLix.AES70
{
    // Struct 1.3.3.3
    public struct OcaGrouperEnrollment : OCP1.IDataType
    {
        public UInt16 GroupIndex;
        public UInt16 CitizenIndex;

        public OcaGrouperEnrollment(UInt16 GroupIndex, UInt16 CitizenIndex)
        {
            this.GroupIndex = GroupIndex;
            this.CitizenIndex = CitizenIndex;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaGrouperEnrollment v)
        {
            UInt16 groupIndex;
            UInt16 citizenIndex;
            pos = OCP1.DecodeUInt16(buffer, pos, out groupIndex);
            pos = OCP1.DecodeUInt16(buffer, pos, out citizenIndex);
            v = new OcaGrouperEnrollment(groupIndex, citizenIndex);
            return pos;
        }

        /// <summary>
        /// Two 2-byte indices, always 4 bytes in total.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            return 0
            + 2 // this.GroupIndex
            + 2 // this.CitizenIndex
            ;
        }

        public static uint OCP1EncodedLength(OcaGrouperEnrollment v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt16(buffer, pos, this.GroupIndex);
            pos = OCP1.EncodeUInt16(buffer, pos, this.CitizenIndex);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaGrouperEnrollment v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// o must be a boxed OcaGrouperEnrollment for the type check to pass, and then both indices
        /// must match.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is null || this.GetType() != o.GetType())
                return false;

            OcaGrouperEnrollment obj = (OcaGrouperEnrollment)(o);
            return
            this.GroupIndex .Equals(obj.GroupIndex ) &&
            this.CitizenIndex .Equals(obj.CitizenIndex ) &&
                true;
        }

        /// <summary>
        /// XORs the two index hashes; a UInt16 hashes to its own value, so (1, 2) gives 3, and so
        /// does (2, 1).
        /// </summary>
        public override int GetHashCode()
        {
            return
            this.GroupIndex .GetHashCode() ^
            this.CitizenIndex .GetHashCode() ^
                0;
        }
    }
}
