/*
 * Describes a sink media connector and moves it to and from OCP.1 bytes: a 16-bit internal ID, an
 * external ID string, a nested OcaMediaConnection, an array of available codings, a pin count, a
 * channel-to-ports multimap, two alignment floats and the current coding. Nested types code
 * themselves through their own OCP1Decode and OCP1Encode, and the array and multimap go through
 * OCP1 helpers that take those per-element methods as delegates. OCP1EncodedLength, OCP1Encode and
 * OCP1Decode all walk the fields in one order and must stay in step.
 */
using System;
using System.Collections.Generic;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public class OcaMediaSinkConnector : OCP1.IDataType
	{
		public ushort IDInternal;
		public string IDExternal;
		public OcaMediaConnection Connection;
		public OcaMediaCoding[] AvailableCodings;
		public ushort PinCount;
		/// <summary>
		/// Each ushort key holds a list of OcaPortID values, coded with OCP1's multimap helpers
		/// rather than the plain map used by the source connector.
		/// </summary>
		public Dictionary<ushort, List<OcaPortID>> ChannelPinMap;
		public float AlignmentLevel;
		public float AlignmentGain;
		public OcaMediaCoding CurrentCoding;

		public OcaMediaSinkConnector() {}
		public OcaMediaSinkConnector(ushort IDInternal, string IDExternal, OcaMediaConnection Connection, OcaMediaCoding[] AvailableCodings, ushort PinCount, Dictionary<ushort, List<OcaPortID>> ChannelPinMap, float AlignmentLevel, float AlignmentGain, OcaMediaCoding CurrentCoding)
		{
			this.IDInternal = IDInternal;
			this.IDExternal = IDExternal;
			this.Connection = Connection;
			this.AvailableCodings = AvailableCodings;
			this.PinCount = PinCount;
			this.ChannelPinMap = ChannelPinMap;
			this.AlignmentLevel = AlignmentLevel;
			this.AlignmentGain = AlignmentGain;
			this.CurrentCoding = CurrentCoding;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaSinkConnector v)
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
			Dictionary<ushort, List<OcaPortID>> _ChannelPinMap;
			// The key decoder reads a 16-bit key and OcaPortID.OCP1Decode reads each 3-byte port
			// entry.
			pos = OCP1.DecodeMultiMap<ushort, OcaPortID>(buffer, pos, out _ChannelPinMap, OCP1.DecodeUInt16, OcaPortID.OCP1Decode);
			float _AlignmentLevel;
			pos = OCP1.DecodeSingle(buffer, pos, out _AlignmentLevel);
			float _AlignmentGain;
			pos = OCP1.DecodeSingle(buffer, pos, out _AlignmentGain);
			OcaMediaCoding _CurrentCoding;
			pos = OcaMediaCoding.OCP1Decode(buffer, pos, out _CurrentCoding);
			v = new OcaMediaSinkConnector(_IDInternal, _IDExternal, _Connection, _AvailableCodings, _PinCount, _ChannelPinMap, _AlignmentLevel, _AlignmentGain, _CurrentCoding);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// Sum of each field's encoded size in write order: 2 for IDInternal, 2 for PinCount
			// and 4 each for the two floats, with the rest from the nested types and OCP1 helpers.
			return 
				2 +
				OCP1.EncodedLengthString(this.IDExternal) +
				this.Connection.OCP1EncodedLength() +
				OCP1.EncodedLengthArray<OcaMediaCoding>(this.AvailableCodings, OcaMediaCoding.OCP1EncodedLength) +
				2 +
				OCP1.EncodedLengthMultiMap<ushort, OcaPortID>(this.ChannelPinMap, OCP1.EncodedLengthUInt16, OcaPortID.OCP1EncodedLength) +
				4 + 
				4 + 
				this.CurrentCoding.OCP1EncodedLength();
		}
		public static uint OCP1EncodedLength(OcaMediaSinkConnector v)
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
			pos = OCP1.EncodeMultiMap<ushort, OcaPortID>(buffer, pos, this.ChannelPinMap, OCP1.EncodeUInt16, OcaPortID.OCP1Encoder);
			pos = OCP1.EncodeSingle(buffer, pos, this.AlignmentLevel);
			pos = OCP1.EncodeSingle(buffer, pos, this.AlignmentGain);
			pos = this.CurrentCoding.OCP1Encode(buffer, pos);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaMediaSinkConnector v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			OcaMediaSinkConnector other = (OcaMediaSinkConnector)o;
			// AvailableCodings is compared element by element through StructuralEqualityComparer,
			// which calls each OcaMediaCoding's Equals and treats two null arrays as equal;
			// float.Equals, unlike ==, counts two NaN values as equal.
			return this.IDInternal.Equals(other.IDInternal) &&
				this.IDExternal.Equals(other.IDExternal) &&
				this.Connection.Equals(other.Connection) &&
				System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(this.AvailableCodings, other.AvailableCodings) &&
				this.PinCount.Equals(other.PinCount) &&
				PinMapsEqual(this.ChannelPinMap, other.ChannelPinMap) &&
				this.AlignmentLevel.Equals(other.AlignmentLevel) &&
				this.AlignmentGain.Equals(other.AlignmentGain) &&
				this.CurrentCoding.Equals(other.CurrentCoding);
		}
		public override int GetHashCode()
		{
			// Uses only the array length and map count, not their contents, so the hash stays
			// consistent with the content-based Equals.
			return this.IDInternal.GetHashCode() ^
				this.IDExternal.GetHashCode() ^
				this.Connection.GetHashCode() ^
				this.AvailableCodings.Length.GetHashCode() ^
				this.PinCount.GetHashCode() ^
				this.ChannelPinMap.Count.GetHashCode() ^
				this.AlignmentLevel.GetHashCode() ^
				this.AlignmentGain.GetHashCode() ^
				this.CurrentCoding.GetHashCode();
		}
		/// <summary>
		/// Maps are equal when both are null, or when they have the same keys and each key's lists
		/// match in order; key order does not matter, but ports [A, B] and [B, A] under one key
		/// differ.
		/// </summary>
		private static bool PinMapsEqual(Dictionary<ushort, List<OcaPortID>> a, Dictionary<ushort, List<OcaPortID>> b)
		{
			if (a == null || b == null) return a == b;
			if (a.Count != b.Count) return false;
			foreach (KeyValuePair<ushort, List<OcaPortID>> kv in a)
			{
				List<OcaPortID> l;
				if (!b.TryGetValue(kv.Key, out l)) return false;
				// A null list only matches a null list under the same key.
				if (kv.Value == null || l == null)
				{
					if (kv.Value != l) return false;
					continue;
				}
				if (!kv.Value.SequenceEqual(l)) return false;
			}
			return true;
		}
	}
}
