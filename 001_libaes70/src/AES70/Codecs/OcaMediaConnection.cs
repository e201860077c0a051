/*
 * Describes a media connection as a secure flag, a byte blob of stream parameters, a cast mode and
 * a channel count, read and written over OCP.1 in that order. The cast mode goes through
 * EncodersOcaMediaStreamCastMode, so an unknown cast-mode byte decodes to _Invalid while the rest
 * of the structure still decodes.
 */
using System;
using System.Linq;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public class OcaMediaConnection : OCP1.IDataType
	{
		public Boolean Secure;
		public byte[] StreamParameters;
		public OcaMediaStreamCastMode StreamCastMode;
		public ushort StreamChannelCount;

		public OcaMediaConnection() {}
		public OcaMediaConnection(Boolean Secure, byte[] StreamParameters, OcaMediaStreamCastMode StreamCastMode, ushort StreamChannelCount)
		{
			this.Secure = Secure;
			this.StreamParameters = StreamParameters;
			this.StreamCastMode = StreamCastMode;
			this.StreamChannelCount = StreamChannelCount;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaConnection v)
		{
			Boolean _Secure;
			pos = OCP1.DecodeBoolean(buffer, pos, out _Secure);
			byte[] _StreamParameters;
			pos = OCP1.DecodeBlob(buffer, pos, out _StreamParameters);
			OcaMediaStreamCastMode _StreamCastMode;
			pos = EncodersOcaMediaStreamCastMode.OCP1Decode(buffer, pos, out _StreamCastMode);
			ushort _StreamChannelCount;
			pos = OCP1.DecodeUInt16(buffer, pos, out _StreamChannelCount);
			v = new OcaMediaConnection(_Secure, _StreamParameters, _StreamCastMode, _StreamChannelCount);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// 1 byte for Secure, the blob's own encoded length, 1 byte for the cast mode and 2 for
			// the channel count.
			return 1 + OCP1.EncodedLengthBlob(this.StreamParameters) + 1 + 2;
		}
		public static uint OCP1EncodedLength(OcaMediaConnection v)
		{
			return v.OCP1EncodedLength();
		}

		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			pos = OCP1.EncodeBoolean(buffer, pos, this.Secure);
			pos = OCP1.EncodeBlob(buffer, pos, this.StreamParameters);
			pos = EncodersOcaMediaStreamCastMode.OCP1Encode(buffer, pos, this.StreamCastMode);
			pos = OCP1.EncodeUInt16(buffer, pos, this.StreamChannelCount);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaMediaConnection v)
		{
			return v.OCP1Encode(buffer, pos);
		}	

		public override bool Equals(object o)
		{
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			OcaMediaConnection other = (OcaMediaConnection)o;
			// SequenceEqual compares StreamParameters byte by byte, so two separate arrays holding
			// the same bytes count as equal.
			return this.Secure.Equals(other.Secure) && this.StreamParameters.SequenceEqual(other.StreamParameters) && this.StreamCastMode.Equals(other.StreamCastMode) && this.StreamChannelCount.Equals(other.StreamChannelCount);
		}
		public override int GetHashCode()
		{
			// Uses only the blob's length, not its bytes, so instances equal under the byte-wise
			// Equals still get the same hash.
			return this.Secure.GetHashCode() ^ this.StreamParameters.Length.GetHashCode() ^ this.StreamCastMode.GetHashCode() ^ this.StreamChannelCount.GetHashCode();
		}
	}
}
