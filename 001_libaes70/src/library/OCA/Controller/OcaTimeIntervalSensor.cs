using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Adds the Reading property at definition level 4, matching the four entries of its ClassID.
    /// </summary>
    public class OcaTimeIntervalSensorBase : OcaSensorBase
    {
        /// <summary>
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Represents a sensor monitoring a length of time.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaTimeIntervalSensorBase(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// TryGetReading: Returns a reading of the sensor.
        ///
        /// <para>Returns: Reading.
        /// </para>
        /// </summary>
        public async Task<object> TryGetReading()
        {
            Parameters par;
            // The request is sent with an empty parameter set.
            par = new Parameters();

            var res = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), par);
            if (res.status != OcaStatus.OK) return res.status;

            // How many floats are decoded depends on the reply's parameter count; they are read in
            // sequence from the start of the data.
            par = res.parameters;
            uint paramidx = 0;
            byte count = par.count;
            float Item_1 = 0;
            float Item_2 = 0;
            float Item_3 = 0;
            // The count is capped at three. A reply with count 4 decodes three floats, and the
            // fourth is ignored.
            if (count > 3) count = 3;
            // Values not sent stay 0. With count 0 nothing is decoded and all three items are 0,
            // so callers must check the returned count.
            if (count >= 1) 
            {
                paramidx = OCP1.DecodeSingle(par.data, paramidx, out Item_1);
                if (count >= 2) 
                {
                    paramidx = OCP1.DecodeSingle(par.data, paramidx, out Item_2);
                    if (count >= 3) 
                    {
                        paramidx = OCP1.DecodeSingle(par.data, paramidx, out Item_3);
                    }
                }
            }
            return new Arguments<float, float, float>(count, Item_1, Item_2, Item_3);
        }

        /// <summary>
        /// GetReading: Returns a reading of the sensor.
        ///
        /// <para>Returns: Reading.
        /// </para>
        /// </summary>
        public async Task<Arguments<float, float, float>> GetReading() {
            var retVal = await TryGetReading();
            // Any status result is a failure, because TryGetReading returns the reading on OK.
            if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) throw new CommandError((OcaStatus)retVal);
            return (Arguments<float, float, float>)retVal;
        }

        /// <summary>
        ///
        /// ClassID for the OcaTimeIntervalSensor
        ///
        /// <para>Represents a sensor monitoring a length of time.
        /// </para>
        /// </summary>
        public static readonly UInt16[] ClassID = { 1, 1, 2, 3 };

        /// <summary>
        /// The ClassVersion of every OcaTimeIntervalSensorBase must carry this value
        /// </summary>
        public static readonly UInt16 ClassVersion = 2;

        /// <summary>
        /// Lists all property names defined for OcaTimeIntervalSensorBase
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            // Reading follows the inherited sensor names.
            var list = OcaSensorBase.OcaPropertyNames();
            list.Add("Reading");
            return list;
        }

        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Higher levels give null and lower levels are passed to the base class; only index 1
            // at level 4 maps to Reading.
            if (id.DefLevel > 4) return null;
            if (id.DefLevel < 4) return base.GetOcaPropertyName(id);
            if (id.PropertyIndex == 1) return "Reading";
            return null;
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            if (name == "Reading") return new OcaPropertyID(4, 1);
            return base.GetOcaPropertyID(name);
        }

        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

        /// <summary>
        /// Probes Reading through its getter, method 4.1. OK means present and NotImplemented means
        /// absent; other statuses raise a CommandError.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id) {
            if (id.DefLevel > 4) return false;
            if (id.DefLevel < 4) return await base.PropertyExists(id);
            Response res;
            switch (id.PropertyIndex) {
                case 1 : res = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1)); break;
                default: return false;
            }
            if (res.status == OcaStatus.OK) return true;
            if (res.status == OcaStatus.NotImplemented) return false;
            throw new CommandError(res.status);
        }

    }

    /// <summary>
    ///
    /// ClassID for the OcaTimeIntervalSensor
    ///
    /// <para>Represents a sensor monitoring a length of time.
    /// </para>
    /// </summary>
    public class OcaTimeIntervalSensor : OcaTimeIntervalSensorBase, IRemoteObject
    {
        /// <summary>
        /// Creates a new instance of OcaTimeIntervalSensorProperties initialized with the properties
        /// from this object.
        /// </summary>
        public OcaTimeIntervalSensorProperties CreateProperties()
        {
            return new OcaTimeIntervalSensorProperties(this);
        }

        /// <summary>
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Represents a sensor monitoring a length of time.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaTimeIntervalSensor(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Explicit implementation so IRemoteObject callers get the typed properties object.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        /// <summary>
        /// Creates a new instance of OcaTimeIntervalSensorProperties and then takes all properties
        /// from the remote object and stores them in the new objects.
        /// </summary>
        public async Task<OcaTimeIntervalSensorProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var propClass = CreateProperties();
            // Every property task must complete before the filled object is returned.
            await Task.WhenAll(propClass.SynchronizeAllProperties(blacklist));
            return propClass;
        }

        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist);
    }
}
