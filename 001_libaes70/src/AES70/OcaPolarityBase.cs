/*
 * Calls the polarity methods of one remote object on a Device, at definition level 4. Each command
 * comes as a Try method, which returns the non-OK OcaStatus (boxed as object for reads), and a
 * plain method, which throws CommandError instead. Name and ID lookups and PropertyExists decide
 * level 4 here and pass lower levels to OcaActuatorBase. Higher levels are rejected with null or
 * false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ZalvaLix.AES70.Controller
{
    public class OcaPolarityBase : OcaActuatorBase
    {
        public readonly static ushort[] ClassID = new ushort[] { 1, 1, 1, 3 };
        public readonly static ushort ClassVersion = 2;
        public OcaPolarityBase(Device device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }
        public async Task <object> TryGetState()
        {
            // Getter (4, 1) takes no arguments. A non-OK reply returns its status, and decoding is
            // skipped.
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), new Parameters());
            if (cmdResponse.status != OcaStatus.OK)
            {
                return cmdResponse.status;
            }
            OcaPolarityState _returnValue;
            // The polarity state is decoded starting at offset 0 of the reply data.
            EncodersOcaPolarityState.OCP1Decode(cmdResponse.parameters.data, 0, out _returnValue);
            return _returnValue;
        }
        public async Task <OcaPolarityState> GetState()
        {
            // Any OcaStatus coming back is already known to be non-OK and is thrown. Anything else
            // is the decoded state.
            var _quickCheckResult = await TryGetState();
            if (_quickCheckResult is OcaStatus)
            {
                var errorStatus = (OcaStatus)_quickCheckResult;
                if (errorStatus != OcaStatus.OK)
                {
                    throw new CommandError(errorStatus);
                }
            }
            return (OcaPolarityState)_quickCheckResult;
        }
        public async Task <OcaStatus> TrySetState(OcaPolarityState state)
        {
            // One byte is allocated for the encoded state, and the request declares one argument.
            byte[] tempBuffer____ = new byte[0 + 1];
            uint pos = 0;
            pos = EncodersOcaPolarityState.OCP1Encode(tempBuffer____, pos, state);
            Parameters parameters____ = new Parameters(1, tempBuffer____);
            var cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 2), parameters____);
            return cmdResponse.status;
        }
        public async Task SetState(OcaPolarityState state)
        {
            var cmdStatus = await TrySetState(state);
            if (cmdStatus != OcaStatus.OK)
            {
                throw new CommandError(cmdStatus);
            }
        }
        /// <summary>
        /// Hides the OcaActuatorBase static method. "State" is appended after the inherited names
        /// in the list that method returned.
        /// </summary>
        public static new List <string> OcaPropertyNames()
        {
            List <string> _base = OcaActuatorBase.OcaPropertyNames();
            _base.Add("State");
            return _base;
        }
        /* Look up the name of an inherited property. */
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Example: (5, 1) gives null, (2, 3) is resolved by OcaActuatorBase or above, (4, 1)
            // gives "State" and (4, 7) gives null.
            if (id.DefLevel > 4)
            {
                return null;
            }
            else if (id.DefLevel < 4)
            {
                return base.GetOcaPropertyName(id);
            }
            if (id.PropertyIndex == 1)
            {
                return "State";
            }
            return null;
        }
        /* Look up the ID of an inherited property. */
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // "State" maps to (4, 1). Every other name is delegated to the base lookup.
            if (name == "State")
            {
                return new OcaPropertyID(4, 1);
            }
            return base.GetOcaPropertyID(name);
        }
        /* Get the names of all supported properties. */
        public override List <string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }
        /* Check whether a property exists by querying it. */
        public override async Task <bool> PropertyExists(OcaPropertyID id)
        {
            // Level 4 probes only index 1, through getter (4, 1). Other indices at level 4 return
            // false with no request sent.
            if (id.DefLevel > 4)
            {
                return false;
            }
            else if (id.DefLevel < 4)
            {
                return await base.PropertyExists(id);
            }
            /* We are the defining class. Get the relevant property get methods. */
            Response cmdResponse;
            Parameters parameters____ = new Parameters();
            if (id.PropertyIndex == 1)
            {
                cmdResponse = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), parameters____);
            }
            else
            {
                return false;
            }
            // OK gives true and NotImplemented gives false. Any other status throws CommandError,
            // so a failed request is not reported as a missing property.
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
