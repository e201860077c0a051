/*
 * Talks to a remote ramper object over OCP1. Each Try setter encodes its one argument into a
 * fixed-size buffer and each Try getter sends no arguments; both go through device.SendCommandRrq
 * with a method ID at level 3. A Try getter returns either the non-OK OcaStatus or the decoded
 * value boxed as Object, and the matching plain method throws CommandError on that status and
 * casts the value back. From method 3.3 on, each getter is followed by its setter. PropertyExists
 * reuses the getters as probes, and name and ID lookups cover level 3 and hand lower levels to
 * OcaAgentBase.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// ClassID {1, 2, 3} has length 3, which is the definition level this class uses for its own
    /// property IDs.
    /// </summary>
    public class OcaRamperBase: OcaAgentBase
    {
        public OcaRamperBase(Device device, OcaONo ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Access class identifier (ClassID) for this class
        /// </summary>
        public static readonly OcaUint16[] ClassID = { 1, 2, 3 };

        /// <summary>
        /// Access class version (ClassVersion) for this class
        /// </summary>
        public static readonly OcaUint16 ClassVersion = 2;

        /// <summary>
        /// Sends one command value, encoded into 1 byte by EncodersOcaRamperCommand, as method 3.1;
        /// only the status comes back.
        /// </summary>
        public async Task<OcaStatus> TryControl(OcaRamperCommand Command)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 1;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = EncodersOcaRamperCommand.OCP1Encode(cmdData, idx, Command);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), cmdParams)).status;
        }

        /// <summary>
        /// Executes the command on this ramper.
        /// </summary>
        /// <param name="Command">Command to execute</param>
        public async Task Control(OcaRamperCommand Command)
        {
            // Any status other than OK becomes a CommandError carrying that status.
            var status = await TryControl(Command);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.2 with no arguments; the reply is decoded into an OcaRamperState by its enum
        /// encoder.
        /// </summary>
        public async Task<Object> TryGetState()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), cmdParams);
            // A non-OK status stops here, so no reply data is read on failure.
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaRamperState Value;
            // The offset the decoder returns is discarded; only this one value is read from the
            // reply.
            EncodersOcaRamperState.OCP1Decode(respParams.data, idx, out Value);
            return Value;
        }

        /// <summary>
        /// Get the current state of the ramper, this property shall reflect the state of the ramper.
        /// </summary>
        public async Task<OcaRamperState> GetState()
        {
            // Throws CommandError when TryGetState returned a status; otherwise unboxes the state.
            var result = await TryGetState();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaRamperState)result;
        }

        /// <summary>
        /// Method 3.3 with no arguments; OcaProperty.OCP1Decode turns the reply into the property
        /// being ramped.
        /// </summary>
        public async Task<Object> TryGetRampedProperty()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaProperty Value;
            OcaProperty.OCP1Decode(respParams.data, idx, out Value);
            return Value;
        }

        /// <summary>
        /// Defines the specific signal level property being ramped by this Ramper.
        /// </summary>
        public async Task<OcaProperty> GetRampedProperty()
        {
            // Same wrapper pattern: a boxed OcaStatus means the device rejected the request.
            var result = await TryGetRampedProperty();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaProperty)result;
        }

        /// <summary>
        /// Sends the property as the single argument of method 3.4 and returns only the status.
        /// </summary>
        public async Task<OcaStatus> TrySetRampedProperty(OcaProperty property)
        {
            // Marshall OCA command
            var cmdSize = 0;
            // The buffer is a fixed 17 bytes rather than a size taken from the property, so
            // property.OCP1Encode must fit within 17 bytes.
            cmdSize += 17;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = property.OCP1Encode(cmdData, idx);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), cmdParams)).status;
        }

        /// <summary>
        /// Defines the specific signal level property being ramped by this Ramper.
        /// </summary>
        public async Task SetRampedProperty(OcaProperty property)
        {
            // Setter wrappers have no value to return, so they only turn a non-OK status into
            // CommandError.
            var status = await TrySetRampedProperty(property);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.5 with no arguments; the mode is decoded by EncodersOcaTimeMode.
        /// </summary>
        public async Task<Object> TryGetTimeMode()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaTimeMode Value;
            EncodersOcaTimeMode.OCP1Decode(respParams.data, idx, out Value);
            return Value;
        }

        /// <summary>
        /// This mode determines whether the start time is specified in frames or samples.
        /// </summary>
        public async Task<OcaTimeMode> GetTimeMode()
        {
            var result = await TryGetTimeMode();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaTimeMode)result;
        }

        /// <summary>
        /// Encodes the time mode into a 1-byte buffer and sends it as method 3.6.
        /// </summary>
        public async Task<OcaStatus> TrySetTimeMode(OcaTimeMode TimeMode)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 1;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = EncodersOcaTimeMode.OCP1Encode(cmdData, idx, TimeMode);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), cmdParams)).status;
        }

        /// <summary>
        /// This mode determines whether the start time is specified in frames or samples.
        /// </summary>
        public async Task SetTimeMode(OcaTimeMode TimeMode)
        {
            var status = await TrySetTimeMode(TimeMode);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.7 with no arguments; the start time arrives as an 8-byte unsigned value.
        /// </summary>
        public async Task<Object> TryGetStartTime()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaUint64 Value;
            idx = OCP1.DecodeUInt64(respParams.data, idx, out Value);
            return Value;
        }

        /// <summary>
        /// This property indicates the start time on the Ramper's timebase, using the units specified by the timecode mode property.
        /// </summary>
        public async Task<OcaUint64> GetStartTime()
        {
            var result = await TryGetStartTime();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaUint64)result;
        }

        /// <summary>
        /// The OcaUint64 passed as TimeMode fills an 8-byte buffer and is sent as the single
        /// argument of method 3.8, the setter paired with GetStartTime.
        /// </summary>
        public async Task<OcaStatus> TrySetStartTime(OcaUint64 TimeMode)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 8;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = OCP1.EncodeUInt64(cmdData, idx, TimeMode);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), cmdParams)).status;
        }

        /// <summary>
        /// This property indicates the start time on the Ramper's timebase, using the units specified by the timecode mode property.
        /// </summary>
        public async Task SetStartTime(OcaUint64 TimeMode)
        {
            var status = await TrySetStartTime(TimeMode);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.9 with no arguments. The reply is read as up to three 4-byte floats: Duration,
        /// then MinDuration, then MaxDuration.
        /// </summary>
        public async Task<Object> TryGetDuration()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            var respParamCount = respParams.count;
            OcaUint32 idx = 0;
            OcaFloat32 Duration;
            OcaFloat32 MinDuration;
            OcaFloat32 MaxDuration;
            // A count above 3 is clamped to 3, so any extra trailing parameters are ignored.
            if (respParamCount >= 3)
            {
                respParamCount = 3;
            }
            // Values missing from a short reply are set to 0. For example, a count of 2 reads
            // Duration and MinDuration from the first 8 bytes and leaves MaxDuration at 0.
            switch(respParamCount)
            {
                case 0:
                    Duration = 0;
                    MinDuration = 0;
                    MaxDuration = 0;
                    break;
                case 1:
                    idx = OCP1.DecodeSingle(respParams.data, idx, out Duration);
                    MinDuration = 0;
                    MaxDuration = 0;
                    break;
                case 2:
                    idx = OCP1.DecodeSingle(respParams.data, idx, out Duration);
                    idx = OCP1.DecodeSingle(respParams.data, idx, out MinDuration);
                    MaxDuration = 0;
                    break;
                case 3:
                    idx = OCP1.DecodeSingle(respParams.data, idx, out Duration);
                    idx = OCP1.DecodeSingle(respParams.data, idx, out MinDuration);
                    idx = OCP1.DecodeSingle(respParams.data, idx, out MaxDuration);
                    break;
                // Any count outside 0 to 3 after the clamp is rejected as invalid data.
                default:
                    throw new System.IO.InvalidDataException();
            }
            // The clamped count goes with the three values, so callers can tell decoded values
            // from the zeros filled in above.
            return new Arguments<OcaFloat32, OcaFloat32, OcaFloat32>(respParamCount, Duration, MinDuration, MaxDuration);
        }

        /// <summary>
        /// Indicates the time that the signal shall reach the final value.
        /// </summary>
        public async Task<Arguments<OcaFloat32, OcaFloat32, OcaFloat32>> GetDuration()
        {
            var result = await TryGetDuration();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            // This cast only ever sees the Arguments built in TryGetDuration, because a failed
            // status has already thrown above.
            return (Arguments<OcaFloat32, OcaFloat32, OcaFloat32>)result;
        }

        /// <summary>
        /// Only Duration is sent, as one 4-byte float with method 3.10. MinDuration and MaxDuration
        /// are read back by GetDuration but are not set here.
        /// </summary>
        public async Task<OcaStatus> TrySetDuration(OcaFloat32 Duration)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 4;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = OCP1.EncodeSingle(cmdData, idx, Duration);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), cmdParams)).status;
        }

        /// <summary>
        /// Indicates the time that the signal shall reach the final value.
        /// </summary>
        public async Task SetDuration(OcaFloat32 Duration)
        {
            var status = await TrySetDuration(Duration);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.11 with no arguments; EncodersOcaRamperInterpolationLaw decodes the law, and
        /// its end offset is discarded.
        /// </summary>
        public async Task<Object> TryGetInterpolationLaw()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaRamperInterpolationLaw Value;
            EncodersOcaRamperInterpolationLaw.OCP1Decode(respParams.data, idx, out Value);
            return Value;
        }

        /// <summary>
        /// Determines the relationship between the current value and the elapsed time.
        /// </summary>
        public async Task<OcaRamperInterpolationLaw> GetInterpolationLaw()
        {
            var result = await TryGetInterpolationLaw();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaRamperInterpolationLaw)result;
        }

        /// <summary>
        /// Encodes the law into a 1-byte buffer and sends it as method 3.12.
        /// </summary>
        public async Task<OcaStatus> TrySetInterpolationLaw(OcaRamperInterpolationLaw law)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 1;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = EncodersOcaRamperInterpolationLaw.OCP1Encode(cmdData, idx, law);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12), cmdParams)).status;
        }

        /// <summary>
        /// Determines the relationship between the current value and the elapsed time.
        /// </summary>
        public async Task SetInterpolationLaw(OcaRamperInterpolationLaw law)
        {
            var status = await TrySetInterpolationLaw(law);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.13 with no arguments; the goal arrives as an 8-byte double.
        /// </summary>
        public async Task<Object> TryGetGoal()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaFloat64 Value;
            idx = OCP1.DecodeDouble(respParams.data, idx, out Value);
            return Value;
        }

        /// <summary>
        /// Determines the value of at the end of ramping.
        /// </summary>
        public async Task<OcaFloat64> GetGoal()
        {
            // Casts the boxed double back to OcaFloat64 once a failed status is ruled out.
            var result = await TryGetGoal();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaFloat64)result;
        }

        /// <summary>
        /// Writes the goal as an 8-byte double, sends it with method 3.14 and returns only the
        /// status.
        /// </summary>
        public async Task<OcaStatus> TrySetGoal(OcaFloat64 goal)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 8;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = OCP1.EncodeDouble(cmdData, idx, goal);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 14), cmdParams)).status;
        }

        /// <summary>
        /// Determines the value of at the end of ramping.
        /// </summary>
        public async Task SetGoal(OcaFloat64 goal)
        {
            var status = await TrySetGoal(goal);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Appends this class's seven names after the agent names, in the same order as property
        /// indices 1 to 7 used below.
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            var names = OcaAgentBase.OcaPropertyNames(); ;
            names.Add("State");
            names.Add("RampedProperty");
            names.Add("TimeMode");
            names.Add("StartTime");
            names.Add("Duration");
            names.Add("InterpolationLaw");
            names.Add("Goal");
            return names;
        }

        /// <summary>
        /// Looks up a name by definition level. Above 3 gives null, below 3 goes to OcaAgentBase,
        /// and at 3 PropertyIndex 1 to 7 picks the name; for example, (3, 5) is Duration and (3, 8)
        /// is null.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if(id.DefLevel > OcaRamperBase.ClassID.Length)
            {
                return null;
            }
            if(id.DefLevel < OcaRamperBase.ClassID.Length)
            {
                return base.GetOcaPropertyName(id); // Use the base class;
            }
            switch(id.PropertyIndex)
            {
                case 1:
                    return "State";
                case 2:
                    return "RampedProperty";
                case 3:
                    return "TimeMode";
                case 4:
                    return "StartTime";
                case 5:
                    return "Duration";
                case 6:
                    return "InterpolationLaw";
                case 7:
                    return "Goal";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Inverse of GetOcaPropertyName at level 3, so the name Goal gives (3, 7); names not
        /// listed here are looked up in the base class.
        /// </summary>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch (name)
            {
                case "State":
                    return new OcaPropertyID(OcaRamperBase.ClassID.Length, 1);
                case "RampedProperty":
                    return new OcaPropertyID(OcaRamperBase.ClassID.Length, 2);
                case "TimeMode":
                    return new OcaPropertyID(OcaRamperBase.ClassID.Length, 3);
                case "StartTime":
                    return new OcaPropertyID(OcaRamperBase.ClassID.Length, 4);
                case "Duration":
                    return new OcaPropertyID(OcaRamperBase.ClassID.Length, 5);
                case "InterpolationLaw":
                    return new OcaPropertyID(OcaRamperBase.ClassID.Length, 6);
                case "Goal":
                    return new OcaPropertyID(OcaRamperBase.ClassID.Length, 7);
                default:
                    return base.GetOcaPropertyID(name); // Use the base class;
            }
        }

        /// <summary>
        /// Obtain the names of all properties in this class and its base classes
        /// </summary>
        public override List<string> GetAllOcaPropertyNames() => OcaRamperBase.OcaPropertyNames();

        /// <summary>
        /// Checks a property by calling its getter with no arguments. OK reports that it exists,
        /// NotImplemented that it does not, and any other status throws CommandError.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            // A level above 3 answers false without a request; a lower level is decided by the
            // base class.
            if(id.DefLevel > OcaRamperBase.ClassID.Length)
            {
                return false;
            }
            if(id.DefLevel < OcaRamperBase.ClassID.Length)
            {
                return await base.PropertyExists(id); // Use the base class;
            }
            // resp is assigned in every listed case, and the default case returns before resp is
            // read.
            Response resp;
            var cmdParams = new Parameters();
            // Each index sends its getter's method ID; for example, index 4 (StartTime) sends 3.7
            // and index 6 (InterpolationLaw) sends 3.11. An index outside 1 to 7 returns false
            // with no request.
            switch(id.PropertyIndex)
            {
                case 1:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), cmdParams);
                    break;
                case 2:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), cmdParams);
                    break;
                case 3:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), cmdParams);
                    break;
                case 4:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), cmdParams);
                    break;
                case 5:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), cmdParams);
                    break;
                case 6:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), cmdParams);
                    break;
                case 7:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13), cmdParams);
                    break;
                default:
                    return false;
            }
            if(resp.status == OcaStatus.OK)
            {
                return true;
            }
            else if(resp.status == OcaStatus.NotImplemented)
            {
                return false;
            }
            // Only OK and NotImplemented count as an answer; every other status is thrown, so a
            // failed request is not mistaken for a missing property.
            throw new CommandError(resp.status);
        }
    }
}
