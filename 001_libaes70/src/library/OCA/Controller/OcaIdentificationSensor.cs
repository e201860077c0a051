using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Adds only the Identify event at definition level 4; it has no properties of its own.
    /// </summary>
    public class OcaIdentificationSensorBase : OcaSensorBase
    {
        /// <summary>
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Represents a sensor which reports it's location when requested by another
        /// sensor.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaIdentificationSensorBase(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Backing delegate for Identify. Whether it is null decides when the device subscription
        /// is made or dropped.
        /// </summary>
        private event EventHandler _Identify;
        private void _IdentifyHandler(object sender, Parameters p)
        {
            // A local copy keeps the null check and the call on the same delegate even if
            // listeners change meanwhile.
            var eh = _Identify;
            // Event parameters are not decoded; listeners get this object as sender and null
            // arguments.
            if (eh != null) eh(this, null);
        }
        public event EventHandler Identify
        {
            add
            {
                // The lock keeps the null check and the change together, so only one device
                // subscription exists however many listeners are added.
                lock (EventLock)
                {
                    // Event 4.1 is subscribed only when the first listener arrives. The returned
                    // task goes to HandleAsyncError instead of being awaited.
                    if (_Identify == null) HandleAsyncError(device.Subscribe(new OcaEvent(ObjectNumber, new OcaEventID(4, 1)), _IdentifyHandler));
                    _Identify += value;
                }
            }
            remove
            {
                lock (EventLock)
                {
                    // The device subscription is dropped only after the last listener is removed,
                    // using the same handler that was subscribed.
                    _Identify -= value;
                    if (_Identify == null) HandleAsyncError(device.Unsubscribe(new OcaEvent(ObjectNumber, new OcaEventID(4, 1)), _IdentifyHandler));
                }
            }
        }

        /// <summary>
        /// Lists all property names defined for OcaIdentificationSensorBase
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            // This level adds no property names.
            return OcaSensorBase.OcaPropertyNames();
        }

        /// <summary>
        ///
        /// ClassID for the OcaIdentificationSensor
        ///
        /// <para>Represents a sensor which reports it's location when requested by another
        /// sensor.
        /// </para>
        /// </summary>
        public static new readonly UInt16[] ClassID = { 1, 1, 2, 6 };

        /// <summary>
        /// The ClassVersion of every OcaIdentificationSensorBase must carry this value
        /// </summary>
        public static readonly UInt16 ClassVersion = 2;
    }

    /// <summary>
    ///
    /// ClassID for the OcaIdentificationSensor
    ///
    /// <para>Represents a sensor which reports it's location when requested by another
    /// sensor.
    /// </para>
    /// </summary>
    public class OcaIdentificationSensor : OcaIdentificationSensorBase, IRemoteObject
    {

        /// <summary>
        /// Creates a new instance of OcaIdentificationSensorProperties initialized with the
        /// properties from this object.
        /// </summary>
        public OcaIdentificationSensorProperties CreateProperties()
        {
            return new OcaIdentificationSensorProperties(this);
        }

        /// <summary>
        /// The complete constructor for the base type, presenting all inherited properties.
        ///
        /// <para>Represents a sensor which reports it's location when requested by another
        /// sensor.
        /// </para>
        /// </summary>
        ///<param name="device">The Device the object is related to</param>
        ///<param name="ObjectNumber">The local object's ID</param>
        public OcaIdentificationSensor(Device device, UInt32 ObjectNumber): base(device, ObjectNumber)
        {
        }

        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        /// <summary>
        /// Creates a new instance of OcaIdentificationSensorProperties and then takes all properties
        /// from the remote object and stores them in the new objects.
        /// </summary>
        public async Task<OcaIdentificationSensorProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var propClass = CreateProperties();
            // All property tasks must finish before the object is returned.
            await Task.WhenAll(propClass.SynchronizeAllProperties(blacklist));
            return propClass;
        }

        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) => await FetchProperties(blacklist);
    }
}
