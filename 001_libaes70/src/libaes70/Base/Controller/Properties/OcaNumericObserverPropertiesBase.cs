/*
 * Keeps a local cache of the seven numeric-observer properties of the remote object held in o, and
 * raises events when values in that cache change. Values reach the cache by two routes: a Fetch
 * method that awaits the remote getter, or SynchronizeAllPropertiesHandler decoding a change
 * notification. Both routes end in the matching private On...Changed method, which stores the
 * value, calls OnPropertyChanged and raises the typed event. Setters only send the set command and
 * do not write the cache, so a getter keeps returning the old value until a fetch or notification
 * arrives. FetchAllProperties and GetAllOcaPropertyValues append these seven properties to
 * whatever the base class returns.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Every member here casts o to OcaNumericObserverBase. If the object passed to the constructor
    /// is of another type, each fetch or set throws InvalidCastException at that cast.
    /// </summary>
    public class OcaNumericObserverPropertiesBase : OcaAgentPropertiesBase
    {
        // State Property
        private OcaObserverState? _State;
        private event EventHandler<OcaObserverState> _StateChanged;
        /// <summary>
        /// The field is written before either notification fires, so handlers that read State
        /// already see the new value.
        /// </summary>
        private void OnStateChanged(OcaObserverState v) { _State = v; OnPropertyChanged(nameof(State)); _StateChanged?.Invoke(this, v); }

        public event EventHandler<OcaObserverState> StateChanged
        {
            // The handler list is changed under EventLock, and RegisterPropertyChanged runs after
            // the lock is released. Each add is paired with one UnregisterPropertyChanged call on
            // remove, so adds and removes must stay balanced.
            add { lock (EventLock) { _StateChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _StateChanged -= value; } UnregisterPropertyChanged(); }
        }

        /// <summary>
        /// The remote getter returns an object that is either an OcaStatus or the value itself.
        /// NotImplemented returns quietly and leaves State as it was, which is null if it was never
        /// fetched. Any other status reaches the caller as a CommandError from the awaited task.
        /// </summary>
        public async Task FetchState()
        {
            var result = await ((OcaNumericObserverBase)o).TryGetState();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            // This unboxing cast works because any result that is not an OcaStatus is the property
            // value.
            OcaObserverState value = (OcaObserverState)result;
            OnStateChanged(value);
        }

        public OcaObserverState? State
        {
            get { return _State; }
        }

        // ObservedProperty Property
        private OcaProperty _ObservedProperty;
        private event EventHandler<OcaProperty> _ObservedPropertyChanged;
        private void OnObservedPropertyChanged(OcaProperty v) { _ObservedProperty = v; OnPropertyChanged(nameof(ObservedProperty)); _ObservedPropertyChanged?.Invoke(this, v); }

        public event EventHandler<OcaProperty> ObservedPropertyChanged
        {
            add { lock (EventLock) { _ObservedPropertyChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _ObservedPropertyChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchObservedProperty()
        {
            var result = await ((OcaNumericObserverBase)o).TryGetObservedProperty();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            OcaProperty value = (OcaProperty)result;
            OnObservedPropertyChanged(value);
        }

        public OcaProperty ObservedProperty
        {
            get { return _ObservedProperty; }
            // The setter returns before the device answers. Errors of the returned task go to
            // HandleAsyncError, not to the code that assigned the property.
            set
            {
                HandleAsyncError(((OcaNumericObserverBase)o).SetObservedProperty(value));
            }
        }

        // Threshold Property
        private double? _Threshold;
        private event EventHandler<double> _ThresholdChanged;
        private void OnThresholdChanged(double v) { _Threshold = v; OnPropertyChanged(nameof(Threshold)); _ThresholdChanged?.Invoke(this, v); }

        public event EventHandler<double> ThresholdChanged
        {
            add { lock (EventLock) { _ThresholdChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _ThresholdChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchThreshold()
        {
            var result = await ((OcaNumericObserverBase)o).TryGetThreshold();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            double value = (double)result;
            OnThresholdChanged(value);
        }

        public double? Threshold
        {
            get { return _Threshold; }
            set
            {
                // A null value is rejected synchronously, before anything is sent, because only a
                // concrete double can go to SetThreshold. The cached value stays unchanged.
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaNumericObserverBase)o).SetThreshold(value.Value));
            }
        }

        // Operator Property
        private OcaRelationalOperator? _Operator;
        private event EventHandler<OcaRelationalOperator> _OperatorChanged;
        private void OnOperatorChanged(OcaRelationalOperator v) { _Operator = v; OnPropertyChanged(nameof(Operator)); _OperatorChanged?.Invoke(this, v); }

        public event EventHandler<OcaRelationalOperator> OperatorChanged
        {
            add { lock (EventLock) { _OperatorChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _OperatorChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchOperator()
        {
            var result = await ((OcaNumericObserverBase)o).TryGetOperator();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            OcaRelationalOperator value = (OcaRelationalOperator)result;
            OnOperatorChanged(value);
        }

        public OcaRelationalOperator? Operator
        {
            get { return _Operator; }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaNumericObserverBase)o).SetOperator(value.Value));
            }
        }

        // TwoWay Property
        private bool? _TwoWay;
        private event EventHandler<bool> _TwoWayChanged;
        /// <summary>
        /// TwoWay follows the same pattern with a bool. Case 5 of the notification handler decodes
        /// it with DecodeBoolean.
        /// </summary>
        private void OnTwoWayChanged(bool v) { _TwoWay = v; OnPropertyChanged(nameof(TwoWay)); _TwoWayChanged?.Invoke(this, v); }

        public event EventHandler<bool> TwoWayChanged
        {
            add { lock (EventLock) { _TwoWayChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _TwoWayChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchTwoWay()
        {
            var result = await ((OcaNumericObserverBase)o).TryGetTwoWay();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            bool value = (bool)result;
            OnTwoWayChanged(value);
        }

        public bool? TwoWay
        {
            get { return _TwoWay; }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaNumericObserverBase)o).SetTwoWay(value.Value));
            }
        }

        // Hysteresis Property
        private double? _Hysteresis;
        private event EventHandler<double> _HysteresisChanged;
        private void OnHysteresisChanged(double v) { _Hysteresis = v; OnPropertyChanged(nameof(Hysteresis)); _HysteresisChanged?.Invoke(this, v); }

        public event EventHandler<double> HysteresisChanged
        {
            add { lock (EventLock) { _HysteresisChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _HysteresisChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchHysteresis()
        {
            var result = await ((OcaNumericObserverBase)o).TryGetHysteresis();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            // Hysteresis uses the same double form as Threshold. In notifications it arrives as
            // index 6.
            double value = (double)result;
            OnHysteresisChanged(value);
        }

        public double? Hysteresis
        {
            get { return _Hysteresis; }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaNumericObserverBase)o).SetHysteresis(value.Value));
            }
        }

        // Period Property
        private float? _Period;
        /// <summary>
        /// Period is a float, unlike the double Threshold and Hysteresis. Case 7 of the
        /// notification handler decodes it with DecodeSingle to match.
        /// </summary>
        private event EventHandler<float> _PeriodChanged;
        private void OnPeriodChanged(float v) { _Period = v; OnPropertyChanged(nameof(Period)); _PeriodChanged?.Invoke(this, v); }

        public event EventHandler<float> PeriodChanged
        {
            add { lock (EventLock) { _PeriodChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _PeriodChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchPeriod()
        {
            var result = await ((OcaNumericObserverBase)o).TryGetPeriod();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            float value = (float)result;
            OnPeriodChanged(value);
        }

        public float? Period
        {
            get { return _Period; }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaNumericObserverBase)o).SetPeriod(value.Value));
            }
        }

        /// <summary>
        /// Routes one change notification to the class level that owns it. DefLevel 3 is handled
        /// here, lower levels go to the base handler, and higher levels are ignored. PropertyIndex
        /// then picks the decoder. For example, DefLevel 3 with index 3 decodes a double from
        /// offset 0 of data and updates Threshold.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 3) return;
            if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
            switch (ID.PropertyIndex)
            {
                case 1:
                    {
                        OcaObserverState value;
                        EncodersOcaObserverState.OCP1Decode(data, 0, out value);
                        // Only CurrentChanged updates the cache. For any other change type the
                        // decoded value is discarded and the method returns.
                        if (type == OcaPropertyChangeType.CurrentChanged) OnStateChanged(value);
                        return;
                    }
                case 2:
                    {
                        OcaProperty value;
                        OcaProperty.OCP1Decode(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnObservedPropertyChanged(value);
                        return;
                    }
                case 3:
                    {
                        double value;
                        OCP1.DecodeDouble(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnThresholdChanged(value);
                        return;
                    }
                case 4:
                    {
                        OcaRelationalOperator value;
                        EncodersOcaRelationalOperator.OCP1Decode(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnOperatorChanged(value);
                        return;
                    }
                case 5:
                    {
                        bool value;
                        OCP1.DecodeBoolean(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnTwoWayChanged(value);
                        return;
                    }
                case 6:
                    {
                        double value;
                        OCP1.DecodeDouble(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnHysteresisChanged(value);
                        return;
                    }
                case 7:
                    {
                        float value;
                        OCP1.DecodeSingle(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnPeriodChanged(value);
                        return;
                    }
                // An unknown index at this level is ignored; it is not passed to the base handler.
                default: return;
            }
        }

        /// <summary>
        /// Each Fetch call starts its request at once, and the returned list holds the running
        /// tasks, with the base class's tasks first; awaiting them is left to the caller. A null
        /// blacklist fetches everything. To skip a property, the blacklist entry must equal its
        /// nameof name, such as "Threshold".
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(State))) tasks.Add(FetchState());
            if (blacklist == null || !blacklist.Contains(nameof(ObservedProperty))) tasks.Add(FetchObservedProperty());
            if (blacklist == null || !blacklist.Contains(nameof(Threshold))) tasks.Add(FetchThreshold());
            if (blacklist == null || !blacklist.Contains(nameof(Operator))) tasks.Add(FetchOperator());
            if (blacklist == null || !blacklist.Contains(nameof(TwoWay))) tasks.Add(FetchTwoWay());
            if (blacklist == null || !blacklist.Contains(nameof(Hysteresis))) tasks.Add(FetchHysteresis());
            if (blacklist == null || !blacklist.Contains(nameof(Period))) tasks.Add(FetchPeriod());
            return tasks;
        }

        /// <summary>
        /// Values are the cached nullable values, so any property never fetched appears as null.
        /// Dictionary.Add requires that each name is not already a key in the dictionary returned
        /// by the base.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            Dictionary<string, object> dict = base.GetAllOcaPropertyValues();
            dict.Add(nameof(State), State);
            dict.Add(nameof(ObservedProperty), ObservedProperty);
            dict.Add(nameof(Threshold), Threshold);
            dict.Add(nameof(Operator), Operator);
            dict.Add(nameof(TwoWay), TwoWay);
            dict.Add(nameof(Hysteresis), Hysteresis);
            dict.Add(nameof(Period), Period);
            return dict;
        }

        /// <summary>
        /// Nothing is fetched here, so every cached value starts as null.
        /// </summary>
        public OcaNumericObserverPropertiesBase(ObjectBase o) : base(o)
        {
        }

        /// <summary>
        /// The new modifier hides the base class's static fields of the same names, so which
        /// ClassID is read depends on the static type used. Its three entries match the DefLevel 3
        /// that SynchronizeAllPropertiesHandler handles here.
        /// </summary>
        public new static readonly ushort[] ClassID = { 1, 2, 4 };
        public new static readonly ushort ClassVersion = 2;
    }

    /// <summary>
    /// The constructor accepts only an OcaNumericObserver, which makes the cast in GetObject hold.
    /// </summary>
    public class OcaNumericObserverProperties : OcaNumericObserverPropertiesBase, IRemoteProperties<OcaNumericObserver>
    {
        /// <summary>
        /// The new modifier hides the base GetObject, so a caller that holds this object as a base
        /// type gets the base method instead of this one.
        /// </summary>
        public new OcaNumericObserver GetObject()
        {
            return (OcaNumericObserver)o;
        }

        public OcaNumericObserverProperties(OcaNumericObserver o) : base(o)
        {
        }
    }
}
