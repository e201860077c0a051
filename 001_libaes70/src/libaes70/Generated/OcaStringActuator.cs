/*
 * Wraps a string actuator object on a remote device: each getter and setter sends one
 * request-response command through device.SendCommandRrq and uses OCP1 to decode or encode the
 * payload. The Try-methods return the failing OcaStatus, and the plain methods call them and throw
 * CommandError instead. Setting can be read and written here, while MaxLen can only be read.
 * Property names map to level-5 IDs, lower levels go to OcaBasicActuatorBase, and the concrete
 * class synchronizes a properties object for IRemoteObject.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    public class OcaStringActuatorBase : OcaBasicActuatorBase
    {
        public static readonly ushort[] ClassID = { 1,1,1,1,12 };
        public static readonly ushort ClassVersion = 2;
    
        public OcaStringActuatorBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
    
    
        /// <summary>
        /// Returns an OcaStatus when the reply is not OK, and otherwise the decoded string, so
        /// callers must type-test the result.
        /// </summary>
        public async Task<object> TryGetSetting()
        {
            Parameters nullParameters;
            nullParameters = new Parameters();
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 1), nullParameters);
            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }
            uint pos = 0;
            string retval;
            // Decodes one string from the start of the payload. The reply's parameter count is not
            // consulted, and the returned end position is discarded.
            OCP1.DecodeString(response.parameters.data, pos, out retval);
            return retval;
        }
    
        public async Task<string> GetSetting()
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
            return (string)retval;
        }
    
        public async Task<OcaStatus> TrySetSetting(string Value)
        {
            Parameters parameters = new Parameters();
            // The buffer is sized to the encoded length of Value, so the single encoded string
            // fits exactly.
            byte[] data = new byte[(int)(0 + OCP1.EncodedLengthString(Value))];
            uint pos = 0;
            pos = OCP1.EncodeString(data, pos, Value);
            parameters = new Parameters(1, data);
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 2), parameters);
            return response.status;
        }
    
        public async Task SetSetting(string Value)
        {
            OcaStatus status = await TrySetSetting(Value);
            if (status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }
    
        public async Task<object> TryGetMaxLen()
        {
            Parameters nullParameters;
            nullParameters = new Parameters();
            // MaxLen is read with method index 3 of level 5, while Setting uses indexes 1 and 2.
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 3), nullParameters);
            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }
            uint pos = 0;
            UInt16 retval;
            OCP1.DecodeUInt16(response.parameters.data, pos, out retval);
            return retval;
        }
    
        public async Task<UInt16> GetMaxLen()
        {
            object retval = await TryGetMaxLen();
            // As with GetSetting, any status from TryGetMaxLen throws; otherwise the boxed UInt16
            // is unboxed.
            if (retval is OcaStatus)
            {
                OcaStatus status = (OcaStatus)retval;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (UInt16)retval;
        }
    
    
        public new static List<string> OcaPropertyNames()
        {
            var ret = OcaBasicActuatorBase.OcaPropertyNames();
            ret.Add("Setting");
            ret.Add("MaxLen");
            return ret;
        }
    
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if (id.DefLevel > 5) return null;
            else if (id.DefLevel < 5) return base.GetOcaPropertyName(id);
            // Levels above 5 give null and lower levels go to the base class. At level 5, index 1
            // is Setting and index 2 is MaxLen.
            switch (id.PropertyIndex)
            {   case 1: return "Setting";
                case 2: return "MaxLen";
        
                default: return null;
            }
        }
    
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch (name)
            {   case "Setting": return new OcaPropertyID(5, 1);
                case "MaxLen": return new OcaPropertyID(5, 2);
        
                default: return base.GetOcaPropertyID(name);
            }
        }
    
        public override List<string> GetAllOcaPropertyNames()
        {
            // Routes the instance call to this class's static list, so the result holds the
            // inherited names plus Setting and MaxLen.
            return OcaPropertyNames();
        }
    
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            // Probes by calling the matching getter: OK gives true, NotImplemented gives false,
            // and other statuses throw. Unknown level-5 indexes return false without sending
            // anything.
            if (id.DefLevel > 5) return false;
            else if (id.DefLevel < 5) return await base.PropertyExists(id);
            Parameters nullParameters;
            nullParameters = new Parameters();
            Response response;
            switch (id.PropertyIndex)
            {   case 1: response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 1), nullParameters); break;
                // Property index 2 is probed with method index 3, which is the same command
                // TryGetMaxLen sends.
                case 2: response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 3), nullParameters); break;
                default: return false;
            }
            if (response.status == OcaStatus.OK) return true;
            else if (response.status == OcaStatus.NotImplemented) return false;
            else throw new CommandError(response.status);
        }
    }

    public class OcaStringActuator : OcaStringActuatorBase, IRemoteObject
    {
        public OcaStringActuatorProperties CreateProperties() { return new OcaStringActuatorProperties(this); }
        
        public OcaStringActuator(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
        ObjectPropertiesBase IRemoteObject.CreateProperties() { return CreateProperties(); }

        public async Task<OcaStringActuatorProperties> FetchProperties(HashSet<string> blacklist = null)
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
