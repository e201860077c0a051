/*
 * Describes a media coding as a 16-bit scheme ID, a string of codec parameters and a 32-bit clock
 * object number, coded in OCP.1 in that field order. OCP1Decode builds a new instance from the
 * buffer, OCP1Encode writes the fields at a position and returns the next one, and
 * OCP1EncodedLength gives the byte count that encoding takes.
 */
using System;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public class OcaMediaCoding : OCP1.IDataType
	{
		public ushort CodingSchemeID;
		public string CodecParameters;
		public uint ClockONo;

		public OcaMediaCoding() {}
		public OcaMediaCoding(ushort CodingSchemeID, string CodecParameters, uint ClockONo)
		{
			this.CodingSchemeID = CodingSchemeID;
			this.CodecParameters = CodecParameters;
			this.ClockONo = ClockONo;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaCoding v)
		{
			ushort _CodingSchemeID;
			pos = OCP1.DecodeUInt16(buffer, pos, out _CodingSchemeID);
			string _CodecParameters;
			pos = OCP1.DecodeString(buffer, pos, out _CodecParameters);
			uint _ClockONo;
			pos = OCP1.DecodeUInt32(buffer, pos, out _ClockONo);
			v = new OcaMediaCoding(_CodingSchemeID, _CodecParameters, _ClockONo);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// 2 bytes for CodingSchemeID and 4 for ClockONo, plus whatever OCP1 reports for the
			// string, so the total grows with CodecParameters.
			return 2 + OCP1.EncodedLengthString(this.CodecParameters) + 4;
		}
		public static uint OCP1EncodedLength(OcaMediaCoding v)
		{
			return v.OCP1EncodedLength();
		}

		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			pos = OCP1.EncodeUInt16(buffer, pos, this.CodingSchemeID);
			pos = OCP1.EncodeString(buffer, pos, this.CodecParameters);
			pos = OCP1.EncodeUInt32(buffer, pos, this.ClockONo);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaMediaCoding v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			OcaMediaCoding other = (OcaMediaCoding)o;
			return this.CodingSchemeID.Equals(other.CodingSchemeID) && this.CodecParameters.Equals(other.CodecParameters) && this.ClockONo.Equals(other.ClockONo);
		}
		public override int GetHashCode()
		{
			// Combines the same three fields Equals compares, so equal codings hash equal.
			return this.CodingSchemeID.GetHashCode() ^ this.CodecParameters.GetHashCode() ^ this.ClockONo.GetHashCode();
		}
	}
}
