/*
 * Holds a pair of 32-bit values, Library and ID, and moves it to and from OCP.1 bytes by writing
 * Library then ID. Decoding reads them back in that same order, so the two methods must change
 * together.
 */
using System;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public struct OcaLibVolIdentifier : OCP1.IDataType
	{
		public uint Library;
		public uint ID;

		public OcaLibVolIdentifier(uint Library, uint ID)
		{
			this.Library = Library;
			this.ID = ID;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLibVolIdentifier v)
		{
			uint _Library;
			pos = OCP1.DecodeUInt32(buffer, pos, out _Library);
			uint _ID;
			pos = OCP1.DecodeUInt32(buffer, pos, out _ID);
			v = new OcaLibVolIdentifier(_Library, _ID);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// Fixed at 8: two 4-byte uints, matching the two EncodeUInt32 calls in OCP1Encode.
			return 8;
		}
		public static uint OCP1EncodedLength(OcaLibVolIdentifier v)
		{
			return v.OCP1EncodedLength();
		}

		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			pos = OCP1.EncodeUInt32(buffer, pos, this.Library);
			pos = OCP1.EncodeUInt32(buffer, pos, this.ID);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaLibVolIdentifier v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			OcaLibVolIdentifier other = (OcaLibVolIdentifier)o;
			return this.Library.Equals(other.Library) && this.ID.Equals(other.ID);
		}
		public override int GetHashCode()
		{
			// XOR of the field hashes; a uint hashes to its own value, so Library 1 and ID 2 hash
			// to 3.
			return this.Library.GetHashCode() ^ this.ID.GetHashCode();
		}
	}
}
