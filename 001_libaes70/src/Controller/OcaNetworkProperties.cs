/*
 * Keeps a client-side cache of the eight level-3 properties of a network object and keeps it
 * current in two ways. The Fetch methods request one property each through o cast to
 * OcaNetworkBase. SynchronizeAllPropertiesHandler decodes pushed property-change payloads. Both
 * paths end in the matching private On...Changed method, which is the only place a cached field is
 * written and which then raises the generic property-changed notification and the typed event.
 * FetchAllProperties starts every fetch that is not blacklisted after those of the base class, and
 * GetAllOcaPropertyValues reports the cached values by name.
 */
#pragma warning disable CS1998 // async without await
#pragma warning disable CS1591 // Missing XML comment
namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// At definition level 3, property indexes 1 to 8 map in order to LinkType, IDAdvertised,
    /// ControlProtocol, MediaProtocol, Status, SystemInterfaces, MediaPorts and Statistics. Indexes
    /// at lower levels are left to the base class.
    /// </summary>
    public class OcaNetworkPropertiesBase : OcaAgentPropertiesBase
    {
        public static readonly ushort[] ClassID = { 1, 2, 1 };
        public static readonly ushort ClassVersion = 2;
        
        /// <summary>
        /// Null until a fetch or a CurrentChanged notification supplies a value. A NotImplemented
        /// reply leaves it null, so null means either "not fetched yet" or "not supported".
        /// </summary>
        private OcaNetworkLinkType? _LinkType;
        private event EventHandler<OcaNetworkLinkType>? _LinkTypeChanged;
        
        /// <summary>
        /// Writes the cache before notifying, so handlers that read LinkType already see the new
        /// value. The typed event is raised outside EventLock, from a single read of the delegate
        /// field.
        /// </summary>
        private void OnLinkTypeChanged(OcaNetworkLinkType v)
        {
            _LinkType = v;
            OnPropertyChanged("LinkType");
            _LinkTypeChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// The delegate field is changed under EventLock. Each add is followed by
        /// RegisterPropertyChanged and each remove by UnregisterPropertyChanged, both outside the
        /// lock, so adds and removes should be paired.
        /// </summary>
        public event EventHandler<OcaNetworkLinkType> LinkTypeChanged
        {
            add
            {
                lock (EventLock) { _LinkTypeChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _LinkTypeChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        /// <summary>
        /// The reply is either an OcaStatus or the decoded value. NotImplemented returns quietly
        /// and leaves the cache as it was. Any other status throws CommandError, which reaches the
        /// caller only when the returned task is awaited.
        /// </summary>
        public async Task FetchLinkType()
        {
            object response = await ((OcaNetworkBase) o).TryGetLinkType();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OcaNetworkLinkType result = (OcaNetworkLinkType) response;
            OnLinkTypeChanged(result);
        }
        
        /// <summary>
        /// Read-only, with no setter. This value changes only through FetchLinkType or a level-3,
        /// index-1 notification.
        /// </summary>
        public OcaNetworkLinkType? LinkType => _LinkType;
        
        
        /// <summary>
        /// Stores the array passed to OnIDAdvertisedChanged as is, without copying it.
        /// </summary>
        private byte[]? _IDAdvertised;
        private event EventHandler<byte[]>? _IDAdvertisedChanged;
        
        private void OnIDAdvertisedChanged(byte[] v)
        {
            _IDAdvertised = v;
            OnPropertyChanged("IDAdvertised");
            _IDAdvertisedChanged?.Invoke(this, v);
        }
        
        public event EventHandler<byte[]> IDAdvertisedChanged
        {
            add
            {
                lock (EventLock) { _IDAdvertisedChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _IDAdvertisedChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        /// <summary>
        /// Same reply handling as FetchLinkType: NotImplemented is silent, any other status throws
        /// CommandError, and otherwise the reply is treated as a byte array.
        /// </summary>
        public async Task FetchIDAdvertised()
        {
            object response = await ((OcaNetworkBase) o).TryGetIDAdvertised();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            byte[] result = (byte[]) response;
            OnIDAdvertisedChanged(result);
        }
        
        /// <summary>
        /// One of the two writable properties in this class; the other is SystemInterfaces.
        /// </summary>
        public byte[]? IDAdvertised
        {
            get => _IDAdvertised;
            // Sends value to SetIDAdvertised, null included, and hands the resulting task to
            // HandleAsyncError without awaiting it. The getter keeps returning the old cached
            // array until a fetch or a change notification calls OnIDAdvertisedChanged.
            set => HandleAsyncError(((OcaNetworkBase) o).SetIDAdvertised(value));
        }
        
        
        
        private OcaNetworkControlProtocol? _ControlProtocol;
        private event EventHandler<OcaNetworkControlProtocol>? _ControlProtocolChanged;
        
        private void OnControlProtocolChanged(OcaNetworkControlProtocol v)
        {
            _ControlProtocol = v;
            OnPropertyChanged("ControlProtocol");
            _ControlProtocolChanged?.Invoke(this, v);
        }
        
        public event EventHandler<OcaNetworkControlProtocol> ControlProtocolChanged
        {
            add
            {
                lock (EventLock) { _ControlProtocolChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _ControlProtocolChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        public async Task FetchControlProtocol()
        {
            object response = await ((OcaNetworkBase) o).TryGetControlProtocol();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OcaNetworkControlProtocol result = (OcaNetworkControlProtocol) response;
            OnControlProtocolChanged(result);
        }
        
        /// <summary>
        /// Read-only; updated by FetchControlProtocol or a level-3, index-3 notification.
        /// </summary>
        public OcaNetworkControlProtocol? ControlProtocol => _ControlProtocol;
        
        
        
        private OcaNetworkMediaProtocol? _MediaProtocol;
        private event EventHandler<OcaNetworkMediaProtocol>? _MediaProtocolChanged;
        
        private void OnMediaProtocolChanged(OcaNetworkMediaProtocol v)
        {
            _MediaProtocol = v;
            OnPropertyChanged("MediaProtocol");
            _MediaProtocolChanged?.Invoke(this, v);
        }
        
        public event EventHandler<OcaNetworkMediaProtocol> MediaProtocolChanged
        {
            add
            {
                lock (EventLock) { _MediaProtocolChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _MediaProtocolChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        public async Task FetchMediaProtocol()
        {
            object response = await ((OcaNetworkBase) o).TryGetMediaProtocol();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OcaNetworkMediaProtocol result = (OcaNetworkMediaProtocol) response;
            OnMediaProtocolChanged(result);
        }
        
        /// <summary>
        /// Read-only; updated by FetchMediaProtocol or a level-3, index-4 notification.
        /// </summary>
        public OcaNetworkMediaProtocol? MediaProtocol => _MediaProtocol;
        
        
        
        private OcaNetworkStatus? _Status;
        private event EventHandler<OcaNetworkStatus>? _StatusChanged;
        
        private void OnStatusChanged(OcaNetworkStatus v)
        {
            _Status = v;
            OnPropertyChanged("Status");
            _StatusChanged?.Invoke(this, v);
        }
        
        public event EventHandler<OcaNetworkStatus> StatusChanged
        {
            add
            {
                lock (EventLock) { _StatusChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _StatusChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        public async Task FetchStatus()
        {
            object response = await ((OcaNetworkBase) o).TryGetStatus();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OcaNetworkStatus result = (OcaNetworkStatus) response;
            OnStatusChanged(result);
        }
        
        /// <summary>
        /// Read-only; updated by FetchStatus or a level-3, index-5 notification.
        /// </summary>
        public OcaNetworkStatus? Status => _Status;
        
        
        private OcaNetworkSystemInterfaceID[]? _SystemInterfaces;
        private event EventHandler<OcaNetworkSystemInterfaceID[]>? _SystemInterfacesChanged;
        
        private void OnSystemInterfacesChanged(OcaNetworkSystemInterfaceID[] v)
        {
            _SystemInterfaces = v;
            OnPropertyChanged("SystemInterfaces");
            _SystemInterfacesChanged?.Invoke(this, v);
        }
        
        public event EventHandler<OcaNetworkSystemInterfaceID[]> SystemInterfacesChanged
        {
            add
            {
                lock (EventLock) { _SystemInterfacesChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _SystemInterfacesChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        public async Task FetchSystemInterfaces()
        {
            object response = await ((OcaNetworkBase) o).TryGetSystemInterfaces();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OcaNetworkSystemInterfaceID[] result = (OcaNetworkSystemInterfaceID[]) response;
            OnSystemInterfacesChanged(result);
        }
        
        public OcaNetworkSystemInterfaceID[]? SystemInterfaces
        {
            get => _SystemInterfaces;
            // Like the IDAdvertised setter, this only sends the request. The cached array changes
            // once FetchSystemInterfaces or an index-6 notification delivers the new value.
            set => HandleAsyncError(((OcaNetworkBase) o).SetSystemInterfaces(value));
        }
        
        
        
        private uint[]? _MediaPorts;
        private event EventHandler<uint[]>? _MediaPortsChanged;
        
        private void OnMediaPortsChanged(uint[] v)
        {
            _MediaPorts = v;
            OnPropertyChanged("MediaPorts");
            _MediaPortsChanged?.Invoke(this, v);
        }
        
        public event EventHandler<uint[]> MediaPortsChanged
        {
            add
            {
                lock (EventLock) { _MediaPortsChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _MediaPortsChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        public async Task FetchMediaPorts()
        {
            object response = await ((OcaNetworkBase) o).TryGetMediaPorts();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            uint[] result = (uint[]) response;
            OnMediaPortsChanged(result);
        }
        
        /// <summary>
        /// Read-only; in notifications each element is decoded as a 32-bit unsigned integer.
        /// </summary>
        public uint[]? MediaPorts => _MediaPorts;
        
        
        
        private OcaNetworkStatistics? _Statistics;
        private event EventHandler<OcaNetworkStatistics>? _StatisticsChanged;
        
        private void OnStatisticsChanged(OcaNetworkStatistics v)
        {
            _Statistics = v;
            OnPropertyChanged("Statistics");
            _StatisticsChanged?.Invoke(this, v);
        }
        
        public event EventHandler<OcaNetworkStatistics> StatisticsChanged
        {
            add
            {
                lock (EventLock) { _StatisticsChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _StatisticsChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        public async Task FetchStatistics()
        {
            object response = await ((OcaNetworkBase) o).TryGetStatistics();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OcaNetworkStatistics result = (OcaNetworkStatistics) response;
            OnStatisticsChanged(result);
        }
        
        /// <summary>
        /// Read-only; updated by FetchStatistics or a level-3, index-8 notification.
        /// </summary>
        public OcaNetworkStatistics? Statistics => _Statistics;
        
        
        /// <summary>
        /// Example: DefLevel 3 with PropertyIndex 6 decodes an OcaNetworkSystemInterfaceID array
        /// from offset 0 and updates SystemInterfaces. DefLevel 2 goes to the base class. DefLevel
        /// 4 is dropped here and does not reach the base.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Only level-3 IDs reach the switch below. Lower levels are forwarded and return at
            // once, so the base handler is never followed by a second lookup here.
            if (ID.DefLevel > 3) return;
            else if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
            // Each payload is decoded from offset 0 before the change type is checked. Another
            // change type therefore still decodes but leaves the cache and events unchanged. An
            // index outside 1 to 8 matches no case and does nothing.
            switch (ID.PropertyIndex)
            {
                case 1:
                {
                    EncodersOcaNetworkLinkType.OCP1Decode(data, 0, out OcaNetworkLinkType v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnLinkTypeChanged(v);
                    break;
                }
                case 2:
                {
                    OCP1.DecodeBlob(data, 0, out byte[] v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnIDAdvertisedChanged(v);
                    break;
                }
                case 3:
                {
                    EncodersOcaNetworkControlProtocol.OCP1Decode(data, 0, out OcaNetworkControlProtocol v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnControlProtocolChanged(v);
                    break;
                }
                case 4:
                {
                    EncodersOcaNetworkMediaProtocol.OCP1Decode(data, 0, out OcaNetworkMediaProtocol v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnMediaProtocolChanged(v);
                    break;
                }
                case 5:
                {
                    EncodersOcaNetworkStatus.OCP1Decode(data, 0, out OcaNetworkStatus v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnStatusChanged(v);
                    break;
                }
                case 6:
                {
                    // Each element is decoded with OcaNetworkSystemInterfaceID.OCP1Decode.
                    OCP1.DecodeArray(data, 0, out OcaNetworkSystemInterfaceID[] v, OcaNetworkSystemInterfaceID.OCP1Decode);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnSystemInterfacesChanged(v);
                    break;
                }
                case 7:
                {
                    OCP1.DecodeArray(data, 0, out uint[] v, OCP1.DecodeUInt32);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnMediaPortsChanged(v);
                    break;
                }
                case 8:
                {
                    OcaNetworkStatistics.OCP1Decode(data, 0, out OcaNetworkStatistics v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnStatisticsChanged(v);
                    break;
                }
            }
        }
        
        /// <summary>
        /// Calling a Fetch method starts it at once, so the returned list holds tasks already
        /// running, with the base tasks first. Names in blacklist must match the property names
        /// exactly, and null fetches everything. Example: a blacklist of {"Status"} adds seven
        /// tasks to the base list.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
        {
            var ops = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("LinkType")) ops.Add(FetchLinkType());
            if (blacklist == null || !blacklist.Contains("IDAdvertised")) ops.Add(FetchIDAdvertised());
            if (blacklist == null || !blacklist.Contains("ControlProtocol")) ops.Add(FetchControlProtocol());
            if (blacklist == null || !blacklist.Contains("MediaProtocol")) ops.Add(FetchMediaProtocol());
            if (blacklist == null || !blacklist.Contains("Status")) ops.Add(FetchStatus());
            if (blacklist == null || !blacklist.Contains("SystemInterfaces")) ops.Add(FetchSystemInterfaces());
            if (blacklist == null || !blacklist.Contains("MediaPorts")) ops.Add(FetchMediaPorts());
            if (blacklist == null || !blacklist.Contains("Statistics")) ops.Add(FetchStatistics());
            return ops;
        }
        
        /// <summary>
        /// Dictionary.Add throws if the base dictionary already holds one of these names.
        /// Properties not yet fetched, or answered with NotImplemented, are stored as null.
        /// </summary>
        public override Dictionary<string, object?> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add("LinkType", LinkType);
            ret.Add("IDAdvertised", IDAdvertised);
            ret.Add("ControlProtocol", ControlProtocol);
            ret.Add("MediaProtocol", MediaProtocol);
            ret.Add("Status", Status);
            ret.Add("SystemInterfaces", SystemInterfaces);
            ret.Add("MediaPorts", MediaPorts);
            ret.Add("Statistics", Statistics);
            return ret;
        }
        
        /// <summary>
        /// The Fetch methods and setters cast o to OcaNetworkBase, so those calls throw
        /// InvalidCastException when o is not one.
        /// </summary>
        public OcaNetworkPropertiesBase (ObjectBase o):base(o) { }
    }

    /// <summary>
    /// Narrows the base class to OcaNetwork. The constructor accepts only an OcaNetwork, and
    /// GetObject returns o cast back to that type.
    /// </summary>
    public class OcaNetworkProperties : OcaNetworkPropertiesBase, IRemoteProperties<OcaNetwork>
    {
        public OcaNetwork GetObject() { return (OcaNetwork) o; }
        public OcaNetworkProperties (OcaNetwork o):base(o) { }
    }
}
