/*
 * Keeps a local cache of an OcaMediaClock3 object's availability, offset, current rate and
 * supported rates, and raises events when any of them changes. Values enter the cache only two
 * ways: through the Fetch methods, which await a TryGet call on o cast to OcaMediaClock3Base, or
 * through SynchronizeAllPropertiesHandler, which decodes OCP1 change data. Both paths end in the
 * matching On...Changed method. The Availability and Offset setters send the new value with a Set
 * call and leave the cache alone, so their getters report a new value only after a fetch or
 * notification. OcaMediaClock3Properties adds a typed GetObject on top of the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    public class OcaMediaClock3PropertiesBase : OcaAgentPropertiesBase
    {
        #region Availability
        /// <summary>
        /// Null until the first successful fetch or CurrentChanged notification. A NotImplemented
        /// reply leaves it null.
        /// </summary>
        private OcaMediaClockAvailability? _Availability;

        /// <summary>
        /// Stores the value before notifying, so PropertyChanged and AvailabilityChanged handlers
        /// that read Availability already see v. Every On...Changed method in this class keeps this
        /// cache-then-notify order.
        /// </summary>
        private void OnAvailabilityChanged(OcaMediaClockAvailability v)
        {
            _Availability = v;
            OnPropertyChanged("Availability");
            _AvailabilityChanged?.Invoke(this, v);
        }

        private event EventHandler<OcaMediaClockAvailability>? _AvailabilityChanged;
        public event EventHandler<OcaMediaClockAvailability>? AvailabilityChanged
        {
            // The delegate list is changed under EventLock. RegisterPropertyChanged and
            // UnregisterPropertyChanged run after the lock is released, once per add and once per
            // remove, even for a remove of a handler that was never added.
            add { lock (EventLock) { _AvailabilityChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _AvailabilityChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchAvailability()
        {
            // TryGetAvailability yields either an OcaStatus or the value itself, so the type is
            // tested before the cast.
            object tmpAvailability = await ((OcaMediaClock3Base)o).TryGetAvailability();
            if (tmpAvailability is OcaStatus)
            {
                // NotImplemented is not treated as an error: the method returns and the cached
                // value stays as it was. Any other status becomes a CommandError for whoever
                // awaits this task.
                if ((OcaStatus)tmpAvailability == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpAvailability);
            }
            OcaMediaClockAvailability availability = (OcaMediaClockAvailability)tmpAvailability;
            OnAvailabilityChanged(availability);
        }

        public OcaMediaClockAvailability? Availability
        {
            get { return _Availability; }
            set
            {
                // Without this check the cast below would throw InvalidOperationException on null.
                // The Set task goes to HandleAsyncError without being awaited, and _Availability
                // is not written here.
                if(value == null){throw new ArgumentException("Argument cannot be null.");}
                HandleAsyncError(((OcaMediaClock3Base)o).SetAvailability((OcaMediaClockAvailability)value));
            }
        }

        #endregion

        #region Offset
        private OcaTimePTP? _Offset;

        private void OnOffsetChanged(OcaTimePTP v)
        {
            _Offset = v;
            OnPropertyChanged("Offset");
            _OffsetChanged?.Invoke(this, v);
        }

        private event EventHandler<OcaTimePTP>? _OffsetChanged;
        public event EventHandler<OcaTimePTP>? OffsetChanged
        {
            add { lock (EventLock) { _OffsetChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _OffsetChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchOffset()
        {
            object tmpOffset = await ((OcaMediaClock3Base)o).TryGetOffset();
            if (tmpOffset is OcaStatus)
            {
                if ((OcaStatus)tmpOffset == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpOffset);
            }
            OcaTimePTP offset = (OcaTimePTP)tmpOffset;
            OnOffsetChanged(offset);
        }

        public OcaTimePTP? Offset
        {
            get { return _Offset; }
            set
            {
                // Same pattern as Availability: _Offset changes only when the value comes back by
                // FetchOffset or a PropertyIndex 3 notification.
                if(value == null){throw new ArgumentException("Argument cannot be null.");}
                HandleAsyncError(((OcaMediaClock3Base)o).SetOffset((OcaTimePTP)value));
            }
        }

        #endregion

        #region CurrentRate
        private OcaMediaClockRate? _CurrentRate;

        private void OnCurrentRateChanged(OcaMediaClockRate v)
        {
            _CurrentRate = v;
            OnPropertyChanged("CurrentRate");
            _CurrentRateChanged?.Invoke(this, v);
        }

        private event EventHandler<OcaMediaClockRate>? _CurrentRateChanged;
        public event EventHandler<OcaMediaClockRate>? CurrentRateChanged
        {
            add { lock (EventLock) { _CurrentRateChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _CurrentRateChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchCurrentRate()
        {
            object tmpCurrentRate = await ((OcaMediaClock3Base)o).TryGetCurrentRate();
            if (tmpCurrentRate is OcaStatus)
            {
                if ((OcaStatus)tmpCurrentRate == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpCurrentRate);
            }
            // The reply is a pair of an OcaMediaClockRate and a UInt32. Only the OcaMediaClockRate
            // produced by the explicit cast reaches OnCurrentRateChanged and the cache.
            Arguments<OcaMediaClockRate, UInt32> currentRate = (Arguments<OcaMediaClockRate, UInt32>)tmpCurrentRate;
            OnCurrentRateChanged((OcaMediaClockRate)currentRate);
        }

        /// <summary>
        /// Read-only, so this value changes only through FetchCurrentRate or a PropertyIndex 4
        /// notification.
        /// </summary>
        public OcaMediaClockRate? CurrentRate
        {
            get { return _CurrentRate; }
        }

        #endregion

        #region SupportedRates
        private Dictionary<UInt32, OcaMediaClockRate[]>? _SupportedRates;

        private void OnSupportedRatesChanged(Dictionary<UInt32, OcaMediaClockRate[]> v)
        {
            _SupportedRates = v;
            OnPropertyChanged("SupportedRates");
            _SupportedRatesChanged?.Invoke(this, v);
        }

        private event EventHandler<Dictionary<UInt32, OcaMediaClockRate[]>>? _SupportedRatesChanged;
        public event EventHandler<Dictionary<UInt32, OcaMediaClockRate[]>>? SupportedRatesChanged
        {
            add { lock (EventLock) { _SupportedRatesChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _SupportedRatesChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchSupportedRates()
        {
            object tmpSupportedRates = await ((OcaMediaClock3Base)o).TryGetSupportedRates();
            if (tmpSupportedRates is OcaStatus)
            {
                if ((OcaStatus)tmpSupportedRates == OcaStatus.NotImplemented) { return; }

                throw new CommandError((OcaStatus)tmpSupportedRates);
            }
            Dictionary<UInt32, OcaMediaClockRate[]> supportedRates = (Dictionary<UInt32, OcaMediaClockRate[]>)tmpSupportedRates;
            OnSupportedRatesChanged(supportedRates);
        }

        /// <summary>
        /// Null until fetched. The dictionary from the fetch or the decoder is stored by reference,
        /// the same instance that SupportedRatesChanged handlers receive.
        /// </summary>
        public Dictionary<UInt32, OcaMediaClockRate[]>? SupportedRates
        {
            get { return _SupportedRates; }
        }

        #endregion

        public static readonly UInt16[] ClassID = { 1, 2, 15 };
        public static readonly UInt16 ClassVersion = 1;

        #region Property Handling

        /// <summary>
        /// Notifications with DefLevel above 3 are dropped, those below 3 go to the base handler,
        /// and level 3 is decoded here by PropertyIndex. For example, DefLevel 3 with PropertyIndex
        /// 3 decodes an OcaTimePTP from offset 0 of data and, only for CurrentChanged, calls
        /// OnOffsetChanged.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if(ID.DefLevel > 3){ return; }
            else if(ID.DefLevel < 3){ base.SynchronizeAllPropertiesHandler(ID, data, type); return; }

            switch(ID.PropertyIndex)
            {
                case 1:
                {
                    OcaMediaClockAvailability availability;
                    EncodersOcaMediaClockAvailability.OCP1Decode(data, 0, out availability);
                    // Data is decoded for every change type, but only CurrentChanged updates the
                    // cache and raises events.
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnAvailabilityChanged(availability); }
                    break;
                }
                case 3:
                {
                    OcaTimePTP offset;
                    OcaTimePTP.OCP1Decode (data, 0, out offset);
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnOffsetChanged(offset); }
                    break;
                }
                case 4:
                {
                    OcaMediaClockRate currentRate;
                    OcaMediaClockRate.OCP1Decode (data, 0, out currentRate);
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnCurrentRateChanged(currentRate); }
                    break;
                }
                case 5:
                {
                    Dictionary<UInt32, OcaMediaClockRate[]> supportedRates;
                    OCP1.DecodeMap(data, 0, out supportedRates, OCP1.DecodeUInt32, OCP1.DecoderArray<OcaMediaClockRate>(OcaMediaClockRate.OCP1Decode));
                    if(type == OcaPropertyChangeType.CurrentChanged){ OnSupportedRatesChanged(supportedRates); }
                    break;
                }
                // PropertyIndex 2 and any unknown index land here and are ignored.
                default:
                    break;
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
        {
            // Each Fetch call starts its request at once; the list holds the running tasks,
            // base-class ones first, for the caller to await. A blacklist of {"Offset"} adds three
            // tasks here instead of four.
            List<Task> t = base.FetchAllProperties(blacklist);
            if(blacklist == null || !blacklist.Contains("Availability")) { t.Add(FetchAvailability()); }
            if(blacklist == null || !blacklist.Contains("Offset")) { t.Add(FetchOffset()); }
            if(blacklist == null || !blacklist.Contains("CurrentRate")) { t.Add(FetchCurrentRate()); }
            if(blacklist == null || !blacklist.Contains("SupportedRates")) { t.Add(FetchSupportedRates()); }
            return t;
        }

        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            // Properties not yet fetched are added as null. Dictionary.Add throws
            // ArgumentException if the base class already used one of these keys.
            Dictionary<string, object> t = base.GetAllOcaPropertyValues();
            t.Add("Availability", Availability);
            t.Add("Offset", Offset);
            t.Add("CurrentRate", CurrentRate);
            t.Add("SupportedRates", SupportedRates);
            return t;
        }

        #endregion

        public OcaMediaClock3PropertiesBase(ObjectBase o) : base(o){}
    }

    public class OcaMediaClock3Properties
        : OcaMediaClock3PropertiesBase, IRemoteProperties<OcaMediaClock3>
    {
        /// <summary>
        /// The cast throws InvalidCastException if o is not an OcaMediaClock3; the constructor
        /// below passes only that type.
        /// </summary>
        public OcaMediaClock3 GetObject() { return (OcaMediaClock3)o; }
        public OcaMediaClock3Properties(OcaMediaClock3 o) : base(o){}
    }
}
