/*
 * Keeps local copies of the properties of five remote manager classes: power, network, media
 * clock, library and audio processing. The audio-processing class adds no properties of its own.
 * Values arrive by two routes. Fetch methods query the remote object and store the answer.
 * SynchronizeAllPropertiesHandler decodes change notifications by property ID. Both routes end in
 * a private On…Changed method, which writes the backing field, raises PropertyChanged with the
 * property name and then raises the typed event. FetchAllProperties and GetAllOcaPropertyValues
 * extend the base class's results, so each class adds only its own properties, and each Properties
 * subclass narrows the constructor argument and GetObject to one manager type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    // PowerManager
    public class OcaPowerManagerPropertiesBase : OcaManagerPropertiesBase
    {
        /// <summary>
        /// Stays null until a fetch or a CurrentChanged notification supplies a value. It remains
        /// null if the remote side answers NotImplemented.
        /// </summary>
        private OcaPowerState? _State = null;
        public event EventHandler<OcaPowerState> StateChanged
        {
            // Adding a handler also calls RegisterPropertyChanged, and removing one calls
            // UnregisterPropertyChanged, so the calls are paired. Removing a handler that was
            // never added still calls UnregisterPropertyChanged.
            add { lock (EventLock) _StateChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _StateChanged -= value; UnregisterPropertyChanged(); }
        }
        /// <summary>
        /// Backing delegate for StateChanged. Only the accessors above change it, and they do so
        /// under EventLock.
        /// </summary>
        private event EventHandler<OcaPowerState> _StateChanged;
        /// <summary>
        /// Single sink for both fetch results and notifications. The field is stored before either
        /// event fires, so a handler that reads State sees the new value.
        /// </summary>
        private void OnStateChanged(OcaPowerState v)
        {
            _State = v;
            OnPropertyChanged(nameof(State));
            // With no subscribers nothing is invoked here, but the field and PropertyChanged have
            // already been updated.
            _StateChanged?.Invoke(this, v);
        }

        public async Task FetchState()
        {
            // The Try call yields either the value or an OcaStatus, so the result is tested by
            // type before any cast.
            var result = await (o as OcaPowerManagerBase).TryGetState();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                // NotImplemented is treated as the property being absent: the method returns
                // quietly and the cache keeps what it held, which is null if it was never set. Any
                // other status becomes a CommandError, and the returned task ends with that
                // exception.
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            // Reached only when the result is not an OcaStatus. The cast assumes the value is an
            // OcaPowerState.
            OnStateChanged((OcaPowerState)result);
        }

        public OcaPowerState? State
        {
            get => _State;
            set
            {
                // A null value throws ArgumentException before any request is sent.
                if (!value.HasValue) { throw new ArgumentException("Argument cannot be null."); }
                // The setter does not write _State. The getter returns the old value until a fetch
                // or a CurrentChanged notification brings the new one back through OnStateChanged.
                // The SetState task goes to HandleAsyncError rather than being awaited, so the
                // setter returns at once.
                HandleAsyncError((o as OcaPowerManagerBase).SetState(value.Value));
            }
        }


        /// <summary>
        /// Holds the array reference exactly as received. It is null until the first fetch or
        /// notification.
        /// </summary>
        private uint[] _PowerSupplies;
        public event EventHandler<uint[]> PowerSuppliesChanged
        {
            add { lock (EventLock) _PowerSuppliesChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _PowerSuppliesChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<uint[]> _PowerSuppliesChanged;
        private void OnPowerSuppliesChanged(uint[] v)
        {
            _PowerSupplies = v;
            OnPropertyChanged(nameof(PowerSupplies));
            _PowerSuppliesChanged?.Invoke(this, v);
        }

        /// <summary>
        /// Uses the same status handling as FetchState, then casts the answer to uint[].
        /// </summary>
        public async Task FetchPowerSupplies()
        {
            var result = await (o as OcaPowerManagerBase).TryGetPowerSupplies();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            OnPowerSuppliesChanged((uint[])result);
        }

        /// <summary>
        /// There is no setter, so this value changes only through FetchPowerSupplies or a level-3
        /// notification at index 2.
        /// </summary>
        public uint[] PowerSupplies
        {
            get => _PowerSupplies;
        }


        private uint[] _ActivePowerSupplies;
        public event EventHandler<uint[]> ActivePowerSuppliesChanged
        {
            add { lock (EventLock) _ActivePowerSuppliesChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _ActivePowerSuppliesChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<uint[]> _ActivePowerSuppliesChanged;
        private void OnActivePowerSuppliesChanged(uint[] v)
        {
            _ActivePowerSupplies = v;
            OnPropertyChanged(nameof(ActivePowerSupplies));
            _ActivePowerSuppliesChanged?.Invoke(this, v);
        }

        /// <summary>
        /// Follows the PowerSupplies pattern, but reads TryGetActivePowerSupplies and feeds
        /// notifications at index 3.
        /// </summary>
        public async Task FetchActivePowerSupplies()
        {
            var result = await (o as OcaPowerManagerBase).TryGetActivePowerSupplies();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            OnActivePowerSuppliesChanged((uint[])result);
        }

        public uint[] ActivePowerSupplies
        {
            get => _ActivePowerSupplies;
        }


        /// <summary>
        /// Nullable so that "not yet known" (null) can be told apart from a real false.
        /// </summary>
        private bool? _AutoState = null;
        /// <summary>
        /// Handlers receive a plain bool, while the AutoState property exposes bool? so it can
        /// still report null.
        /// </summary>
        public event EventHandler<bool> AutoStateChanged
        {
            add { lock (EventLock) _AutoStateChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _AutoStateChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<bool> _AutoStateChanged;
        private void OnAutoStateChanged(bool v)
        {
            _AutoState = v;
            OnPropertyChanged(nameof(AutoState));
            _AutoStateChanged?.Invoke(this, v);
        }

        public async Task FetchAutoState()
        {
            var result = await (o as OcaPowerManagerBase).TryGetAutoState();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            // Unboxes the result to bool. An OcaStatus has already been filtered out above.
            OnAutoStateChanged((bool)result);
        }

        public bool? AutoState
        {
            get => _AutoState;
        }


        /// <summary>
        /// Routes a change notification by definition level: level 3 is decoded here, lower levels
        /// go to the base class, and higher levels are ignored. Example: DefLevel 3 with
        /// PropertyIndex 2 decodes data as a uint32 array into PowerSupplies. DefLevel 2 is passed
        /// to base. DefLevel 4 returns with no effect.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // This returns without calling base, so a deeper-level ID never reaches the base
            // handlers.
            if (ID.DefLevel > 3) { return; }
            if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }

            // At level 3, an index without a case here is dropped silently.
            switch (ID.PropertyIndex)
            {
                case 1: // property State
                    OcaPowerState StateDecoded;
                    // Every case decodes from offset 0 of data.
                    EncodersOcaPowerState.OCP1Decode(data, 0, out StateDecoded);
                    // Decoding runs for every change type, but only CurrentChanged updates the
                    // cache and raises the events. Other change types are decoded and then
                    // discarded.
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnStateChanged(StateDecoded); }
                    break;
                case 2: // property PowerSupplies
                    uint[] PowerSuppliesDecoded;
                    // DecodeArray is given the element decoder, here DecodeUInt32, which it uses
                    // to read each entry.
                    OCP1.DecodeArray(data, 0, out PowerSuppliesDecoded, OCP1.DecodeUInt32);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnPowerSuppliesChanged(PowerSuppliesDecoded); }
                    break;
                case 3: // property ActivePowerSupplies
                    uint[] ActivePowerSuppliesDecoded;
                    OCP1.DecodeArray(data, 0, out ActivePowerSuppliesDecoded, OCP1.DecodeUInt32);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnActivePowerSuppliesChanged(ActivePowerSuppliesDecoded); }
                    break;
                case 4: // property AutoState
                    bool AutoStateDecoded;
                    // AutoState is decoded as a single boolean at offset 0.
                    OCP1.DecodeBoolean(data, 0, out AutoStateDecoded);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnAutoStateChanged(AutoStateDecoded); }
                    break;
            }
        }

        /// <summary>
        /// Starts the base class's fetches first, then appends this class's. Calling an async Fetch
        /// method starts it, and the list is returned unawaited, so the caller decides how to await
        /// it. A null blacklist fetches everything. Example: a blacklist of {"PowerSupplies"}
        /// returns the base tasks plus FetchState, FetchActivePowerSupplies and FetchAutoState.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);
            // Entries are compared with nameof of each property, so the blacklist must use the
            // exact property names.
            if(blacklist == null || !blacklist.Contains(nameof(State)))
                tasks.Add(FetchState());
            if (blacklist == null || !blacklist.Contains(nameof(PowerSupplies)))
                tasks.Add(FetchPowerSupplies());
            if (blacklist == null || !blacklist.Contains(nameof(ActivePowerSupplies)))
                tasks.Add(FetchActivePowerSupplies());
            if (blacklist == null || !blacklist.Contains(nameof(AutoState)))
                tasks.Add(FetchAutoState());
            return tasks;
        }

        /// <summary>
        /// Builds on the base dictionary. Dictionary.Add throws on a duplicate key, so property
        /// names must stay unique across class levels. Values are the cached ones and are null for
        /// anything not yet fetched.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var dictionary = base.GetAllOcaPropertyValues();
            dictionary.Add(nameof(State), State);
            dictionary.Add(nameof(PowerSupplies), PowerSupplies);
            dictionary.Add(nameof(ActivePowerSupplies), ActivePowerSupplies);
            dictionary.Add(nameof(AutoState), AutoState);
            return dictionary;
        }

        public OcaPowerManagerPropertiesBase(ObjectBase o) : base(o)
        {
        }

        /// <summary>
        /// The new modifier hides the base static of the same name. Which value is read depends on
        /// the type named at the access site.
        /// </summary>
        public new static readonly ushort[] ClassID = new ushort[] { 1, 3, 5 };
        public new static readonly ushort ClassVersion = 2;
    }
    /// <summary>
    /// Typed wrapper whose constructor accepts only OcaPowerManager, so GetObject's cast matches
    /// for objects built through it.
    /// </summary>
    public class OcaPowerManagerProperties : OcaPowerManagerPropertiesBase, IRemoteProperties<OcaPowerManager>
    {
        /// <summary>
        /// The new modifier hides rather than overrides, so which GetObject runs is decided by the
        /// static type of the reference.
        /// </summary>
        public new OcaPowerManager GetObject()
        {
            // The as operator yields null instead of throwing when the object is of another type.
            return o as OcaPowerManager;
        }

        public OcaPowerManagerProperties(OcaPowerManager o) : base(o)
        {
        }
    }





    // NetworkManager
    public class OcaNetworkManagerPropertiesBase : OcaManagerPropertiesBase
    {
        /// <summary>
        /// Null until FetchNetworks or a notification at index 1 supplies the array.
        /// </summary>
        private uint[] _Networks;
        public event EventHandler<uint[]> NetworksChanged
        {
            add { lock (EventLock) _NetworksChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _NetworksChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<uint[]> _NetworksChanged;
        /// <summary>
        /// Stores the field first, then raises PropertyChanged, then raises NetworksChanged.
        /// </summary>
        private void OnNetworksChanged(uint[] v)
        {
            _Networks = v;
            OnPropertyChanged(nameof(Networks));
            _NetworksChanged?.Invoke(this, v);
        }

        public async Task FetchNetworks()
        {
            // As in the other fetches, NotImplemented leaves the cache untouched and any other
            // status throws CommandError.
            var result = await (o as OcaNetworkManagerBase).TryGetNetworks();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            OnNetworksChanged((uint[])result);
        }

        public uint[] Networks
        {
            get => _Networks;
        }


        /// <summary>
        /// Filled from TryGetStreamNetworks or from notifications at index 2.
        /// </summary>
        private uint[] _StreamNetworks;
        public event EventHandler<uint[]> StreamNetworksChanged
        {
            add { lock (EventLock) _StreamNetworksChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _StreamNetworksChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<uint[]> _StreamNetworksChanged;
        private void OnStreamNetworksChanged(uint[] v)
        {
            _StreamNetworks = v;
            OnPropertyChanged(nameof(StreamNetworks));
            _StreamNetworksChanged?.Invoke(this, v);
        }

        public async Task FetchStreamNetworks()
        {
            var result = await (o as OcaNetworkManagerBase).TryGetStreamNetworks();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            OnStreamNetworksChanged((uint[])result);
        }

        public uint[] StreamNetworks
        {
            get => _StreamNetworks;
        }


        /// <summary>
        /// Filled from TryGetControlNetworks or from notifications at index 3.
        /// </summary>
        private uint[] _ControlNetworks;
        public event EventHandler<uint[]> ControlNetworksChanged
        {
            add { lock (EventLock) _ControlNetworksChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _ControlNetworksChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<uint[]> _ControlNetworksChanged;
        private void OnControlNetworksChanged(uint[] v)
        {
            _ControlNetworks = v;
            OnPropertyChanged(nameof(ControlNetworks));
            _ControlNetworksChanged?.Invoke(this, v);
        }

        public async Task FetchControlNetworks()
        {
            var result = await (o as OcaNetworkManagerBase).TryGetControlNetworks();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            OnControlNetworksChanged((uint[])result);
        }

        public uint[] ControlNetworks
        {
            get => _ControlNetworks;
        }


        /// <summary>
        /// Filled from TryGetMediaTransportNetworks or from notifications at index 4.
        /// </summary>
        private uint[] _MediaTransportNetworks;
        public event EventHandler<uint[]> MediaTransportNetworksChanged
        {
            add { lock (EventLock) _MediaTransportNetworksChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _MediaTransportNetworksChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<uint[]> _MediaTransportNetworksChanged;
        private void OnMediaTransportNetworksChanged(uint[] v)
        {
            _MediaTransportNetworks = v;
            OnPropertyChanged(nameof(MediaTransportNetworks));
            _MediaTransportNetworksChanged?.Invoke(this, v);
        }

        public async Task FetchMediaTransportNetworks()
        {
            var result = await (o as OcaNetworkManagerBase).TryGetMediaTransportNetworks();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            OnMediaTransportNetworksChanged((uint[])result);
        }

        public uint[] MediaTransportNetworks
        {
            get => _MediaTransportNetworks;
        }


        /// <summary>
        /// All four cases decode the same way and differ only in their target. Example: DefLevel 3
        /// with PropertyIndex 3 decodes data as a uint32 array and, on CurrentChanged, stores it as
        /// ControlNetworks.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Levels above 3 are ignored here, and levels below 3 go to the base handler.
            if (ID.DefLevel > 3) { return; }
            if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }

            switch (ID.PropertyIndex)
            {
                case 1: // property Networks
                    uint[] NetworksDecoded;
                    OCP1.DecodeArray(data, 0, out NetworksDecoded, OCP1.DecodeUInt32);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnNetworksChanged(NetworksDecoded); }
                    break;
                case 2: // property StreamNetworks
                    uint[] StreamNetworksDecoded;
                    OCP1.DecodeArray(data, 0, out StreamNetworksDecoded, OCP1.DecodeUInt32);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnStreamNetworksChanged(StreamNetworksDecoded); }
                    break;
                case 3: // property ControlNetworks
                    uint[] ControlNetworksDecoded;
                    OCP1.DecodeArray(data, 0, out ControlNetworksDecoded, OCP1.DecodeUInt32);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnControlNetworksChanged(ControlNetworksDecoded); }
                    break;
                case 4: // property MediaTransportNetworks
                    uint[] MediaTransportNetworksDecoded;
                    OCP1.DecodeArray(data, 0, out MediaTransportNetworksDecoded, OCP1.DecodeUInt32);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnMediaTransportNetworksChanged(MediaTransportNetworksDecoded); }
                    break;
            }
        }

        /// <summary>
        /// With a null blacklist this returns the base tasks plus four more, one for each network
        /// list, in the order written.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);
            if(blacklist == null || !blacklist.Contains(nameof(Networks)))
                tasks.Add(FetchNetworks());
            if (blacklist == null || !blacklist.Contains(nameof(StreamNetworks)))
                tasks.Add(FetchStreamNetworks());
            if (blacklist == null || !blacklist.Contains(nameof(ControlNetworks)))
                tasks.Add(FetchControlNetworks());
            if (blacklist == null || !blacklist.Contains(nameof(MediaTransportNetworks)))
                tasks.Add(FetchMediaTransportNetworks());
            return tasks;
        }

        /// <summary>
        /// Entries are added after the base entries. A key that already exists there would make Add
        /// throw.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var dictionary = base.GetAllOcaPropertyValues();
            dictionary.Add(nameof(Networks), Networks);
            dictionary.Add(nameof(StreamNetworks), StreamNetworks);
            dictionary.Add(nameof(ControlNetworks), ControlNetworks);
            dictionary.Add(nameof(MediaTransportNetworks), MediaTransportNetworks);
            return dictionary;
        }

        public OcaNetworkManagerPropertiesBase(ObjectBase o) : base(o)
        {
        }

        /// <summary>
        /// ClassID differs from the power manager's only in its last element, 6 instead of 5.
        /// </summary>
        public new static readonly ushort[] ClassID = new ushort[] { 1, 3, 6 };
        public new static readonly ushort ClassVersion = 2;
    }
    /// <summary>
    /// GetObject and the constructor are narrowed to OcaNetworkManager.
    /// </summary>
    public class OcaNetworkManagerProperties : OcaNetworkManagerPropertiesBase, IRemoteProperties<OcaNetworkManager>
    {
        public new OcaNetworkManager GetObject()
        {
            // Returns null rather than throwing if the object is not an OcaNetworkManager.
            return o as OcaNetworkManager;
        }

        public OcaNetworkManagerProperties(OcaNetworkManager o) : base(o)
        {
        }
    }





    // MediaClockManager
    public class OcaMediaClockManagerPropertiesBase : OcaManagerPropertiesBase
    {
        /// <summary>
        /// Holds OcaMediaClockType values rather than numbers. It is null until filled.
        /// </summary>
        private OcaMediaClockType[] _ClockSourceTypesSupported;
        public event EventHandler<OcaMediaClockType[]> ClockSourceTypesSupportedChanged
        {
            add { lock (EventLock) _ClockSourceTypesSupportedChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _ClockSourceTypesSupportedChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<OcaMediaClockType[]> _ClockSourceTypesSupportedChanged;
        private void OnClockSourceTypesSupportedChanged(OcaMediaClockType[] v)
        {
            _ClockSourceTypesSupported = v;
            OnPropertyChanged(nameof(ClockSourceTypesSupported));
            _ClockSourceTypesSupportedChanged?.Invoke(this, v);
        }

        public async Task FetchClockSourceTypesSupported()
        {
            // The remote call is TryGetMediaClockTypesSupported, while the property is
            // ClockSourceTypesSupported. The blacklist and the value dictionary use the property
            // name.
            var result = await (o as OcaMediaClockManagerBase).TryGetMediaClockTypesSupported();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            // The answer is cast to an OcaMediaClockType array. A status value never reaches this
            // line.
            OnClockSourceTypesSupportedChanged((OcaMediaClockType[])result);
        }

        public OcaMediaClockType[] ClockSourceTypesSupported
        {
            get => _ClockSourceTypesSupported;
        }


        private uint[] _Clocks;
        public event EventHandler<uint[]> ClocksChanged
        {
            add { lock (EventLock) _ClocksChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _ClocksChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<uint[]> _ClocksChanged;
        private void OnClocksChanged(uint[] v)
        {
            _Clocks = v;
            OnPropertyChanged(nameof(Clocks));
            _ClocksChanged?.Invoke(this, v);
        }

        public async Task FetchClocks()
        {
            // Answers are cast to uint[] and stored as Clocks, and notifications at index 2 feed
            // the same field.
            var result = await (o as OcaMediaClockManagerBase).TryGetClocks();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            OnClocksChanged((uint[])result);
        }

        public uint[] Clocks
        {
            get => _Clocks;
        }


        private uint[] _Clock3s;
        public event EventHandler<uint[]> Clock3sChanged
        {
            add { lock (EventLock) _Clock3sChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _Clock3sChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<uint[]> _Clock3sChanged;
        private void OnClock3sChanged(uint[] v)
        {
            _Clock3s = v;
            OnPropertyChanged(nameof(Clock3s));
            _Clock3sChanged?.Invoke(this, v);
        }

        public async Task FetchClock3s()
        {
            // Clock3s is filled from TryGetClock3s and from notifications at index 3.
            var result = await (o as OcaMediaClockManagerBase).TryGetClock3s();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            OnClock3sChanged((uint[])result);
        }

        public uint[] Clock3s
        {
            get => _Clock3s;
        }


        /// <summary>
        /// Example: DefLevel 3 with PropertyIndex 1 decodes an array of OcaMediaClockType. Indexes
        /// 2 and 3 decode uint32 arrays.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 3) { return; }
            if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }

            switch (ID.PropertyIndex)
            {
                case 1: // property ClockSourceTypesSupported
                    OcaMediaClockType[] ClockSourceTypesSupportedDecoded;
                    // Each element is decoded with EncodersOcaMediaClockType.OCP1Decode instead of
                    // DecodeUInt32.
                    OCP1.DecodeArray(data, 0, out ClockSourceTypesSupportedDecoded, EncodersOcaMediaClockType.OCP1Decode);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnClockSourceTypesSupportedChanged(ClockSourceTypesSupportedDecoded); }
                    break;
                case 2: // property Clocks
                    uint[] ClocksDecoded;
                    OCP1.DecodeArray(data, 0, out ClocksDecoded, OCP1.DecodeUInt32);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnClocksChanged(ClocksDecoded); }
                    break;
                case 3: // property Clock3s
                    uint[] Clock3sDecoded;
                    OCP1.DecodeArray(data, 0, out Clock3sDecoded, OCP1.DecodeUInt32);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnClock3sChanged(Clock3sDecoded); }
                    break;
            }
        }

        /// <summary>
        /// Example: a blacklist of {"Clocks"} returns the base tasks plus
        /// FetchClockSourceTypesSupported and FetchClock3s.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);
            if(blacklist == null || !blacklist.Contains(nameof(ClockSourceTypesSupported)))
                tasks.Add(FetchClockSourceTypesSupported());
            if (blacklist == null || !blacklist.Contains(nameof(Clocks)))
                tasks.Add(FetchClocks());
            if (blacklist == null || !blacklist.Contains(nameof(Clock3s)))
                tasks.Add(FetchClock3s());
            return tasks;
        }

        /// <summary>
        /// Values are read from the cache, so calling this before any fetch gives null for all
        /// three entries here.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var dictionary = base.GetAllOcaPropertyValues();
            dictionary.Add(nameof(ClockSourceTypesSupported), ClockSourceTypesSupported);
            dictionary.Add(nameof(Clocks), Clocks);
            dictionary.Add(nameof(Clock3s), Clock3s);
            return dictionary;
        }

        public OcaMediaClockManagerPropertiesBase(ObjectBase o) : base(o)
        {
        }

        /// <summary>
        /// Hides the base ClassID. The last element is 7 for this class.
        /// </summary>
        public new static readonly ushort[] ClassID = new ushort[] { 1, 3, 7 };
        public new static readonly ushort ClassVersion = 2;
    }
    public class OcaMediaClockManagerProperties : OcaMediaClockManagerPropertiesBase, IRemoteProperties<OcaMediaClockManager>
    {
        public new OcaMediaClockManager GetObject()
        {
            // Returns null rather than throwing if the object is not an OcaMediaClockManager.
            return o as OcaMediaClockManager;
        }

        public OcaMediaClockManagerProperties(OcaMediaClockManager o) : base(o)
        {
        }
    }





    // LibraryManager
    public class OcaLibraryManagerPropertiesBase : OcaManagerPropertiesBase
    {
        /// <summary>
        /// Null until FetchCurrentPatch or a notification at index 2 supplies a value.
        /// </summary>
        private OcaLibVolIdentifier? _CurrentPatch = null;
        public event EventHandler<OcaLibVolIdentifier> CurrentPatchChanged
        {
            add { lock (EventLock) _CurrentPatchChanged += value; RegisterPropertyChanged(); }
            remove { lock (EventLock) _CurrentPatchChanged -= value; UnregisterPropertyChanged(); }
        }
        private event EventHandler<OcaLibVolIdentifier> _CurrentPatchChanged;
        /// <summary>
        /// Receives a non-nullable value and stores it in the nullable field, so once set,
        /// CurrentPatch has a value.
        /// </summary>
        private void OnCurrentPatchChanged(OcaLibVolIdentifier v)
        {
            _CurrentPatch = v;
            OnPropertyChanged(nameof(CurrentPatch));
            _CurrentPatchChanged?.Invoke(this, v);
        }

        public async Task FetchCurrentPatch()
        {
            // NotImplemented leaves CurrentPatch as it was, and other statuses throw CommandError.
            var result = await (o as OcaLibraryManagerBase).TryGetCurrentPatch();

            if (result is OcaStatus)
            {
                OcaStatus ocaStatus = (OcaStatus)result;
                if (ocaStatus == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(ocaStatus);
            }

            // Unboxes the result to OcaLibVolIdentifier. A status has already been handled above.
            OnCurrentPatchChanged((OcaLibVolIdentifier)result);
        }

        public OcaLibVolIdentifier? CurrentPatch
        {
            get => _CurrentPatch;
        }


        /// <summary>
        /// Only PropertyIndex 2 has a case. Any other level-3 index, including 1, changes nothing.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 3) { return; }
            if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }

            switch (ID.PropertyIndex)
            {
                case 2: // property CurrentPatch
                    OcaLibVolIdentifier CurrentPatchDecoded;
                    // The decoder is a static on OcaLibVolIdentifier itself, unlike the power
                    // state, which uses an Encoders class.
                    OcaLibVolIdentifier.OCP1Decode(data, 0, out CurrentPatchDecoded);
                    if (type == OcaPropertyChangeType.CurrentChanged) { OnCurrentPatchChanged(CurrentPatchDecoded); }
                    break;
            }
        }

        /// <summary>
        /// Adds at most one task to the base list, and none when "CurrentPatch" is in the
        /// blacklist.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);
            if(blacklist == null || !blacklist.Contains(nameof(CurrentPatch)))
                tasks.Add(FetchCurrentPatch());
            return tasks;
        }

        /// <summary>
        /// Adds one entry, CurrentPatch, to whatever the base class returned.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var dictionary = base.GetAllOcaPropertyValues();
            dictionary.Add(nameof(CurrentPatch), CurrentPatch);
            return dictionary;
        }

        public OcaLibraryManagerPropertiesBase(ObjectBase o) : base(o)
        {
        }

        /// <summary>
        /// Hides the base ClassID. The last element is 8 for this class.
        /// </summary>
        public new static readonly ushort[] ClassID = new ushort[] { 1, 3, 8 };
        public new static readonly ushort ClassVersion = 2;
    }
    public class OcaLibraryManagerProperties : OcaLibraryManagerPropertiesBase, IRemoteProperties<OcaLibraryManager>
    {
        public new OcaLibraryManager GetObject()
        {
            // Returns null rather than throwing if the object is not an OcaLibraryManager.
            return o as OcaLibraryManager;
        }

        public OcaLibraryManagerProperties(OcaLibraryManager o) : base(o)
        {
        }
    }





    // AudioProcessingManager
    public class OcaAudioProcessingManagerPropertiesBase : OcaManagerPropertiesBase
    {
        /// <summary>
        /// Passes the blacklist through unchanged, so the result is exactly the base task list.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            return base.FetchAllProperties(blacklist);
        }

        /// <summary>
        /// Returns only the base entries, since this class caches nothing of its own.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            return base.GetAllOcaPropertyValues();
        }

        public OcaAudioProcessingManagerPropertiesBase(ObjectBase o) : base(o)
        {
        }

        /// <summary>
        /// Hides the base ClassID. The last element is 9 for this class.
        /// </summary>
        public new static readonly ushort[] ClassID = new ushort[] { 1, 3, 9 };
        public new static readonly ushort ClassVersion = 2;
    }
    /// <summary>
    /// Typed wrapper that ties the empty base class to OcaAudioProcessingManager.
    /// </summary>
    public class OcaAudioProcessingManagerProperties : OcaAudioProcessingManagerPropertiesBase, IRemoteProperties<OcaAudioProcessingManager>
    {
        public new OcaAudioProcessingManager GetObject()
        {
            // Returns null rather than throwing if the object is not an OcaAudioProcessingManager.
            return o as OcaAudioProcessingManager;
        }

        /// <summary>
        /// Only an OcaAudioProcessingManager can be passed, which is then handed to the base
        /// constructor.
        /// </summary>
        public OcaAudioProcessingManagerProperties(OcaAudioProcessingManager o) : base(o)
        {
        }
    }

}
