/*
 * Keeps local copies of eleven stream-network properties read from the object it wraps. Each
 * property has a private typed event, a public event whose accessors also call
 * RegisterPropertyChanged or UnregisterPropertyChanged, a Fetch method and a getter. New values
 * arrive either from a Fetch method, which awaits the matching TryGet call, or from
 * SynchronizeAllPropertiesHandler, which decodes a change payload by property index. Both paths go
 * through the same On...Changed method, which stores the value, raises PropertyChanged by name and
 * then the typed event. Five properties are read-only; the six setters only send a Set call and
 * leave the cache as it was.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    /** Base Properties Class for OcaStreamNetwork
     */
    public class OcaStreamNetworkPropertiesBase : OcaAgentPropertiesBase
    {
        /// <summary>
        /// Three entries, so this class handles property changes whose DefLevel is 3. Declared new,
        /// so it hides the base ClassID rather than replacing it.
        /// </summary>
        public static new readonly ushort[] ClassID = new ushort[]
            {
                1,
                2,
                10
            };
        public static new readonly ushort ClassVersion = 2;

        /// <summary>
        /// Value-typed fields are nullable so that null marks a property not fetched or notified
        /// yet. The array fields rely on their default null for the same meaning.
        /// </summary>
        private OcaNetworkControlProtocol? _ControlProtocol;
        private byte[] _IDAdvertised;
        private OcaNetworkLinkType? _LinkType;
        private OcaNetworkMediaProtocol? _MediaProtocol;
        private uint[] _SignalChannelsSink;
        private uint[] _SignalChannelsSource;
        private OcaNetworkStatistics? _Statistics;
        private OcaNetworkStatus? _Status;
        private uint[] _StreamConnectorsSink;
        private uint[] _StreamConnectorsSource;
        private OcaNetworkSystemInterfaceID[] _SystemInterfaces;

        private event EventHandler<OcaNetworkControlProtocol> _ControlProtocolChanged;

        /// <summary>
        /// Cache, then notify: the field is written before PropertyChanged and the typed event
        /// fire, so handlers reading ControlProtocol already see the new value. The delegate is
        /// copied to a local so a concurrent remove between the null check and the call cannot turn
        /// it null.
        /// </summary>
        private void OnControlProtocolChanged(OcaNetworkControlProtocol v)
        {
            _ControlProtocol = v;
            OnPropertyChanged("ControlProtocol");
            EventHandler<OcaNetworkControlProtocol> handler = _ControlProtocolChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        /// <summary>
        /// The lock guards only the delegate update. Register and Unregister run after it, once per
        /// add or remove, so each subscription should be paired with exactly one removal.
        /// </summary>
        public event EventHandler<OcaNetworkControlProtocol> ControlProtocolChanged
        {
            add
            {
                lock(EventLock)
                {
                    _ControlProtocolChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _ControlProtocolChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// A boxed OcaStatus is the failure path. NotImplemented returns quietly and leaves
        /// ControlProtocol as it was, null if never fetched; any other status throws CommandError.
        /// On success the result is unboxed to OcaNetworkControlProtocol and goes through
        /// OnControlProtocolChanged.
        /// </summary>
        public async Task FetchControlProtocol()
        {
            object result = await ((OcaStreamNetworkBase)o).TryGetControlProtocol();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnControlProtocolChanged((OcaNetworkControlProtocol)result);
        }

        /// <summary>
        /// No setter: ControlProtocol is filled only by FetchControlProtocol or by a notification
        /// with property index 3.
        /// </summary>
        public OcaNetworkControlProtocol? ControlProtocol
        {
            get
            {
                return _ControlProtocol;
            }
        }

        private event EventHandler<byte[]> _IDAdvertisedChanged;

        /// <summary>
        /// The array is stored and handed to subscribers as the same instance, not a copy. Changes
        /// to its contents through a handler or through the IDAdvertised getter therefore show up
        /// in the cached value.
        /// </summary>
        private void OnIDAdvertisedChanged(byte[] v)
        {
            _IDAdvertised = v;
            OnPropertyChanged("IDAdvertised");
            EventHandler<byte[]> handler = _IDAdvertisedChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<byte[]> IDAdvertisedChanged
        {
            add
            {
                lock(EventLock)
                {
                    _IDAdvertisedChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _IDAdvertisedChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// The cast to byte[] is a reference conversion, so a result of any other non-status type
        /// throws InvalidCastException instead of reaching the cache.
        /// </summary>
        public async Task FetchIDAdvertised()
        {
            object result = await ((OcaStreamNetworkBase)o).TryGetIDAdvertised();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnIDAdvertisedChanged((byte[])result);
        }

        public byte[] IDAdvertised
        {
            get
            {
                return _IDAdvertised;
            }
            set
            {
                // No null check is made. The value goes straight to SetIDAdvertised, and the
                // getter keeps returning the old array until a fetch or a notification for index 2
                // replaces it.
                HandleAsyncError(((OcaStreamNetworkBase)o).SetIDAdvertised(value));
            }
        }

        private event EventHandler<OcaNetworkLinkType> _LinkTypeChanged;

        /// <summary>
        /// LinkType follows the same cache-then-notify order as the other On...Changed methods. It
        /// raises only its own event and PropertyChanged with the name "LinkType".
        /// </summary>
        private void OnLinkTypeChanged(OcaNetworkLinkType v)
        {
            _LinkType = v;
            OnPropertyChanged("LinkType");
            EventHandler<OcaNetworkLinkType> handler = _LinkTypeChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<OcaNetworkLinkType> LinkTypeChanged
        {
            add
            {
                lock(EventLock)
                {
                    _LinkTypeChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _LinkTypeChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchLinkType()
        {
            // Unboxes to OcaNetworkLinkType on success. NotImplemented leaves LinkType unchanged
            // and raises nothing.
            object result = await ((OcaStreamNetworkBase)o).TryGetLinkType();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnLinkTypeChanged((OcaNetworkLinkType)result);
        }

        /// <summary>
        /// Read-only; filled by FetchLinkType or by a notification with property index 1, the
        /// lowest index handled here.
        /// </summary>
        public OcaNetworkLinkType? LinkType
        {
            get
            {
                return _LinkType;
            }
        }

        private event EventHandler<OcaNetworkMediaProtocol> _MediaProtocolChanged;

        private void OnMediaProtocolChanged(OcaNetworkMediaProtocol v)
        {
            _MediaProtocol = v;
            OnPropertyChanged("MediaProtocol");
            EventHandler<OcaNetworkMediaProtocol> handler = _MediaProtocolChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<OcaNetworkMediaProtocol> MediaProtocolChanged
        {
            add
            {
                lock(EventLock)
                {
                    _MediaProtocolChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _MediaProtocolChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchMediaProtocol()
        {
            // Same status rules as the other fetches. The result must unbox to
            // OcaNetworkMediaProtocol, or the cast throws.
            object result = await ((OcaStreamNetworkBase)o).TryGetMediaProtocol();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnMediaProtocolChanged((OcaNetworkMediaProtocol)result);
        }

        /// <summary>
        /// Read-only; updated by notifications with property index 4.
        /// </summary>
        public OcaNetworkMediaProtocol? MediaProtocol
        {
            get
            {
                return _MediaProtocol;
            }
        }

        private event EventHandler<uint[]> _SignalChannelsSinkChanged;

        /// <summary>
        /// Sink and source lists live in separate fields with separate events. A change to one
        /// never raises the other's events or PropertyChanged name.
        /// </summary>
        private void OnSignalChannelsSinkChanged(uint[] v)
        {
            _SignalChannelsSink = v;
            OnPropertyChanged("SignalChannelsSink");
            EventHandler<uint[]> handler = _SignalChannelsSinkChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<uint[]> SignalChannelsSinkChanged
        {
            add
            {
                lock(EventLock)
                {
                    _SignalChannelsSinkChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _SignalChannelsSinkChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchSignalChannelsSink()
        {
            // The cast to uint[] keeps the array returned by TryGetSignalChannelsSink as the
            // cached instance; nothing is copied.
            object result = await ((OcaStreamNetworkBase)o).TryGetSignalChannelsSink();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnSignalChannelsSinkChanged((uint[])result);
        }

        public uint[] SignalChannelsSink
        {
            get
            {
                return _SignalChannelsSink;
            }
            set
            {
                // Passes the array through unchecked. The cached list changes only when index 10
                // is notified or the value is fetched again.
                HandleAsyncError(((OcaStreamNetworkBase)o).SetSignalChannelsSink(value));
            }
        }

        private event EventHandler<uint[]> _SignalChannelsSourceChanged;

        /// <summary>
        /// Source-side counterpart of OnSignalChannelsSinkChanged. It stores the array and raises
        /// PropertyChanged as "SignalChannelsSource", then the typed event.
        /// </summary>
        private void OnSignalChannelsSourceChanged(uint[] v)
        {
            _SignalChannelsSource = v;
            OnPropertyChanged("SignalChannelsSource");
            EventHandler<uint[]> handler = _SignalChannelsSourceChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<uint[]> SignalChannelsSourceChanged
        {
            add
            {
                lock(EventLock)
                {
                    _SignalChannelsSourceChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _SignalChannelsSourceChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchSignalChannelsSource()
        {
            // Same failure handling as the other fetches; a successful result replaces the cached
            // array as one reference.
            object result = await ((OcaStreamNetworkBase)o).TryGetSignalChannelsSource();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnSignalChannelsSourceChanged((uint[])result);
        }

        public uint[] SignalChannelsSource
        {
            get
            {
                return _SignalChannelsSource;
            }
            set
            {
                // The setter does not touch _SignalChannelsSource. The getter reflects the new
                // list only after a fetch or a notification with property index 9.
                HandleAsyncError(((OcaStreamNetworkBase)o).SetSignalChannelsSource(value));
            }
        }

        private event EventHandler<OcaNetworkStatistics> _StatisticsChanged;

        /// <summary>
        /// _Statistics is nullable, but the event and this method take a plain
        /// OcaNetworkStatistics, so subscribers never receive null.
        /// </summary>
        private void OnStatisticsChanged(OcaNetworkStatistics v)
        {
            _Statistics = v;
            OnPropertyChanged("Statistics");
            EventHandler<OcaNetworkStatistics> handler = _StatisticsChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<OcaNetworkStatistics> StatisticsChanged
        {
            add
            {
                lock(EventLock)
                {
                    _StatisticsChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _StatisticsChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchStatistics()
        {
            // Unboxes the result to OcaNetworkStatistics; NotImplemented leaves the nullable field
            // as it was.
            object result = await ((OcaStreamNetworkBase)o).TryGetStatistics();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnStatisticsChanged((OcaNetworkStatistics)result);
        }

        /// <summary>
        /// Read-only; changes only through FetchStatistics or a notification with index 11, the
        /// highest index handled here.
        /// </summary>
        public OcaNetworkStatistics? Statistics
        {
            get
            {
                return _Statistics;
            }
        }

        private event EventHandler<OcaNetworkStatus> _StatusChanged;

        /// <summary>
        /// Status keeps its own nullable field, separate from the OcaStatus values that fetches
        /// treat as errors; only a successful result or a notification lands here.
        /// </summary>
        private void OnStatusChanged(OcaNetworkStatus v)
        {
            _Status = v;
            OnPropertyChanged("Status");
            EventHandler<OcaNetworkStatus> handler = _StatusChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<OcaNetworkStatus> StatusChanged
        {
            add
            {
                lock(EventLock)
                {
                    _StatusChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _StatusChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchStatus()
        {
            // A boxed OcaStatus returned here is a command failure, not the network status; only a
            // non-status result is unboxed to OcaNetworkStatus.
            object result = await ((OcaStreamNetworkBase)o).TryGetStatus();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnStatusChanged((OcaNetworkStatus)result);
        }

        /// <summary>
        /// Read-only; updated by FetchStatus or by a notification with property index 5.
        /// </summary>
        public OcaNetworkStatus? Status
        {
            get
            {
                return _Status;
            }
        }

        private event EventHandler<uint[]> _StreamConnectorsSinkChanged;

        /// <summary>
        /// Stores the connector list by reference and notifies as "StreamConnectorsSink"; the
        /// source-side list is untouched.
        /// </summary>
        private void OnStreamConnectorsSinkChanged(uint[] v)
        {
            _StreamConnectorsSink = v;
            OnPropertyChanged("StreamConnectorsSink");
            EventHandler<uint[]> handler = _StreamConnectorsSinkChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<uint[]> StreamConnectorsSinkChanged
        {
            add
            {
                lock(EventLock)
                {
                    _StreamConnectorsSinkChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _StreamConnectorsSinkChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchStreamConnectorsSink()
        {
            // The cast to uint[] keeps the returned array as the cache; a non-array, non-status
            // result throws InvalidCastException.
            object result = await ((OcaStreamNetworkBase)o).TryGetStreamConnectorsSink();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnStreamConnectorsSinkChanged((uint[])result);
        }

        public uint[] StreamConnectorsSink
        {
            get
            {
                return _StreamConnectorsSink;
            }
            set
            {
                // Sends the list without validation; the cache follows only after a fetch or a
                // notification with property index 8.
                HandleAsyncError(((OcaStreamNetworkBase)o).SetStreamConnectorsSink(value));
            }
        }

        private event EventHandler<uint[]> _StreamConnectorsSourceChanged;

        /// <summary>
        /// Source-side counterpart of OnStreamConnectorsSinkChanged, raising PropertyChanged as
        /// "StreamConnectorsSource".
        /// </summary>
        private void OnStreamConnectorsSourceChanged(uint[] v)
        {
            _StreamConnectorsSource = v;
            OnPropertyChanged("StreamConnectorsSource");
            EventHandler<uint[]> handler = _StreamConnectorsSourceChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<uint[]> StreamConnectorsSourceChanged
        {
            add
            {
                lock(EventLock)
                {
                    _StreamConnectorsSourceChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _StreamConnectorsSourceChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchStreamConnectorsSource()
        {
            object result = await ((OcaStreamNetworkBase)o).TryGetStreamConnectorsSource();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnStreamConnectorsSourceChanged((uint[])result);
        }

        public uint[] StreamConnectorsSource
        {
            get
            {
                return _StreamConnectorsSource;
            }
            set
            {
                // Like the other array setters, this leaves the field alone; index 7 notifications
                // or FetchStreamConnectorsSource bring the new value in.
                HandleAsyncError(((OcaStreamNetworkBase)o).SetStreamConnectorsSource(value));
            }
        }

        private event EventHandler<OcaNetworkSystemInterfaceID[]> _SystemInterfacesChanged;

        /// <summary>
        /// The interface ID array is cached and passed to subscribers as the same instance.
        /// </summary>
        private void OnSystemInterfacesChanged(OcaNetworkSystemInterfaceID[] v)
        {
            _SystemInterfaces = v;
            OnPropertyChanged("SystemInterfaces");
            EventHandler<OcaNetworkSystemInterfaceID[]> handler = _SystemInterfacesChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<OcaNetworkSystemInterfaceID[]> SystemInterfacesChanged
        {
            add
            {
                lock(EventLock)
                {
                    _SystemInterfacesChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _SystemInterfacesChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchSystemInterfaces()
        {
            // Casts to OcaNetworkSystemInterfaceID[]; NotImplemented leaves any previously cached
            // array in place.
            object result = await ((OcaStreamNetworkBase)o).TryGetSystemInterfaces();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnSystemInterfacesChanged((OcaNetworkSystemInterfaceID[])result);
        }

        public OcaNetworkSystemInterfaceID[] SystemInterfaces
        {
            get
            {
                return _SystemInterfaces;
            }
            set
            {
                // The value is passed unchecked to SetSystemInterfaces; the getter changes after a
                // fetch or a notification with property index 6.
                HandleAsyncError(((OcaStreamNetworkBase)o).SetSystemInterfaces(value));
            }
        }

        /// <summary>
        /// Base tasks come first, then up to eleven fetches in declaration order. The fetches are
        /// already running when added, so they can complete in any order. Names are matched exactly
        /// against blacklist, and with the default string comparer that is case-sensitive. Example:
        /// blacklist {"Statistics", "Status"} adds nine tasks after the base ones.
        /// </summary>
        override public List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);

            if(blacklist == null || !blacklist.Contains("ControlProtocol"))
            {
                tasks.Add(FetchControlProtocol());
            }

            if(blacklist == null || !blacklist.Contains("IDAdvertised"))
            {
                tasks.Add(FetchIDAdvertised());
            }

            if(blacklist == null || !blacklist.Contains("LinkType"))
            {
                tasks.Add(FetchLinkType());
            }

            if(blacklist == null || !blacklist.Contains("MediaProtocol"))
            {
                tasks.Add(FetchMediaProtocol());
            }

            if(blacklist == null || !blacklist.Contains("SignalChannelsSink"))
            {
                tasks.Add(FetchSignalChannelsSink());
            }

            if(blacklist == null || !blacklist.Contains("SignalChannelsSource"))
            {
                tasks.Add(FetchSignalChannelsSource());
            }

            if(blacklist == null || !blacklist.Contains("Statistics"))
            {
                tasks.Add(FetchStatistics());
            }

            if(blacklist == null || !blacklist.Contains("Status"))
            {
                tasks.Add(FetchStatus());
            }

            if(blacklist == null || !blacklist.Contains("StreamConnectorsSink"))
            {
                tasks.Add(FetchStreamConnectorsSink());
            }

            if(blacklist == null || !blacklist.Contains("StreamConnectorsSource"))
            {
                tasks.Add(FetchStreamConnectorsSource());
            }

            if(blacklist == null || !blacklist.Contains("SystemInterfaces"))
            {
                tasks.Add(FetchSystemInterfaces());
            }

            return tasks;

        }

        /// <summary>
        /// Keys are the property names. Arrays are added as the cached instances, and properties
        /// never fetched or notified appear as null. Add throws ArgumentException if a base level
        /// has already used one of these keys.
        /// </summary>
        override public Dictionary<string, object> GetAllOcaPropertyValues()
        {
            Dictionary<string, object> properties = base.GetAllOcaPropertyValues();

            properties.Add("ControlProtocol", ControlProtocol);
            properties.Add("IDAdvertised", IDAdvertised);
            properties.Add("LinkType", LinkType);
            properties.Add("MediaProtocol", MediaProtocol);
            properties.Add("SignalChannelsSink", SignalChannelsSink);
            properties.Add("SignalChannelsSource", SignalChannelsSource);
            properties.Add("Statistics", Statistics);
            properties.Add("Status", Status);
            properties.Add("StreamConnectorsSink", StreamConnectorsSink);
            properties.Add("StreamConnectorsSource", StreamConnectorsSource);
            properties.Add("SystemInterfaces", SystemInterfaces);

            return properties;
        }


        /// <summary>
        /// DefLevel above 3 is ignored, below 3 goes to the base, and exactly 3 is handled by
        /// PropertyIndex. The cases are not in index order; the index alone selects the property.
        /// Example: DefLevel 3 with PropertyIndex 7 decodes a uint array and updates
        /// StreamConnectorsSource.
        /// </summary>
        override protected void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if(ID.DefLevel > ClassID.Length) return;
            if(ID.DefLevel < ClassID.Length)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }

            switch(ID.PropertyIndex)
            {
                // Each case decodes from offset 0 before looking at the change type, so the
                // payload is decoded even when the change type is then ignored. Only
                // CurrentChanged reaches the cache.
                case 3:
                    OcaNetworkControlProtocol v_ControlProtocol;
                    EncodersOcaNetworkControlProtocol.OCP1Decode(data, 0, out v_ControlProtocol);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnControlProtocolChanged(v_ControlProtocol);
                            break;
                    }
                    break;
                case 2:
                    byte[] v_IDAdvertised;
                    // Blob decoding produces the byte array that becomes the new IDAdvertised
                    // instance.
                    OCP1.DecodeBlob(data, 0, out v_IDAdvertised);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnIDAdvertisedChanged(v_IDAdvertised);
                            break;
                    }
                    break;
                case 1:
                    OcaNetworkLinkType v_LinkType;
                    EncodersOcaNetworkLinkType.OCP1Decode(data, 0, out v_LinkType);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnLinkTypeChanged(v_LinkType);
                            break;
                    }
                    break;
                case 4:
                    OcaNetworkMediaProtocol v_MediaProtocol;
                    EncodersOcaNetworkMediaProtocol.OCP1Decode(data, 0, out v_MediaProtocol);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnMediaProtocolChanged(v_MediaProtocol);
                            break;
                    }
                    break;
                case 10:
                    uint[] v_SignalChannelsSink;
                    // Array decoding takes the element decoder as a delegate. All four uint lists
                    // use DecodeUInt32; only SystemInterfaces at index 6 uses a structured element
                    // decoder.
                    OCP1.DecodeArray(data, 0, out v_SignalChannelsSink, OCP1.DecodeUInt32);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnSignalChannelsSinkChanged(v_SignalChannelsSink);
                            break;
                    }
                    break;
                case 9:
                    uint[] v_SignalChannelsSource;
                    OCP1.DecodeArray(data, 0, out v_SignalChannelsSource, OCP1.DecodeUInt32);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnSignalChannelsSourceChanged(v_SignalChannelsSource);
                            break;
                    }
                    break;
                case 11:
                    OcaNetworkStatistics v_Statistics;
                    // Statistics is the only property here decoded directly by its own type's
                    // static OCP1Decode rather than by an Encoders class or an OCP1 helper.
                    OcaNetworkStatistics.OCP1Decode(data, 0, out v_Statistics);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnStatisticsChanged(v_Statistics);
                            break;
                    }
                    break;
                case 5:
                    OcaNetworkStatus v_Status;
                    EncodersOcaNetworkStatus.OCP1Decode(data, 0, out v_Status);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnStatusChanged(v_Status);
                            break;
                    }
                    break;
                case 8:
                    uint[] v_StreamConnectorsSink;
                    OCP1.DecodeArray(data, 0, out v_StreamConnectorsSink, OCP1.DecodeUInt32);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnStreamConnectorsSinkChanged(v_StreamConnectorsSink);
                            break;
                    }
                    break;
                case 7:
                    uint[] v_StreamConnectorsSource;
                    OCP1.DecodeArray(data, 0, out v_StreamConnectorsSource, OCP1.DecodeUInt32);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnStreamConnectorsSourceChanged(v_StreamConnectorsSource);
                            break;
                    }
                    break;
                case 6:
                    OcaNetworkSystemInterfaceID[] v_SystemInterfaces;
                    // Each element is decoded with OcaNetworkSystemInterfaceID.OCP1Decode, passed
                    // as a method group to DecodeArray.
                    OCP1.DecodeArray(data, 0, out v_SystemInterfaces, OcaNetworkSystemInterfaceID.OCP1Decode);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnSystemInterfacesChanged(v_SystemInterfaces);
                            break;
                    }
                    break;
            }
        }

        public OcaStreamNetworkPropertiesBase(ObjectBase o) : base(o) { }
    }

    /** Properties Class for OcaStreamNetwork, for use by 3rd party code
     */
    public class OcaStreamNetworkProperties : OcaStreamNetworkPropertiesBase, IRemoteProperties<OcaStreamNetwork>
    {
        /// <summary>
        /// Hides the base GetObject with a typed one. The cast holds for the object given to this
        /// class's constructor, which only accepts OcaStreamNetwork.
        /// </summary>
        public new OcaStreamNetwork GetObject()
        {
            return (OcaStreamNetwork)o;
        }

        public OcaStreamNetworkProperties(OcaStreamNetwork o) : base(o) { }
    }
}
