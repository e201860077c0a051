/*
 * Holds one object search result (object number, class identification, container path, role and
 * label) and converts it to and from OCP1 bytes. The container path is a variable-length array of
 * object numbers. It is handled through the generic array helpers, with the UInt32 element coders
 * passed as delegates. Equals compares the path element by element, while GetHashCode uses only
 * its length, which keeps the two consistent.
 */
using System;
using System.Linq;

namespace ZalvaLix.AES70
{
    // Class 1.2.1
    public class OcaObjectSearchResult : OCP1.IDataType
    {
        public UInt32 ONo;
        public OcaClassIdentification ClassIdentification;
        public UInt32[] ContainerPath;
        public string Role;
        public string Label;

        public OcaObjectSearchResult() {}
        public OcaObjectSearchResult(UInt32 ONo, OcaClassIdentification ClassIdentification, UInt32[] ContainerPath, string Role, string Label)
        {
            this.ONo = ONo;
            this.ClassIdentification = ClassIdentification;
            this.ContainerPath = ContainerPath;
            this.Role = Role;
            this.Label = Label;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaObjectSearchResult v)
        {
            UInt32 oNo;
            OcaClassIdentification classIdentification;
            UInt32[] containerPath;
            string role;
            string label;
            pos = OCP1.DecodeUInt32(buffer, pos, out oNo);
            pos = OcaClassIdentification.OCP1Decode(buffer, pos, out classIdentification);
            // DecodeArray is given DecodeUInt32 as the per-element reader, and OCP1Encode passes
            // EncodeUInt32 to EncodeArray in the same way.
            pos = OCP1.DecodeArray<UInt32>(buffer, pos, out containerPath, OCP1.DecodeUInt32);
            pos = OCP1.DecodeString(buffer, pos, out role);
            pos = OCP1.DecodeString(buffer, pos, out label);
            v = new OcaObjectSearchResult(oNo, classIdentification, containerPath, role, label);
            return pos;
        }

        public uint OCP1EncodedLength()
        {
            // ContainerPath is sized as a 2-byte count plus 4 bytes per entry, so three entries
            // take 14 bytes and an empty array takes 2. This must match what EncodeArray writes.
            return 0
            + 4 // this.ONo
            + this.ClassIdentification.OCP1EncodedLength()
            + (uint)(2 + this.ContainerPath.Length * 4) // this.ContainerPath
            + OCP1.EncodedLengthString(this.Role) // this.Role
            + OCP1.EncodedLengthString(this.Label) // this.Label
            ;
        }

        public static uint OCP1EncodedLength(OcaObjectSearchResult v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, this.ONo);
            pos = this.ClassIdentification.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeArray<UInt32>(buffer, pos, this.ContainerPath, OCP1.EncodeUInt32);
            pos = OCP1.EncodeString(buffer, pos, this.Role);
            pos = OCP1.EncodeString(buffer, pos, this.Label);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaObjectSearchResult v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// ContainerPath, Role and Label must be non-null here, since methods are called on them;
        /// SequenceEqual makes arrays with the same numbers in the same order equal.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is null || this.GetType() != o.GetType())
                return false;

            OcaObjectSearchResult obj = (OcaObjectSearchResult)(o);
            return
            this.ONo .Equals(obj.ONo ) &&
            this.ClassIdentification .Equals(obj.ClassIdentification ) &&
            this.ContainerPath .SequenceEqual(obj.ContainerPath ) &&
            this.Role .Equals(obj.Role ) &&
            this.Label .Equals(obj.Label ) &&
                true;
        }

        /// <summary>
        /// Hashing the path length instead of its contents still gives equal results for equal
        /// sequences.
        /// </summary>
        public override int GetHashCode()
        {
            return
            this.ONo .GetHashCode() ^
            this.ClassIdentification .GetHashCode() ^
            this.ContainerPath .Length.GetHashCode() ^
            this.Role .GetHashCode() ^
            this.Label .GetHashCode() ^
                0;
        }
    }
}
