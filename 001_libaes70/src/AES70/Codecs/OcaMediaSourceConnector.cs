/*
 * Describes a source media connector in OCP.1: internal and external IDs, a nested
 * OcaMediaConnection, available codings, a pin count, a channel-to-port map, one alignment level
 * float and the current coding. Unlike the sink connector, each channel key maps to a single
 * OcaPortID and there is no alignment gain. OCP1Decode, OCP1Encode and OCP1EncodedLength handle
 * the fields in one fixed order, handing nested values to their own OCP1 methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public class OcaMediaSourceConnector : OCP1.IDataType
	{
		public ushort IDInternal;
		public string IDExternal;
		public OcaMediaConnection Connection;
		public OcaMediaCoding[] AvailableCodings;
		public ushort PinCount;
		/// <summary>
		/// One port per 16-bit channel key, coded with OCP1.EncodeMap and OCP1.DecodeMap.
		/// </summary>
		public Dictionary<ushort, OcaPortID> ChannelPinMap;
		public float AlignmentLevel;
		public OcaMediaCoding CurrentCoding;

		public OcaMediaSourceConnector() {}
		public OcaMediaSourceConnector(ushort IDInternal, string IDExternal, OcaMediaConnection Connection, OcaMediaCoding[] AvailableCodings, ushort PinCount, Dictionary<ushort, OcaPortID> ChannelPinMap, float AlignmentLevel, OcaMediaCoding CurrentCoding)
		{
			this.IDInternal = IDInternal;
			this.IDExternal = IDExternal;
			this.Connection = Connection;
			this.AvailableCodings = AvailableCodings;
			this.PinCount = PinCount;
			this.ChannelPinMap = ChannelPinMap;
			this.AlignmentLevel = AlignmentLevel;
			this.CurrentCoding = CurrentCoding;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaSourceConnector v)
		{
			ushort _IDInternal;
			pos = OCP1.DecodeUInt16(buffer, pos, out _IDInternal);
			string _IDExternal;
			pos = OCP1.DecodeString(buffer, pos, out _IDExternal);
			OcaMediaConnection _Connection;
			pos = OcaMediaConnection.OCP1Decode(buffer, pos, out _Connection);
			OcaMediaCoding[] _AvailableCodings;
			pos = OCP1.DecodeArray<OcaMediaCoding>(buffer, pos, out _AvailableCodings, OcaMediaCoding.OCP1Decode);
			ushort _PinCount;
			pos = OCP1.DecodeUInt16(buffer, pos, out _PinCount);
			Dictionary<ushort, OcaPortID> _ChannelPinMap;
			pos = OCP1.DecodeMap<ushort, OcaPortID>(buffer, pos, out _ChannelPinMap, OCP1.DecodeUInt16, OcaPortID.OCP1Decode);
			float _AlignmentLevel;
			pos = OCP1.DecodeSingle(buffer, pos, out _AlignmentLevel);
			OcaMediaCoding _CurrentCoding;
			pos = OcaMediaCoding.OCP1Decode(buffer, pos, out _CurrentCoding);
			v = new OcaMediaSourceConnector(_IDInternal, _IDExternal, _Connection, _AvailableCodings, _PinCount, _ChannelPinMap, _AlignmentLevel, _CurrentCoding);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// Fixed parts are 2 bytes of IDInternal, 2 of PinCount and 4 of AlignmentLevel; the
			// others come from the nested types and the OCP1 string and array helpers.
			return 
				2 +
				OCP1.EncodedLengthString(this.IDExternal) +
				this.Connection.OCP1EncodedLength() +
				OCP1.EncodedLengthArray<OcaMediaCoding>(this.AvailableCodings, OcaMediaCoding.OCP1EncodedLength) +
				2 +
				(uint)(2 + this.ChannelPinMap.Count * 5) +
				4 +
				this.CurrentCoding.OCP1EncodedLength();
		}
		public static uint OCP1EncodedLength(OcaMediaSourceConnector v)
		{
			return v.OCP1EncodedLength();
		}
		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			pos = OCP1.EncodeUInt16(buffer, pos, this.IDInternal);
			pos = OCP1.EncodeString(buffer, pos, this.IDExternal);
			pos = this.Connection.OCP1Encode(buffer, pos);
			pos = OCP1.EncodeArray<OcaMediaCoding>(buffer, pos, this.AvailableCodings, OcaMediaCoding.OCP1Encoder);
			pos = OCP1.EncodeUInt16(buffer, pos, this.PinCount);
			pos = OCP1.EncodeMap<ushort, OcaPortID>(buffer, pos, this.ChannelPinMap, OCP1.EncodeUInt16, OcaPortID.OCP1Encoder);
			pos = OCP1.EncodeSingle(buffer, pos, this.AlignmentLevel);
			pos = this.CurrentCoding.OCP1Encode(buffer, pos);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaMediaSourceConnector v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			OcaMediaSourceConnector other = (OcaMediaSourceConnector)o;
			// AvailableCodings is compared with LINQ SequenceEqual, in order through
			// OcaMediaCoding.Equals; float.Equals counts two NaN levels as equal.
			return this.IDInternal.Equals(other.IDInternal) &&
				this.IDExternal.Equals(other.IDExternal) &&
				this.Connection.Equals(other.Connection) &&
				this.AvailableCodings.SequenceEqual(other.AvailableCodings) &&
				this.PinCount.Equals(other.PinCount) &&
				MapEquals(this.ChannelPinMap, other.ChannelPinMap) &&
				this.AlignmentLevel.Equals(other.AlignmentLevel) &&
				this.CurrentCoding.Equals(other.CurrentCoding);
		}
		public override int GetHashCode()
		{
			// Only the array length and map count enter the hash, keeping it consistent with the
			// content-based Equals.
			return this.IDInternal.GetHashCode() ^
				this.IDExternal.GetHashCode() ^
				this.Connection.GetHashCode() ^
				this.AvailableCodings.Length.GetHashCode() ^
				this.PinCount.GetHashCode() ^
				this.ChannelPinMap.Count.GetHashCode() ^
				this.AlignmentLevel.GetHashCode() ^
				this.CurrentCoding.GetHashCode();
		}
		/// <summary>
		/// Maps match when they hold the same count and every key of a has an equal value in b;
		/// with equal counts that also means b has no extra key.
		/// </summary>
		private static bool MapEquals(Dictionary<ushort, OcaPortID> a, Dictionary<ushort, OcaPortID> b)
		{
			if (a.Count != b.Count)
			{
				return false;
			}
			foreach (KeyValuePair<ushort, OcaPortID> kv in a)
			{
				OcaPortID value;
				// object.Equals boxes both ports and uses OcaPortID's Equals override, comparing
				// mode and index.
				if (!b.TryGetValue(kv.Key, out value) || !object.Equals(kv.Value, value))
				{
					return false;
				}
			}
			return true;
		}
	}
}
