/*
 * Gives typed remote calls for the level-2 methods of a device object: the enabled flag, ports and
 * port names, label, owner, latency and path. Every call sends one request through
 * device.SendCommandRrq, addressed by ObjectNumber and an OcaMethodID of (2, n). Arguments are
 * encoded into a byte buffer sized up front, and each encoder returns the next write position. Try
 * methods return the non-OK OcaStatus, boxed as object for calls that yield data; the unprefixed
 * methods throw CommandError instead. Property lookups and PropertyExists answer for level 2 and
 * defer lower levels to OcaRootBase.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ZalvaLix.AES70.Controller
{
    public class OcaWorkerBase : OcaRootBase
    {
        public readonly static ushort[] ClassID = new ushort[] { 1, 1 };
        public readonly static ushort ClassVersion = 2;
        public OcaWorkerBase(Device device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }
        public async Task <object> TryGetEnabled()
        {
            // Method (2, 1) takes no arguments. On OK the boolean is decoded from offset 0 of the
            // reply data; otherwise the status itself is returned.
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 1), new Parameters());
            if (cmdResponse.status != OcaStatus.OK)
            {
                return cmdResponse.status;
            }
            bool _returnValue;
            OCP1.DecodeBoolean(cmdResponse.parameters.data, 0, out _returnValue);
            return _returnValue;
        }
        public async Task <bool> GetEnabled()
        {
            // TryGetEnabled returns an OcaStatus only when it is not OK, so any status here is
            // thrown. Otherwise the result is the decoded bool.
            var _quickCheckResult = await TryGetEnabled();
            if (_quickCheckResult is OcaStatus)
            {
                var errorStatus = (OcaStatus)_quickCheckResult;
                if (errorStatus != OcaStatus.OK)
                {
                    throw new CommandError(errorStatus);
                }
            }
            return (bool)_quickCheckResult;
        }
        public async Task <OcaStatus> TrySetEnabled(bool enabled)
        {
            // One byte holds the encoded boolean, and Parameters(1, …) declares a single argument
            // for method (2, 2).
            byte[] tempBuffer____ = new byte[0 + 1];
            uint pos = 0;
            pos = OCP1.EncodeBoolean(tempBuffer____, pos, enabled);
            Parameters parameters____ = new Parameters(1, tempBuffer____);
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 2), parameters____);
            return cmdResponse.status;
        }
        public async Task SetEnabled(bool enabled)
        {
            var cmdStatus = await TrySetEnabled(enabled);
            if (cmdStatus != OcaStatus.OK)
            {
                throw new CommandError(cmdStatus);
            }
        }
        public async Task <object> TryAddPort(string Label, OcaPortMode Mode)
        {
            // The buffer is the label's encoded length plus one byte for the mode, written in that
            // order. Example: if EncodedLengthString gives 7, 8 bytes are allocated, the label
            // fills 0–6 and the mode goes at 7.
            byte[] tempBuffer____ = new byte[0 + OCP1.EncodedLengthString(Label) + 1];
            uint pos = 0;
            pos = OCP1.EncodeString(tempBuffer____, pos, Label);
            pos = EncodersOcaPortMode.OCP1Encode(tempBuffer____, pos, Mode);
            // The count 2 must match the two values written above.
            Parameters parameters____ = new Parameters(2, tempBuffer____);
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 3), parameters____);
            if (cmdResponse.status != OcaStatus.OK)
            {
                return cmdResponse.status;
            }
            OcaPortID _returnValue;
            // On OK the ID of the newly added port is decoded from the start of the reply.
            OcaPortID.OCP1Decode(cmdResponse.parameters.data, 0, out _returnValue);
            return _returnValue;
        }
        public async Task <OcaPortID> AddPort(string Label, OcaPortMode Mode)
        {
            // Throws CommandError for a failed add. Otherwise it unboxes the OcaPortID that
            // TryAddPort decoded.
            var _quickCheckResult = await TryAddPort(Label, Mode);
            if (_quickCheckResult is OcaStatus)
            {
                var errorStatus = (OcaStatus)_quickCheckResult;
                if (errorStatus != OcaStatus.OK)
                {
                    throw new CommandError(errorStatus);
                }
            }
            return (OcaPortID)_quickCheckResult;
        }
        public async Task <OcaStatus> TryDeletePort(OcaPortID ID)
        {
            // Three bytes are reserved for the port ID that ID.OCP1Encode writes, and they are
            // sent as one argument to method (2, 4).
            byte[] tempBuffer____ = new byte[0 + 3];
            uint pos = 0;
            pos = ID.OCP1Encode(tempBuffer____, pos);
            Parameters parameters____ = new Parameters(1, tempBuffer____);
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 4), parameters____);
            return cmdResponse.status;
        }
        public async Task DeletePort(OcaPortID ID)
        {
            var cmdStatus = await TryDeletePort(ID);
            if (cmdStatus != OcaStatus.OK)
            {
                throw new CommandError(cmdStatus);
            }
        }
        public async Task <object> TryGetPorts()
        {
            // Method (2, 5) returns an array. Each element is decoded with OcaPort.OCP1Decode,
            // starting at offset 0.
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 5), new Parameters());
            if (cmdResponse.status != OcaStatus.OK)
            {
                return cmdResponse.status;
            }
            OcaPort[] _returnValue;
            OCP1.DecodeArray <OcaPort>(cmdResponse.parameters.data, 0, out _returnValue, OcaPort.OCP1Decode);
            return _returnValue;
        }
        public async Task <OcaPort[]> GetPorts()
        {
            var _quickCheckResult = await TryGetPorts();
            if (_quickCheckResult is OcaStatus)
            {
                var errorStatus = (OcaStatus)_quickCheckResult;
                if (errorStatus != OcaStatus.OK)
                {
                    throw new CommandError(errorStatus);
                }
            }
            return (OcaPort[])_quickCheckResult;
        }
        public async Task <object> TryGetPortName(OcaPortID PortID)
        {
            // The request carries the same three-byte port ID as TryDeletePort. The reply is one
            // string decoded at offset 0.
            byte[] tempBuffer____ = new byte[0 + 3];
            uint pos = 0;
            pos = PortID.OCP1Encode(tempBuffer____, pos);
            Parameters parameters____ = new Parameters(1, tempBuffer____);
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 6), parameters____);
            if (cmdResponse.status != OcaStatus.OK)
            {
                return cmdResponse.status;
            }
            string _returnValue;
            OCP1.DecodeString(cmdResponse.parameters.data, 0, out _returnValue);
            return _returnValue;
        }
        public async Task <string> GetPortName(OcaPortID PortID)
        {
            var _quickCheckResult = await TryGetPortName(PortID);
            if (_quickCheckResult is OcaStatus)
            {
                var errorStatus = (OcaStatus)_quickCheckResult;
                if (errorStatus != OcaStatus.OK)
                {
                    throw new CommandError(errorStatus);
                }
            }
            return (string)_quickCheckResult;
        }
        public async Task <OcaStatus> TrySetPortName(OcaPortID PortID, string Name)
        {
            // The port ID takes the first three bytes and the encoded name follows. The buffer is
            // therefore 3 plus the name's encoded length, and the two writes below must keep this
            // order.
            byte[] tempBuffer____ = new byte[0 + 3 + OCP1.EncodedLengthString(Name)];
            uint pos = 0;
            pos = PortID.OCP1Encode(tempBuffer____, pos);
            pos = OCP1.EncodeString(tempBuffer____, pos, Name);
            Parameters parameters____ = new Parameters(2, tempBuffer____);
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 7), parameters____);
            return cmdResponse.status;
        }
        public async Task SetPortName(OcaPortID PortID, string Name)
        {
            var cmdStatus = await TrySetPortName(PortID, Name);
            if (cmdStatus != OcaStatus.OK)
            {
                throw new CommandError(cmdStatus);
            }
        }
        public async Task <object> TryGetLabel()
        {
            // The label getter (2, 8) has no arguments and decodes a single string from the reply.
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 8), new Parameters());
            if (cmdResponse.status != OcaStatus.OK)
            {
                return cmdResponse.status;
            }
            string _returnValue;
            OCP1.DecodeString(cmdResponse.parameters.data, 0, out _returnValue);
            return _returnValue;
        }
        public async Task <string> GetLabel()
        {
            var _quickCheckResult = await TryGetLabel();
            if (_quickCheckResult is OcaStatus)
            {
                var errorStatus = (OcaStatus)_quickCheckResult;
                if (errorStatus != OcaStatus.OK)
                {
                    throw new CommandError(errorStatus);
                }
            }
            return (string)_quickCheckResult;
        }
        public async Task <OcaStatus> TrySetLabel(string label)
        {
            // The buffer is exactly the encoded label length, since the label is the only
            // argument.
            byte[] tempBuffer____ = new byte[0 + OCP1.EncodedLengthString(label)];
            uint pos = 0;
            pos = OCP1.EncodeString(tempBuffer____, pos, label);
            Parameters parameters____ = new Parameters(1, tempBuffer____);
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 9), parameters____);
            return cmdResponse.status;
        }
        public async Task SetLabel(string label)
        {
            var cmdStatus = await TrySetLabel(label);
            if (cmdStatus != OcaStatus.OK)
            {
                throw new CommandError(cmdStatus);
            }
        }
        public async Task <object> TryGetOwner()
        {
            // The owner comes back as an unsigned 32-bit value. This class offers a getter for it
            // but no setter.
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 10), new Parameters());
            if (cmdResponse.status != OcaStatus.OK)
            {
                return cmdResponse.status;
            }
            uint _returnValue;
            OCP1.DecodeUInt32(cmdResponse.parameters.data, 0, out _returnValue);
            return _returnValue;
        }
        public async Task <uint> GetOwner()
        {
            var _quickCheckResult = await TryGetOwner();
            if (_quickCheckResult is OcaStatus)
            {
                var errorStatus = (OcaStatus)_quickCheckResult;
                if (errorStatus != OcaStatus.OK)
                {
                    throw new CommandError(errorStatus);
                }
            }
            return (uint)_quickCheckResult;
        }
        public async Task <object> TryGetLatency()
        {
            // Latency is decoded as a single-precision float from offset 0.
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 11), new Parameters());
            if (cmdResponse.status != OcaStatus.OK)
            {
                return cmdResponse.status;
            }
            float _returnValue;
            OCP1.DecodeSingle(cmdResponse.parameters.data, 0, out _returnValue);
            return _returnValue;
        }
        public async Task <float> GetLatency()
        {
            var _quickCheckResult = await TryGetLatency();
            if (_quickCheckResult is OcaStatus)
            {
                var errorStatus = (OcaStatus)_quickCheckResult;
                if (errorStatus != OcaStatus.OK)
                {
                    throw new CommandError(errorStatus);
                }
            }
            return (float)_quickCheckResult;
        }
        public async Task <OcaStatus> TrySetLatency(float latency)
        {
            // Four bytes hold the float that EncodeSingle writes for method (2, 12).
            byte[] tempBuffer____ = new byte[0 + 4];
            uint pos = 0;
            pos = OCP1.EncodeSingle(tempBuffer____, pos, latency);
            Parameters parameters____ = new Parameters(1, tempBuffer____);
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 12), parameters____);
            return cmdResponse.status;
        }
        public async Task SetLatency(float latency)
        {
            var cmdStatus = await TrySetLatency(latency);
            if (cmdStatus != OcaStatus.OK)
            {
                throw new CommandError(cmdStatus);
            }
        }
        /// <summary>
        /// Unlike the other getters, this reply can hold a varying number of results, so the count
        /// in the reply decides which arrays are decoded.
        /// </summary>
        public async Task <object> TryGetPath()
        {
            Parameters parameters____ = new Parameters();
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 13), parameters____);
            if (cmdResponse.status != OcaStatus.OK)
            {
                return cmdResponse.status;
            }
            parameters____ = cmdResponse.parameters;
            uint byteIndex____ = 0;
            byte count____ = parameters____.count;
            /* Declaring return values as local variables */
            string[] decodedArg_0 = null;
            uint[] decodedArg_1 = null;
            if (count____ > 2)
            {
                count____ = 2; /* Compatibility: ignore additional parameters. */
            }
            // Each decoder returns the next byte index, so the uint array is read right after the
            // string array. Example: with count 1 only the string array is decoded and
            // decodedArg_1 stays null; with count 0 both stay null.
            if (count____ >= 1)
            {
                byteIndex____ = OCP1.DecodeArray <string>(parameters____.data, byteIndex____, out decodedArg_0, OCP1.DecodeString);
            }
            if (count____ >= 2)
            {
                byteIndex____ = OCP1.DecodeArray <uint>(parameters____.data, byteIndex____, out decodedArg_1, OCP1.DecodeUInt32);
            }
            // The possibly clamped count travels with the arrays, so callers can tell which of the
            // two were present.
            return new Arguments <string[], uint[]>(count____, decodedArg_0, decodedArg_1);
        }
        public async Task <Arguments<string[], uint[]>> GetPath()
        {
            // A non-OK status is thrown as CommandError. On success the boxed Arguments value is
            // cast back.
            var _quickCheckResult = await TryGetPath();
            if (_quickCheckResult is OcaStatus)
            {
                var errorStatus = (OcaStatus)_quickCheckResult;
                if (errorStatus != OcaStatus.OK)
                {
                    throw new CommandError(errorStatus);
                }
            }
            return (Arguments <string[], uint[]>)_quickCheckResult;
        }
        /// <summary>
        /// Hides the OcaRootBase static method. Five names are appended in property-index order 1
        /// to 5 after the inherited ones; Path has no property entry here.
        /// </summary>
        public static new List <string> OcaPropertyNames()
        {
            List <string> _base = OcaRootBase.OcaPropertyNames();
            _base.Add("Enabled");
            _base.Add("Ports");
            _base.Add("Label");
            _base.Add("Owner");
            _base.Add("Latency");
            return _base;
        }
        /* Look up the name of an inherited property. */
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Example: (3, 1) gives null, (1, 2) goes to OcaRootBase, (2, 3) gives "Label" and (2,
            // 6) gives null.
            if (id.DefLevel > 2)
            {
                return null;
            }
            else if (id.DefLevel < 2)
            {
                return base.GetOcaPropertyName(id);
            }
            if (id.PropertyIndex == 1)
            {
                return "Enabled";
            }
            if (id.PropertyIndex == 2)
            {
                return "Ports";
            }
            if (id.PropertyIndex == 3)
            {
                return "Label";
            }
            if (id.PropertyIndex == 4)
            {
                return "Owner";
            }
            if (id.PropertyIndex == 5)
            {
                return "Latency";
            }
            return null;
        }
        /* Look up the ID of an inherited property. */
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // The names map to indices 1–5 at level 2, the same numbering GetOcaPropertyName uses.
            // Unknown names fall through to OcaRootBase.
            switch (name)
            {
                case "Enabled":
                    return new OcaPropertyID(2, 1);
                case "Ports":
                    return new OcaPropertyID(2, 2);
                case "Label":
                    return new OcaPropertyID(2, 3);
                case "Owner":
                    return new OcaPropertyID(2, 4);
                case "Latency":
                    return new OcaPropertyID(2, 5);

                default:
                    return base.GetOcaPropertyID(name);
            }
        }
        /* Get the names of all supported properties. */
        public override List <string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }
        /* Check whether a property exists by querying it. */
        public override async Task <bool> PropertyExists(OcaPropertyID id)
        {
            // Levels above 2 return false with no request, and lower levels are answered by
            // OcaRootBase.
            if (id.DefLevel > 2)
            {
                return false;
            }
            else if (id.DefLevel < 2)
            {
                return await base.PropertyExists(id);
            }
            /* We are the defining class. Get the relevant property get methods. */
            Response cmdResponse;
            Parameters parameters____ = new Parameters();
            // Each property index is probed through its getter: 1 → (2, 1), 2 → (2, 5), 3 → (2,
            // 8), 4 → (2, 10), 5 → (2, 11). For example, index 2 sends a GetPorts request, and
            // index 6 returns false without contacting the device.
            if (id.PropertyIndex == 1)
            {
                cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 1), parameters____);
            }
            else if (id.PropertyIndex == 2)
            {
                cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 5), parameters____);
            }
            else if (id.PropertyIndex == 3)
            {
                cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 8), parameters____);
            }
            else if (id.PropertyIndex == 4)
            {
                cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 10), parameters____);
            }
            else if (id.PropertyIndex == 5)
            {
                cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 11), parameters____);
            }
            else
            {
                return false;
            }
            // OK gives true and NotImplemented gives false. Any other status throws CommandError,
            // so failed requests are not mistaken for absent properties.
            if (cmdResponse.status == OcaStatus.OK)
            {
                return true;
            }
            else if (cmdResponse.status == OcaStatus.NotImplemented)
            {
                return false;
            }
            else
            {
                throw new CommandError(cmdResponse.status);
            }
        }
    }
}
