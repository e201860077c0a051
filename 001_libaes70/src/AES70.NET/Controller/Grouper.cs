/*
 * Talks to a remote grouper object over OCP1. Each operation encodes its arguments into a byte
 * buffer, sends it through device.SendCommandRrq to this object's number with a method ID at level
 * 3, and decodes the reply. Most operations come in pairs: the Try form returns either the decoded
 * value boxed as Object or the non-OK OcaStatus, and the plain form turns that status into a
 * CommandError and casts the value back. The StatusChange event subscribes on the device when its
 * first handler is added and unsubscribes after the last one is removed, under EventLock. Property
 * name and ID lookups handle definition level 3 and pass lower levels to OcaAgentBase.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Apart from the StatusChange handler list, nothing here caches device data. Every getter
    /// issues a fresh request, and every setter reports only the device's status.
    /// </summary>
    public class OcaGrouperBase: OcaAgentBase
    {
        public OcaGrouperBase(Device device, OcaONo ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Access class identifier (ClassID) for this class
        /// </summary>
        public static readonly OcaUint16[] ClassID = { 1, 2, 2 };

        /// <summary>
        /// Access class version (ClassVersion) for this class
        /// </summary>
        public static readonly OcaUint16 ClassVersion = 2;

        /// <summary>
        /// Sends the name as the single argument of method 3.1. On OK it returns an Arguments
        /// holding the group index and member-category flags; on any other status it returns that
        /// OcaStatus, boxed, in its place.
        /// </summary>
        public async Task<Object> TryAddGroup(OcaString Name)
        {
            // Marshall OCA command
            var cmdSize = 0;
            // The buffer size comes from the string's OCP1 encoded length, so EncodeString fills
            // it exactly with no spare bytes.
            cmdSize += (int)OCP1.EncodedLengthString(Name);
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = OCP1.EncodeString(cmdData, idx, Name);
            // The first argument to Parameters matches the number of values written into cmdData,
            // here one string.
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), cmdParams);
            // A failed status is returned as a value rather than thrown, so callers must check the
            // boxed type before casting.
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            idx = 0;
            var respParamCount = respParams.count;
            OcaUint16 GroupIndex = 0;
            OcaUint32 MemberCategoryFlags = 0;
            // A reply with more than two parameters is read only for its first two; anything after
            // them is ignored.
            if (respParamCount > 2)
            {
                respParamCount = 2;
            }
            // Decoding is positional: GroupIndex comes first, then the flags. With a count of 1,
            // GroupIndex is read and MemberCategoryFlags stays 0; with a count of 0, both stay 0.
            if (respParamCount >= 1)
            {
                idx = OCP1.DecodeUInt16(respParams.data, idx, out GroupIndex);
                if (respParamCount >= 2)
                {
                    idx = OCP1.DecodeUInt32(respParams.data, idx, out MemberCategoryFlags);
                }
            }
            // The clamped count is passed along with the values, which lets a caller tell decoded
            // values from the zeros left in place.
            return new Arguments<OcaUint16, OcaUint32>(respParamCount, GroupIndex, MemberCategoryFlags);
        }

        /// <summary>
        /// Add a new group to this grouper
        /// </summary>
        public async Task<Arguments<OcaUint16, OcaUint32>> AddGroup(OcaString Name)
        {
            var result = await TryAddGroup(Name);
            // The Try method returns an OcaStatus only when it is not OK, so this branch always
            // throws CommandError. Otherwise the boxed Arguments is cast back.
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (Arguments<OcaUint16, OcaUint32>)result;
        }

        /// <summary>
        /// Encodes Index as a 2-byte unsigned value, sends method 3.2 and returns the reply status
        /// alone; a non-OK status is not thrown here.
        /// </summary>
        public async Task<OcaStatus> TryDeleteGroup(OcaUint16 Index)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 2;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = OCP1.EncodeUInt16(cmdData, idx, Index);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), cmdParams)).status;
        }

        /// <summary>
        /// Delete group by index
        /// </summary>
        public async Task DeleteGroup(OcaUint16 Index)
        {
            // Any status other than OK from TryDeleteGroup becomes a CommandError carrying that
            // status.
            var status = await TryDeleteGroup(Index);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.3 takes no arguments, so an empty Parameters is sent; the first 2 bytes of the
        /// reply are read as the count.
        /// </summary>
        public async Task<Object> TryGetGroupCount()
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
            OcaUint16 Value;
            idx = OCP1.DecodeUInt16(respParams.data, idx, out Value);
            return Value;
        }

        /// <summary>
        /// Get the number of elements in GroupList
        /// </summary>
        public async Task<OcaUint16> GetGroupCount()
        {
            var result = await TryGetGroupCount();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaUint16)result;
        }

        /// <summary>
        /// Sends method 3.4 with no arguments and decodes the reply as an OCP1 array, reading each
        /// element with OcaGrouperGroup.OCP1Decode.
        /// </summary>
        public async Task<Object> TryGetGroupList()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaGrouperGroup[] Value;
            idx = OCP1.DecodeArray<OcaGrouperGroup>(respParams.data, idx, out Value, OcaGrouperGroup.OCP1Decode);
            return Value;
        }

        /// <summary>
        /// Throws CommandError on a failed status; otherwise returns the decoded group array.
        /// </summary>
        public async Task<OcaGrouperGroup[]> GetGroupList()
        {
            var result = await TryGetGroupList();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaGrouperGroup[])result;
        }

        /// <summary>
        /// The citizen sizes the buffer itself through OCP1EncodedLength and writes itself with
        /// OCP1Encode, then method 3.5 is sent. On OK, the leading UInt16 of the reply is returned
        /// as the citizen's index.
        /// </summary>
        public async Task<Object> TryAddCitizen(OcaGrouperCitizen Citizen)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += (int)Citizen.OCP1EncodedLength();
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = Citizen.OCP1Encode(cmdData, idx);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            idx = 0;
            OcaUint16 Index;
            idx = OCP1.DecodeUInt16(respParams.data, idx, out Index);
            return Index;
        }

        /// <summary>
        /// Add a new Citizen to this grouper
        /// </summary>
        /// <returns>Index of the citizen.</returns>
        public async Task<OcaUint16> AddCitizen(OcaGrouperCitizen Citizen)
        {
            // Same pattern as AddGroup: a boxed OcaStatus means failure and becomes a
            // CommandError.
            var result = await TryAddCitizen(Citizen);
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaUint16)result;
        }

        /// <summary>
        /// Mirrors TryDeleteGroup for citizens: a 2-byte index, method 3.6, and only the status
        /// comes back.
        /// </summary>
        public async Task<OcaStatus> TryDeleteCitizen(OcaUint16 Index)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 2;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = OCP1.EncodeUInt16(cmdData, idx, Index);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), cmdParams)).status;
        }

        /// <summary>
        /// Delete the citizen at the given index
        /// </summary>
        public async Task DeleteCitizen(OcaUint16 Index)
        {
            var status = await TryDeleteCitizen(Index);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.7 with no arguments; reads one UInt16 from the start of the reply.
        /// </summary>
        public async Task<Object> TryGetCitizenCount()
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
            OcaUint16 Value;
            idx = OCP1.DecodeUInt16(respParams.data, idx, out Value);
            return Value;
        }

        public async Task<OcaUint16> GetCitizenCount()
        {
            var result = await TryGetCitizenCount();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaUint16)result;
        }

        /// <summary>
        /// Method 3.8 with no arguments; the reply is an OCP1 array decoded element by element with
        /// OcaGrouperCitizen.OCP1Decode.
        /// </summary>
        public async Task<Object> TryGetCitizenList()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaGrouperCitizen[] Value;
            idx = OCP1.DecodeArray<OcaGrouperCitizen>(respParams.data, idx, out Value, OcaGrouperCitizen.OCP1Decode);
            return Value;
        }

        /// <summary>
        /// Casts the boxed array back once a failed status has been ruled out.
        /// </summary>
        public async Task<OcaGrouperCitizen[]> GetCitizenList()
        {
            var result = await TryGetCitizenList();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaGrouperCitizen[])result;
        }

        /// <summary>
        /// Sends the enrollment as the single argument of method 3.9 and decodes the one boolean in
        /// the reply into IsMember.
        /// </summary>
        public async Task<Object> TryGetEnrollment(OcaGrouperEnrollment Enrollment)
        {
            // Marshall OCA command
            var cmdSize = 0;
            // The buffer is a fixed 4 bytes, so Enrollment.OCP1Encode has to fit its encoding
            // within 4 bytes.
            cmdSize += 4;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = Enrollment.OCP1Encode(cmdData, idx);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            idx = 0;
            OcaBoolean IsMember;
            idx = OCP1.DecodeBoolean(respParams.data, idx, out IsMember);
            return IsMember;
        }

        public async Task<bool> GetEnrollment(OcaGrouperEnrollment Enrollment)
        {
            var result = await TryGetEnrollment(Enrollment);
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (bool)result;
        }

        /// <summary>
        /// Sends the enrollment and the flag as the two arguments of method 3.10, in that order,
        /// and returns only the status.
        /// </summary>
        public async Task<OcaStatus> TrySetEnrollment(OcaGrouperEnrollment Enrollment, OcaBoolean IsMember)
        {
            // Marshall OCA command
            var cmdSize = 0;
            // 4 bytes for the enrollment plus 1 for the boolean gives a 5-byte buffer; the boolean
            // is written right after the enrollment.
            cmdSize += 4;
            cmdSize += 1;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = Enrollment.OCP1Encode(cmdData, idx);
            idx = OCP1.EncodeBoolean(cmdData, idx, IsMember);
            var cmdParams = new Parameters(2, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), cmdParams)).status;
        }

        public async Task SetEnrollment(OcaGrouperEnrollment Enrollment, OcaBoolean IsMember)
        {
            var status = await TrySetEnrollment(Enrollment, IsMember);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.11 takes a group index as a 2-byte value and replies with an OCP1 array of
        /// OcaGrouperCitizen.
        /// </summary>
        public async Task<Object> TryGetGroupMemberList(OcaUint16 Index)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 2;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = OCP1.EncodeUInt16(cmdData, idx, Index);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            idx = 0;
            OcaGrouperCitizen[] Value;
            idx = OCP1.DecodeArray<OcaGrouperCitizen>(respParams.data, idx, out Value, OcaGrouperCitizen.OCP1Decode);
            return Value;
        }

        public async Task<OcaGrouperCitizen[]> GetGroupMemberList(OcaUint16 Index)
        {
            var result = await TryGetGroupMemberList(Index);
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaGrouperCitizen[])result;
        }

        /// <summary>
        /// Reads the ActuatorOrSensor flag through method 3.12 with no arguments, decoding a single
        /// boolean.
        /// </summary>
        public async Task<Object> TryGetActuatorOrSensor()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaBoolean Value;
            idx = OCP1.DecodeBoolean(respParams.data, idx, out Value);
            return Value;
        }

        /// <summary>
        /// Actuator or a sensor, if true then sensor
        /// </summary>
        public async Task<OcaBoolean> GetActuatorOrSensor()
        {
            var result = await TryGetActuatorOrSensor();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaBoolean)result;
        }

        /// <summary>
        /// Writes the flag as a 1-byte boolean, sends it with method 3.13 and returns the status
        /// only.
        /// </summary>
        public async Task<OcaStatus> TrySetActuatorOrSensor(OcaBoolean ActuatorOrSensor)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 1;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = OCP1.EncodeBoolean(cmdData, idx, ActuatorOrSensor);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13), cmdParams)).status;
        }

        /// <summary>
        /// Actuator or a sensor, if true then sensor
        /// </summary>
        public async Task SetActuatorOrSensor(OcaBoolean ActuatorOrSensor)
        {
            var status = await TrySetActuatorOrSensor(ActuatorOrSensor);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Method 3.14 with no arguments; the mode is decoded by EncodersOcaGrouperMode rather than
        /// by an OCP1 primitive.
        /// </summary>
        public async Task<Object> TryGetMode()
        {
            // Marshall OCA command
            var cmdParams = new Parameters() ;
            // Send command
            var resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 14), cmdParams);
            if (resp.status != OcaStatus.OK)
            {
                return resp.status;
            }
            // Unmarshall OCA response
            var respParams = resp.parameters;
            OcaUint32 idx = 0;
            OcaGrouperMode Value;
            idx = EncodersOcaGrouperMode.OCP1Decode(respParams.data, idx, out Value);
            return Value;
        }

        /// <summary>
        /// Get the Mode property using the GetMode method.
        /// </summary>

        public async Task<OcaGrouperMode> GetMode()
        {
            var result = await TryGetMode();
            if (result is OcaStatus st)
            {
                if (st != OcaStatus.OK)
                {
                    throw new CommandError(st);
                }
            }
            return (OcaGrouperMode)result;
        }

        /// <summary>
        /// The mode is written into a 1-byte buffer by EncodersOcaGrouperMode.OCP1Encode and sent
        /// with method 3.15.
        /// </summary>
        public async Task<OcaStatus> TrySetMode(OcaGrouperMode Mode)
        {
            // Marshall OCA command
            var cmdSize = 0;
            cmdSize += 1;
            var cmdData = new byte[cmdSize];
            OcaUint32 idx = 0;
            idx = EncodersOcaGrouperMode.OCP1Encode(cmdData, idx, Mode);
            var cmdParams = new Parameters(1, cmdData);
            // Send command
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 15), cmdParams)).status;
        }

        public async Task SetMode(OcaGrouperMode Mode)
        {
            var status = await TrySetMode(Mode);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Backing delegate for StatusChange, changed only by the accessors below under EventLock.
        /// Null means no local handlers are attached, and its changes to and from null drive the
        /// device subscription.
        /// </summary>
        private event EventHandler<Tuple<OcaUint16, OcaUint16, OcaGrouperStatusChangeType>> _StatusChange;
        /// <summary>
        /// The device calls this with the raw event parameters. It decodes the group index, the
        /// citizen index and the change type in that order, then raises StatusChange with them as a
        /// Tuple.
        /// </summary>
        private void _StatusChangeHandler(Object sender, Parameters p)
        {
            // The delegate is copied first, so a handler removed at the same moment cannot make
            // the field null between the check and the call.
            var Event = _StatusChange;
            if (Event == null)
            {
                return;
            }
            // Unmarshall event arguments
            OcaUint32 idx = 0;
            OcaUint16 GroupIndex;
            idx = OCP1.DecodeUInt16(p.data, idx, out GroupIndex);
            OcaUint16 CitizenIndex;
            idx = OCP1.DecodeUInt16(p.data, idx, out CitizenIndex);
            OcaGrouperStatusChangeType StatusChangeType;
            idx = EncodersOcaGrouperStatusChangeType.OCP1Decode(p.data, idx, out StatusChangeType);
            // Raise event
            Event(this, new Tuple<OcaUint16, OcaUint16, OcaGrouperStatusChangeType>(GroupIndex, CitizenIndex, StatusChangeType));
        }

        /// <summary>
        /// Notify observers that the status of a citizen has changed in some way
        /// </summary>
        public event EventHandler<Tuple<OcaUint16, OcaUint16, OcaGrouperStatusChangeType>> StatusChange
        {
            add
            {
                lock (EventLock)
                {
                    // Only the first handler added triggers a device subscription to event 3.1
                    // with _StatusChangeHandler; later handlers just join the delegate.
                    if (_StatusChange == null)
                    {
                        // Event accessors cannot be async, so the Subscribe task is not awaited
                        // here and is handed to HandleAsyncError.
                        HandleAsyncError(device.Subscribe(new OcaEvent(ObjectNumber, new OcaEventID(3, 1)), _StatusChangeHandler));
                    }
                    _StatusChange += value;
                }
            }
            remove
            {
                lock (EventLock)
                {
                    _StatusChange -= value;
                    // The device subscription is dropped only when a removal leaves no handler, so
                    // it stays active while any handler remains.
                    if (_StatusChange == null)
                    {
                        HandleAsyncError(device.Unsubscribe(new OcaEvent(ObjectNumber, new OcaEventID(3, 1)), _StatusChangeHandler));
                    }
                }
            }
        }

        /// <summary>
        /// Hides the base method with new. It starts from the list OcaAgentBase.OcaPropertyNames
        /// returns and appends this class's names after it.
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            var names = OcaAgentBase.OcaPropertyNames(); ;
            names.Add("ActuatorOrSensor");
            names.Add("Groups");
            names.Add("Citizens");
            names.Add("Mode");
            return names;
        }

        /// <summary>
        /// Resolves a property ID to its name by definition level. A level above 3 returns null, a
        /// level below 3 goes to the base class, and at level 3 PropertyIndex picks the name; for
        /// example (3, 4) gives Enrollments and (3, 6) gives null.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if(id.DefLevel > OcaGrouperBase.ClassID.Length)
            {
                return null;
            }
            if(id.DefLevel < OcaGrouperBase.ClassID.Length)
            {
                return base.GetOcaPropertyName(id); // Use the base class;
            }
            switch(id.PropertyIndex)
            {
                case 1:
                    return "ActuatorOrSensor";
                case 2:
                    return "Groups";
                case 3:
                    return "Citizens";
                case 4:
                    return "Enrollments";
                case 5:
                    return "Mode";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Inverse of GetOcaPropertyName. Known names get level 3, taken from the ClassID length
        /// reached through OcaGrouper, with indices 1 to 5; any other name is passed to the base
        /// class.
        /// </summary>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch (name)
            {
                case "ActuatorOrSensor":
                    return new OcaPropertyID(OcaGrouper.ClassID.Length, 1);
                case "Groups":
                    return new OcaPropertyID(OcaGrouper.ClassID.Length, 2);
                case "Citizens":
                    return new OcaPropertyID(OcaGrouper.ClassID.Length, 3);
                case "Enrollments":
                    return new OcaPropertyID(OcaGrouper.ClassID.Length, 4);
                case "Mode":
                    return new OcaPropertyID(OcaGrouper.ClassID.Length, 5);
                default:
                    return base.GetOcaPropertyID(name); // Use the base class;
            }
        }

        /// <summary>
        /// Obtain the names of all properties in this class and its base classes
        /// </summary>
        public override List<string> GetAllOcaPropertyNames() => OcaGrouperBase.OcaPropertyNames();

        /// <summary>
        /// Probes a property by sending its getter with no arguments and judging the reply status.
        /// OK means present, NotImplemented means absent, and any other status throws CommandError.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            // As in GetOcaPropertyName, a level above 3 returns false without a request, and a
            // lower level is decided by the base class.
            if(id.DefLevel > OcaGrouperBase.ClassID.Length)
            {
                return false;
            }
            if(id.DefLevel < OcaGrouperBase.ClassID.Length)
            {
                return await base.PropertyExists(id); // Use the base class;
            }
            Response resp;
            var cmdParams = new Parameters();
            // Each index maps to its getter's method ID; for example, index 2 (Groups) probes 3.4,
            // the same call GetGroupList makes.
            switch(id.PropertyIndex)
            {
                case 1:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12), cmdParams);
                    break;
                case 2:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), cmdParams);
                    break;
                case 3:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), cmdParams);
                    break;
                case 5:
                    resp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 14), cmdParams);
                    break;
                // Index 4, and any index not listed, returns false without contacting the device.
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
            // Statuses other than OK and NotImplemented are not read as a yes-or-no answer, so
            // they are thrown.
            throw new CommandError(resp.status);
        }
    }
}
