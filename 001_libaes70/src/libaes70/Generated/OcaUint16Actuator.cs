/*
 * Wraps a 16-bit unsigned actuator object on a remote device: each getter and setter sends one
 * request-response command through device.SendCommandRrq and uses OCP1 to decode or encode the
 * payload. The Try-methods return the failing OcaStatus, and the plain methods call them and throw
 * CommandError instead. Property names map to level-5 IDs here, and lower levels go to
 * OcaBasicActuatorBase. The concrete class supports IRemoteObject by creating a properties object
 * and synchronizing it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    public class OcaUint16ActuatorBase : OcaBasicActuatorBase
    {
        public static readonly ushort[] ClassID = { 1,1,1,1,7 };
        public static readonly ushort ClassVersion = 2;
    
        public OcaUint16ActuatorBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
    
    
        /// <summary>
        /// Returns an OcaStatus when the reply is not OK, and otherwise an Arguments of up to three
        /// UInt16 values, so callers must type-test the result.
        /// </summary>
        public async Task<object> TryGetSetting()
        {
            Parameters parameters = new Parameters();
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 1), parameters);
            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }
            parameters = response.parameters;
            uint pos = 0;
            byte count = parameters.count;
            UInt16 a0 = new UInt16();
            UInt16 a1 = new UInt16();
            UInt16 a2 = new UInt16();
            // Reads at most three values: a reply count of 5 reads three and reports 3, while a
            // count of 2 decodes a0 and a1 and leaves a2 at 0.
            if (count > 3) count = 3;
            if (count >= 1)
            {
                // Each decode returns the next read position, so the values must be read in this
                // order.
                pos = OCP1.DecodeUInt16(parameters.data, pos, out a0);
                if (count >= 2)
                {
                    pos = OCP1.DecodeUInt16(parameters.data, pos, out a1);
                    if (count >= 3)
                    {
                        pos = OCP1.DecodeUInt16(parameters.data, pos, out a2);
                    }
                }
            }
            return new Arguments<UInt16, UInt16, UInt16>(count, a0, a1, a2);
        }
    
        public async Task<Arguments<UInt16, UInt16, UInt16>> GetSetting()
        {
            object retval = await TryGetSetting();
            // TryGetSetting returns a status only when it is not OK, so any status that reaches
            // here throws.
            if (retval is OcaStatus)
            {
                OcaStatus status = (OcaStatus)retval;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<UInt16, UInt16, UInt16>)retval;
        }
    
        public async Task<OcaStatus> TrySetSetting(UInt16 Setting)
        {
            Parameters parameters = new Parameters();
            // Two bytes hold exactly one encoded UInt16, which matches the parameter count of 1.
            byte[] data = new byte[0 + 2];
            uint pos = 0;
            pos = OCP1.EncodeUInt16(data, pos, Setting);
            parameters = new Parameters(1, data);
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 2), parameters);
            return response.status;
        }
    
        public async Task SetSetting(UInt16 Setting)
        {
            OcaStatus status = await TrySetSetting(Setting);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }
    
        public new static List<string> OcaPropertyNames()
        {
            var ret = OcaBasicActuatorBase.OcaPropertyNames();
            ret.Add("Setting");
            return ret;
        }
    
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Levels above 5 give null, lower levels go to the base class, and only level 5 is
            // matched by index.
            if (id.DefLevel > 5) return null;
            else if (id.DefLevel < 5) return base.GetOcaPropertyName(id);
            switch (id.PropertyIndex)
            {   case 1: return "Setting";
        
                default: return null;
            }
        }
    
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch (name)
            {   case "Setting": return new OcaPropertyID(5, 1);
        
                default: return base.GetOcaPropertyID(name);
            }
        }
    
        public override List<string> GetAllOcaPropertyNames()
        {
            // Routes the instance call to this class's static list, so the result holds the
            // inherited names plus Setting.
            return OcaPropertyNames();
        }
    
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            // Probes by calling the getter: OK gives true, NotImplemented gives false, and any
            // other status throws. An unknown level-5 index returns false without sending
            // anything.
            if (id.DefLevel > 5) return false;
            else if (id.DefLevel < 5) return await base.PropertyExists(id);
            Parameters nullParameters;
            nullParameters = new Parameters();
            Response response;
            switch (id.PropertyIndex)
            {   case 1: response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 1), nullParameters); break;
                default: return false;
            }
            if (response.status == OcaStatus.OK) return true;
            else if (response.status == OcaStatus.NotImplemented) return false;
            else throw new CommandError(response.status);
        }
    }

    public class OcaUint16Actuator : OcaUint16ActuatorBase, IRemoteObject
    {
        public OcaUint16ActuatorProperties CreateProperties() { return new OcaUint16ActuatorProperties(this); }
        
        public OcaUint16Actuator(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
        ObjectPropertiesBase IRemoteObject.CreateProperties() { return CreateProperties(); }

        public async Task<OcaUint16ActuatorProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var properties = CreateProperties();
            // All synchronization tasks are awaited together; blacklist, null by default, is
            // passed through unchanged.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) { return await FetchProperties(blacklist); }
    }
}
