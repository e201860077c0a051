/*
 * Gives a controller typed access to a remote device-manager object. Each getter or setter encodes
 * its arguments with OCP1, sends one command with a fixed method ID through the owning device via
 * SendCommandRrq, addressed to this object's number, then decodes the reply. Every operation comes
 * in two forms: a Try method that hands back a non-OK OcaStatus in place of a value, and a plain
 * method that calls it and turns any non-OK status into a CommandError. Property names and IDs are
 * translated both ways at definition level 3, and lower levels go to the base class.
 * PropertyExists probes support by calling the matching getter, and the derived class builds and
 * fetches a properties snapshot for IRemoteObject.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Device Manager Base class
    /// </summary>
    public class OcaDeviceManagerBase : OcaManagerBase
    {
        /// <summary>
        /// Declared with new, so this hides the base class's ClassID rather than overriding it. The
        /// value read depends on the static type named, OcaDeviceManagerBase.ClassID versus
        /// OcaManagerBase.ClassID, not on the runtime type of an instance.
        /// </summary>
        public new static readonly UInt16[] ClassID = { 1, 3, 1 };
        public new static readonly UInt16 ClassVersion = 2;
        /// <summary>
        /// Hands the device and object number to the base class. Every command below is addressed
        /// with base.ObjectNumber and sent through the inherited device.
        /// </summary>
        public OcaDeviceManagerBase(Device device, UInt32 ObjectNumber)
                    : base(device, ObjectNumber)
            {
            }
        /// <summary>
        /// Returns object, not ushort, so one result can carry either the decoded version or the
        /// failing status, and callers must test its runtime type. On success the reply is read as
        /// a UInt16 starting at offset 0 of the response data.
        /// </summary>
        public async Task<object> TryGetOcaVersion()
            {
                // A read takes no arguments, so an empty Parameters is sent.
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 1), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    // On failure the status itself is returned and the response data is not
                    // decoded at all.
                    return res.status;
                }
                OCP1.DecodeUInt16(res.parameters.data, 0, out ushort o);
                return o;
            }
            /// <summary>
            /// Throwing wrapper. A boxed OcaStatus from the Try method means failure and becomes a
            /// CommandError; anything else is unboxed as the value. Because the Try method returns
            /// a status only when it is not OK, the second test in the condition always holds once
            /// the first does.
            /// </summary>
            public async Task<ushort> GetOcaVersion()
            {
                object ret = await TryGetOcaVersion();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                // Unboxing needs the exact type that TryGetOcaVersion decoded; any other target
                // type would throw InvalidCastException.
                return (ushort)ret;
            }
        /// <summary>
        /// The reply is decoded with OcaModelGUID's own OCP1Decode rather than a primitive decoder
        /// from OCP1.
        /// </summary>
        public async Task<object> TryGetModelGUID()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 2), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                OcaModelGUID.OCP1Decode(res.parameters.data, 0, out OcaModelGUID o);
                return o;
            }
            public async Task<OcaModelGUID> GetModelGUID()
            {
                object ret = await TryGetModelGUID();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (OcaModelGUID)ret;
            }
        public async Task<object> TryGetSerialNumber()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 3), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                // Reads the string from offset 0. SerialNumber, DeviceName, DeviceRole,
                // UserInventoryCode, Message and DeviceRevisionID all use this same pattern and
                // differ only in method index.
                OCP1.DecodeString(res.parameters.data, 0, out string o);
                return o;
            }
            public async Task<string> GetSerialNumber()
            {
                object ret = await TryGetSerialNumber();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (string)ret;
            }
        public async Task<object> TryGetDeviceName()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 4), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                OCP1.DecodeString(res.parameters.data, 0, out string o);
                return o;
            }
            public async Task<string> GetDeviceName()
            {
                object ret = await TryGetDeviceName();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (string)ret;
            }
        /// <summary>
        /// Setter that builds a one-parameter blob from the string and sends it. Unlike the getters
        /// it returns the status as-is, OK included, because there is no value to decode.
        /// </summary>
        public async Task<OcaStatus> TrySetDeviceName(string Name)
            {
                Parameters parameters;
                {
                    // The array is sized from EncodedLengthString, so EncodeString fills it
                    // exactly. The offset it returns is where a following parameter would start.
                    byte[] blob = new byte[0 + OCP1.EncodedLengthString(Name)];
                    UInt32 bloboffset = 0;
                    bloboffset = OCP1.EncodeString(blob, bloboffset, Name);
                    // The first argument to Parameters is the count of values encoded in the blob
                    // and has to match what was written: 1 here, 2 in TrySetResetKey.
                    parameters = new Parameters(1, blob);
                }
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 5), parameters);
                return res.status;
            }
            /// <summary>
            /// Returns nothing on success; any non-OK status from TrySetDeviceName is thrown as a
            /// CommandError.
            /// </summary>
            public async Task SetDeviceName(string Name)
            {
                OcaStatus ret = await TrySetDeviceName(Name);
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        /// <summary>
        /// Decoded with OcaModelDescription's own OCP1Decode from offset 0.
        /// </summary>
        public async Task<object> TryGetModelDescription()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 6), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                OcaModelDescription.OCP1Decode(res.parameters.data, 0, out OcaModelDescription o);
                return o;
            }
            public async Task<OcaModelDescription> GetModelDescription()
            {
                object ret = await TryGetModelDescription();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (OcaModelDescription)ret;
            }
        public async Task<object> TryGetDeviceRole()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 7), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                OCP1.DecodeString(res.parameters.data, 0, out string o);
                return o;
            }
            public async Task<string> GetDeviceRole()
            {
                object ret = await TryGetDeviceRole();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (string)ret;
            }
        /// <summary>
        /// Same encoding as TrySetDeviceName, sent with method index 8.
        /// </summary>
        public async Task<OcaStatus> TrySetDeviceRole(string role)
            {
                Parameters parameters;
                {
                    byte[] blob = new byte[0 + OCP1.EncodedLengthString(role)];
                    UInt32 bloboffset = 0;
                    bloboffset = OCP1.EncodeString(blob, bloboffset, role);
                    parameters = new Parameters(1, blob);
                }
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 8), parameters);
                return res.status;
            }
            public async Task SetDeviceRole(string role)
            {
                OcaStatus ret = await TrySetDeviceRole(role);
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        public async Task<object> TryGetUserInventoryCode()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 9), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                OCP1.DecodeString(res.parameters.data, 0, out string o);
                return o;
            }
            public async Task<string> GetUserInventoryCode()
            {
                object ret = await TryGetUserInventoryCode();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (string)ret;
            }
        /// <summary>
        /// Encodes the code like the other string setters and sends it with method index 10.
        /// </summary>
        public async Task<OcaStatus> TrySetUserInventoryCode(string Code)
            {
                Parameters parameters;
                {
                    byte[] blob = new byte[0 + OCP1.EncodedLengthString(Code)];
                    UInt32 bloboffset = 0;
                    bloboffset = OCP1.EncodeString(blob, bloboffset, Code);
                    parameters = new Parameters(1, blob);
                }
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 10), parameters);
                return res.status;
            }
            public async Task SetUserInventoryCode(string Code)
            {
                OcaStatus ret = await TrySetUserInventoryCode(Code);
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        public async Task<object> TryGetEnabled()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 11), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                // The reply is decoded from offset 0 as a boolean.
                OCP1.DecodeBoolean(res.parameters.data, 0, out bool o);
                return o;
            }
            public async Task<bool> GetEnabled()
            {
                object ret = await TryGetEnabled();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (bool)ret;
            }
        public async Task<OcaStatus> TrySetEnabled(bool enabled)
            {
                Parameters parameters;
                {
                    // The buffer is fixed at one byte rather than computed from an encoded-length
                    // helper, so EncodeBoolean writes into exactly that byte.
                    byte[] blob = new byte[0 + 1];
                    UInt32 bloboffset = 0;
                    bloboffset = OCP1.EncodeBoolean(blob, bloboffset, enabled);
                    parameters = new Parameters(1, blob);
                }
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 12), parameters);
                return res.status;
            }
            public async Task SetEnabled(bool enabled)
            {
                OcaStatus ret = await TrySetEnabled(enabled);
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        public async Task<object> TryGetState()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 13), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                // Decoded with DecodeBitSet16 straight into OcaDeviceState.
                OCP1.DecodeBitSet16(res.parameters.data, 0, out OcaDeviceState o);
                return o;
            }
            public async Task<OcaDeviceState> GetState()
            {
                object ret = await TryGetState();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (OcaDeviceState)ret;
            }
        /// <summary>
        /// Encodes two parameters into one blob, in this order: Key as a fixed-length field of
        /// length 16, then Address as a variable-length blob. The count passed to Parameters is
        /// therefore 2.
        /// </summary>
        public async Task<OcaStatus> TrySetResetKey(byte[] Key, byte[] Address)
            {
                Parameters parameters;
                {
                    byte[] blob = new byte[0 + OCP1.EncodedLengthBlobFixedLen(Key, 16) + OCP1.EncodedLengthBlob(Address)];
                    UInt32 bloboffset = 0;
                    bloboffset = OCP1.EncodeBlobFixedLen(blob, bloboffset, Key, 16);
                    // Address is written at the offset that EncodeBlobFixedLen returned after Key,
                    // so the two fields sit back to back.
                    bloboffset = OCP1.EncodeBlob(blob, bloboffset, Address);
                    parameters = new Parameters(2, blob);
                }
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 14), parameters);
                return res.status;
            }
            public async Task SetResetKey(byte[] Key, byte[] Address)
            {
                OcaStatus ret = await TrySetResetKey(Key, Address);
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        public async Task<object> TryGetResetCause()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 15), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                // The reset cause is decoded by EncodersOcaResetCause, a separate encoder type,
                // and not by a method on OcaResetCause itself.
                EncodersOcaResetCause.OCP1Decode(res.parameters.data, 0, out OcaResetCause o);
                return o;
            }
            public async Task<OcaResetCause> GetResetCause()
            {
                object ret = await TryGetResetCause();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (OcaResetCause)ret;
            }
        /// <summary>
        /// An action with no arguments and no result value, so only the status comes back.
        /// </summary>
        public async Task<OcaStatus> TryClearResetCause()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 16), new Parameters());
                return res.status;
            }
            public async Task ClearResetCause()
            {
                OcaStatus ret = await TryClearResetCause();
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        public async Task<object> TryGetMessage()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 17), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                OCP1.DecodeString(res.parameters.data, 0, out string o);
                return o;
            }
            public async Task<string> GetMessage()
            {
                object ret = await TryGetMessage();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (string)ret;
            }
        /// <summary>
        /// Same encoding as the other string setters, sent with method index 18.
        /// </summary>
        public async Task<OcaStatus> TrySetMessage(string Text)
            {
                Parameters parameters;
                {
                    byte[] blob = new byte[0 + OCP1.EncodedLengthString(Text)];
                    UInt32 bloboffset = 0;
                    bloboffset = OCP1.EncodeString(blob, bloboffset, Text);
                    parameters = new Parameters(1, blob);
                }
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 18), parameters);
                return res.status;
            }
            public async Task SetMessage(string Text)
            {
                OcaStatus ret = await TrySetMessage(Text);
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        public async Task<object> TryGetManagers()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 19), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                // Decodes an array whose elements are each read by
                // OcaManagerDescriptor.OCP1Decode, which is passed in as the element decoder.
                OCP1.DecodeArray(res.parameters.data, 0, out OcaManagerDescriptor[] o, OcaManagerDescriptor.OCP1Decode);
                return o;
            }
            public async Task<OcaManagerDescriptor[]> GetManagers()
            {
                object ret = await TryGetManagers();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (OcaManagerDescriptor[])ret;
            }
        /// <summary>
        /// Method index 20, the last getter here; it decodes a string.
        /// </summary>
        public async Task<object> TryGetDeviceRevisionID()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 20), new Parameters());
                if(res.status != OcaStatus.OK)
                {
                    return res.status;
                }
                OCP1.DecodeString(res.parameters.data, 0, out string o);
                return o;
            }
            public async Task<string> GetDeviceRevisionID()
            {
                object ret = await TryGetDeviceRevisionID();
                if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK) throw new CommandError((OcaStatus)ret);
                return (string)ret;
            }
        /// <summary>
        /// Appends the level-3 names after the base class's names, in the same order as their
        /// property indices. "Busy" is left out of this list, even though GetOcaPropertyName and
        /// GetOcaPropertyID both know it.
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            List<string> base_names = OcaManagerBase.OcaPropertyNames();
            base_names.Add("ModelGUID");
            base_names.Add("SerialNumber");
            base_names.Add("ModelDescription");
            base_names.Add("DeviceName");
            base_names.Add("OcaVersion");
            base_names.Add("DeviceRole");
            base_names.Add("UserInventoryCode");
            base_names.Add("Enabled");
            base_names.Add("State");
            base_names.Add("ResetCause");
            base_names.Add("Message");
            base_names.Add("Managers");
            base_names.Add("DeviceRevisionID");
            return base_names;
        }
        /// <summary>
        /// Maps an ID to a name by definition level: above 3 gives null, below 3 goes to the base
        /// class, and at 3 the property index from 1 to 14 picks the name. For example, (3, 10)
        /// gives "Busy" and (3, 15) gives null.
        /// </summary>
        public override string? GetOcaPropertyName(OcaPropertyID id)
        {
            if(id.DefLevel > 3)
            {
                return null;
            }
            if(id.DefLevel < 3)
            {
                return base.GetOcaPropertyName(id);
            }
            if(id.PropertyIndex == 1)
            {
                return "ModelGUID";
            }
            if(id.PropertyIndex == 2)
            {
                return "SerialNumber";
            }
            if(id.PropertyIndex == 3)
            {
                return "ModelDescription";
            }
            if(id.PropertyIndex == 4)
            {
                return "DeviceName";
            }
            if(id.PropertyIndex == 5)
            {
                return "OcaVersion";
            }
            if(id.PropertyIndex == 6)
            {
                return "DeviceRole";
            }
            if(id.PropertyIndex == 7)
            {
                return "UserInventoryCode";
            }
            if(id.PropertyIndex == 8)
            {
                return "Enabled";
            }
            if(id.PropertyIndex == 9)
            {
                return "State";
            }
            if(id.PropertyIndex == 10)
            {
                return "Busy";
            }
            if(id.PropertyIndex == 11)
            {
                return "ResetCause";
            }
            if(id.PropertyIndex == 12)
            {
                return "Message";
            }
            if(id.PropertyIndex == 13)
            {
                return "Managers";
            }
            if(id.PropertyIndex == 14)
            {
                return "DeviceRevisionID";
            }
            return null;
        }
        /// <summary>
        /// The reverse of GetOcaPropertyName at level 3. Names not listed fall through to the base
        /// class, so base-level names still resolve, and unknown names get whatever the base
        /// returns.
        /// </summary>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch(name)
            {
                case "ModelGUID":
                    return new OcaPropertyID(3, 1);
                case "SerialNumber":
                    return new OcaPropertyID(3, 2);
                case "ModelDescription":
                    return new OcaPropertyID(3, 3);
                case "DeviceName":
                    return new OcaPropertyID(3, 4);
                case "OcaVersion":
                    return new OcaPropertyID(3, 5);
                case "DeviceRole":
                    return new OcaPropertyID(3, 6);
                case "UserInventoryCode":
                    return new OcaPropertyID(3, 7);
                case "Enabled":
                    return new OcaPropertyID(3, 8);
                case "State":
                    return new OcaPropertyID(3, 9);
                case "Busy":
                    return new OcaPropertyID(3, 10);
                case "ResetCause":
                    return new OcaPropertyID(3, 11);
                case "Message":
                    return new OcaPropertyID(3, 12);
                case "Managers":
                    return new OcaPropertyID(3, 13);
                case "DeviceRevisionID":
                    return new OcaPropertyID(3, 14);
                default:
                    return base.GetOcaPropertyID(name);
            }
        }
        /// <summary>
        /// Gives instance access to the static list, so a caller holding a base-class reference
        /// still gets this class's names.
        /// </summary>
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }
        /// <summary>
        /// Decides support by calling the property's getter on the device, so each check at level 3
        /// costs one request and response. A level above 3 gives false without sending anything,
        /// and a level below 3 defers to the base class.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            if(id.DefLevel > 3)
            {
                return false;
            }
            if(id.DefLevel < 3)
            {
                return await base.PropertyExists(id);
            }
            Response response;
            Parameters parameters = new Parameters();
            // Property indices map to getter method indices, which follow a different order. For
            // example, property 1 (ModelGUID) is read with method (3, 2), and property 5
            // (OcaVersion) with method (3, 1).
            if(id.PropertyIndex == 1)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 2), parameters);
            }
            else if(id.PropertyIndex == 2)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 3), parameters);
            }
            else if(id.PropertyIndex == 3)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 6), parameters);
            }
            else if(id.PropertyIndex == 4)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 4), parameters);
            }
            else if(id.PropertyIndex == 5)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 1), parameters);
            }
            else if(id.PropertyIndex == 6)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 7), parameters);
            }
            else if(id.PropertyIndex == 7)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 9), parameters);
            }
            else if(id.PropertyIndex == 8)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 11), parameters);
            }
            else if(id.PropertyIndex == 9)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 13), parameters);
            }
            else if(id.PropertyIndex == 11)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 15), parameters);
            }
            else if(id.PropertyIndex == 12)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 17), parameters);
            }
            else if(id.PropertyIndex == 13)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 19), parameters);
            }
            else if(id.PropertyIndex == 14)
            {
                response = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 20), parameters);
            }
            else
            {
                // Index 10 ("Busy") and any index outside 1 to 14 have no getter here, so they
                // report false without contacting the device.
                return false;
            }
            // Only OK and NotImplemented settle the question. Any other status is treated as an
            // error, not as a no, and is thrown as a CommandError.
            if(response.status == OcaStatus.OK)
            {
                return true;
            }
            if(response.status == OcaStatus.NotImplemented)
            {
                return false;
            }
            throw new CommandError(response.status);
        }
    }

    /// <summary>
    /// Device Manager class
    /// </summary>
    public class OcaDeviceManager : OcaDeviceManagerBase, IRemoteObject
    {
        /// <summary>
        /// Only constructs the properties object around this manager; FetchProperties also
        /// synchronises it.
        /// </summary>
        public OcaDeviceManagerProperties CreateProperties()
        {
            return new OcaDeviceManagerProperties(this);
        }
        public OcaDeviceManager(Device device, UInt32 ObjectNumber)
                    : base(device, ObjectNumber)
            {
            }
        /// <summary>
        /// Explicit IRemoteObject implementation returning the base ObjectPropertiesBase type. It
        /// forwards to the typed public method, so both paths build the same object.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }
        /// <summary>
        /// Builds the properties object and awaits every task from SynchronizeAllProperties through
        /// Task.WhenAll, so the fetches can overlap. If any task fails, the await throws only after
        /// all of them have finished. The blacklist is passed through unchanged and is null by
        /// default.
        /// </summary>
        public async Task<OcaDeviceManagerProperties> FetchProperties(HashSet<string>? blacklist = null)
        {
            OcaDeviceManagerProperties prop = CreateProperties();
            await Task.WhenAll(prop.SynchronizeAllProperties(blacklist));
            return prop;
        }
        /// <summary>
        /// Interface form that awaits the typed FetchProperties and returns its result as
        /// ObjectPropertiesBase.
        /// </summary>
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
        {
            return await FetchProperties(blacklist);
        }
    }
}
