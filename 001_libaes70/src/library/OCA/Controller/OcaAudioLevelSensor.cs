using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Adds the Law property at definition level 5 on top of the level sensor. Method and property
    /// IDs in this class all use level 5, which matches the five entries of its ClassID.
    /// </summary>
    public class OcaAudioLevelSensorBase : OcaLevelSensorBase
    {
        /// <summary>
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Represents a sensor monitoring a signal level.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaAudioLevelSensorBase(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// TryGetLaw: Returns the current law.
        ///
        /// <para>Returns: current law.
        /// </para>
        /// </summary>
        public async Task<object> TryGetLaw()
        {
            // Method 5.1 reads the law. A non-OK status is returned in place of the value, so
            // callers must check the type of the result before casting.
            var res = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 1));
            if (res.status != OcaStatus.OK) return res.status;

            OcaLevelMeterLaw val;
            // The law is decoded from the start of the reply data; nothing else is expected in the
            // reply.
            EncodersOcaLevelMeterLaw.OCP1Decode(res.parameters.data, 0, out val);
            return val;
        }

        /// <summary>
        /// GetLaw: Returns the current law.
        ///
        /// <para>Returns: current law.
        /// </para>
        /// </summary>
        public async Task<OcaLevelMeterLaw> GetLaw() {
            var retVal = await TryGetLaw();
            // TryGetLaw yields an OcaStatus only when the call failed, so any status seen here
            // becomes a CommandError.
            if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) throw new CommandError((OcaStatus)retVal);
            return (OcaLevelMeterLaw)retVal;
        }

        /// <summary>
        /// TrySetLaw: Sets the law to use.
        ///
        /// <para>Sets failed by: ParameterError (law: not a valid enum value).
        /// Locked (Control not local).</para>
        /// </summary>
        public async Task<OcaStatus> TrySetLaw(OcaLevelMeterLaw law)
        {
            Parameters par;
            // An encoded law takes exactly one byte, so the buffer holds nothing else.
            byte[] buf = new byte[0 
                  + 1];
            uint pos = 0;

            pos = EncodersOcaLevelMeterLaw.OCP1Encode(buf, pos, law);
            // The law is sent as a single parameter to method 5.2.
            par = new Parameters(1, buf);
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 2), par);
            return response.status;
        }

        /// <summary>
        /// SetLaw: Sets the law to use.
        ///
        /// <para>Sets failed by: ParameterError (law: not a valid enum value).
        /// Locked (Control not local).</para>
        /// </summary>
        public async Task SetLaw(OcaLevelMeterLaw law) {
            var retVal = await TrySetLaw(law);
            if (retVal != OcaStatus.OK) throw new CommandError(retVal);
        }

        /// <summary>
        ///
        /// ClassID for the OcaAudioLevelSensor
        ///
        /// <para>Represents a sensor monitoring a signal level.
        /// </para>
        /// </summary>
        public static readonly UInt16[] ClassID = { 1, 1, 2, 2, 1 };

        /// <summary>
        /// The ClassVersion of every OcaAudioLevelSensorBase must carry this value
        /// </summary>
        public static readonly UInt16 ClassVersion = 2;

        /// <summary>
        /// Lists all property names defined for OcaAudioLevelSensorBase
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            // Inherited names come first, with Law appended last.
            var list = OcaLevelSensorBase.OcaPropertyNames();
            list.Add("Law");
            return list;
        }

        /// <summary>
        /// Levels above 5 are unknown to this class and give null. Lower levels are passed up the
        /// hierarchy, and only index 1 at level 5 names Law.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if (id.DefLevel > 5) return null;
            if (id.DefLevel < 5) return base.GetOcaPropertyName(id);
            if (id.PropertyIndex == 1) return "Law";
            return null;
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            if (name == "Law") return new OcaPropertyID(5, 1);
            return base.GetOcaPropertyID(name);
        }

        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

        /// <summary>
        /// Probes Law by calling its getter. OK means present and NotImplemented means absent; any
        /// other status is raised as a CommandError rather than read as absence.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id) {
            if (id.DefLevel > 5) return false;
            if (id.DefLevel < 5) return await base.PropertyExists(id);
            Response res;
            switch (id.PropertyIndex) {
                case 1 : res = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(5, 1)); break;
                default: return false;
            }
            if (res.status == OcaStatus.OK) return true;
            if (res.status == OcaStatus.NotImplemented) return false;
            throw new CommandError(res.status);
        }

    }

    /// <summary>
    ///
    /// ClassID for the OcaAudioLevelSensor
    ///
    /// <para>Represents a sensor monitoring a signal level.
    /// </para>
    /// </summary>
    public class OcaAudioLevelSensor : OcaAudioLevelSensorBase, IRemoteObject
    {
        /// <summary>
        /// Creates a new instance of OcaAudioLevelSensorProperties initialized with the properties from this
        /// object.
        /// </summary>
        public OcaAudioLevelSensorProperties CreateProperties()
        {
            return new OcaAudioLevelSensorProperties(this);
        }

        /// <summary>
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Represents a sensor monitoring a signal level.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaAudioLevelSensor(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Lets IRemoteObject callers receive the typed properties object through its base type.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        /// <summary>
        /// Creates a new instance of OcaAudioLevelSensorProperties and then takes all properties from
        /// the remote object and stores them in the new objects.
        /// </summary>
        public async Task<OcaAudioLevelSensorProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            // The blacklist, null by default, is passed on unchanged.
            var propClass = CreateProperties();
            // Every task from SynchronizeAllProperties must finish before the filled object is
            // returned.
            await Task.WhenAll(propClass.SynchronizeAllProperties(blacklist));
            return propClass;
        }

        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist);
    }
}
