/*
 * Value type pairing a 16-bit connector ID with a connector state and a 16-bit error code, coded
 * over OCP.1 in that order. The state goes through EncodersOcaMediaConnectorState, so a state byte
 * outside its range decodes to _Invalid without failing the decode.
 */
using System;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public struct OcaMediaConnectorStatus : OCP1.IDataType
	{
		public ushort ConnectorID;
		public OcaMediaConnectorState State;
		public ushort ErrorCode;

		public OcaMediaConnectorStatus(ushort ConnectorID, OcaMediaConnectorState State, ushort ErrorCode)
		{
			this.ConnectorID = ConnectorID;
			this.State = State;
			this.ErrorCode = ErrorCode;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMediaConnectorStatus v)
		{
			ushort _ConnectorID;
			pos = OCP1.DecodeUInt16(buffer, pos, out _ConnectorID);
			OcaMediaConnectorState _State;
			pos = EncodersOcaMediaConnectorState.OCP1Decode(buffer, pos, out _State);
			ushort _ErrorCode;
			pos = OCP1.DecodeUInt16(buffer, pos, out _ErrorCode);
			v = new OcaMediaConnectorStatus(_ConnectorID, _State, _ErrorCode);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// Fixed at 5: 2 bytes of ConnectorID, 1 state byte and 2 bytes of ErrorCode.
			return 5;
		}
		public static uint OCP1EncodedLength(OcaMediaConnectorStatus v)
		{
			return v.OCP1EncodedLength();
		}

		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			// Writes the three fields in the order OCP1Decode reads them back; reordering one side
			// shifts every later field.
			pos = OCP1.EncodeUInt16(buffer, pos, this.ConnectorID);
			pos = EncodersOcaMediaConnectorState.OCP1Encode(buffer, pos, this.State);
			pos = OCP1.EncodeUInt16(buffer, pos, this.ErrorCode);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaMediaConnectorStatus v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			OcaMediaConnectorStatus other = (OcaMediaConnectorStatus)o;
			return this.ConnectorID.Equals(other.ConnectorID) && this.State.Equals(other.State) && this.ErrorCode.Equals(other.ErrorCode);
		}
		public override int GetHashCode()
		{
			// XORs the three fields Equals compares, so equal statuses hash equal.
			return this.ConnectorID.GetHashCode() ^ this.State.GetHashCode() ^ this.ErrorCode.GetHashCode();
		}
	}
}
