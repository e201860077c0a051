/*
 * Holds a grouper group (index, name, proxy object number) and converts it to and from OCP1 bytes
 * in the fixed order index, name, proxy number. Every step returns the position after its field,
 * so the calls chain. OCP1EncodedLength gives the byte count needed before OCP1Encode writes, and
 * Equals and GetHashCode compare the three fields by value.
 */
using System;

namespace ZalvaLix.AES70
{
    // Class 1.3.3.1
    public class OcaGrouperGroup : OCP1.IDataType
    {
        public UInt16 Index;
        public string Name;
        public UInt32 ProxyONo;

        public OcaGrouperGroup() {}
        public OcaGrouperGroup(UInt16 Index, string Name, UInt32 ProxyONo)
        {
            this.Index = Index;
            this.Name = Name;
            this.ProxyONo = ProxyONo;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaGrouperGroup v)
        {
            UInt16 index;
            string name;
            UInt32 proxyONo;
            pos = OCP1.DecodeUInt16(buffer, pos, out index);
            pos = OCP1.DecodeString(buffer, pos, out name);
            pos = OCP1.DecodeUInt32(buffer, pos, out proxyONo);
            v = new OcaGrouperGroup(index, name, proxyONo);
            return pos;
        }

        /// <summary>
        /// A fixed 2 + 4 = 6 bytes, plus whatever the string encoding of Name takes.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            return 0
            + 2 // this.Index
            + OCP1.EncodedLengthString(this.Name) // this.Name
            + 4 // this.ProxyONo
            ;
        }

        public static uint OCP1EncodedLength(OcaGrouperGroup v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt16(buffer, pos, this.Index);
            pos = OCP1.EncodeString(buffer, pos, this.Name);
            pos = OCP1.EncodeUInt32(buffer, pos, this.ProxyONo);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaGrouperGroup v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// Name must be non-null here and in GetHashCode, because both call methods on it; the
        /// string comparison is ordinal, by content.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is null || this.GetType() != o.GetType())
                return false;

            OcaGrouperGroup obj = (OcaGrouperGroup)(o);
            return
            this.Index .Equals(obj.Index ) &&
            this.Name .Equals(obj.Name ) &&
            this.ProxyONo .Equals(obj.ProxyONo ) &&
                true;
        }

        /// <summary>
        /// XOR of the field hashes, so values that are equal under Equals produce equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return
            this.Index .GetHashCode() ^
            this.Name .GetHashCode() ^
            this.ProxyONo .GetHashCode() ^
                0;
        }
    }
}
