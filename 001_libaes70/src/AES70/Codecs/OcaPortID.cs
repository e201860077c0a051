/*
 * Value type naming a port by its mode and a 16-bit index, coded over OCP.1 as the mode byte then
 * the index. It is the value type in the channel-to-pin maps of both media connector types.
 */
using System;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public struct OcaPortID : OCP1.IDataType
	{
		public OcaPortMode Mode;
		public ushort Index;

		public OcaPortID(OcaPortMode Mode, ushort Index)
		{
			this.Mode = Mode;
			this.Index = Index;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPortID v)
		{
			OcaPortMode _Mode;
			pos = EncodersOcaPortMode.OCP1Decode(buffer, pos, out _Mode);
			ushort _Index;
			pos = OCP1.DecodeUInt16(buffer, pos, out _Index);
			v = new OcaPortID(_Mode, _Index);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// Fixed at 3: 1 mode byte from EncodersOcaPortMode plus 2 bytes of Index.
			return 3;
		}
		public static uint OCP1EncodedLength(OcaPortID v)
		{
			return v.OCP1EncodedLength();
		}

		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			pos = EncodersOcaPortMode.OCP1Encode(buffer, pos, this.Mode);
			pos = OCP1.EncodeUInt16(buffer, pos, this.Index);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaPortID v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			OcaPortID other = (OcaPortID)o;
			return this.Mode.Equals(other.Mode) && this.Index.Equals(other.Index);
		}
		public override int GetHashCode()
		{
			// XOR of mode and index hashes, the fields Equals compares, so equal ports hash equal.
			return this.Mode.GetHashCode() ^ this.Index.GetHashCode();
		}
	}
}
