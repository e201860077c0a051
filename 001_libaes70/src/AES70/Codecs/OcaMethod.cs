/*
 * Value type naming a method by a 32-bit object number and an OcaMethodID, coded over OCP.1 as ONo
 * followed by the method ID's own encoding.
 */
using System;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public struct OcaMethod : OCP1.IDataType
	{
		/// <summary>
		/// 8 bytes in all: 4 for ONo, leaving 4 for MethodID's encoding.
		/// </summary>
		public const uint Size = 8;
		public uint ONo;
		public OcaMethodID MethodID;

		public OcaMethod(uint ONo, OcaMethodID MethodID)
		{
			this.ONo = ONo;
			this.MethodID = MethodID;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMethod v)
		{
			uint _ONo;
			pos = OCP1.DecodeUInt32(buffer, pos, out _ONo);
			OcaMethodID _MethodID;
			// MethodID decodes itself after the 4-byte ONo, so the two fields must stay in this
			// order to match OCP1Encode.
			pos = OcaMethodID.OCP1Decode(buffer, pos, out _MethodID);
			v = new OcaMethod(_ONo, _MethodID);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			return Size;
		}
		public static uint OCP1EncodedLength(OcaMethod v)
		{
			return v.OCP1EncodedLength();
		}

		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			pos = OCP1.EncodeUInt32(buffer, pos, this.ONo);
			pos = this.MethodID.OCP1Encode(buffer, pos);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaMethod v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			OcaMethod other = (OcaMethod)o;
			return this.ONo.Equals(other.ONo) && this.MethodID.Equals(other.MethodID);
		}
		public override int GetHashCode()
		{
			// XOR of both field hashes, the fields Equals compares.
			return this.ONo.GetHashCode() ^ this.MethodID.GetHashCode();
		}
	}
}
