/*
 * Value type holding a 32-bit task ID, a task state and a 16-bit error code, coded over OCP.1 in
 * that order. The state goes through EncodersOcaTaskState, which turns an out-of-range byte into
 * _Invalid.
 */
using System;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public struct OcaTaskStatus : OCP1.IDataType
	{
		public uint ID;
		public OcaTaskState State;
		public ushort ErrorCode;

		public OcaTaskStatus(uint ID, OcaTaskState State, ushort ErrorCode)
		{
			this.ID = ID;
			this.State = State;
			this.ErrorCode = ErrorCode;
		}

		public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTaskStatus v)
		{
			uint _ID;
			pos = OCP1.DecodeUInt32(buffer, pos, out _ID);
			OcaTaskState _State;
			pos = EncodersOcaTaskState.OCP1Decode(buffer, pos, out _State);
			ushort _ErrorCode;
			pos = OCP1.DecodeUInt16(buffer, pos, out _ErrorCode);
			v = new OcaTaskStatus(_ID, _State, _ErrorCode);
			return pos;
		}

		public uint OCP1EncodedLength()
		{
			// Fixed at 7: 4 bytes of ID, 1 state byte and 2 bytes of ErrorCode.
			return 7;
		}
		public static uint OCP1EncodedLength(OcaTaskStatus v)
		{
			return v.OCP1EncodedLength();
		}

		public uint OCP1Encode(byte[] buffer, uint pos)
		{
			// Same field order as OCP1Decode; changing one without the other shifts every later
			// field.
			pos = OCP1.EncodeUInt32(buffer, pos, this.ID);
			pos = EncodersOcaTaskState.OCP1Encode(buffer, pos, this.State);
			pos = OCP1.EncodeUInt16(buffer, pos, this.ErrorCode);
			return pos;
		}
		public static uint OCP1Encoder(byte[] buffer, uint pos, OcaTaskStatus v)
		{
			return v.OCP1Encode(buffer, pos);
		}

		public override bool Equals(object o)
		{
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			OcaTaskStatus other = (OcaTaskStatus)o;
			return this.ID.Equals(other.ID) && this.State.Equals(other.State) && this.ErrorCode.Equals(other.ErrorCode);
		}
		public override int GetHashCode()
		{
			// XOR of the three fields Equals compares.
			return this.ID.GetHashCode() ^ this.State.GetHashCode() ^ this.ErrorCode.GetHashCode();
		}
	}
}
