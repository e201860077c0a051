using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Defines no methods or properties of its own, so its property list is exactly the inherited
    /// one.
    /// </summary>
    public class OcaBasicActuatorBase : OcaActuatorBase
    {
        /// <summary>
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Monitors a digital value of a boolean.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaBasicActuatorBase(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Lists all property names defined for OcaBasicActuatorBase
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            // Returns the actuator's list unchanged because this level adds no names.
            return OcaActuatorBase.OcaPropertyNames();
        }

        /// <summary>
        ///
        /// ClassID for the OcaBasicActuator
        ///
        /// <para>Monitors a digital value of a boolean.
        /// </para>
        /// </summary>
        public static new readonly UInt16[] ClassID = { 1, 1, 1, 1 };

        /// <summary>
        /// The ClassVersion of every OcaBasicActuatorBase must carry this value
        /// </summary>
        public static readonly UInt16 ClassVersion = 2;
    }

    /// <summary>
    /// Concrete actuator that IRemoteObject code can create and fetch.
    /// </summary>
    public class OcaBasicActuator : OcaBasicActuatorBase, IRemoteObject
    {

        /// <summary>
        /// Creates a new instance of OcaBasicActuatorProperties initialized with the properties from this
        /// object.
        /// </summary>
        public OcaBasicActuatorProperties CreateProperties()
        {
            return new OcaBasicActuatorProperties(this);
        }

        /// <summary>
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Monitors a digital value of a boolean.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaBasicActuator(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Explicit implementation so IRemoteObject callers get the typed properties object as its
        /// base type.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        /// <summary>
        /// Creates a new instance of OcaBasicActuatorProperties and then takes all properties from the remote
        /// object and stores them in the new objects.
        /// </summary>
        public async Task<OcaBasicActuatorProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var propClass = CreateProperties();
            // SynchronizeAllProperties yields tasks, and all of them must complete before the
            // object is handed back.
            await Task.WhenAll(propClass.SynchronizeAllProperties(blacklist));
            return propClass;
        }

        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist);
    }
}
