/*
 * Gives a controller typed access to the one boolean property this class adds at definition level
 * 4, read with method 4.1 and written with 4.2 on the device object named by ObjectNumber. Each
 * Try method sends its request through the shared device and returns the device status instead of
 * throwing; its plain twin turns a non-OK status into a CommandError. The name and ID lookups map
 * property (4,1) to Active and pass lower levels to OcaActuatorBase. PropertyExists calls the
 * getter on the device to learn whether the property is implemented.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace ZalvaLix.AES70.Controller
{
    public class OcaIdentificationActuatorBase : OcaActuatorBase
    {
        public OcaIdentificationActuatorBase(Device device, uint ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Returns the decoded boolean on success, or the boxed OcaStatus when the device answers
        /// with anything but OK, so callers must test the type before casting. The request carries
        /// an empty parameter set.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetActive()
        {
            Parameters parameters = new Parameters();
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), parameters);
            if (response.status != OcaStatus.OK) return response.status;
            parameters = response.parameters;
            uint index = 0;
            bool result;
            index = OCP1.DecodeBoolean(parameters.data, index, out result);
            return result;
        }
        public async System.Threading.Tasks.Task<bool> GetActive()
        {
            object result = await TryGetActive();
            if (result is OcaStatus) { OcaStatus status = (OcaStatus)result; if (status != OcaStatus.OK) throw new CommandError(status); }
            return (bool)result;
        }

        /// <summary>
        /// The buffer holds one byte for the encoded boolean, and Parameters records a count of
        /// one.
        /// </summary>
        public async System.Threading.Tasks.Task<OcaStatus> TrySetActive(bool active)
        {
            Parameters parameters = null;
            {
                byte[] data = new byte[0 + 1];
                UInt32 index = 0;
                index = OCP1.EncodeBoolean(data, index, active);
                parameters = new Parameters(1, data);
            }
            Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 2), parameters);
            return response.status;
        }
        public async System.Threading.Tasks.Task SetActive(bool active)
        {
            OcaStatus status = await TrySetActive(active);
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        /// <summary>
        /// This method is static and hidden with new rather than overridden, so it must be called
        /// on this type; it returns the inherited names followed by Active.
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            List<string> list = OcaActuatorBase.OcaPropertyNames();
            list.Add("Active");
            return list;
        }

        /// <summary>
        /// Levels above 4 give null here and levels below 4 go to the base class. At level 4 only
        /// index 1 is known: (4,1) gives Active and (4,2) gives null.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if (id.DefLevel > 4) return null;
            if (id.DefLevel < 4) return base.GetOcaPropertyName(id);
            if (id.PropertyIndex == 1) return "Active";
            return null;
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            if (name == "Active") return new OcaPropertyID(4, 1);
            return base.GetOcaPropertyID(name);
        }

        public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();

        /// <summary>
        /// Sends getter 4.1 and reads only the status: OK means present, NotImplemented means
        /// absent, and any other status throws CommandError. Other level-4 indexes return false
        /// without sending a request.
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

        /// <summary>
        /// Hides the inherited ClassID with this class's four-part identifier; ClassVersion 2 sits
        /// alongside it.
        /// </summary>
        public static new readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 21 };
        public static readonly ushort ClassVersion = 2;
    }
}
