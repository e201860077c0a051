/*
 * Holds one grouper citizen entry (index, object path, online flag) and converts it to and from
 * OCP1 bytes. Decoding and encoding walk the fields in the same order: index, path, flag. Each
 * step takes a buffer position and returns the position after what it read or wrote, so the calls
 * chain. OCP1EncodedLength lets a caller size the buffer before encoding, and the static wrappers
 * give delegate-friendly forms of the instance methods.
 */
using System;

namespace ZalvaLix.AES70
{
    // Class 1.3.3.2
    public class OcaGrouperCitizen : OCP1.IDataType
    {
        public UInt16 Index;
        public OcaOPath ObjectPath;
        public bool Online;

        public OcaGrouperCitizen() {}
        public OcaGrouperCitizen(UInt16 Index, OcaOPath ObjectPath, bool Online)
        {
            this.Index = Index;
            this.ObjectPath = ObjectPath;
            this.Online = Online;
        }

        /// <summary>
        /// Reads the fields in wire order and builds the object only after all three are read; the
        /// returned position points just past the flag byte.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaGrouperCitizen v)
        {
            UInt16 index;
            OcaOPath objectPath;
            bool online;
            pos = OCP1.DecodeUInt16(buffer, pos, out index);
            pos = OcaOPath.OCP1Decode(buffer, pos, out objectPath);
            pos = OCP1.DecodeBoolean(buffer, pos, out online);
            v = new OcaGrouperCitizen(index, objectPath, online);
            return pos;
        }

        /// <summary>
        /// A 2-byte index, the path's own length and 1 flag byte, so a 10-byte path gives 13.
        /// ObjectPath must be set, because its method is called.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            return 0
            + 2 // this.Index
            + this.ObjectPath.OCP1EncodedLength()
            + 1 // this.Online
            ;
        }

        public static uint OCP1EncodedLength(OcaGrouperCitizen v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt16(buffer, pos, this.Index);
            pos = this.ObjectPath.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeBoolean(buffer, pos, this.Online);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaGrouperCitizen v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(Object o)
        {
            if (o is null || this.GetType() != o.GetType())
                return false;

            OcaGrouperCitizen obj = (OcaGrouperCitizen)(o);
            return
            this.Index .Equals(obj.Index ) &&
            this.ObjectPath .Equals(obj.ObjectPath ) &&
            this.Online .Equals(obj.Online ) &&
                true;
        }

        public override int GetHashCode()
        {
            return
            this.Index .GetHashCode() ^
            this.ObjectPath .GetHashCode() ^
            this.Online .GetHashCode() ^
                0;
        }
    }
}
