/*
 * Gives typed access to the single level-4 property of a remote object of this class: method 4.1
 * reads it as a float range and method 4.2 writes one float. Try methods return the device status,
 * or the decoded range, without throwing, and their plain twins turn a non-OK status into
 * CommandError. The name and ID lookups map (4,1) to Temperature and pass lower levels to
 * OcaActuatorBase. PropertyExists calls the getter and reads only its status.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace ZalvaLix.AES70.Controller
{
    public class OcaTemperatureActuatorBase : OcaActuatorBase
    {
        public OcaTemperatureActuatorBase(Device device, uint ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Decodes up to three floats, value, minimum and maximum, as far as the reply's parameter
        /// count allows. A count of 2, for instance, fills value and minimum and leaves maximum at
        /// 0. A non-OK status is returned boxed instead.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetTemperature()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            byte N = parameters.count;
            float Value = 0;
            float MinValue = 0;
            float MaxValue = 0;
            // Clamping keeps surplus parameters from being read: a count of 4 is treated as 3.
            if (N > 3) N = 3;
            if (N > 0) index = OCP1.DecodeSingle(parameters.data, index, out Value);
            if (N > 1) index = OCP1.DecodeSingle(parameters.data, index, out MinValue);
            if (N > 2) index = OCP1.DecodeSingle(parameters.data, index, out MaxValue);
            return new Arguments<float,float,float>(N,Value,MinValue,MaxValue);
        }
        /// <summary>
        /// Throws CommandError when the Try call returned a status; otherwise it casts the result
        /// to the range Arguments.
        /// </summary>
        public async System.Threading.Tasks.Task<Arguments<float,float,float>> GetTemperature()
        {
            object result = await TryGetTemperature();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (Arguments<float,float,float>)result;
        }

        /// <summary>
        /// Only the target value is sent, as one four-byte float parameter to 4.2; this class
        /// offers no way to write the minimum or maximum.
        /// </summary>
        public async System.Threading.Tasks.Task<OcaStatus> TrySetTemperature(float temperature)
        {
            Parameters parameters = null;
            {
                byte[] data = new byte[0 + 4];
                UInt32 index = 0;
                index = OCP1.EncodeSingle(data, index, temperature);
                parameters = new Parameters(1, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 2), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task SetTemperature(float temperature)
        {
            OcaStatus status = await TrySetTemperature(temperature);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// This method is static and hidden rather than overridden. It returns the base names with
        /// Temperature appended, and GetAllOcaPropertyNames exposes it through the virtual call.
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            List<string> list = OcaActuatorBase.OcaPropertyNames();
            list.Add("Temperature");
            return list;
        }

        /// <summary>
        /// Levels above 4 give null and lower levels are answered by the base class. Within level 4
        /// only index 1 maps to a name; (4,2), for example, gives null.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if (id.DefLevel > 4) return null;
            if (id.DefLevel < 4) return base.GetOcaPropertyName(id);
            if (id.PropertyIndex == 1) return "Temperature";
            return null;
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            if (name == "Temperature") return new OcaPropertyID(4, 1);
            return base.GetOcaPropertyID(name);
        }

        public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();

        /// <summary>
        /// Sends getter 4.1 for index 1 and reads the status: OK gives true, NotImplemented gives
        /// false, and anything else throws CommandError. Other level-4 indexes return false with no
        /// request sent.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> PropertyExists(OcaPropertyID id)
        {
            if (id.DefLevel > 4) return false;
            if (id.DefLevel < 4) return await base.PropertyExists(id);
            Response response; 
            if (id.PropertyIndex == 1) response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), new Parameters());
            else return false;
            if (response.status == OcaStatus.OK) return true;
            if (response.status == OcaStatus.NotImplemented) return false;
            throw new CommandError(response.status);
        }

        public static new readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 20 };
        public static readonly ushort ClassVersion = 2;
    }
}
