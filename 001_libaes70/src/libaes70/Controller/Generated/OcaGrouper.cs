using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// OCA Agent Properties class: Describes a grouper object. Contains all properties from the OcaGrouper Class Definition, and the base OcaAgent class. Implements types-safe property access, as well as the ability to refresh the local cache of object properties.
    /// </summary>
    
    public class OcaGrouperPropertiesBase : OcaAgentPropertiesBase
    {
        /// <summary>
        /// OcaGrouper class: OCA Class ID
        /// </summary>
        
        public static readonly UInt16[] ClassID = { 1, 2, 2 };
        
        /// <summary>
        /// OcaGrouper class: OCA Class Version
        /// </summary>
        
        public static readonly UInt16 ClassVersion = 2;
        
        /*** OCA_P_GROUPER_ACTUATOR_OR_SENSOR (Member of class OcaGrouper) ***/
        
        private bool? _ActuatorOrSensor;
        
        /// <summary>
        /// This is the private backing delegate. The public ActuatorOrSensorChanged event guards it
        /// with EventLock, so subscribe through that event and not this field.
        /// </summary>
        private event EventHandler<bool> _ActuatorOrSensorChanged;
        
        /// <summary>
        /// Helper function. Should never be called directly.
        /// </summary>
        /// <param name="v">Value of the property.</param>
        private void OnActuatorOrSensorChanged(bool v)
        {
            // The cache is written before the notifications, so a handler that reads
            // ActuatorOrSensor inside either callback already sees the new value.
            _ActuatorOrSensor = v;
            OnPropertyChanged(nameof(ActuatorOrSensor));
            _ActuatorOrSensorChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// This event is fired when the value of the ActuatorOrSensor property changes.
        /// </summary>
        public event EventHandler<bool> ActuatorOrSensorChanged
        {
            // Every add is paired with a RegisterPropertyChanged call, and every remove with an
            // UnregisterPropertyChanged call. That call runs outside EventLock, after the delegate
            // list is updated.
            add
            {
                lock (EventLock)
                {
                    _ActuatorOrSensorChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ActuatorOrSensorChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Update the cached value of the ActuatorOrSensor property.
        /// </summary>
        public async Task FetchActuatorOrSensor()
        {
            // The response is either an OcaStatus or the property value itself, so it is
            // type-tested before the cast.
            var response = await ((OcaGrouperBase)o).TryGetActuatorOrSensor();
            if (response is OcaStatus)
            {
                var status = (OcaStatus)response;
                // NotImplemented is not treated as an error. The cache keeps its old value, which
                // stays null if it was never filled. Any other status faults the returned Task
                // with CommandError.
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = ((bool)response);
            OnActuatorOrSensorChanged(v);
        }

        /// <summary>
        /// Get the cached value of the ActuatorOrSensor property. May use FetchActuatorOrSensor() to update it.
        /// </summary>
        /// <returns>Current value of property</returns>
        public bool?  ActuatorOrSensor 
        {
            get
            {
                return _ActuatorOrSensor;
            }
            set
            {
                // The nullable type only mirrors the cache. A null cannot be sent, so it is
                // rejected here before any remote call.
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                // The set task is handed to HandleAsyncError and not awaited, so the setter
                // returns before the device answers. The cached value is not touched here. It only
                // changes through a fetch or a change notification.
                HandleAsyncError(((OcaGrouperBase)o).SetActuatorOrSensor( value.Value));
            }
        }

        /*** OCA_P_GROUPER_GROUPS (Member of class OcaGrouper) ***/
        
        private OcaGrouperGroup[]  _Groups;
        
        private event EventHandler<OcaGrouperGroup[] > _GroupsChanged;
        
        /// <summary>
        /// Helper function. Should never be called directly.
        /// </summary>
        /// <param name="v">Value of the property.</param>
        private void OnGroupsChanged(OcaGrouperGroup[]  v)
        {
            _Groups = v;
            OnPropertyChanged(nameof(Groups));
            _GroupsChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// This event is fired when the value of the Groups property changes.
        /// </summary>
        public event EventHandler<OcaGrouperGroup[] > GroupsChanged
        {
            add
            {
                lock (EventLock)
                {
                    _GroupsChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _GroupsChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Update the cached value of the Groups property.
        /// </summary>
        public async Task FetchGroups()
        {
            var response = await ((OcaGrouperBase)o).TryGetGroupList();
            if (response is OcaStatus)
            {
                var status = (OcaStatus)response;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = ((OcaGrouperGroup[] )response);
            OnGroupsChanged(v);
        }

        /// <summary>
        /// Get the cached value of the Groups property. May use FetchGroups() to update it.
        /// </summary>
        /// <returns>Current value of property</returns>
        public OcaGrouperGroup[]  Groups 
        {
            get
            {
                return _Groups;
            }
        }

        /*** OCA_P_GROUPER_CITIZENS (Member of class OcaGrouper) ***/
        
        private OcaGrouperCitizen[]  _Citizens;
        
        private event EventHandler<OcaGrouperCitizen[] > _CitizensChanged;
        
        /// <summary>
        /// Helper function. Should never be called directly.
        /// </summary>
        /// <param name="v">Value of the property.</param>
        private void OnCitizensChanged(OcaGrouperCitizen[]  v)
        {
            _Citizens = v;
            OnPropertyChanged(nameof(Citizens));
            _CitizensChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// This event is fired when the value of the Citizens property changes.
        /// </summary>
        public event EventHandler<OcaGrouperCitizen[] > CitizensChanged
        {
            add
            {
                lock (EventLock)
                {
                    _CitizensChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _CitizensChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Update the cached value of the Citizens property.
        /// </summary>
        public async Task FetchCitizens()
        {
            var response = await ((OcaGrouperBase)o).TryGetCitizenList();
            if (response is OcaStatus)
            {
                var status = (OcaStatus)response;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = ((OcaGrouperCitizen[] )response);
            OnCitizensChanged(v);
        }

        /// <summary>
        /// Get the cached value of the Citizens property. May use FetchCitizens() to update it.
        /// </summary>
        /// <returns>Current value of property</returns>
        public OcaGrouperCitizen[]  Citizens 
        {
            get
            {
                return _Citizens;
            }
        }

        /*** OCA_P_GROUPER_MODE (Member of class OcaGrouper) ***/
        
        private OcaGrouperMode? _Mode;
        
        private event EventHandler<OcaGrouperMode> _ModeChanged;
        
        /// <summary>
        /// Helper function. Should never be called directly.
        /// </summary>
        /// <param name="v">Value of the property.</param>
        private void OnModeChanged(OcaGrouperMode v)
        {
            _Mode = v;
            OnPropertyChanged(nameof(Mode));
            _ModeChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// This event is fired when the value of the Mode property changes.
        /// </summary>
        public event EventHandler<OcaGrouperMode> ModeChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ModeChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ModeChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Update the cached value of the Mode property.
        /// </summary>
        public async Task FetchMode()
        {
            var response = await ((OcaGrouperBase)o).TryGetMode();
            if (response is OcaStatus)
            {
                var status = (OcaStatus)response;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = ((OcaGrouperMode)response);
            OnModeChanged(v);
        }

        /// <summary>
        /// Get the cached value of the Mode property. May use FetchMode() to update it.
        /// </summary>
        /// <returns>Current value of property</returns>
        public OcaGrouperMode?  Mode 
        {
            get
            {
                return _Mode;
            }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaGrouperBase)o).SetMode( value.Value));
            }
        }

        /// <summary>
        /// Update cached value of all inherited properties based on the contents of an asynchronous event.
        /// </summary>
        /// <param name="ID">Identifies a particular property of a particular OCA object.</param>
        /// <param name="data">Associated property value.</param>
        /// <param name="type">Controls how to interpret associated property value.</param>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Definition levels above 3 belong to subclasses and are not handled here.
            // OcaGrouper's ClassID has three elements, so its own properties sit at level 3.
            if (ID.DefLevel > (ushort)3)
                return;
            // Lower levels are passed up the chain, so each class only decodes the property
            // indexes it defines.
            if (ID.DefLevel < (ushort)3)
                base.SynchronizeAllPropertiesHandler(ID, data, type);
            else
                switch (ID.PropertyIndex)
                {
                    // Property indexes not listed here fall to the default branch and are ignored.
                    case 1:
                        { // OCA_P_GROUPER_ACTUATOR_OR_SENSOR
                            bool v;
                            OCP1.DecodeBoolean(data, 0, out v);
                            // The payload is decoded for every change type, but the cache and
                            // events are updated only for CurrentChanged. Other change types are
                            // dropped.
                            if (type == OcaPropertyChangeType.CurrentChanged)
                                OnActuatorOrSensorChanged(v);
                        }
                        return;
                    case 2:
                        { // OCA_P_GROUPER_GROUPS
                            OcaGrouperGroup[]  v;
                            OCP1.DecodeArray(data, 0, out v, OcaGrouperGroup.OCP1Decode);
                            if (type == OcaPropertyChangeType.CurrentChanged)
                                OnGroupsChanged(v);
                        }
                        return;
                    case 3:
                        { // OCA_P_GROUPER_CITIZENS
                            OcaGrouperCitizen[]  v;
                            OCP1.DecodeArray(data, 0, out v, OcaGrouperCitizen.OCP1Decode);
                            if (type == OcaPropertyChangeType.CurrentChanged)
                                OnCitizensChanged(v);
                        }
                        return;
                    case 5:
                        { // OCA_P_GROUPER_MODE
                            OcaGrouperMode v;
                            EncodersOcaGrouperMode.OCP1Decode(data, 0, out v);
                            if (type == OcaPropertyChangeType.CurrentChanged)
                                OnModeChanged(v);
                        }
                        return;
                    // An unknown index at this level is silently ignored, with no exception.
                    default:
                        break;
                }
        }

        /// <summary>
        /// Query the OCA object for all inherited property values, and update the local cache. Return a System.Threading.Tasks.Task for each inherited property.
        /// </summary>
        /// <param name="blacklist">A list of properties not to fetch.</param>
        /// <returns>List of all pending fetch tasks.</returns>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            // Base tasks come first in the list. Each Fetch call starts its request at once, so
            // the fetches run concurrently and the caller only awaits them.
            var ret = base.FetchAllProperties(blacklist);
            
            // Blacklist entries are matched against the property names produced by nameof, for
            // example "Groups". A null blacklist fetches everything.
            if (blacklist == null || !blacklist.Contains(nameof(ActuatorOrSensor)))
                ret.Add(FetchActuatorOrSensor());
            
            if (blacklist == null || !blacklist.Contains(nameof(Groups)))
                ret.Add(FetchGroups());
            
            if (blacklist == null || !blacklist.Contains(nameof(Citizens)))
                ret.Add(FetchCitizens());
            
            if (blacklist == null || !blacklist.Contains(nameof(Mode)))
                ret.Add(FetchMode());
            
            return ret;
        }

        /// <summary>
        /// Return a key-value dictionary of all inherited OCA properties and values..
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            // Dictionary.Add throws on a duplicate key, so property names must stay unique across
            // the class chain.
            var ret = base.GetAllOcaPropertyValues();
            
            // Values are the cached ones and can be null when a property was never fetched or
            // returned NotImplemented.
            ret.Add(nameof(ActuatorOrSensor), ActuatorOrSensor);
            
            ret.Add(nameof(Groups), Groups);
            
            ret.Add(nameof(Citizens), Citizens);
            
            ret.Add(nameof(Mode), Mode);
            
            return ret;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="o">Object that this instance refers to.</param>
        public OcaGrouperPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    /// <summary>
    /// OCA Agent Properties class: Describes a grouper object. Contains all properties from the OcaGrouper Class Definition, and the base OcaAgent class. Implements types-safe property access, as well as the ability to refresh the local cache of object properties.
    /// </summary>
    
    public class OcaGrouperProperties : OcaGrouperPropertiesBase, IRemoteProperties<OcaGrouper>
    {
        /// <summary>
        /// Reference to the object that this class encapsulates.
        /// </summary>
        public OcaGrouper GetObject()
        {
            // The only constructor takes an OcaGrouper, so this cast matches the object passed in.
            return (OcaGrouper)o;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="o">Object that this instance refers to.</param>
        public OcaGrouperProperties(OcaGrouper o) : base(o)
        {
        }
    }
}
