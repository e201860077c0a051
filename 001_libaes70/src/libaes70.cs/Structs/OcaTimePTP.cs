/*
 * Holds a signed time value as a sign flag, whole seconds and nanoseconds, and converts it to and
 * from 13 OCP1 bytes in that order. Other types count its size as the constant 13, so this field
 * layout must not change without updating them.
 */
using System;

namespace ZalvaLix.AES70
{
    // Struct 1.4.1.3
    public struct OcaTimePTP : OCP1.IDataType
    {
        public bool Negative;
        public UInt64 Seconds;
        public UInt32 Nanoseconds;

        public OcaTimePTP(bool Negative, UInt64 Seconds, UInt32 Nanoseconds)
        {
            this.Negative = Negative;
            this.Seconds = Seconds;
            this.Nanoseconds = Nanoseconds;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTimePTP v)
        {
            bool negative;
            UInt64 seconds;
            UInt32 nanoseconds;
            pos = OCP1.DecodeBoolean(buffer, pos, out negative);
            pos = OCP1.DecodeUInt64(buffer, pos, out seconds);
            pos = OCP1.DecodeUInt32(buffer, pos, out nanoseconds);
            v = new OcaTimePTP(negative, seconds, nanoseconds);
            return pos;
        }

        /// <summary>
        /// 1 + 8 + 4 = 13 bytes for every value.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            return 0
            + 1 // this.Negative
            + 8 // this.Seconds
            + 4 // this.Nanoseconds
            ;
        }

        public static uint OCP1EncodedLength(OcaTimePTP v)
        {
            return v.OCP1EncodedLength();
        }

        /// <summary>
        /// Writes sign, seconds and nanoseconds, the same order OCP1Decode reads.
        /// </summary>
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeBoolean(buffer, pos, this.Negative);
            pos = OCP1.EncodeUInt64(buffer, pos, this.Seconds);
            pos = OCP1.EncodeUInt32(buffer, pos, this.Nanoseconds);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaTimePTP v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// Fields are compared as stored, with no normalisation: (false, 1, 1000000000) differs
        /// from (false, 2, 0), and (true, 0, 0) differs from (false, 0, 0).
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is null || this.GetType() != o.GetType())
                return false;

            OcaTimePTP obj = (OcaTimePTP)(o);
            return
            this.Negative .Equals(obj.Negative ) &&
            this.Seconds .Equals(obj.Seconds ) &&
            this.Nanoseconds .Equals(obj.Nanoseconds ) &&
                true;
        }

        /// <summary>
        /// XOR of the three field hashes, so equal values always give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return
            this.Negative .GetHashCode() ^
            this.Seconds .GetHashCode() ^
            this.Nanoseconds .GetHashCode() ^
                0;
        }
    }
}
