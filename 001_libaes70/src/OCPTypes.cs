/*
 * Converts OCA data types to and from OCP.1 bytes. Each encoder and decoder takes a buffer and a
 * start position and returns the position just after the bytes it handled, so calls chain by
 * passing the returned position to the next one. Enum-like types use static encoder classes
 * because enums cannot carry methods. Record types implement OCP1.IDataType and compare by value.
 * The generic Arguments classes pair a tuple of values with a separate byte count.
 */
using System;
using System.Linq;


namespace ZalvaLix.AES70
{
	/// <summary>
	/// Reads and writes OcaBaseDataType as a single byte, which is why the length is a constant 1
	/// whatever value is passed.
	/// </summary>
	public static class EncodersOcaBaseDataType
	{
		public static uint OCP1EncodedLength(OcaBaseDataType v)
		{
			return 1;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaBaseDataType v)
		{
			// The byte is consumed before validation, so the position always advances by one even
			// when the value is rejected.
			pos = OCP1.DecodeUInt8(buffer, pos, out byte v_alias);
			// Bytes outside the enum's _Min.._Max range do not throw; they decode to _Invalid, and
			// the caller has to check for it.
			if (v_alias >= (byte)OcaBaseDataType._Min && v_alias <= (byte)OcaBaseDataType._Max)
				v = (OcaBaseDataType)v_alias;
			else
				v = OcaBaseDataType._Invalid;
			return pos;
		}

		public static uint OCP1Encode(byte[] buffer, uint pos, OcaBaseDataType v)
		{
			return OCP1.EncodeUInt8(buffer, pos, (byte)v);
		}
	}
	/// <summary>
	/// Holds a 16-bit Sentinel, a Reserved byte and a 3-byte OrganizationID, encoded in that order.
	/// </summary>
	public class OcaClassAuthorityID : OCP1.IDataType
	{
		public ushort Sentinel;
		public byte Reserved;
		public byte[] OrganizationID;

		public OcaClassAuthorityID() { }

		public OcaClassAuthorityID(ushort Sentinel, byte Reserved, byte[] OrganizationID)
		{
			this.Sentinel = Sentinel;
			this.Reserved = Reserved;
			this.OrganizationID = OrganizationID;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaClassAuthorityID v)
		{
			pos = OCP1.DecodeUInt16(buffer, pos, out var Sentinel);
			pos = OCP1.DecodeUInt8(buffer, pos, out var Reserved);
			// OrganizationID is read with the fixed length 3, not a length taken from the data.
			pos = OCP1.DecodeBlobFixedLen(buffer, pos, out var OrganizationID, (uint)3);
			v = new OcaClassAuthorityID(Sentinel, Reserved, OrganizationID);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// Sentinel and Reserved always add 3 bytes; the blob helper supplies the
			// OrganizationID share for the fixed length 3.
			return sizeof(ushort) + sizeof(byte) + OCP1.EncodedLengthBlobFixedLen(OrganizationID, 3);
		}

		public static uint OCP1EncodedLength(OcaClassAuthorityID v)
		{
			return v.OCP1EncodedLength();
		}

		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			pos = OCP1.EncodeUInt16(buffer, pos, Sentinel);
			pos = OCP1.EncodeUInt8(buffer, pos, Reserved);
			pos = OCP1.EncodeBlobFixedLen(buffer, pos, OrganizationID, 3);
			return pos;
		}
		/// <summary>
		/// Static form of OCP1Encode that takes the value as an argument and passes the work to the
		/// instance method.
		/// </summary>
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaClassAuthorityID v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || GetType() != o.GetType())
				return false;
			OcaClassAuthorityID other = (OcaClassAuthorityID)o;
			// OrganizationID is compared by content, so two instances holding different arrays
			// with the same bytes are equal.
			return (this.Sentinel.Equals(other.Sentinel) && this.Reserved.Equals(other.Reserved) && this.OrganizationID.SequenceEqual(other.OrganizationID));
		}
		public override int GetHashCode()
		{
			// Folds the OrganizationID bytes with h * 31 + b, so equal contents give equal hashes,
			// as Equals needs. For bytes {1, 2, 3}: 0 -> 1 -> 33 -> 1026.
			return (this.Sentinel.GetHashCode() ^ this.Reserved.GetHashCode() ^ this.OrganizationID.Aggregate(0, (h, b) => h * 31 + b));
		}
	}
	public static class EncodersOcaComponent
	{
		public static uint OCP1EncodedLength(OcaComponent v)
		{
			return 2;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaComponent v)
		{
			// Two bytes are consumed whether or not the value is accepted.
			pos = OCP1.DecodeUInt16(buffer, pos, out ushort v_alias);
			// The range 0..0 accepts only the value 0; any other value, for example 5, decodes to
			// _Invalid.
			if (v_alias >= 0 && v_alias <= 0)
				v = (OcaComponent)v_alias;
			else
				v = OcaComponent._Invalid;
			return pos;
		}

		public static uint OCP1Encode(byte[] buffer, uint pos, OcaComponent v)
		{
			return OCP1.EncodeUInt16(buffer, pos, (ushort)v);
		}
	}
	/// <summary>
	/// Common API for maintenance and debugging.
	///
	/// An OcaVersion is a versioning descriptor according to semantic versioning rules. It describes a single OCA module, subset of a device model, device driver or device firmware. 
	/// </summary>
	public struct OcaVersion : OCP1.IDataType
	{
		public uint Major;
		public uint Minor;
		public uint Build;
		public OcaComponent Component;

		public OcaVersion(uint Major, uint Minor, uint Build, OcaComponent Component)
		{
			this.Major = Major;
			this.Minor = Minor;
			this.Build = Build;
			this.Component = Component;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaVersion v)
		{
			pos = OCP1.DecodeUInt32(buffer, pos, out var Major);
			pos = OCP1.DecodeUInt32(buffer, pos, out var Minor);
			pos = OCP1.DecodeUInt32(buffer, pos, out var Build);
			pos = EncodersOcaComponent.OCP1Decode(buffer, pos, out var Component);
			v = new OcaVersion(Major, Minor, Build, Component);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// Three 4-byte fields plus the 2-byte Component: 4 + 4 + 4 + 2 = 14, in the order
			// OCP1Encode writes them.
			return 14;
		}

		public static uint OCP1EncodedLength(OcaVersion v)
		{
			return v.OCP1EncodedLength();
		}

		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			pos = OCP1.EncodeUInt32(buffer, pos, Major);
			pos = OCP1.EncodeUInt32(buffer, pos, Minor);
			pos = OCP1.EncodeUInt32(buffer, pos, Build);
			pos = EncodersOcaComponent.OCP1Encode(buffer, pos, Component);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaVersion v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || GetType() != o.GetType())
				return false;
			OcaVersion other = (OcaVersion)o;
			return (this.Major.Equals(other.Major) && this.Minor.Equals(other.Minor) && this.Build.Equals(other.Build) && this.Component.Equals(other.Component));
		}
		public override int GetHashCode()
		{
			// XOR of the field hashes, so values that are equal under Equals get the same hash.
			return (this.Major.GetHashCode() ^ this.Minor.GetHashCode() ^ this.Build.GetHashCode() ^ this.Component.GetHashCode());
		}
	}
	/// <summary>
	/// Wraps a tuple and adds a byte Count. The implicit conversion lets an Arguments value be used
	/// wherever its first item's type is expected.
	/// </summary>
	public class Arguments<T1> : Tuple<T1>
	{
		/// <summary>
		/// Set by the constructor caller and not derived from the number of type parameters, so it
		/// can differ from the tuple's arity.
		/// </summary>
		public byte Count;

		public Arguments(byte Count, T1 item1) : base(item1)
		{
			this.Count = Count;
		}

		public static implicit operator T1(Arguments<T1> args) { return args.Item1; }
	}
	public class Arguments<T1, T2> : Tuple<T1, T2>
	{
		public byte Count;

		public Arguments(byte Count, T1 item1, T2 item2) : base(item1, item2)
		{
			this.Count = Count;
		}

		public static implicit operator T1(Arguments<T1, T2> args) { return args.Item1; }
	}
	public class Arguments<T1, T2, T3> : Tuple<T1, T2, T3>
	{
		public byte Count;

		public Arguments(byte Count, T1 item1, T2 item2, T3 item3) : base(item1, item2, item3)
		{
			this.Count = Count;
		}

		public static implicit operator T1(Arguments<T1, T2, T3> args) { return args.Item1; }
	}
	public class Arguments<T1, T2, T3, T4> : Tuple<T1, T2, T3, T4>
	{
		public byte Count;

		public Arguments(byte Count, T1 item1, T2 item2, T3 item3, T4 item4) : base(item1, item2, item3, item4)
		{
			this.Count = Count;
		}

		public static implicit operator T1(Arguments<T1, T2, T3, T4> args) { return args.Item1; }
	}
	public class Arguments<T1, T2, T3, T4, T5> : Tuple<T1, T2, T3, T4, T5>
	{
		public byte Count;

		public Arguments(byte Count, T1 item1, T2 item2, T3 item3, T4 item4, T5 item5) : base(item1, item2, item3, item4, item5)
		{
			this.Count = Count;
		}

		public static implicit operator T1(Arguments<T1, T2, T3, T4, T5> args) { return args.Item1; }
	}
	public class Arguments<T1, T2, T3, T4, T5, T6> : Tuple<T1, T2, T3, T4, T5, T6>
	{
		public byte Count;

		public Arguments(byte Count, T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6) : base(item1, item2, item3, item4, item5, item6)
		{
			this.Count = Count;
		}

		public static implicit operator T1(Arguments<T1, T2, T3, T4, T5, T6> args) { return args.Item1; }
	}
	public class Arguments<T1, T2, T3, T4, T5, T6, T7> : Tuple<T1, T2, T3, T4, T5, T6, T7>
	{
		public byte Count;

		public Arguments(byte Count, T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6, T7 item7) : base(item1, item2, item3, item4, item5, item6, item7)
		{
			this.Count = Count;
		}

		public static implicit operator T1(Arguments<T1, T2, T3, T4, T5, T6, T7> args) { return args.Item1; }
	}
}
