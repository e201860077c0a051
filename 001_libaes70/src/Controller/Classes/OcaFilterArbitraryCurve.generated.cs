using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalvaLix.AES70.Controller;
namespace ZalvaLix.AES70.Controller
{
    public class OcaFilterArbitraryCurvePropertiesBase : OcaActuatorPropertiesBase
    {

        private OcaTransferFunction _TransferFunction;
        private event EventHandler<OcaTransferFunction> _TransferFunctionChanged;
        void OnTransferFunctionChanged(OcaTransferFunction v)
        {
            // The cache is written before the notifications, so handlers that read
            // TransferFunction see the new value.
            _TransferFunction = v;
            OnPropertyChanged(nameof(TransferFunction));
            _TransferFunctionChanged?.Invoke(this, v);
        }

        /// <summary>
        /// Notifies when <see cref="TransferFunction"/> is changed via a command,
        /// and on the next FetchAllProperties() call after the first subscriber subscribes.
        /// </summary>
        public event EventHandler<OcaTransferFunction> TransferFunctionChanged
        {
            add
            {
                // Only the delegate update is locked. Each add calls RegisterPropertyChanged, and
                // each remove calls UnregisterPropertyChanged, so subscribes and unsubscribes stay
                // paired.
                lock (EventLock)
                    _TransferFunctionChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _TransferFunctionChanged -= value;
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Fetch the <see cref="TransferFunction"/> property from the remote device.
        /// </summary>
        /// <exception cref="CommandError"></exception>
        public async Task FetchTransferFunction()
        {
            // Assumes the wrapped object is an OcaFilterArbitraryCurveBase, and the cast throws
            // otherwise.
            var result = await ((OcaFilterArbitraryCurveBase)o).TryGetTransferFunction();
            if (result is OcaStatus status)
            {
                // NotImplemented is swallowed so that FetchAllProperties does not fail on optional
                // properties. The cached value stays unchanged, which is null if it was never
                // fetched.
                if (status != OcaStatus.NotImplemented)
                    throw new CommandError(status);
            }
            else
            {
                var val = (OcaTransferFunction)result;
                OnTransferFunctionChanged(val);
            }
        }

        /// <summary>
        /// Returns the previously queried or received value. To refresh the value from the device,
        /// use <see cref="FetchTransferFunction"/> or <see cref="FetchAllProperties"/>. 
        /// </summary>
        public OcaTransferFunction TransferFunction
        {
            get => _TransferFunction;
            set {
                // Sends the set command without awaiting it, and failures go to HandleAsyncError.
                // The cached value is not touched here. It changes only once a notification or a
                // fetch reports the device's value.
                HandleAsyncError(((OcaFilterArbitraryCurveBase)o).SetTransferFunction(value));
            }
        }

        private float? _SampleRate;
        private event EventHandler<float> _SampleRateChanged;
        void OnSampleRateChanged(float v)
        {
            _SampleRate = v;
            OnPropertyChanged(nameof(SampleRate));
            _SampleRateChanged?.Invoke(this, v);
        }

        /// <summary>
        /// Notifies when <see cref="SampleRate"/> is changed via a command,
        /// and on the next FetchAllProperties() call after the first subscriber subscribes.
        /// </summary>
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
        /// Fetch the <see cref="SampleRate"/> property from the remote device.
        /// </summary>
        /// <exception cref="CommandError"></exception>
        public async Task FetchSampleRate()
        {
            var result = await ((OcaFilterArbitraryCurveBase)o).TryGetSampleRate();
            if (result is OcaStatus status)
            {
                if (status != OcaStatus.NotImplemented)
                    throw new CommandError(status);
            }
            else
            {
                // The getter may return up to three values: current, minimum and maximum. Count
                // gates the optional two, and a missing bound keeps its previous value, which is
                // null if it was never fetched.
                var val = (Arguments<float,float,float>)result;
                OnSampleRateChanged(val.Item1);
                if (val.Count > 1)
                    MinSampleRate = val.Item2;
                if (val.Count > 2)
                    MaxSampleRate = val.Item3;
            }
        }

        /// <summary>
        /// Returns the previously queried or received value. To refresh the value from the device,
        /// use <see cref="FetchSampleRate"/> or <see cref="FetchAllProperties"/>. 
        /// </summary>
        public float? SampleRate
        {
            get => _SampleRate;
            // Null is rejected before anything is sent, so GetValueOrDefault never substitutes 0.
            set { if (value == null) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFilterArbitraryCurveBase)o).SetSampleRate(value.GetValueOrDefault())); }
        }
        /// <summary>
        /// These are set only by FetchSampleRate, never by property-change notifications, and raise
        /// no change event.
        /// </summary>
        public float? MinSampleRate;
        public float? MaxSampleRate;

        private ushort? _TFMinLength;
        private event EventHandler<ushort> _TFMinLengthChanged;
        void OnTFMinLengthChanged(ushort v)
        {
            _TFMinLength = v;
            OnPropertyChanged(nameof(TFMinLength));
            _TFMinLengthChanged?.Invoke(this, v);
        }

        /// <summary>
        /// Notifies when <see cref="TFMinLength"/> is changed via a command,
        /// and on the next FetchAllProperties() call after the first subscriber subscribes.
        /// </summary>
        public event EventHandler<ushort> TFMinLengthChanged
        {
            add
            {
                lock (EventLock)
                    _TFMinLengthChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _TFMinLengthChanged -= value;
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Fetch the <see cref="TFMinLength"/> property from the remote device.
        /// </summary>
        /// <exception cref="CommandError"></exception>
        public async Task FetchTFMinLength()
        {
            var result = await ((OcaFilterArbitraryCurveBase)o).TryGetTFMinLength();
            if (result is OcaStatus status)
            {
                if (status != OcaStatus.NotImplemented)
                    throw new CommandError(status);
            }
            else
            {
                var val = (ushort)result;
                OnTFMinLengthChanged(val);
            }
        }

        /// <summary>
        /// Returns the previously queried or received value. To refresh the value from the device,
        /// use <see cref="FetchTFMinLength"/> or <see cref="FetchAllProperties"/>. 
        /// </summary>
        public ushort? TFMinLength
        {
            // There is no setter, so this changes only through FetchTFMinLength,
            // FetchAllProperties or a device notification.
            get => _TFMinLength;
        }

        private ushort? _TFMaxLength;
        private event EventHandler<ushort> _TFMaxLengthChanged;
        void OnTFMaxLengthChanged(ushort v)
        {
            _TFMaxLength = v;
            OnPropertyChanged(nameof(TFMaxLength));
            _TFMaxLengthChanged?.Invoke(this, v);
        }

        /// <summary>
        /// Notifies when <see cref="TFMaxLength"/> is changed via a command,
        /// and on the next FetchAllProperties() call after the first subscriber subscribes.
        /// </summary>
        public event EventHandler<ushort> TFMaxLengthChanged
        {
            add
            {
                lock (EventLock)
                    _TFMaxLengthChanged += value;
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                    _TFMaxLengthChanged -= value;
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Fetch the <see cref="TFMaxLength"/> property from the remote device.
        /// </summary>
        /// <exception cref="CommandError"></exception>
        public async Task FetchTFMaxLength()
        {
            var result = await ((OcaFilterArbitraryCurveBase)o).TryGetTFMaxLength();
            if (result is OcaStatus status)
            {
                if (status != OcaStatus.NotImplemented)
                    throw new CommandError(status);
            }
            else
            {
                var val = (ushort)result;
                OnTFMaxLengthChanged(val);
            }
        }

        /// <summary>
        /// Returns the previously queried or received value. To refresh the value from the device,
        /// use <see cref="FetchTFMaxLength"/> or <see cref="FetchAllProperties"/>. 
        /// </summary>
        public ushort? TFMaxLength
        {
            get => _TFMaxLength;
        }


        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Property IDs deeper than level 4 are ignored here, and lower levels are passed to
            // the base, because this class's own properties sit at level 4, matching its
            // four-element ClassID.
            if (ID.DefLevel > 4)
                return;
            if (ID.DefLevel < 4)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            switch (ID.PropertyIndex)
            {
                /// <see cref="TransferFunction"/> property
                case 1:
                    // Each notification payload carries just the one value, decoded from offset 0.
                    OcaTransferFunction.OCP1Decode(data, 0, out OcaTransferFunction transferFunction);
                    // Only CurrentChanged updates the cache and raises events. Other change types
                    // are decoded and then dropped, so MinSampleRate and MaxSampleRate never
                    // change from notifications.
                    if (type == OcaPropertyChangeType.CurrentChanged) OnTransferFunctionChanged(transferFunction);
                    break;
                /// <see cref="SampleRate"/> property
                case 2:
                    OCP1.DecodeSingle(data, 0, out float sampleRate);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnSampleRateChanged(sampleRate);
                    break;
                /// <see cref="TFMinLength"/> property
                case 3:
                    OCP1.DecodeUInt16(data, 0, out ushort tfMinLength);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnTFMinLengthChanged(tfMinLength);
                    break;
                /// <see cref="TFMaxLength"/> property
                case 4:
                    OCP1.DecodeUInt16(data, 0, out ushort tfMaxLength);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnTFMaxLengthChanged(tfMaxLength);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// A null blacklist fetches everything. Otherwise, names are matched exactly against the
        /// property names. Each fetch starts immediately, and the caller awaits the returned tasks.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var l = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("TransferFunction"))
                l.Add(FetchTransferFunction());
            if (blacklist == null || !blacklist.Contains("SampleRate"))
                l.Add(FetchSampleRate());
            if (blacklist == null || !blacklist.Contains("TFMinLength"))
                l.Add(FetchTFMinLength());
            if (blacklist == null || !blacklist.Contains("TFMaxLength"))
                l.Add(FetchTFMaxLength());
            return l;
        }

        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var d = base.GetAllOcaPropertyValues();
            // Dictionary.Add throws on a duplicate key, so these names must not already be used by
            // a base class. Unfetched values are stored as null.
            d.Add(nameof(TransferFunction), TransferFunction);
            d.Add(nameof(SampleRate), SampleRate);
            d.Add(nameof(TFMinLength), TFMinLength);
            d.Add(nameof(TFMaxLength), TFMaxLength);
            return d;
        }

        public OcaFilterArbitraryCurvePropertiesBase(ObjectBase o) : base(o) { }

        /// <summary>
        /// Hides the base ClassID and ClassVersion. Code reading these through a base-typed
        /// reference gets the base values.
        /// </summary>
        public static new readonly ushort[] ClassID = { 1,1,1,13 };
        public static new readonly ushort ClassVersion = 2;


    }

    public class OcaFilterArbitraryCurveProperties : OcaFilterArbitraryCurvePropertiesBase, IRemoteProperties<OcaFilterArbitraryCurve>
    {
        /// <summary>
        /// This cast holds because the constructor accepts only an OcaFilterArbitraryCurve.
        /// </summary>
        public new OcaFilterArbitraryCurve GetObject() => (OcaFilterArbitraryCurve)o;
        public OcaFilterArbitraryCurveProperties(OcaFilterArbitraryCurve o) : base(o) { }
    }

}
