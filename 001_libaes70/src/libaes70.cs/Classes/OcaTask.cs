/*
 * Holds a task record and converts it to and from OCP1 bytes. OCP1Decode reads the nine fields in
 * wire order, delegating the program identifier, the time mode and the two PTP times to their own
 * coders. OCP1Encode writes them back in the same order. OCP1EncodedLength counts the same fields,
 * so a caller can allocate the buffer first. Equals compares the parameter blob by content, and
 * GetHashCode uses only its length.
 */
using System;
using System.Linq;

namespace ZalvaLix.AES70
{
    // Class 1.4.3.1
    public class OcaTask : OCP1.IDataType
    {
        public UInt32 ID;
        public string Label;
        public OcaLibVolIdentifier ProgramID;
        public UInt16 GroupID;
        public OcaTimeMode TimeMode;
        public UInt32 TimeSourceONo;
        public OcaTimePTP StartTime;
        public OcaTimePTP Duration;
        public byte[] ApplicationSpecificParameters;

        public OcaTask() {}
        public OcaTask(UInt32 ID, string Label, OcaLibVolIdentifier ProgramID, UInt16 GroupID, OcaTimeMode TimeMode, UInt32 TimeSourceONo, OcaTimePTP StartTime, OcaTimePTP Duration, byte[] ApplicationSpecificParameters)
        {
            this.ID = ID;
            this.Label = Label;
            this.ProgramID = ProgramID;
            this.GroupID = GroupID;
            this.TimeMode = TimeMode;
            this.TimeSourceONo = TimeSourceONo;
            this.StartTime = StartTime;
            this.Duration = Duration;
            this.ApplicationSpecificParameters = ApplicationSpecificParameters;
        }

        /// <summary>
        /// Each step returns the position just past its field, and the next step starts there; the
        /// task is built only after all nine fields are read.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTask v)
        {
            UInt32 id;
            string label;
            OcaLibVolIdentifier programID;
            UInt16 groupID;
            OcaTimeMode timeMode;
            UInt32 timeSourceONo;
            OcaTimePTP startTime;
            OcaTimePTP duration;
            byte[] applicationSpecificParameters;
            pos = OCP1.DecodeUInt32(buffer, pos, out id);
            pos = OCP1.DecodeString(buffer, pos, out label);
            pos = OcaLibVolIdentifier.OCP1Decode(buffer, pos, out programID);
            pos = OCP1.DecodeUInt16(buffer, pos, out groupID);
            // A time mode byte outside the defined range decodes to _Invalid, and reading
            // continues with the next field.
            pos = EncodersOcaTimeMode.OCP1Decode(buffer, pos, out timeMode);
            pos = OCP1.DecodeUInt32(buffer, pos, out timeSourceONo);
            pos = OcaTimePTP.OCP1Decode(buffer, pos, out startTime);
            pos = OcaTimePTP.OCP1Decode(buffer, pos, out duration);
            pos = OCP1.DecodeBlob(buffer, pos, out applicationSpecificParameters);
            v = new OcaTask(id, label, programID, groupID, timeMode, timeSourceONo, startTime, duration, applicationSpecificParameters);
            return pos;
        }

        /// <summary>
        /// The fixed parts add up to 45 bytes: 4 for ID, 8 for ProgramID, 2 for GroupID, 1 for
        /// TimeMode, 4 for TimeSourceONo and 13 for each PTP time. Label and the parameter blob add
        /// their own encoded lengths.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            return 0
            + 4 // this.ID
            + OCP1.EncodedLengthString(this.Label) // this.Label
            + 8 // this.ProgramID
            + 2 // this.GroupID
            + 1 // this.TimeMode
            + 4 // this.TimeSourceONo
            + 13 // this.StartTime
            + 13 // this.Duration
            + OCP1.EncodedLengthBlob(this.ApplicationSpecificParameters) // this.ApplicationSpecificParameters
            ;
        }

        public static uint OCP1EncodedLength(OcaTask v)
        {
            return v.OCP1EncodedLength();
        }

        /// <summary>
        /// Writes in the order OCP1Decode reads; the buffer must have room for OCP1EncodedLength
        /// bytes starting at pos.
        /// </summary>
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, this.ID);
            pos = OCP1.EncodeString(buffer, pos, this.Label);
            // OCP1EncodedLength counts ProgramID as a fixed 8 bytes instead of asking for its
            // length. What this call writes must therefore stay at 8 bytes, or the buffer size
            // will be wrong.
            pos = this.ProgramID.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeUInt16(buffer, pos, this.GroupID);
            pos = EncodersOcaTimeMode.OCP1Encode(buffer, pos, this.TimeMode);
            pos = OCP1.EncodeUInt32(buffer, pos, this.TimeSourceONo);
            pos = this.StartTime.OCP1Encode(buffer, pos);
            pos = this.Duration.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeBlob(buffer, pos, this.ApplicationSpecificParameters);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaTask v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        /// <summary>
        /// Label, ProgramID and ApplicationSpecificParameters must be non-null here. The blob is
        /// compared byte by byte with SequenceEqual, so separate arrays with equal contents match.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o is null || this.GetType() != o.GetType())
                return false;

            OcaTask obj = (OcaTask)(o);
            return
            this.ID .Equals(obj.ID ) &&
            this.Label .Equals(obj.Label ) &&
            this.ProgramID .Equals(obj.ProgramID ) &&
            this.GroupID .Equals(obj.GroupID ) &&
            this.TimeMode .Equals(obj.TimeMode ) &&
            this.TimeSourceONo .Equals(obj.TimeSourceONo ) &&
            this.StartTime .Equals(obj.StartTime ) &&
            this.Duration .Equals(obj.Duration ) &&
            this.ApplicationSpecificParameters .SequenceEqual(obj.ApplicationSpecificParameters ) &&
                true;
        }

        /// <summary>
        /// The blob contributes only its length, which stays consistent with Equals because equal
        /// sequences have equal lengths.
        /// </summary>
        public override int GetHashCode()
        {
            return
            this.ID .GetHashCode() ^
            this.Label .GetHashCode() ^
            this.ProgramID .GetHashCode() ^
            this.GroupID .GetHashCode() ^
            this.TimeMode .GetHashCode() ^
            this.TimeSourceONo .GetHashCode() ^
            this.StartTime .GetHashCode() ^
            this.Duration .GetHashCode() ^
            this.ApplicationSpecificParameters .Length.GetHashCode() ^
                0;
        }
    }
}
