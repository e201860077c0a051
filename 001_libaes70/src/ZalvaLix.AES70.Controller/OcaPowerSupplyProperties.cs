// AUTO GENERATED
namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class OcaPowerSupplyPropertiesBase : OcaAgentPropertiesBase
    {
        #region Type
        /// <summary>
        /// The backing fields in this class are nullable or reference types, so null means "not yet
        /// fetched or announced". A fetch answered with NotImplemented also leaves the field null.
        /// </summary>
        private OcaPowerSupplyType? _Type;
        private event EventHandler<OcaPowerSupplyType>? _TypeChanged;
        /// <summary>
        /// Writes the cache before raising the notifications, so a handler that reads Type gets the
        /// new value. The other On…Changed methods in this class follow the same order.
        /// </summary>
        private void OnTypeChanged(OcaPowerSupplyType v)
        {
            _Type = v;
            OnPropertyChanged("Type");
            _TypeChanged?.Invoke(this, v);
        }
        /// <summary>
        /// The delegate is combined under EventLock, and RegisterPropertyChanged is called after
        /// the lock is released, once for each add. The event accessors for ModelInfo, State,
        /// Charging, LoadFractionAvailable, StorageFractionAvailable and Location have the same
        /// shape.
        /// </summary>
        public event EventHandler<OcaPowerSupplyType>? TypeChanged
        {
            add
            {
                lock (EventLock)
                {
                    _TypeChanged += value;
                }
                RegisterPropertyChanged();
            }
            // UnregisterPropertyChanged runs on every remove whether or not the handler was
            // subscribed, so adds and removes must be paired.
            remove
            {
                lock (EventLock)
                {
                    _TypeChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// The remote getter is named TryGetPowerSupplyType, while the property and its events are
        /// named Type.
        /// </summary>
        public async Task FetchType()
        {
            var result = await ((OcaPowerSupplyBase)o).TryGetPowerSupplyType();
            // An OcaStatus result means failure. NotImplemented returns quietly and keeps the
            // previous cached value, and any other status faults the task with CommandError.
            if (result is OcaStatus s)
            {
                if (s == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(s);
            }
            else
            {
                // The cast unboxes the object result, so it succeeds only when
                // TryGetPowerSupplyType boxed exactly an OcaPowerSupplyType.
                var value = (OcaPowerSupplyType)result;
                OnTypeChanged(value);
            }
        }
        /// <summary>
        /// Read-only on this side, with no matching Set call here.
        /// </summary>
        public OcaPowerSupplyType? Type
        {
            get
            {
                return _Type;
            }
        }
        #endregion

        #region ModelInfo
        /// <summary>
        /// A reference-typed cache: null before the first value arrives, then whatever string was
        /// decoded or fetched.
        /// </summary>
        private string _ModelInfo;
        private event EventHandler<string>? _ModelInfoChanged;
        private void OnModelInfoChanged(string v)
        {
            _ModelInfo = v;
            OnPropertyChanged("ModelInfo");
            _ModelInfoChanged?.Invoke(this, v);
        }
        public event EventHandler<string>? ModelInfoChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ModelInfoChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ModelInfoChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Follows the same status-or-value handling as FetchType, with the result cast to string.
        /// </summary>
        public async Task FetchModelInfo()
        {
            var result = await ((OcaPowerSupplyBase)o).TryGetModelInfo();
            if (result is OcaStatus s)
            {
                if (s == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(s);
            }
            else
            {
                var value = (string)result;
                OnModelInfoChanged(value);
            }
        }
        public string ModelInfo
        {
            get
            {
                return _ModelInfo;
            }
        }
        #endregion

        #region State
        /// <summary>
        /// This is the only property in this class that can also be written.
        /// </summary>
        private OcaPowerSupplyState? _State;
        private event EventHandler<OcaPowerSupplyState>? _StateChanged;
        private void OnStateChanged(OcaPowerSupplyState v)
        {
            _State = v;
            OnPropertyChanged("State");
            _StateChanged?.Invoke(this, v);
        }
        public event EventHandler<OcaPowerSupplyState>? StateChanged
        {
            add
            {
                lock (EventLock)
                {
                    _StateChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _StateChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        public async Task FetchState()
        {
            var result = await ((OcaPowerSupplyBase)o).TryGetState();
            if (result is OcaStatus s)
            {
                if (s == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(s);
            }
            else
            {
                var value = (OcaPowerSupplyState)result;
                OnStateChanged(value);
            }
        }
        public OcaPowerSupplyState? State
        {
            get
            {
                return _State;
            }
            set
            {
                // A null value throws ArgumentException before SetState is called. The resulting
                // task is handed to HandleAsyncError rather than awaited, so the setter returns
                // before the device answers. _State is not written here, and the State getter
                // reports the new state only after a notification or FetchState.
                HandleAsyncError(((OcaPowerSupplyBase)o).SetState(value == null ? throw new ArgumentException("Argument cannot be null.") : (OcaPowerSupplyState)value));
            }
        }
        #endregion

        #region Charging
        /// <summary>
        /// The nullable bool separates "unknown" (null) from a reported false.
        /// </summary>
        private bool? _Charging;
        private event EventHandler<bool>? _ChargingChanged;
        private void OnChargingChanged(bool v)
        {
            _Charging = v;
            OnPropertyChanged("Charging");
            _ChargingChanged?.Invoke(this, v);
        }
        public event EventHandler<bool>? ChargingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ChargingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ChargingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        public async Task FetchCharging()
        {
            var result = await ((OcaPowerSupplyBase)o).TryGetCharging();
            if (result is OcaStatus s)
            {
                if (s == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(s);
            }
            else
            {
                // The unboxing cast needs the boxed result to be a bool, and any other type throws
                // InvalidCastException and faults the task.
                var value = (bool)result;
                OnChargingChanged(value);
            }
        }
        public bool? Charging
        {
            get
            {
                return _Charging;
            }
        }
        #endregion

        #region LoadFractionAvailable
        /// <summary>
        /// Stored as the float exactly as decoded, with no range check or scaling in this class.
        /// </summary>
        private float? _LoadFractionAvailable;
        private event EventHandler<float>? _LoadFractionAvailableChanged;
        private void OnLoadFractionAvailableChanged(float v)
        {
            _LoadFractionAvailable = v;
            OnPropertyChanged("LoadFractionAvailable");
            _LoadFractionAvailableChanged?.Invoke(this, v);
        }
        public event EventHandler<float>? LoadFractionAvailableChanged
        {
            add
            {
                lock (EventLock)
                {
                    _LoadFractionAvailableChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _LoadFractionAvailableChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        public async Task FetchLoadFractionAvailable()
        {
            var result = await ((OcaPowerSupplyBase)o).TryGetLoadFractionAvailable();
            if (result is OcaStatus s)
            {
                if (s == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(s);
            }
            else
            {
                // The unboxing cast needs the boxed result to be a float. A boxed double, for
                // example, would not unbox here.
                var value = (float)result;
                OnLoadFractionAvailableChanged(value);
            }
        }
        public float? LoadFractionAvailable
        {
            get
            {
                return _LoadFractionAvailable;
            }
        }
        #endregion

        #region StorageFractionAvailable
        /// <summary>
        /// Stored as decoded, like LoadFractionAvailable, and updated by
        /// FetchStorageFractionAvailable or by notifications for property index 6.
        /// </summary>
        private float? _StorageFractionAvailable;
        private event EventHandler<float>? _StorageFractionAvailableChanged;
        private void OnStorageFractionAvailableChanged(float v)
        {
            _StorageFractionAvailable = v;
            OnPropertyChanged("StorageFractionAvailable");
            _StorageFractionAvailableChanged?.Invoke(this, v);
        }
        public event EventHandler<float>? StorageFractionAvailableChanged
        {
            add
            {
                lock (EventLock)
                {
                    _StorageFractionAvailableChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _StorageFractionAvailableChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Same pattern as the other fetches: NotImplemented keeps the old value, and any other
        /// status throws CommandError.
        /// </summary>
        public async Task FetchStorageFractionAvailable()
        {
            var result = await ((OcaPowerSupplyBase)o).TryGetStorageFractionAvailable();
            if (result is OcaStatus s)
            {
                if (s == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(s);
            }
            else
            {
                var value = (float)result;
                OnStorageFractionAvailableChanged(value);
            }
        }
        public float? StorageFractionAvailable
        {
            get
            {
                return _StorageFractionAvailable;
            }
        }
        #endregion

        #region Location
        /// <summary>
        /// Null until a value is fetched or announced. It is read-only here and changes only
        /// through FetchLocation or a notification for property index 7.
        /// </summary>
        private OcaPowerSupplyLocation? _Location;
        private event EventHandler<OcaPowerSupplyLocation>? _LocationChanged;
        private void OnLocationChanged(OcaPowerSupplyLocation v)
        {
            _Location = v;
            OnPropertyChanged("Location");
            _LocationChanged?.Invoke(this, v);
        }
        public event EventHandler<OcaPowerSupplyLocation>? LocationChanged
        {
            add
            {
                lock (EventLock)
                {
                    _LocationChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _LocationChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        public async Task FetchLocation()
        {
            var result = await ((OcaPowerSupplyBase)o).TryGetLocation();
            if (result is OcaStatus s)
            {
                if (s == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(s);
            }
            else
            {
                var value = (OcaPowerSupplyLocation)result;
                OnLocationChanged(value);
            }
        }
        /// <summary>
        /// Exposes the cached location and has no setter.
        /// </summary>
        public OcaPowerSupplyLocation? Location
        {
            get
            {
                return _Location;
            }
        }
        #endregion

        /// <summary>
        /// Routes a notification by definition level and property index. Level 3 with indices 1 to
        /// 7 maps to Type, ModelInfo, State, Charging, LoadFractionAvailable,
        /// StorageFractionAvailable and Location in that order. For example, DefLevel 3 with
        /// PropertyIndex 4 decodes a boolean and updates Charging.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            ushort defLevel = ID.DefLevel;
            if (defLevel == 3)
            {
                ushort propertyIndex = ID.PropertyIndex;
                // An index outside 1 to 7 at level 3 matches no branch and is ignored.
                if (propertyIndex == 1)
                {
                    EncodersOcaPowerSupplyType.OCP1Decode(data, 0, out OcaPowerSupplyType value);
                    // Only CurrentChanged reaches the cache, and other change types are decoded
                    // and then dropped. The same check guards every branch below.
                    if (type == OcaPropertyChangeType.CurrentChanged)
                    {
                        OnTypeChanged(value);
                    }
                }
                else if (propertyIndex == 2)
                {
                    // Decoding always starts at offset 0, so the payload must begin with this
                    // property's value.
                    OCP1.DecodeString(data, 0, out string value);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                    {
                        OnModelInfoChanged(value);
                    }
                }
                else if (propertyIndex == 3)
                {
                    EncodersOcaPowerSupplyState.OCP1Decode(data, 0, out OcaPowerSupplyState value);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                    {
                        OnStateChanged(value);
                    }
                }
                else if (propertyIndex == 4)
                {
                    OCP1.DecodeBoolean(data, 0, out bool value);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                    {
                        OnChargingChanged(value);
                    }
                }
                else if (propertyIndex == 5)
                {
                    // Indices 5 and 6 both decode a single-precision float but feed different
                    // properties, so swapping the indices would cross the two fractions.
                    OCP1.DecodeSingle(data, 0, out float value);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                    {
                        OnLoadFractionAvailableChanged(value);
                    }
                }
                else if (propertyIndex == 6)
                {
                    OCP1.DecodeSingle(data, 0, out float value);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                    {
                        OnStorageFractionAvailableChanged(value);
                    }
                }
                else if (propertyIndex == 7)
                {
                    EncodersOcaPowerSupplyLocation.OCP1Decode(data, 0, out OcaPowerSupplyLocation value);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                    {
                        OnLocationChanged(value);
                    }
                }
            }
            else if (defLevel < 3)
            {
                // Levels below 3 go to the inherited handler, and levels above 3 fall through with
                // no effect.
                base.SynchronizeAllPropertiesHandler(ID, data, type);
            }
        }
        /// <summary>
        /// Each Fetch call starts its request immediately and the tasks run side by side, so they
        /// can complete in any order. For example, with blacklist {"State", "Location"} the list
        /// holds the base tasks plus five more, for Type, ModelInfo, Charging and the two
        /// fractions.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string>? blacklist=null)
        {
            var tasks = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("Type"))
            {
                tasks.Add(FetchType());
            }
            if (blacklist == null || !blacklist.Contains("ModelInfo"))
            {
                tasks.Add(FetchModelInfo());
            }
            if (blacklist == null || !blacklist.Contains("State"))
            {
                tasks.Add(FetchState());
            }
            if (blacklist == null || !blacklist.Contains("Charging"))
            {
                tasks.Add(FetchCharging());
            }
            if (blacklist == null || !blacklist.Contains("LoadFractionAvailable"))
            {
                tasks.Add(FetchLoadFractionAvailable());
            }
            if (blacklist == null || !blacklist.Contains("StorageFractionAvailable"))
            {
                tasks.Add(FetchStorageFractionAvailable());
            }
            if (blacklist == null || !blacklist.Contains("Location"))
            {
                tasks.Add(FetchLocation());
            }
            // A fetch that throws CommandError only faults its own task in the list. The caller
            // finds out only by awaiting the list, for example with Task.WhenAll.
            return tasks;
        }
        /// <summary>
        /// Reads the cached values without fetching, so properties that were never fetched or
        /// announced appear as null. Dictionary.Add throws if a base level already used one of
        /// these names.
        /// </summary>
        public override Dictionary<string, object?> GetAllOcaPropertyValues()
        {
            var values = base.GetAllOcaPropertyValues();
            values.Add("Type", Type);
            values.Add("ModelInfo", ModelInfo);
            values.Add("State", State);
            values.Add("Charging", Charging);
            values.Add("LoadFractionAvailable", LoadFractionAvailable);
            values.Add("StorageFractionAvailable", StorageFractionAvailable);
            values.Add("Location", Location);
            return values;
        }
        public OcaPowerSupplyPropertiesBase(ObjectBase o)
            : base(o)
        {
        }
        /// <summary>
        /// Has three entries, matching the definition level 3 this class dispatches on. The new
        /// modifier hides the base values, so which value is read depends on the static type at the
        /// access site.
        /// </summary>
        new public static readonly ushort[] ClassID = new ushort[] { 1, 2, 7 };
        new public static readonly ushort ClassVersion = 3;
    }
    public class OcaPowerSupplyProperties : OcaPowerSupplyPropertiesBase, IRemoteProperties<OcaPowerSupply>
    {
        /// <summary>
        /// The constructor only takes an OcaPowerSupply, so this cast returns the object that was
        /// passed in.
        /// </summary>
        public OcaPowerSupply GetObject()
        {
            return (OcaPowerSupply)o;
        }
        public OcaPowerSupplyProperties(OcaPowerSupply o)
            : base(o)
        {
        }
    }
}
