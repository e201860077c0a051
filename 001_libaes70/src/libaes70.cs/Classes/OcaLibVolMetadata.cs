/*
 * Describes a library volume (name, type, access mode, version, creator, timestamp) and converts
 * it to and from OCP1 bytes. Decoding reads the six fields in wire order and hands nested values
 * to OcaLibVolType, EncodersOcaLibAccess and OcaTimePTP. Encoding writes them back in the same
 * order. OCP1EncodedLength must stay in step with both, so a caller can size the buffer first.
 * Equals and GetHashCode compare all six fields by value.
 */
using System;

namespace ZalvaLix.AES70
{
    // Class 1.4.4.3
    public class OcaLibVolMetadata : OCP1.IDataType
    {
        public string Name;
        public OcaLibVolType VolType;
        public OcaLibAccess Access;
        public UInt32 Version;
        public string Creator;
        public OcaTimePTP UpDate;

        public OcaLibVolMetadata() {}
        public OcaLibVolMetadata(string Name, OcaLibVolType VolType, OcaLibAccess Access, UInt32 Version, string Creator, OcaTimePTP UpDate)
        {
            this.Name = Name;
            this.VolType = VolType;
            this.Access = Access;
            this.Version = Version;
            this.Creator = Creator;
            this.UpDate = UpDate;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLibVolMetadata v)
        {
            string name;
            OcaLibVolType volType;
            OcaLibAccess access;
            UInt32 version;
            string creator;
            OcaTimePTP upDate;
            pos = OCP1.DecodeString(buffer, pos, out name);
            pos = OcaLibVolType.OCP1Decode(buffer, pos, out volType);
            // An access byte outside the enum's defined range decodes to _Invalid rather than
            // failing, and the position still moves on by one byte.
            pos = EncodersOcaLibAccess.OCP1Decode(buffer, pos, out access);
            pos = OCP1.DecodeUInt32(buffer, pos, out version);
            pos = OCP1.DecodeString(buffer, pos, out creator);
            pos = OcaTimePTP.OCP1Decode(buffer, pos, out upDate);
            v = new OcaLibVolMetadata(name, volType, access, version, creator, upDate);
            return pos;
        }

        /// <summary>
        /// Access is counted as 1 byte, matching EncodersOcaLibAccess.OCP1EncodedLength, and UpDate
        /// as 13, the 1 + 8 + 4 of OcaTimePTP. If either layout changes, these constants must
        /// follow.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            return 0
            + OCP1.EncodedLengthString(this.Name) // this.Name
            + this.VolType.OCP1EncodedLength()
            + 1 // this.Access
            + 4 // this.Version
            + OCP1.EncodedLengthString(this.Creator) // this.Creator
            + 13 // this.UpDate
            ;
        }

        public static uint OCP1EncodedLength(OcaLibVolMetadata v)
        {
            return v.OCP1EncodedLength();
        }

        /// <summary>
        /// Writes in exactly the order OCP1Decode reads; swapping any two steps would misalign the
        /// decoded data from that field on.
        /// </summary>
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeString(buffer, pos, this.Name);
            pos = this.VolType.OCP1Encode(buffer, pos);
            pos = EncodersOcaLibAccess.OCP1Encode(buffer, pos, this.Access);
            pos = OCP1.EncodeUInt32(buffer, pos, this.Version);
            pos = OCP1.EncodeString(buffer, pos, this.Creator);
            pos = this.UpDate.OCP1Encode(buffer, pos);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaLibVolMetadata v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// Name and Creator must be non-null for Equals and GetHashCode, since both call methods on
        /// them.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is null || this.GetType() != o.GetType())
                return false;

            OcaLibVolMetadata obj = (OcaLibVolMetadata)(o);
            return
            this.Name .Equals(obj.Name ) &&
            this.VolType .Equals(obj.VolType ) &&
            this.Access .Equals(obj.Access ) &&
            this.Version .Equals(obj.Version ) &&
            this.Creator .Equals(obj.Creator ) &&
            this.UpDate .Equals(obj.UpDate ) &&
                true;
        }

        public override int GetHashCode()
        {
            return
            this.Name .GetHashCode() ^
            this.VolType .GetHashCode() ^
            this.Access .GetHashCode() ^
            this.Version .GetHashCode() ^
            this.Creator .GetHashCode() ^
            this.UpDate .GetHashCode() ^
                0;
        }
    }
}
