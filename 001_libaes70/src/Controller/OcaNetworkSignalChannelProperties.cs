/*
 * Keeps a client-side cache of the six level-3 properties of a network signal channel object.
 * FetchX methods query o cast to OcaNetworkSignalChannelBase, and SynchronizeAllPropertiesHandler
 * decodes pushed change payloads. Both paths end in the private On...Changed methods, which write
 * the cached field and then raise the generic notification and the typed event. Writable
 * properties only send a Set request through HandleAsyncError; their cached value changes when a
 * later fetch or notification arrives. FetchAllProperties and GetAllOcaPropertyValues extend the
 * base-class lists and dictionaries with these six properties.
 */
#pragma warning disable CS1998 // async without await
#pragma warning disable CS1591 // Missing XML comment
namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Level-3 indexes do not follow declaration order: 1 is IDAdvertised, 2 is Network, 3 is
    /// ConnectorPins, 4 is RemoteChannelID, 5 is SourceOrSink and 6 is Status.
    /// </summary>
    public class OcaNetworkSignalChannelPropertiesBase : OcaWorkerPropertiesBase
    {
        public static readonly ushort[] ClassID = { 1, 1, 6 };
        public static readonly ushort ClassVersion = 2;
        
        /// <summary>
        /// Map from uint keys to ushort values. Notifications decode the keys with
        /// OCP1.DecodeUInt32 and the values with OCP1.DecodeUInt16.
        /// </summary>
        private Dictionary<uint, ushort>? _ConnectorPins;
        private event EventHandler<Dictionary<uint, ushort>>? _ConnectorPinsChanged;
        
        /// <summary>
        /// Assigns the cache before notifying, so handlers reading ConnectorPins see the new map.
        /// The typed event is invoked outside EventLock.
        /// </summary>
        private void OnConnectorPinsChanged(Dictionary<uint, ushort> v)
        {
            _ConnectorPins = v;
            OnPropertyChanged("ConnectorPins");
            _ConnectorPinsChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// The delegate is changed under EventLock, and each add or remove is followed by
        /// RegisterPropertyChanged or UnregisterPropertyChanged outside the lock.
        /// </summary>
        public event EventHandler<Dictionary<uint, ushort>> ConnectorPinsChanged
        {
            add
            {
                lock (EventLock) { _ConnectorPinsChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _ConnectorPinsChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        /// <summary>
        /// An OcaStatus reply of NotImplemented leaves the cache unchanged. Any other status throws
        /// CommandError when the task is awaited, and a non-status reply is stored as the map.
        /// </summary>
        public async Task FetchConnectorPins()
        {
            object response = await ((OcaNetworkSignalChannelBase) o).TryGetConnectorPins();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            Dictionary<uint, ushort> result = (Dictionary<uint, ushort>) response;
            OnConnectorPinsChanged(result);
        }
        
        /// <summary>
        /// Read-only; updated only by FetchConnectorPins or a level-3, index-3 notification.
        /// </summary>
        public Dictionary<uint, ushort>? ConnectorPins => _ConnectorPins;
        
        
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

        
        
        public async Task FetchIDAdvertised()
        {
            object response = await ((OcaNetworkSignalChannelBase) o).TryGetIDAdvertised();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            byte[] result = (byte[]) response;
            OnIDAdvertisedChanged(result);
        }
        
        public byte[]? IDAdvertised
        {
            get => _IDAdvertised;
            // Passes value, null included, to SetIDAdvertised. The task goes to HandleAsyncError,
            // and the getter still returns the previous array until OnIDAdvertisedChanged runs.
            set => HandleAsyncError(((OcaNetworkSignalChannelBase) o).SetIDAdvertised(value));
        }
        
        
        
        /// <summary>
        /// Nullable so that "not fetched yet" is distinct from the value 0.
        /// </summary>
        private uint? _Network;
        private event EventHandler<uint>? _NetworkChanged;
        
        private void OnNetworkChanged(uint v)
        {
            _Network = v;
            OnPropertyChanged("Network");
            _NetworkChanged?.Invoke(this, v);
        }
        
        public event EventHandler<uint> NetworkChanged
        {
            add
            {
                lock (EventLock) { _NetworkChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _NetworkChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        public async Task FetchNetwork()
        {
            object response = await ((OcaNetworkSignalChannelBase) o).TryGetNetwork();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            uint result = (uint) response;
            OnNetworkChanged(result);
        }
        
        /// <summary>
        /// Example: setting Network = 5 sends SetNetwork(5), but reading Network still gives the
        /// old value until FetchNetwork or an index-2 notification calls OnNetworkChanged.
        /// </summary>
        public uint? Network
        {
            get => _Network;
            set
            {
                // SetNetwork takes a plain uint, so null is rejected here, synchronously and
                // before any request is sent. The byte-array setters pass null on instead.
                if (!value.HasValue) { throw new ArgumentException("Argument cannot be null."); }
                HandleAsyncError(((OcaNetworkSignalChannelBase) o).SetNetwork((uint) value));
            }
        }
        
        
        
        private byte[]? _RemoteChannelID;
        private event EventHandler<byte[]>? _RemoteChannelIDChanged;
        
        private void OnRemoteChannelIDChanged(byte[] v)
        {
            _RemoteChannelID = v;
            OnPropertyChanged("RemoteChannelID");
            _RemoteChannelIDChanged?.Invoke(this, v);
        }
        
        public event EventHandler<byte[]> RemoteChannelIDChanged
        {
            add
            {
                lock (EventLock) { _RemoteChannelIDChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _RemoteChannelIDChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        
        public async Task FetchRemoteChannelID()
        {
            object response = await ((OcaNetworkSignalChannelBase) o).TryGetRemoteChannelID();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            byte[] result = (byte[]) response;
            OnRemoteChannelIDChanged(result);
        }
        
        public byte[]? RemoteChannelID
        {
            get => _RemoteChannelID;
            // Sends the request only; the cached RemoteChannelID changes through
            // FetchRemoteChannelID or an index-4 notification.
            set => HandleAsyncError(((OcaNetworkSignalChannelBase) o).SetRemoteChannelID(value));
        }
        
        
        
        private OcaNetworkMediaSourceOrSink? _SourceOrSink;
        private event EventHandler<OcaNetworkMediaSourceOrSink>? _SourceOrSinkChanged;
        
        private void OnSourceOrSinkChanged(OcaNetworkMediaSourceOrSink v)
        {
            _SourceOrSink = v;
            OnPropertyChanged("SourceOrSink");
            _SourceOrSinkChanged?.Invoke(this, v);
        }
        
        public event EventHandler<OcaNetworkMediaSourceOrSink> SourceOrSinkChanged
        {
            add
            {
                lock (EventLock) { _SourceOrSinkChanged += value; }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock) { _SourceOrSinkChanged -= value; }
                UnregisterPropertyChanged();
            }
        }

        
        public async Task FetchSourceOrSink()
        {
            object response = await ((OcaNetworkSignalChannelBase) o).TryGetSourceOrSink();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OcaNetworkMediaSourceOrSink result = (OcaNetworkMediaSourceOrSink) response;
            OnSourceOrSinkChanged(result);
        }
        
        /// <summary>
        /// Read-only; updated by FetchSourceOrSink or a level-3, index-5 notification.
        /// </summary>
        public OcaNetworkMediaSourceOrSink? SourceOrSink => _SourceOrSink;
        
        
        
        private OcaNetworkSignalChannelStatus? _Status;
        private event EventHandler<OcaNetworkSignalChannelStatus>? _StatusChanged;
        
        private void OnStatusChanged(OcaNetworkSignalChannelStatus v)
        {
            _Status = v;
            OnPropertyChanged("Status");
            _StatusChanged?.Invoke(this, v);
        }
        
        public event EventHandler<OcaNetworkSignalChannelStatus> StatusChanged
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
            object response = await ((OcaNetworkSignalChannelBase) o).TryGetStatus();
            if (response is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OcaNetworkSignalChannelStatus result = (OcaNetworkSignalChannelStatus) response;
            OnStatusChanged(result);
        }
        
        /// <summary>
        /// Read-only; updated by FetchStatus or a level-3, index-6 notification.
        /// </summary>
        public OcaNetworkSignalChannelStatus? Status => _Status;
        
        
        /// <summary>
        /// Levels above 3 are ignored and lower levels go to the base handler. Level 3 is decoded
        /// from offset 0 and applied only for CurrentChanged. Example: DefLevel 3 with
        /// PropertyIndex 2 decodes a uint and updates Network.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 3) return;
            else if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
            switch (ID.PropertyIndex)
            {
                // Index 3 is handled first here, but only the case labels matter, not their order.
                // Indexes outside 1 to 6 match nothing.
                case 3:
                {
                    OCP1.DecodeMap(data, 0, out Dictionary<uint, ushort> v, OCP1.DecodeUInt32, OCP1.DecodeUInt16);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnConnectorPinsChanged(v);
                    break;
                }
                case 1:
                {
                    OCP1.DecodeBlob(data, 0, out byte[] v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnIDAdvertisedChanged(v);
                    break;
                }
                case 2:
                {
                    // Other change types still run the decode, but the value is then discarded.
                    OCP1.DecodeUInt32(data, 0, out uint v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnNetworkChanged(v);
                    break;
                }
                case 4:
                {
                    OCP1.DecodeBlob(data, 0, out byte[] v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnRemoteChannelIDChanged(v);
                    break;
                }
                case 5:
                {
                    EncodersOcaNetworkMediaSourceOrSink.OCP1Decode(data, 0, out OcaNetworkMediaSourceOrSink v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnSourceOrSinkChanged(v);
                    break;
                }
                case 6:
                {
                    EncodersOcaNetworkSignalChannelStatus.OCP1Decode(data, 0, out OcaNetworkSignalChannelStatus v);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnStatusChanged(v);
                    break;
                }
            }
        }
        
        /// <summary>
        /// Each Fetch call starts its task at once, and these tasks are appended after the base
        /// ones. A null blacklist fetches all six, and each name must match the property name
        /// exactly.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
        {
            var ops = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("ConnectorPins")) ops.Add(FetchConnectorPins());
            if (blacklist == null || !blacklist.Contains("IDAdvertised")) ops.Add(FetchIDAdvertised());
            if (blacklist == null || !blacklist.Contains("Network")) ops.Add(FetchNetwork());
            if (blacklist == null || !blacklist.Contains("RemoteChannelID")) ops.Add(FetchRemoteChannelID());
            if (blacklist == null || !blacklist.Contains("SourceOrSink")) ops.Add(FetchSourceOrSink());
            if (blacklist == null || !blacklist.Contains("Status")) ops.Add(FetchStatus());
            return ops;
        }
        
        /// <summary>
        /// Network is boxed from uint?, so an unfetched Network appears as null rather than 0. Add
        /// throws if the base dictionary already has one of these keys.
        /// </summary>
        public override Dictionary<string, object?> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add("ConnectorPins", ConnectorPins);
            ret.Add("IDAdvertised", IDAdvertised);
            ret.Add("Network", Network);
            ret.Add("RemoteChannelID", RemoteChannelID);
            ret.Add("SourceOrSink", SourceOrSink);
            ret.Add("Status", Status);
            return ret;
        }
        
        /// <summary>
        /// The Fetch methods and setters cast o to OcaNetworkSignalChannelBase, so they throw
        /// InvalidCastException when o is not one.
        /// </summary>
        public OcaNetworkSignalChannelPropertiesBase (ObjectBase o):base(o) { }
    }

    /// <summary>
    /// The constructor accepts only an OcaNetworkSignalChannel, and GetObject returns o cast back
    /// to that type.
    /// </summary>
    public class OcaNetworkSignalChannelProperties : OcaNetworkSignalChannelPropertiesBase, IRemoteProperties<OcaNetworkSignalChannel>
    {
        public OcaNetworkSignalChannel GetObject() { return (OcaNetworkSignalChannel) o; }
        public OcaNetworkSignalChannelProperties (OcaNetworkSignalChannel o):base(o) { }
    }
}
