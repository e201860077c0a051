/*
 * Keeps a local cache of the seven properties of an OcaNumericObserverList object and raises a
 * typed event plus PropertyChanged whenever one of them changes. Every property follows the same
 * path into the cache. A Fetch method awaits a TryGet call on o cast to
 * OcaNumericObserverListBase, or SynchronizeAllPropertiesHandler decodes an OCP1 notification, and
 * both feed the On...Changed method that writes the cache. Setters only send Set requests through
 * HandleAsyncError and never write the cache, and State has no setter at all.
 * OcaNumericObserverListProperties adds a typed GetObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    public class OcaNumericObserverListPropertiesBase : OcaAgentPropertiesBase
    {
        #region State
        /// <summary>
        /// Null until a fetch or CurrentChanged notification delivers a value. A NotImplemented
        /// reply leaves it null.
        /// </summary>
        private OcaObserverState? _State;

        /// <summary>
        /// Writes the cache first, then raises PropertyChanged, then StateChanged, so every handler
        /// reads the new State. All On...Changed methods here keep this order.
        /// </summary>
        private void OnStateChanged(OcaObserverState v)
        {
            _State = v;
            OnPropertyChanged("State");
            _StateChanged?.Invoke(this, v);
        }

        private event EventHandler<OcaObserverState>? _StateChanged;
        public event EventHandler<OcaObserverState>? StateChanged
        {
            // The handler list is changed under EventLock. The register or unregister call follows
            // outside the lock, once per add or remove.
            add { lock (EventLock) { _StateChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _StateChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchState()
        {
            // The result is either an OcaStatus or an OcaObserverState, hence the type test before
            // the cast.
            object tmpState = await ((OcaNumericObserverListBase)o).TryGetState();
            if (tmpState is OcaStatus)
            {
                // NotImplemented returns quietly with the cache unchanged. Every other status is
                // thrown as CommandError to whoever awaits this task.
                if ((OcaStatus)tmpState == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpState);
            }
            OcaObserverState state = (OcaObserverState)tmpState;
            OnStateChanged(state);
        }

        /// <summary>
        /// No setter, so the value changes only by FetchState or a PropertyIndex 1 notification.
        /// </summary>
        public OcaObserverState? State
        {
            get { return _State; }
        }

        #endregion

        #region ObservedProperties
        /// <summary>
        /// Holds the array instance handed to OnObservedPropertiesChanged, the same one that
        /// ObservedPropertiesChanged handlers receive.
        /// </summary>
        private OcaProperty[]? _ObservedProperties;
        
        private void OnObservedPropertiesChanged(OcaProperty[] v)
        {
            _ObservedProperties = v;
            OnPropertyChanged("ObservedProperties");
            _ObservedPropertiesChanged?.Invoke(this, v);
        }

        private event EventHandler<OcaProperty[]>? _ObservedPropertiesChanged;
        public event EventHandler<OcaProperty[]>? ObservedPropertiesChanged
        {
            add { lock (EventLock) { _ObservedPropertiesChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _ObservedPropertiesChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchObservedProperties()
        {
            object tmpObservedProperties = await ((OcaNumericObserverListBase)o).TryGetObservedProperties();
            if (tmpObservedProperties is OcaStatus)
            {
                if ((OcaStatus)tmpObservedProperties == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpObservedProperties);
            }
            OcaProperty[] observedProperties = (OcaProperty[])tmpObservedProperties;
            OnObservedPropertiesChanged(observedProperties);
        }

        /// <summary>
        /// Assignment sends the array with SetObservedProperties. The getter keeps returning the
        /// old array until a fetch or notification stores a new one.
        /// </summary>
        public OcaProperty[]? ObservedProperties
        {
            get { return _ObservedProperties; }
            set
            {
                HandleAsyncError(((OcaNumericObserverListBase)o).SetObservedProperties(value));
            }
        }

        #endregion

        #region Threshold
        /// <summary>
        /// Threshold and Hysteresis are double while Period is float, and the decoders in
        /// SynchronizeAllPropertiesHandler match these widths with DecodeDouble and DecodeSingle.
        /// </summary>
        private double? _Threshold;

        private void OnThresholdChanged(double v)
        {
            _Threshold = v;
            OnPropertyChanged("Threshold");
            _ThresholdChanged?.Invoke(this, v);
        }

        private event EventHandler<double>? _ThresholdChanged;
        public event EventHandler<double>? ThresholdChanged
        {
            add { lock (EventLock) { _ThresholdChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _ThresholdChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchThreshold()
        {
            object tmpThreshold = await ((OcaNumericObserverListBase)o).TryGetThreshold();
            if (tmpThreshold is OcaStatus)
            {
                if ((OcaStatus)tmpThreshold == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpThreshold);
            }
            // An unboxing cast needs the boxed value to be exactly a double; a box of any other
            // numeric type would throw InvalidCastException.
            double threshold = (double)tmpThreshold;
            OnThresholdChanged(threshold);
        }

        public double? Threshold
        {
            get { return _Threshold; }
            set
            {
                // Null is rejected with ArgumentException before the cast, which would otherwise
                // throw InvalidOperationException. The Set task goes to HandleAsyncError, and
                // _Threshold is left as it was.
                if(value == null){throw new ArgumentException("Argument cannot be null.");}
                HandleAsyncError(((OcaNumericObserverListBase)o).SetThreshold((double)value));
            }
        }

        #endregion

        #region Operator
        private OcaRelationalOperator? _Operator;

        private void OnOperatorChanged(OcaRelationalOperator v)
        {
            _Operator = v;
            OnPropertyChanged("Operator");
            _OperatorChanged?.Invoke(this, v);
        }

        private event EventHandler<OcaRelationalOperator>? _OperatorChanged;
        public event EventHandler<OcaRelationalOperator>? OperatorChanged
        {
            add { lock (EventLock) { _OperatorChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _OperatorChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchOperator()
        {
            object tmpOperator = await ((OcaNumericObserverListBase)o).TryGetOperator();
            if (tmpOperator is OcaStatus)
            {
                if ((OcaStatus)tmpOperator == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpOperator);
            }
            OcaRelationalOperator opRel = (OcaRelationalOperator)tmpOperator;
            OnOperatorChanged(opRel);
        }

        public OcaRelationalOperator? Operator
        {
            get { return _Operator; }
            set
            {
                // Same null check as the other value-type setters. The cached Operator changes
                // only when the value is read back by FetchOperator or a PropertyIndex 4
                // notification.
                if(value == null){throw new ArgumentException("Argument cannot be null.");}
                HandleAsyncError(((OcaNumericObserverListBase)o).SetOperator((OcaRelationalOperator)value));
            }
        }

        #endregion

        #region TwoWay
        /// <summary>
        /// Nullable so that GetAllOcaPropertyValues can report a value not yet fetched as null
        /// rather than false.
        /// </summary>
        private bool? _TwoWay;

        private void OnTwoWayChanged(bool v)
        {
            _TwoWay = v;
            OnPropertyChanged("TwoWay");
            _TwoWayChanged?.Invoke(this, v);
        }

        private event EventHandler<bool>? _TwoWayChanged;
        public event EventHandler<bool>? TwoWayChanged
        {
            add { lock (EventLock) { _TwoWayChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _TwoWayChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchTwoWay()
        {
            object tmpTwoWay = await ((OcaNumericObserverListBase)o).TryGetTwoWay();
            if (tmpTwoWay is OcaStatus)
            {
                if ((OcaStatus)tmpTwoWay == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpTwoWay);
            }
            bool twoWay = (bool)tmpTwoWay;
            OnTwoWayChanged(twoWay);
        }

        public bool? TwoWay
        {
            get { return _TwoWay; }
            set
            {
                if(value == null){throw new ArgumentException("Argument cannot be null.");}
                HandleAsyncError(((OcaNumericObserverListBase)o).SetTwoWay((bool)value));
            }
        }

        #endregion

        #region Hysteresis
        private double? _Hysteresis;

        private void OnHysteresisChanged(double v)
        {
            _Hysteresis = v;
            OnPropertyChanged("Hysteresis");
            _HysteresisChanged?.Invoke(this, v);
        }

        private event EventHandler<double>? _HysteresisChanged;
        public event EventHandler<double>? HysteresisChanged
        {
            add { lock (EventLock) { _HysteresisChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _HysteresisChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchHysteresis()
        {
            object tmpHysteresis = await ((OcaNumericObserverListBase)o).TryGetHysteresis();
            if (tmpHysteresis is OcaStatus)
            {
                if ((OcaStatus)tmpHysteresis == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpHysteresis);
            }
            double hysteresis = (double)tmpHysteresis;
            OnHysteresisChanged(hysteresis);
        }

        public double? Hysteresis
        {
            get { return _Hysteresis; }
            set
            {
                if(value == null){throw new ArgumentException("Argument cannot be null.");}
                HandleAsyncError(((OcaNumericObserverListBase)o).SetHysteresis((double)value));
            }
        }

        #endregion

        #region Period
        private float? _Period;

        private void OnPeriodChanged(float v)
        {
            _Period = v;
            OnPropertyChanged("Period");
            _PeriodChanged?.Invoke(this, v);
        }

        private event EventHandler<float>? _PeriodChanged;
        public event EventHandler<float>? PeriodChanged
        {
            add { lock (EventLock) { _PeriodChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _PeriodChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchPeriod()
        {
            object tmpPeriod = await ((OcaNumericObserverListBase)o).TryGetPeriod();
            if (tmpPeriod is OcaStatus)
            {
                if ((OcaStatus)tmpPeriod == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpPeriod);
            }
            // The unbox needs a boxed float exactly; a boxed double would throw
            // InvalidCastException, so TryGetPeriod's result must be a float for this to succeed.
            float period = (float)tmpPeriod;
            OnPeriodChanged(period);
        }

        public float? Period
        {
            get { return _Period; }
            set
            {
                if(value == null){throw new ArgumentException("Argument cannot be null.");}
                HandleAsyncError(((OcaNumericObserverListBase)o).SetPeriod((float)value));
            }
        }

        #endregion

        public static readonly UInt16[] ClassID = { 1, 2, 9 };
        public static readonly UInt16 ClassVersion = 2;

        #region Property Handling

        /// <summary>
        /// Notifications with DefLevel above 3 are ignored, those below 3 go to the base handler,
        /// and level 3 is dispatched by PropertyIndex 1 to 7. For example, DefLevel 3 with
        /// PropertyIndex 7 reads a single-precision float from offset 0 of data and, if type is
        /// CurrentChanged, calls OnPeriodChanged.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if(ID.DefLevel > 3){ return; }
            else if(ID.DefLevel < 3){ base.SynchronizeAllPropertiesHandler(ID, data, type); return; }

            switch(ID.PropertyIndex)
            {
                case 1:
                {
                    OcaObserverState state;
                    EncodersOcaObserverState.OCP1Decode(data, 0, out state);
                    // Decoding runs for every change type, but only CurrentChanged updates the
                    // cache and raises events.
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnStateChanged(state); }
                    break;
                }
                case 2:
                {
                    OcaProperty[] observedProperties;
                    // Decodes an array starting at offset 0 of data, using OcaProperty.OCP1Decode
                    // for each element.
                    OCP1.DecodeArray(data, 0, out observedProperties, OcaProperty.OCP1Decode);
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnObservedPropertiesChanged(observedProperties); }
                    break;
                }
                case 3:
                {
                    double threshold;
                    OCP1.DecodeDouble(data, 0, out threshold);
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnThresholdChanged(threshold); }
                    break;
                }
                case 4:
                {
                    OcaRelationalOperator operator_;
                    EncodersOcaRelationalOperator.OCP1Decode(data, 0, out operator_);
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnOperatorChanged(operator_); }
                    break;
                }
                case 5:
                {
                    bool twoWay;
                    OCP1.DecodeBoolean(data, 0, out twoWay);
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnTwoWayChanged(twoWay); }
                    break;
                }
                case 6:
                {
                    double hysteresis;
                    OCP1.DecodeDouble(data, 0, out hysteresis);
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnHysteresisChanged(hysteresis); }
                    break;
                }
                case 7:
                {
                    float period;
                    OCP1.DecodeSingle(data, 0, out period);
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnPeriodChanged(period); }
                    break;
                }
                // Any PropertyIndex outside 1 to 7 is ignored.
                default:
                    break;
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
        {
            // Base tasks come first, then one started fetch task for each property not in
            // blacklist, matched with the blacklist's own comparer. A blacklist of {"State",
            // "Period"} adds five tasks here.
            List<Task> t = base.FetchAllProperties(blacklist);
            if(blacklist == null || !blacklist.Contains("State")) { t.Add(FetchState()); }
            if(blacklist == null || !blacklist.Contains("ObservedProperties")) { t.Add(FetchObservedProperties()); }
            if(blacklist == null || !blacklist.Contains("Threshold")) { t.Add(FetchThreshold()); }
            if(blacklist == null || !blacklist.Contains("Operator")) { t.Add(FetchOperator()); }
            if(blacklist == null || !blacklist.Contains("TwoWay")) { t.Add(FetchTwoWay()); }
            if(blacklist == null || !blacklist.Contains("Hysteresis")) { t.Add(FetchHysteresis()); }
            if(blacklist == null || !blacklist.Contains("Period")) { t.Add(FetchPeriod()); }
            return t;
        }

        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            // Values are the cached ones, null for any property not yet fetched. Add throws
            // ArgumentException if the base class already added the same key.
            Dictionary<string, object> t = base.GetAllOcaPropertyValues();
            t.Add("State", State);
            t.Add("ObservedProperties", ObservedProperties);
            t.Add("Threshold", Threshold);
            t.Add("Operator", Operator);
            t.Add("TwoWay", TwoWay);
            t.Add("Hysteresis", Hysteresis);
            t.Add("Period", Period);
            return t;
        }

        #endregion

        public OcaNumericObserverListPropertiesBase(ObjectBase o) : base(o){}
    }

    public class OcaNumericObserverListProperties
        : OcaNumericObserverListPropertiesBase, IRemoteProperties<OcaNumericObserverList>
    {
        /// <summary>
        /// Casts o to OcaNumericObserverList, the only type the constructor below accepts.
        /// </summary>
        public OcaNumericObserverList GetObject() { return (OcaNumericObserverList)o; }
        public OcaNumericObserverListProperties(OcaNumericObserverList o) : base(o){}
    }
}
