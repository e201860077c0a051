/*
 * Sends power-manager commands to a remote object. It reads and sets the power state, lists all
 * and active power supplies, exchanges one supply for another and reads the auto-state flag.
 * Getters return either a non-OK OcaStatus or the value decoded from offset 0 of the reply,
 * setters return the status, and each unprefixed wrapper turns a non-OK status into CommandError.
 * Method IDs do not follow property indices: properties 1 to 4 are read by methods 3.1, 3.3, 3.4
 * and 3.6, and PropertyExists relies on that mapping.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalvaLix.AES70;

namespace ZalvaLix.AES70.Controller
{
    public class OcaPowerManagerBase : OcaManagerBase
    {
        /// <summary>
        /// The three-entry ClassID makes level 3 this class's own level; lower levels are handed to
        /// OcaManagerBase.
        /// </summary>
        public static readonly ushort[] ClassID = { 1, 3, 5 };
        public static readonly ushort ClassVersion = 2;

        public OcaPowerManagerBase(Device device, UInt32 ObjectNumber)
            : base(device, ObjectNumber)
        {
        }
        
        /// <summary>
        /// The return type is object so that one call can carry either a failure status or the
        /// decoded OcaPowerState.
        /// </summary>
        public async Task<object> TryGetState()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), new Parameters());

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            OcaPowerState state;
            EncodersOcaPowerState.OCP1Decode(response.parameters.data, 0, out state);

            return state;
        }

        public async Task<OcaPowerState> GetState()
        {
            var result = await TryGetState();
            // A status only comes back when it is not OK, so reaching this branch always ends in
            // CommandError.
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (OcaPowerState)result;
        }
                
        public async Task<OcaStatus> TrySetState(OcaPowerState State)
        {
            Parameters _parameters = new Parameters();
            // An OcaPowerState is encoded in 1 byte, so a single value fills the buffer.
            var _buf = new byte[0
                                + 1];

            UInt32 _index = 0;
            _index = EncodersOcaPowerState.OCP1Encode(_buf, _index, State);
            _parameters = new Parameters(1, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), _parameters);

            return response.status;
        }

        public async Task SetState(OcaPowerState State)
        {
            OcaStatus _result = await TrySetState(State);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        /// <summary>
        /// Reply data is decoded with DecodeArray, which reads each element with DecodeUInt32. A
        /// non-OK reply returns its status before any decoding happens.
        /// </summary>
        public async Task<object> TryGetPowerSupplies()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), new Parameters());

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            UInt32[] powerSupplies;
            OCP1.DecodeArray(response.parameters.data, 0, out powerSupplies, OCP1.DecodeUInt32);

            return powerSupplies;
        }

        public async Task<UInt32[]> GetPowerSupplies()
        {
            var result = await TryGetPowerSupplies();
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (UInt32[])result;
        }
        
        /// <summary>
        /// Has the same shape as TryGetPowerSupplies but sends method 3.4, so the two lists come
        /// from separate requests.
        /// </summary>
        public async Task<object> TryGetActivePowerSupplies()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), new Parameters());

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            UInt32[] activePowerSupplies;
            OCP1.DecodeArray(response.parameters.data, 0, out activePowerSupplies, OCP1.DecodeUInt32);

            return activePowerSupplies;
        }

        public async Task<UInt32[]> GetActivePowerSupplies()
        {
            var result = await TryGetActivePowerSupplies();
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (UInt32[])result;
        }

        
        public async Task<OcaStatus> TryExchangePowerSupply(UInt32 oldPsu, UInt32 newPsu, bool powerOffOld)
        {
            Parameters _parameters = new Parameters();
            // The buffer is 4 + 4 + 1 = 9 bytes. oldPsu takes offsets 0 to 3, newPsu offsets 4 to
            // 7 and the powerOffOld flag offset 8, in the order the encoders below write them.
            var _buf = new byte[0
                                + 4
                                + 4
                                + 1];

            UInt32 _index = 0;
            _index = OCP1.EncodeUInt32(_buf, _index, oldPsu);
            _index = OCP1.EncodeUInt32(_buf, _index, newPsu);
            _index = OCP1.EncodeBoolean(_buf, _index, powerOffOld);
            // The count of 3 matches the three values just encoded.
            _parameters = new Parameters(3, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), _parameters);

            return response.status;
        }

        public async Task ExchangePowerSupply(UInt32 oldPsu, UInt32 newPsu, bool powerOffOld)
        {
            OcaStatus _result = await TryExchangePowerSupply(oldPsu, newPsu, powerOffOld);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        /// <summary>
        /// Uses method 3.6, not 3.5, because 3.5 is the power-supply exchange. The flag is decoded
        /// as a boolean from offset 0.
        /// </summary>
        public async Task<object> TryGetAutoState()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), new Parameters());

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            bool autoState;
            OCP1.DecodeBoolean(response.parameters.data, 0, out autoState);

            return autoState;
        }

        public async Task<bool> GetAutoState()
        {
            var result = await TryGetAutoState();
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (bool)result;
        }
        
        // Returns a list of names of all regular properties in this class
        public new static List<string> OcaPropertyNames()
        {
            // Inherited names come first, followed by the four level-3 names in property-index
            // order, 1 to 4.
            var result = OcaManagerBase.OcaPropertyNames();
            result.Add("State");
            result.Add("PowerSupplies");
            result.Add("ActivePowerSupplies");
            result.Add("AutoState");
            return (result);
        }
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Above level 3 the result is null, and below it the base class answers. At level 3,
            // indices 1 to 5 map to names and any other index gives null.
            if (id.DefLevel > OcaPowerManagerBase.ClassID.Length)
                return null;
            else if (id.DefLevel < OcaPowerManagerBase.ClassID.Length)
                return base.GetOcaPropertyName(id);
            else if (id.PropertyIndex == 1)
                return ("State");
            else if (id.PropertyIndex == 2)
                return ("PowerSupplies");
            else if (id.PropertyIndex == 3)
                return ("ActivePowerSupplies");
            else if (id.PropertyIndex == 4)
                return ("AutoState");
            else if (id.PropertyIndex == 5)
                return ("TargetState");
            else
                return null;
        }
        /// <summary>
        /// Reverses the name lookup: a known name yields a level-3 ID, and anything else goes to
        /// OcaManagerBase, which may return null.
        /// </summary>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            if (name == "State")
                return new OcaPropertyID(3, 1);
            else if (name == "PowerSupplies")
                return new OcaPropertyID(3, 2);
            else if (name == "ActivePowerSupplies")
                return new OcaPropertyID(3, 3);
            else if (name == "AutoState")
                return new OcaPropertyID(3, 4);
            else if (name == "TargetState")
                return new OcaPropertyID(3, 5);
            else return base.GetOcaPropertyID(name);
        }
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPowerManagerBase.OcaPropertyNames();
        }

        /// <summary>
        /// Sends the getter that matches the property index and reports true on OK and false on
        /// NotImplemented; other statuses throw CommandError. Index 5 and any unlisted index return
        /// false without contacting the device.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            if (id.DefLevel > OcaPowerManagerBase.ClassID.Length)
                return false;
            else if (id.DefLevel < OcaPowerManagerBase.ClassID.Length)
                return await base.PropertyExists(id);

            Response response;
            Parameters parameters = new Parameters();
            
            if (id.PropertyIndex == 1)
                response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parameters);
            else if (id.PropertyIndex == 2)
                response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters);
            else if (id.PropertyIndex == 3)
                response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), parameters);
            else if (id.PropertyIndex == 4)
                response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), parameters);
            else return false;
            
            if (response.status == OcaStatus.OK)
                return true;
            else if (response.status == OcaStatus.NotImplemented)
                return false;
            else
                throw new CommandError(response.status);
        }
    }
}
