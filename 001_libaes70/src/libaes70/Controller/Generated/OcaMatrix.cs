using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// OCA Worker Properties class: Describes a matrix object. Contains all properties from the OcaMatrix Class Definition, and the base OcaWorker class. Implements types-safe property access, as well as the ability to refresh the local cache of object properties.
    /// </summary>
    
    public class OcaMatrixPropertiesBase : OcaWorkerPropertiesBase
    {
        /// <summary>
        /// OcaMatrix class: OCA Class ID
        /// </summary>
        
        public static readonly UInt16[] ClassID = { 1, 1, 5 };
        
        /// <summary>
        /// OcaMatrix class: OCA Class Version
        /// </summary>
        
        public static readonly UInt16 ClassVersion = 2;
        
        /*** OCA_P_MATRIX_MEMBERS (Member of class OcaMatrix) ***/
        
        private UInt32[,]  _Members;
        
        /// <summary>
        /// This is the private backing delegate. Subscribers go through MembersChanged, which
        /// updates it under EventLock.
        /// </summary>
        private event EventHandler<UInt32[,] > _MembersChanged;
        
        /// <summary>
        /// Helper function. Should never be called directly.
        /// </summary>
        /// <param name="v">Value of the property.</param>
        private void OnMembersChanged(UInt32[,]  v)
        {
            // The cache is assigned before OnPropertyChanged and MembersChanged fire, so handlers
            // reading Members get the new array. The same ordering applies to the other properties
            // below.
            _Members = v;
            OnPropertyChanged(nameof(Members));
            _MembersChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// This event is fired when the value of the Members property changes.
        /// </summary>
        public event EventHandler<UInt32[,] > MembersChanged
        {
            // Each subscription and removal also calls RegisterPropertyChanged or
            // UnregisterPropertyChanged. Those calls happen after EventLock is released.
            add
            {
                lock (EventLock)
                {
                    _MembersChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _MembersChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Update the cached value of the Members property.
        /// </summary>
        public async Task FetchMembers()
        {
            // The result is either an OcaStatus or a UInt32[,], and is checked before the cast. A
            // NotImplemented status leaves the cache untouched, while other statuses fault the
            // Task with CommandError.
            var response = await ((OcaMatrixBase)o).TryGetMembers();
            if (response is OcaStatus)
            {
                var status = (OcaStatus)response;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            // The two-dimensional array from the response becomes the cached value and is passed
            // to handlers as the event argument.
            var v = ((UInt32[,] )response);
            OnMembersChanged(v);
        }

        /// <summary>
        /// Get the cached value of the Members property. May use FetchMembers() to update it.
        /// </summary>
        /// <returns>Current value of property</returns>
        public UInt32[,]  Members 
        {
            get
            {
                return _Members;
            }
            set
            {
                // Unlike the nullable setters, this one has no null check before the value is
                // passed on. The task goes to HandleAsyncError and is not awaited. The cache
                // changes only after a fetch or a change notification.
                HandleAsyncError(((OcaMatrixBase)o).SetMembers( value));
            }
        }

        /*** OCA_P_MATRIX_PROXY (Member of class OcaMatrix) ***/
        
        private UInt32? _Proxy;
        
        private event EventHandler<UInt32> _ProxyChanged;
        
        /// <summary>
        /// Helper function. Should never be called directly.
        /// </summary>
        /// <param name="v">Value of the property.</param>
        private void OnProxyChanged(UInt32 v)
        {
            _Proxy = v;
            OnPropertyChanged(nameof(Proxy));
            _ProxyChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// This event is fired when the value of the Proxy property changes.
        /// </summary>
        public event EventHandler<UInt32> ProxyChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ProxyChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ProxyChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Update the cached value of the Proxy property.
        /// </summary>
        public async Task FetchProxy()
        {
            var response = await ((OcaMatrixBase)o).TryGetProxy();
            if (response is OcaStatus)
            {
                var status = (OcaStatus)response;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = ((UInt32)response);
            OnProxyChanged(v);
        }

        /// <summary>
        /// Get the cached value of the Proxy property. May use FetchProxy() to update it.
        /// </summary>
        /// <returns>Current value of property</returns>
        public UInt32?  Proxy 
        {
            get
            {
                return _Proxy;
            }
            set
            {
                // The nullable type exists for the cache's "unknown" state. A null is rejected
                // here because only a concrete UInt32 can be sent.
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaMatrixBase)o).SetProxy( value.Value));
            }
        }

        /*** OCA_P_MATRIX_PORTS_PER_ROW (Member of class OcaMatrix) ***/
        
        private byte? _PortsPerRow;
        
        private event EventHandler<byte> _PortsPerRowChanged;
        
        /// <summary>
        /// Helper function. Should never be called directly.
        /// </summary>
        /// <param name="v">Value of the property.</param>
        private void OnPortsPerRowChanged(byte v)
        {
            _PortsPerRow = v;
            OnPropertyChanged(nameof(PortsPerRow));
            _PortsPerRowChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// This event is fired when the value of the PortsPerRow property changes.
        /// </summary>
        public event EventHandler<byte> PortsPerRowChanged
        {
            add
            {
                lock (EventLock)
                {
                    _PortsPerRowChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _PortsPerRowChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Update the cached value of the PortsPerRow property.
        /// </summary>
        public async Task FetchPortsPerRow()
        {
            var response = await ((OcaMatrixBase)o).TryGetPortsPerRow();
            if (response is OcaStatus)
            {
                var status = (OcaStatus)response;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = ((byte)response);
            OnPortsPerRowChanged(v);
        }

        /// <summary>
        /// Get the cached value of the PortsPerRow property. May use FetchPortsPerRow() to update it.
        /// </summary>
        /// <returns>Current value of property</returns>
        public byte?  PortsPerRow 
        {
            get
            {
                return _PortsPerRow;
            }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaMatrixBase)o).SetPortsPerRow( value.Value));
            }
        }

        /*** OCA_P_MATRIX_PORTS_PER_COLUMN (Member of class OcaMatrix) ***/
        
        private byte? _PortsPerColumn;
        
        private event EventHandler<byte> _PortsPerColumnChanged;
        
        /// <summary>
        /// Helper function. Should never be called directly.
        /// </summary>
        /// <param name="v">Value of the property.</param>
        private void OnPortsPerColumnChanged(byte v)
        {
            _PortsPerColumn = v;
            OnPropertyChanged(nameof(PortsPerColumn));
            _PortsPerColumnChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// This event is fired when the value of the PortsPerColumn property changes.
        /// </summary>
        public event EventHandler<byte> PortsPerColumnChanged
        {
            add
            {
                lock (EventLock)
                {
                    _PortsPerColumnChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _PortsPerColumnChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Update the cached value of the PortsPerColumn property.
        /// </summary>
        public async Task FetchPortsPerColumn()
        {
            var response = await ((OcaMatrixBase)o).TryGetPortsPerColumn();
            if (response is OcaStatus)
            {
                var status = (OcaStatus)response;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = ((byte)response);
            OnPortsPerColumnChanged(v);
        }

        /// <summary>
        /// Get the cached value of the PortsPerColumn property. May use FetchPortsPerColumn() to update it.
        /// </summary>
        /// <returns>Current value of property</returns>
        public byte?  PortsPerColumn 
        {
            get
            {
                return _PortsPerColumn;
            }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaMatrixBase)o).SetPortsPerColumn( value.Value));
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
            // Levels deeper than 3 are ignored. OcaMatrix's ClassID { 1, 1, 5 } has three
            // elements, so its own properties are at level 3, and shallower levels are delegated
            // to the base class.
            if (ID.DefLevel > (ushort)3)
                return;
            if (ID.DefLevel < (ushort)3)
                base.SynchronizeAllPropertiesHandler(ID, data, type);
            else
                switch (ID.PropertyIndex)
                {
                    // The indexes handled here start at 5. Lower indexes at this level hit the
                    // default branch and are ignored.
                    case 5:
                        { // OCA_P_MATRIX_MEMBERS
                            UInt32[,]  v;
                            // Each cell is decoded with DecodeUInt32 into a two-dimensional array,
                            // read from offset 0 of the payload.
                            OCP1.DecodeMatrix(data, 0, out v, OCP1.DecodeUInt32);
                            if (type == OcaPropertyChangeType.CurrentChanged)
                                OnMembersChanged(v);
                        }
                        return;
                    case 6:
                        { // OCA_P_MATRIX_PROXY
                            UInt32 v;
                            OCP1.DecodeUInt32(data, 0, out v);
                            // The value is decoded for every change type, but only CurrentChanged
                            // reaches the cache and the events.
                            if (type == OcaPropertyChangeType.CurrentChanged)
                                OnProxyChanged(v);
                        }
                        return;
                    case 7:
                        { // OCA_P_MATRIX_PORTS_PER_ROW
                            byte v;
                            // PortsPerRow and PortsPerColumn are one byte each on the wire, so
                            // each value is limited to 0 through 255.
                            OCP1.DecodeUInt8(data, 0, out v);
                            if (type == OcaPropertyChangeType.CurrentChanged)
                                OnPortsPerRowChanged(v);
                        }
                        return;
                    case 8:
                        { // OCA_P_MATRIX_PORTS_PER_COLUMN
                            byte v;
                            OCP1.DecodeUInt8(data, 0, out v);
                            if (type == OcaPropertyChangeType.CurrentChanged)
                                OnPortsPerColumnChanged(v);
                        }
                        return;
                    // An unrecognised index at level 3 falls through without an exception or a
                    // cache update.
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
            // Base fetches come first in the returned list. All tasks are already running when
            // this returns, so awaiting them together waits for the whole refresh.
            var ret = base.FetchAllProperties(blacklist);
            
            // Names are compared with nameof values, so a blacklist must use the exact property
            // names. Passing null skips nothing.
            if (blacklist == null || !blacklist.Contains(nameof(Members)))
                ret.Add(FetchMembers());
            
            if (blacklist == null || !blacklist.Contains(nameof(Proxy)))
                ret.Add(FetchProxy());
            
            if (blacklist == null || !blacklist.Contains(nameof(PortsPerRow)))
                ret.Add(FetchPortsPerRow());
            
            if (blacklist == null || !blacklist.Contains(nameof(PortsPerColumn)))
                ret.Add(FetchPortsPerColumn());
            
            return ret;
        }

        /// <summary>
        /// Return a key-value dictionary of all inherited OCA properties and values..
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            
            // This uses Dictionary.Add, so a property name that repeats an inherited key would
            // throw. Entries may be null until the property has been fetched.
            ret.Add(nameof(Members), Members);
            
            ret.Add(nameof(Proxy), Proxy);
            
            ret.Add(nameof(PortsPerRow), PortsPerRow);
            
            ret.Add(nameof(PortsPerColumn), PortsPerColumn);
            
            return ret;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="o">Object that this instance refers to.</param>
        public OcaMatrixPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    /// <summary>
    /// OCA Worker Properties class: Describes a matrix object. Contains all properties from the OcaMatrix Class Definition, and the base OcaWorker class. Implements types-safe property access, as well as the ability to refresh the local cache of object properties.
    /// </summary>
    
    public class OcaMatrixProperties : OcaMatrixPropertiesBase, IRemoteProperties<OcaMatrix>
    {
        /// <summary>
        /// Reference to the object that this class encapsulates.
        /// </summary>
        public OcaMatrix GetObject()
        {
            // The constructor only accepts an OcaMatrix, so this cast matches the object given at
            // construction.
            return (OcaMatrix)o;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="o">Object that this instance refers to.</param>
        public OcaMatrixProperties(OcaMatrix o) : base(o)
        {
        }
    }
}
