/*
 * Keeps local copies of the properties of three kinds of remote filter object: parametric,
 * polynomial and FIR. Each class holds nullable cached values that start out null. Only its
 * private On…Changed methods fill them, fed either by a Fetch… call that awaits a TryGet… reply on
 * o or by SynchronizeAllPropertiesHandler decoding a notification payload. Property setters only
 * send a Set… request through HandleAsyncError. The cache changes later, when the new value comes
 * back by either route. FetchAllProperties and GetAllOcaPropertyValues extend the base versions so
 * that callers can load, or take a snapshot of, every level in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Caches Frequency, Shape, WidthParameter, InbandGain and ShapeParameter. Every float property
    /// except Shape also keeps Min/Max bounds, which only its Fetch method fills.
    /// </summary>
    public class OcaFilterParametricPropertiesBase : OcaActuatorPropertiesBase
    {
        public static readonly UInt16[] ClassID = new ushort[] { 1, 1, 1, 10 };
        public static readonly UInt16 ClassVersion = 2;
        /// <summary>
        /// Private backing values stay null until a fetch or a CurrentChanged notification arrives,
        /// so a null getter result means "not yet known", not zero.
        /// </summary>
        private Nullable<float> _Frequency = null;
        /// <summary>
        /// Public Min/Max fields are written only when a fetch reply carries more than one item.
        /// Notifications never touch them, so they can lag behind the current value.
        /// </summary>
        public Nullable<float> MinFrequency = null;
        public Nullable<float> MaxFrequency = null;
        private Nullable<OcaParametricEQShape> _Shape = null;
        private Nullable<float> _WidthParameter = null;
        public Nullable<float> MinWidthParameter = null;
        public Nullable<float> MaxWidthParameter = null;
        private Nullable<float> _InbandGain = null;
        public Nullable<float> MinInbandGain = null;
        public Nullable<float> MaxInbandGain = null;
        private Nullable<float> _ShapeParameter = null;
        public Nullable<float> MinShapeParameter = null;
        public Nullable<float> MaxShapeParameter = null;
        /// <summary>
        /// Private delegate behind the public FrequencyChanged accessors, so that subscribing can
        /// also run the registration calls.
        /// </summary>
        private event EventHandler<float> _FrequencyChanged;
        /// <summary>
        /// The field is written before both notifications. A PropertyChanged listener that reads
        /// the Frequency getter therefore sees the new value, not the old one. The ?. operator
        /// reads the delegate once, so a handler removed concurrently between the null check and
        /// the call cannot cause a NullReferenceException.
        /// </summary>
        private void OnFrequencyChanged(float v)
        {
            _Frequency = v;
            OnPropertyChanged(nameof(Frequency));
            _FrequencyChanged?.Invoke(this, v);
        }
        /// <summary>
        /// Custom accessors change the delegate under EventLock. Every add calls
        /// RegisterPropertyChanged and every remove calls UnregisterPropertyChanged, so
        /// subscriptions and unsubscriptions pair up one for one.
        /// </summary>
        public event EventHandler<float> FrequencyChanged
        {
            add
            {
                lock (EventLock)
                    _FrequencyChanged += value;
                // Runs after the lock is released, so registration work is not done while
                // EventLock is held.
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _FrequencyChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Awaits TryGetFrequency on o, which yields either an OcaStatus or an Arguments triple,
        /// and updates the cache from whichever arrives. Any other result matches no case and
        /// leaves everything unchanged.
        /// </summary>
        public async Task FetchFrequency()
        {
            switch (await ((OcaFilterParametricBase)o).TryGetFrequency())
            {
                case OcaStatus status:
                    // NotImplemented is treated as "property absent": the method returns quietly
                    // and the cached value stays null. Any other status is raised as a
                    // CommandError, which surfaces when the returned task is awaited.
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                // Count tells how many items the reply carries. For example, Count 3 with (1000,
                // 20, 20000) sets Frequency to 1000, MinFrequency to 20 and MaxFrequency to 20000.
                // Count 1 updates only the current value and keeps the earlier bounds.
                case Arguments<float, float, float> args:
                    OnFrequencyChanged(args.Item1);
                    if (args.Count > 1)
                        MinFrequency = args.Item2;
                    if (args.Count > 2)
                        MaxFrequency = args.Item3;
                    break;
            }
        }
        /// <summary>
        /// Reads return the cached value; writes go to the device and do not change the cache
        /// directly.
        /// </summary>
        public Nullable<float> Frequency {
            get => _Frequency;
            set {
                // Null is rejected synchronously, before any request is built, because the request
                // needs a concrete float.
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                // The Set task is handed to HandleAsyncError rather than awaited, so the setter
                // returns at once. Reading Frequency right after assigning it still gives the old
                // value until a fetch or notification updates it.
                HandleAsyncError(((OcaFilterParametricBase)o).SetFrequency(value.Value));
            }
        }
        private event EventHandler<OcaParametricEQShape> _ShapeChanged;
        private void OnShapeChanged(OcaParametricEQShape v)
        {
            _Shape = v;
            OnPropertyChanged(nameof(Shape));
            _ShapeChanged?.Invoke(this, v);
        }
        public event EventHandler<OcaParametricEQShape> ShapeChanged
        {
            add
            {
                lock (EventLock)
                    _ShapeChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _ShapeChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Shape arrives as a single enum value with no range, so there are no Min/Max fields to
        /// fill. The NotImplemented and error handling match FetchFrequency.
        /// </summary>
        public async Task FetchShape()
        {
            switch (await ((OcaFilterParametricBase)o).TryGetShape())
            {
                case OcaStatus status:
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                // A matching enum value is passed straight to OnShapeChanged, which stores it and
                // raises both notifications.
                case OcaParametricEQShape v:
                    OnShapeChanged(v);
                    break;
            }
        }
        public Nullable<OcaParametricEQShape> Shape {
            get => _Shape;
            set {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFilterParametricBase)o).SetShape(value.Value));
            }
        }
        private event EventHandler<float> _WidthParameterChanged;
        private void OnWidthParameterChanged(float v)
        {
            _WidthParameter = v;
            OnPropertyChanged(nameof(WidthParameter));
            _WidthParameterChanged?.Invoke(this, v);
        }
        public event EventHandler<float> WidthParameterChanged
        {
            add
            {
                lock (EventLock)
                    _WidthParameterChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _WidthParameterChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Same pattern as FetchFrequency: the current value plus optional bounds, chosen by
        /// args.Count.
        /// </summary>
        public async Task FetchWidthParameter()
        {
            switch (await ((OcaFilterParametricBase)o).TryGetWidthParameter())
            {
                case OcaStatus status:
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                case Arguments<float, float, float> args:
                    OnWidthParameterChanged(args.Item1);
                    if (args.Count > 1)
                        MinWidthParameter = args.Item2;
                    if (args.Count > 2)
                        MaxWidthParameter = args.Item3;
                    break;
            }
        }
        public Nullable<float> WidthParameter {
            get => _WidthParameter;
            set {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFilterParametricBase)o).SetWidthParameter(value.Value));
            }
        }
        private event EventHandler<float> _InbandGainChanged;
        private void OnInbandGainChanged(float v)
        {
            _InbandGain = v;
            OnPropertyChanged(nameof(InbandGain));
            _InbandGainChanged?.Invoke(this, v);
        }
        public event EventHandler<float> InbandGainChanged
        {
            add
            {
                lock (EventLock)
                    _InbandGainChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _InbandGainChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Same pattern as FetchFrequency, applied to InbandGain and its Min/Max bounds.
        /// </summary>
        public async Task FetchInbandGain()
        {
            switch (await ((OcaFilterParametricBase)o).TryGetInbandGain())
            {
                case OcaStatus status:
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                case Arguments<float, float, float> args:
                    OnInbandGainChanged(args.Item1);
                    if (args.Count > 1)
                        MinInbandGain = args.Item2;
                    if (args.Count > 2)
                        MaxInbandGain = args.Item3;
                    break;
            }
        }
        public Nullable<float> InbandGain {
            get => _InbandGain;
            set {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFilterParametricBase)o).SetInbandGain(value.Value));
            }
        }
        private event EventHandler<float> _ShapeParameterChanged;
        private void OnShapeParameterChanged(float v)
        {
            _ShapeParameter = v;
            OnPropertyChanged(nameof(ShapeParameter));
            _ShapeParameterChanged?.Invoke(this, v);
        }
        public event EventHandler<float> ShapeParameterChanged
        {
            add
            {
                lock (EventLock)
                    _ShapeParameterChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _ShapeParameterChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Same pattern as FetchFrequency, applied to ShapeParameter and its Min/Max bounds.
        /// </summary>
        public async Task FetchShapeParameter()
        {
            switch (await ((OcaFilterParametricBase)o).TryGetShapeParameter())
            {
                case OcaStatus status:
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                case Arguments<float, float, float> args:
                    OnShapeParameterChanged(args.Item1);
                    if (args.Count > 1)
                        MinShapeParameter = args.Item2;
                    if (args.Count > 2)
                        MaxShapeParameter = args.Item3;
                    break;
            }
        }
        public Nullable<float> ShapeParameter {
            get => _ShapeParameter;
            set {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFilterParametricBase)o).SetShapeParameter(value.Value));
            }
        }
        /// <summary>
        /// Routes a property notification by its definition level. Level 4 is handled here, lower
        /// levels go to the base class, and higher levels are ignored. For example, DefLevel 4 with
        /// PropertyIndex 3 decodes a single float from offset 0 and stores it as WidthParameter.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // IDs deeper than this class's level are dropped without effect.
            if (ID.DefLevel > 4)
                return;
            // IDs from lower levels belong to base classes, so they are passed up unchanged and
            // handled there.
            if (ID.DefLevel < 4)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            // Index values other than 1 to 5 match no case and are ignored without error.
            switch (ID.PropertyIndex)
            {
                case 1: // Frequency
                    // The payload is decoded before the change type is checked. Any other change
                    // type leaves the cached value and the Min/Max fields as they were.
                    OCP1.DecodeSingle(data, 0U, out float frequency);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnFrequencyChanged(frequency);
                    break;
                case 2: // Shape
                    // Shape uses its own enum decoder rather than an OCP1 primitive, because its
                    // payload is an OcaParametricEQShape, not a float.
                    EncodersOcaParametricEQShape.OCP1Decode(data, 0U, out OcaParametricEQShape shape);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnShapeChanged(shape);
                    break;
                case 3: // WidthParameter
                    OCP1.DecodeSingle(data, 0U, out float widthParameter);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnWidthParameterChanged(widthParameter);
                    break;
                case 4: // InbandGain
                    OCP1.DecodeSingle(data, 0U, out float inbandGain);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnInbandGainChanged(inbandGain);
                    break;
                case 5: // ShapeParameter
                    OCP1.DecodeSingle(data, 0U, out float shapeParameter);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnShapeParameterChanged(shapeParameter);
                    break;
            }
        }
        /// <summary>
        /// Starts each fetch immediately and returns the tasks without awaiting them. The caller
        /// awaits the list and sees any CommandError then. A null blacklist fetches everything. For
        /// example, a blacklist of {"Shape"} skips only FetchShape, while the other four still run
        /// after the base class's tasks.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            // The base tasks come first, so the returned list holds lower-level fetches ahead of
            // this level's five.
            List<Task> tasks = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Frequency)))
                tasks.Add(FetchFrequency());
            if (blacklist == null || !blacklist.Contains(nameof(Shape)))
                tasks.Add(FetchShape());
            if (blacklist == null || !blacklist.Contains(nameof(WidthParameter)))
                tasks.Add(FetchWidthParameter());
            if (blacklist == null || !blacklist.Contains(nameof(InbandGain)))
                tasks.Add(FetchInbandGain());
            if (blacklist == null || !blacklist.Contains(nameof(ShapeParameter)))
                tasks.Add(FetchShapeParameter());
            return tasks;
        }
        /// <summary>
        /// Builds on the base dictionary, adding each property under its nameof string. Values not
        /// yet fetched are stored as null.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            Dictionary<string, object> props = base.GetAllOcaPropertyValues();
            props.Add(nameof(Frequency), Frequency);
            props.Add(nameof(Shape), Shape);
            props.Add(nameof(WidthParameter), WidthParameter);
            props.Add(nameof(InbandGain), InbandGain);
            props.Add(nameof(ShapeParameter), ShapeParameter);
            return props;
        }
        public OcaFilterParametricPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }
    /// <summary>
    /// The constructor accepts only an OcaFilterParametric, and GetObject returns o cast to that
    /// type.
    /// </summary>
    public class OcaFilterParametricProperties : OcaFilterParametricPropertiesBase, IRemoteProperties<OcaFilterParametric>
    {
        public OcaFilterParametric GetObject() => (OcaFilterParametric)o;
        public OcaFilterParametricProperties(OcaFilterParametric o) : base(o)
        {
        }
    }
    /// <summary>
    /// Caches SampleRate, with bounds, and the read-only MaxOrder, using the same fetch, notify and
    /// sync flow as the parametric class.
    /// </summary>
    public class OcaFilterPolynomialPropertiesBase : OcaActuatorPropertiesBase
    {
        public static readonly UInt16[] ClassID = new ushort[] { 1, 1, 1, 11 };
        public static readonly UInt16 ClassVersion = 2;
        private Nullable<float> _SampleRate = null;
        public Nullable<float> MinSampleRate = null;
        public Nullable<float> MaxSampleRate = null;
        /// <summary>
        /// MaxOrder has no Min/Max fields and no setter; fetches and notifications are the only
        /// things that write it.
        /// </summary>
        private Nullable<byte> _MaxOrder = null;
        private event EventHandler<float> _SampleRateChanged;
        private void OnSampleRateChanged(float v)
        {
            _SampleRate = v;
            OnPropertyChanged(nameof(SampleRate));
            _SampleRateChanged?.Invoke(this, v);
        }
        public event EventHandler<float> SampleRateChanged
        {
            add
            {
                lock (EventLock)
                    _SampleRateChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _SampleRateChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Casts o to OcaFilterPolynomialBase. Apart from that it follows the Frequency fetch:
        /// NotImplemented leaves the value null, and other statuses throw CommandError.
        /// </summary>
        public async Task FetchSampleRate()
        {
            switch (await ((OcaFilterPolynomialBase)o).TryGetSampleRate())
            {
                case OcaStatus status:
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                case Arguments<float, float, float> args:
                    OnSampleRateChanged(args.Item1);
                    if (args.Count > 1)
                        MinSampleRate = args.Item2;
                    if (args.Count > 2)
                        MaxSampleRate = args.Item3;
                    break;
            }
        }
        public Nullable<float> SampleRate {
            get => _SampleRate;
            set {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFilterPolynomialBase)o).SetSampleRate(value.Value));
            }
        }
        private event EventHandler<byte> _MaxOrderChanged;
        private void OnMaxOrderChanged(byte v)
        {
            _MaxOrder = v;
            OnPropertyChanged(nameof(MaxOrder));
            _MaxOrderChanged?.Invoke(this, v);
        }
        public event EventHandler<byte> MaxOrderChanged
        {
            add
            {
                lock (EventLock)
                    _MaxOrderChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _MaxOrderChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// The reply is either an OcaStatus or a single byte. No range is returned.
        /// </summary>
        public async Task FetchMaxOrder()
        {
            switch (await ((OcaFilterPolynomialBase)o).TryGetMaxOrder())
            {
                case OcaStatus status:
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                // A byte reply is stored through OnMaxOrderChanged, which also raises both
                // notifications.
                case byte v:
                    OnMaxOrderChanged(v);
                    break;
            }
        }
        /// <summary>
        /// Exposed without a setter, so client code can observe MaxOrder but not request a change
        /// to it.
        /// </summary>
        public Nullable<byte> MaxOrder => _MaxOrder;
        /// <summary>
        /// Same level routing as the parametric handler; only level-4 IDs are decoded here.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 4)
                return;
            if (ID.DefLevel < 4)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            // Only indices 3 and 4 are recognised at this level; any other index falls through
            // with no effect.
            switch (ID.PropertyIndex)
            {
                case 3: // SampleRate
                    OCP1.DecodeSingle(data, 0U, out float sampleRate);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnSampleRateChanged(sampleRate);
                    break;
                case 4: // MaxOrder
                    // MaxOrder is decoded as an unsigned 8-bit value, in line with its byte type.
                    OCP1.DecodeUInt8(data, 0U, out byte maxOrder);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnMaxOrderChanged(maxOrder);
                    break;
            }
        }
        /// <summary>
        /// Adds SampleRate and MaxOrder fetches after the base tasks, skipping any whose name
        /// appears in the blacklist.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(SampleRate)))
                tasks.Add(FetchSampleRate());
            if (blacklist == null || !blacklist.Contains(nameof(MaxOrder)))
                tasks.Add(FetchMaxOrder());
            return tasks;
        }
        /// <summary>
        /// Adds the two cached values to the base snapshot; either may be null if not yet fetched.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            Dictionary<string, object> props = base.GetAllOcaPropertyValues();
            props.Add(nameof(SampleRate), SampleRate);
            props.Add(nameof(MaxOrder), MaxOrder);
            return props;
        }
        public OcaFilterPolynomialPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }
    /// <summary>
    /// Typed wrapper whose GetObject returns o cast to OcaFilterPolynomial, the only type its
    /// constructor accepts.
    /// </summary>
    public class OcaFilterPolynomialProperties : OcaFilterPolynomialPropertiesBase, IRemoteProperties<OcaFilterPolynomial>
    {
        public OcaFilterPolynomial GetObject() => (OcaFilterPolynomial)o;
        public OcaFilterPolynomialProperties(OcaFilterPolynomial o) : base(o)
        {
        }
    }
    /// <summary>
    /// Caches Length, with bounds, the Coefficients array and SampleRate, with bounds.
    /// </summary>
    public class OcaFilterFIRPropertiesBase : OcaActuatorPropertiesBase
    {
        public static readonly UInt16[] ClassID = new ushort[] { 1, 1, 1, 12 };
        public static readonly UInt16 ClassVersion = 2;
        private Nullable<UInt32> _Length = null;
        public Nullable<UInt32> MinLength = null;
        public Nullable<UInt32> MaxLength = null;
        /// <summary>
        /// Holds the array reference received from a fetch or notification. Null until one arrives.
        /// </summary>
        private float[] _Coefficients = null;
        private Nullable<float> _SampleRate = null;
        public Nullable<float> MinSampleRate = null;
        public Nullable<float> MaxSampleRate = null;
        private event EventHandler<UInt32> _LengthChanged;
        private void OnLengthChanged(UInt32 v)
        {
            _Length = v;
            OnPropertyChanged(nameof(Length));
            _LengthChanged?.Invoke(this, v);
        }
        public event EventHandler<UInt32> LengthChanged
        {
            add
            {
                lock (EventLock)
                    _LengthChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _LengthChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Length arrives as UInt32 values, and args.Count decides whether MinLength and MaxLength
        /// are set. For example, Count 2 sets the current value and MinLength only.
        /// </summary>
        public async Task FetchLength()
        {
            switch (await ((OcaFilterFIRBase)o).TryGetLength())
            {
                case OcaStatus status:
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                case Arguments<UInt32, UInt32, UInt32> args:
                    OnLengthChanged(args.Item1);
                    if (args.Count > 1)
                        MinLength = args.Item2;
                    if (args.Count > 2)
                        MaxLength = args.Item3;
                    break;
            }
        }
        /// <summary>
        /// No setter. Length changes only when a fetch or a CurrentChanged notification reports a
        /// new value.
        /// </summary>
        public Nullable<UInt32> Length => _Length;
        private event EventHandler<float[]> _CoefficientsChanged;
        /// <summary>
        /// Stores the received array itself, so the getter and every event handler receive that
        /// same instance.
        /// </summary>
        private void OnCoefficientsChanged(float[] v)
        {
            _Coefficients = v;
            OnPropertyChanged(nameof(Coefficients));
            _CoefficientsChanged?.Invoke(this, v);
        }
        public event EventHandler<float[]> CoefficientsChanged
        {
            add
            {
                lock (EventLock)
                    _CoefficientsChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _CoefficientsChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        public async Task FetchCoefficients()
        {
            switch (await ((OcaFilterFIRBase)o).TryGetCoefficients())
            {
                case OcaStatus status:
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                // A float array reply replaces the cache wholesale. No bounds come with it.
                case float[] v:
                    OnCoefficientsChanged(v);
                    break;
            }
        }
        /// <summary>
        /// The getter returns the cached array. The setter sends the given array to the device
        /// through SetCoefficients.
        /// </summary>
        public float[] Coefficients
        {
            get => _Coefficients;
            // Unlike the other setters, this one performs no null check before building the
            // request. The Set task is handed to HandleAsyncError without being awaited.
            set => HandleAsyncError(((OcaFilterFIRBase)o).SetCoefficients(value));
        }
        private event EventHandler<float> _SampleRateChanged;
        private void OnSampleRateChanged(float v)
        {
            _SampleRate = v;
            OnPropertyChanged(nameof(SampleRate));
            _SampleRateChanged?.Invoke(this, v);
        }
        public event EventHandler<float> SampleRateChanged
        {
            add
            {
                lock (EventLock)
                    _SampleRateChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _SampleRateChanged -= value;
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// Same shape as the polynomial SampleRate fetch, but it casts o to OcaFilterFIRBase.
        /// </summary>
        public async Task FetchSampleRate()
        {
            switch (await ((OcaFilterFIRBase)o).TryGetSampleRate())
            {
                case OcaStatus status:
                    if (status == OcaStatus.NotImplemented)
                        return;
                    throw new CommandError(status);
                case Arguments<float, float, float> args:
                    OnSampleRateChanged(args.Item1);
                    if (args.Count > 1)
                        MinSampleRate = args.Item2;
                    if (args.Count > 2)
                        MaxSampleRate = args.Item3;
                    break;
            }
        }
        public Nullable<float> SampleRate {
            get => _SampleRate;
            set {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFilterFIRBase)o).SetSampleRate(value.Value));
            }
        }
        /// <summary>
        /// Same DefLevel routing as the other two handlers. Level 4 is decoded here, lower levels
        /// go to the base class and higher levels are ignored.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 4)
                return;
            if (ID.DefLevel < 4)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            switch (ID.PropertyIndex)
            {
                case 1: // Length
                    OCP1.DecodeUInt32(data, 0U, out UInt32 length);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnLengthChanged(length);
                    break;
                case 2: // Coefficients
                    // Decodes a counted array of floats, using DecodeSingle for each element,
                    // starting at offset 0.
                    OCP1.DecodeArray<float>(data, 0U, out float[] coefficients, OCP1.DecodeSingle);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnCoefficientsChanged(coefficients);
                    break;
                case 3: // SampleRate
                    OCP1.DecodeSingle(data, 0U, out float sampleRate);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnSampleRateChanged(sampleRate);
                    break;
            }
        }
        /// <summary>
        /// Fetches Length, Coefficients and SampleRate after the base tasks, honouring the
        /// blacklist by property name.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Length)))
                tasks.Add(FetchLength());
            if (blacklist == null || !blacklist.Contains(nameof(Coefficients)))
                tasks.Add(FetchCoefficients());
            if (blacklist == null || !blacklist.Contains(nameof(SampleRate)))
                tasks.Add(FetchSampleRate());
            return tasks;
        }
        /// <summary>
        /// Adds the three cached values under their property names. Coefficients goes in as the
        /// cached array itself.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            Dictionary<string, object> props = base.GetAllOcaPropertyValues();
            props.Add(nameof(Length), Length);
            props.Add(nameof(Coefficients), Coefficients);
            props.Add(nameof(SampleRate), SampleRate);
            return props;
        }
        public OcaFilterFIRPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }
    /// <summary>
    /// Typed wrapper whose GetObject returns o cast to OcaFilterFIR, the only type its constructor
    /// accepts.
    /// </summary>
    public class OcaFilterFIRProperties : OcaFilterFIRPropertiesBase, IRemoteProperties<OcaFilterFIR>
    {
        public OcaFilterFIR GetObject() => (OcaFilterFIR)o;
        public OcaFilterFIRProperties(OcaFilterFIR o) : base(o)
        {
        }
    }
}
