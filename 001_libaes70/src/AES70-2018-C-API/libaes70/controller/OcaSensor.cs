/*
 * Keeps controller-side caches of sensor object properties. Each PropertiesBase class holds the
 * last known value of its sensor's properties and fills it in one of two ways: an explicit Fetch
 * call that sends a get command, or SynchronizeAllPropertiesHandler decoding a property-change
 * payload. Either way it then raises PropertyChanged and a typed per-property event. The classes
 * form a chain in which each change handler takes only the IDs at its own definition level, hands
 * lower levels to its base class and ignores higher ones. FetchAllProperties and
 * GetAllOcaPropertyValues add to what the base returns, so a derived class's list or dictionary
 * covers the whole hierarchy. The small Properties subclasses bind each cache to one concrete
 * sensor type through IRemoteProperties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Cache for the reading-state property at definition level 3, the level whose ClassID {1, 1,
    /// 2} has three elements; property IDs at lower levels are handed to OcaWorkerPropertiesBase.
    /// </summary>
    public class OcaSensorPropertiesBase : OcaWorkerPropertiesBase
    {
        /// <summary>
        /// Null until the first fetch or change notification supplies a value; ReadingState exposes
        /// it read-only.
        /// </summary>
        private OcaSensorReadingState? _ReadingState;
        /// <summary>
        /// Backing delegate for ReadingStateChanged, combined and split only under EventLock in the
        /// event accessors below.
        /// </summary>
        private EventHandler<OcaSensorReadingState> _ReadingStateChanged;
        /// <summary>
        /// Single path by which a new reading state enters the cache, used by both
        /// FetchReadingState and the change handler. The field is written first, so PropertyChanged
        /// listeners and typed handlers that read ReadingState already see v. There is no equality
        /// check, so receiving the same value twice raises both notifications twice.
        /// </summary>
        private void OnReadingStateChanged(OcaSensorReadingState v)
        {
            _ReadingState = v;
            OnPropertyChanged(nameof(ReadingState));
            // With no subscribers the null-conditional call does nothing, and only the cache write
            // and PropertyChanged take effect.
            _ReadingStateChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Custom accessors instead of a field-like event, so that each subscription also calls
        /// RegisterPropertyChanged and each unsubscription calls UnregisterPropertyChanged.
        /// </summary>
        public event EventHandler<OcaSensorReadingState> ReadingStateChanged
        {
            add
            {
                // Combining delegates is a read-modify-write, so concurrent adds and removes are
                // serialized on EventLock.
                lock (EventLock)
                {
                    _ReadingStateChanged += value;
                }
                // Called after the lock is released and once per add, even when the same handler
                // is added twice; the remove accessor makes the matching call once per remove.
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingStateChanged -= value;
                }
                // Runs even if value was never subscribed: removing an absent delegate leaves
                // _ReadingStateChanged unchanged, but this call is still made.
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Asks the device for the current reading state and routes the answer through
        /// OnReadingStateChanged. TryGetReadingState yields an OcaStatus on failure or the value on
        /// success, which is why the result is type-tested before the cast.
        /// </summary>
        public async Task FetchReadingState()
        {
            var result = await ((OcaSensorBase)o).TryGetReadingState();
            if (result is OcaStatus status)
            {
                // A device that does not implement the getter leaves the cache as it was, which is
                // null if nothing was ever received, and the returned task completes without
                // error.
                if (status == OcaStatus.NotImplemented) return;
                // Any other status fails the returned task with a CommandError carrying that
                // status; the cache and events stay untouched.
                throw new CommandError(status);
            }
            // Reached only when result is not an OcaStatus, so the unboxing cast expects the
            // reading-state value itself.
            var v = (OcaSensorReadingState)result;
            OnReadingStateChanged(v);
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public OcaSensorReadingState? ReadingState => _ReadingState;
        
        /// <summary>
        /// Applies one property-change notification. Routing is by ID.DefLevel: 3 belongs to this
        /// class, anything below 3 goes to the base, and anything above 3 is ignored here. Example:
        /// DefLevel 3 with PropertyIndex 1 decodes data as a reading state; DefLevel 2 goes to
        /// OcaWorkerPropertiesBase.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Properties of derived classes are handled by their own properties classes.
            if (ID.DefLevel > 3) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < 3)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                // Index 1 is ReadingState; the payload is decoded starting at offset 0 of data.
                case 1:
                    EncodersOcaSensorReadingState.OCP1Decode(data, 0, out OcaSensorReadingState vReadingState);
                    // Only CurrentChanged updates the cache; for any other change type the value
                    // is decoded and then dropped.
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingStateChanged(vReadingState);
                    break;
                // Unknown property indices at this level are ignored without decoding.
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns one task per property fetch for the whole hierarchy: the base list first, then
        /// this level's fetch appended. A null blacklist fetches everything. Otherwise names are
        /// compared with the nameof strings of the public properties, so skipping this one takes
        /// "ReadingState".
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            // Calling FetchReadingState starts the request immediately, because an async method
            // runs until its first await; the list only collects the running tasks for the caller
            // to await.
            if (blacklist == null || !blacklist.Contains(nameof(ReadingState))) ret.Add(FetchReadingState());
            return ret;
        }

        /// <summary>
        /// Snapshot of the cached values keyed by property name, built on the base dictionary;
        /// values not yet known appear as null. Dictionary.Add throws ArgumentException on a
        /// duplicate key, so each name may be added by only one level of the hierarchy.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(ReadingState), ReadingState);
            return ret;
        }

        /// <summary>
        /// Only passes the object to the base; nothing is fetched here, so every property stays
        /// null until a fetch or a notification arrives.
        /// </summary>
        public OcaSensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Three-element class path, its length matching the DefLevel 3 that
        /// SynchronizeAllPropertiesHandler treats as its own. Being static, it hides a same-named
        /// base field rather than overriding it.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the level-3 cache to OcaSensor. The constructor accepts only an OcaSensor, and
    /// GetObject casts back to that type for IRemoteProperties.
    /// </summary>
    public class OcaSensorProperties : OcaSensorPropertiesBase, IRemoteProperties<OcaSensor>
    {
        public OcaSensor GetObject() => (OcaSensor)o;

        public OcaSensorProperties(OcaSensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for a boolean reading at definition level 5, with a five-element ClassID. The getter
    /// returns a single bool, so unlike the numeric classes below there are no minimum or maximum
    /// values.
    /// </summary>
    public class OcaBooleanSensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// Nullable so that "not yet known" differs from a real false reading.
        /// </summary>
        private bool? _Reading;
        private EventHandler<bool> _ReadingChanged;
        /// <summary>
        /// Same order as every other change method here: cache first, then PropertyChanged, then
        /// the typed event with the new value.
        /// </summary>
        private void OnReadingChanged(bool v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Subscribing also calls RegisterPropertyChanged outside EventLock, and unsubscribing
        /// calls UnregisterPropertyChanged, once per call.
        /// </summary>
        public event EventHandler<bool> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// The result is either an OcaStatus or a boxed bool. NotImplemented returns quietly and
        /// keeps the cache; any other status throws CommandError.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaBooleanSensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            // Unboxes the bool; Reading then reports it through the nullable.
            var v = (bool)result;
            OnReadingChanged(v);
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public bool? Reading => _Reading;
        
        /// <summary>
        /// Handles level 5 only. For example, an ID with DefLevel 5 and PropertyIndex 1 decodes one
        /// boolean, while DefLevel 3 or 4 is passed to OcaBasicSensorPropertiesBase and IDs above 5
        /// are dropped.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > 5) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < 5)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Index 1 is the reading, decoded as a boolean from offset 0.
                    OCP1.DecodeBoolean(data, 0, out bool vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds FetchReading to the base task list unless "Reading" is blacklisted. Every
        /// reading-based sensor class in this file uses that same name, so one blacklist entry
        /// skips the reading for all of them.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Adds the cached reading under "Reading"; the value is null if it was never fetched or
        /// notified.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaBooleanSensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element path, its length equal to the DefLevel 5 checked in the handler above.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 1 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the boolean cache to OcaBooleanSensor; GetObject casts to the same type the
    /// constructor requires.
    /// </summary>
    public class OcaBooleanSensorProperties : OcaBooleanSensorPropertiesBase, IRemoteProperties<OcaBooleanSensor>
    {
        public OcaBooleanSensor GetObject() => (OcaBooleanSensor)o;

        public OcaBooleanSensorProperties(OcaBooleanSensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for a signed 8-bit reading at definition level 5. Besides Reading it keeps MinReading
    /// and MaxReading, which only FetchReading fills.
    /// </summary>
    public class OcaInt8SensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// A known reading lies in -128 to 127; null means none has been received yet.
        /// </summary>
        private sbyte? _Reading;
        /// <summary>
        /// Optional.
        /// </summary>
        public sbyte? MinReading;
        /// <summary>
        /// Optional.
        /// </summary>
        public sbyte? MaxReading;

        private EventHandler<sbyte> _ReadingChanged;
        /// <summary>
        /// Stores v, then notifies; MinReading and MaxReading are not involved here.
        /// </summary>
        private void OnReadingChanged(sbyte v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Accessors keep delegate changes under EventLock and pair each add or remove with a
        /// register or unregister call.
        /// </summary>
        public event EventHandler<sbyte> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// The getter's answer holds up to three values in an Arguments tuple: reading, lower
        /// bound, upper bound. Count decides how many are applied. With Count 1 only Reading
        /// changes; with Count 3 Reading, MinReading and MaxReading all change.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaInt8SensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            // The cast fixes all three slots to sbyte, matching the cache fields.
            var args = (Arguments<sbyte, sbyte, sbyte>)result;
            // The reading goes through the notifying path; the bounds below are plain field writes
            // that raise neither PropertyChanged nor a typed event.
            OnReadingChanged(args.Item1);
            // With Count 2, MinReading updates and MaxReading keeps its previous value, which is
            // null if it was never set.
            if (args.Count > 1) MinReading = args.Item2;
            if (args.Count > 2) MaxReading = args.Item3;
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public sbyte? Reading => _Reading;
        
        /// <summary>
        /// Change notifications at this level carry only the reading at index 1, so MinReading and
        /// MaxReading change only through FetchReading.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > 5) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < 5)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes one signed byte from offset 0.
                    OCP1.DecodeInt8(data, 0, out sbyte vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The bounds are fetched together with Reading, so blacklisting "Reading" also leaves
        /// MinReading and MaxReading unfetched.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Only Reading is added; MinReading and MaxReading are public fields outside this
        /// dictionary.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaInt8SensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element path, the same length as the DefLevel 5 handled above.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 2 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the Int8 cache to OcaInt8Sensor for IRemoteProperties.
    /// </summary>
    public class OcaInt8SensorProperties : OcaInt8SensorPropertiesBase, IRemoteProperties<OcaInt8Sensor>
    {
        public OcaInt8Sensor GetObject() => (OcaInt8Sensor)o;

        public OcaInt8SensorProperties(OcaInt8Sensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Same shape as the Int8 cache with 16-bit signed values, so a known reading lies in -32768 to
    /// 32767.
    /// </summary>
    public class OcaInt16SensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// Null until the first fetch or current-value notification.
        /// </summary>
        private short? _Reading;
        /// <summary>
        /// Optional.
        /// </summary>
        public short? MinReading;
        /// <summary>
        /// Optional.
        /// </summary>
        public short? MaxReading;

        private EventHandler<short> _ReadingChanged;
        /// <summary>
        /// Cache write precedes both notifications, so handlers reading Reading see v.
        /// </summary>
        private void OnReadingChanged(short v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Delegate changes are serialized on EventLock; the register and unregister calls run
        /// after the lock is released.
        /// </summary>
        public event EventHandler<short> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// OcaStatus results end the fetch, quietly for NotImplemented and with CommandError
        /// otherwise; any other result is unpacked as up to three shorts.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaInt16SensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            // Count tells how many of the three items the device actually returned; items beyond
            // Count are not applied.
            var args = (Arguments<short, short, short>)result;
            // Reading is always applied when the fetch succeeds; only the bounds depend on Count.
            OnReadingChanged(args.Item1);
            if (args.Count > 1) MinReading = args.Item2;
            if (args.Count > 2) MaxReading = args.Item3;
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public short? Reading => _Reading;
        
        /// <summary>
        /// Fixed level 5: the reading at index 1 is taken from notifications, and lower levels go
        /// to OcaBasicSensorPropertiesBase.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > 5) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < 5)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes a 16-bit signed value from offset 0.
                    OCP1.DecodeInt16(data, 0, out short vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Appends the reading fetch after the base tasks; the caller decides how to await the
        /// list.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Keyed "Reading", like the other reading-based sensor classes in this file.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaInt16SensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// ClassID with five elements, consistent with DefLevel 5.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 3 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the Int16 cache to OcaInt16Sensor.
    /// </summary>
    public class OcaInt16SensorProperties : OcaInt16SensorPropertiesBase, IRemoteProperties<OcaInt16Sensor>
    {
        public OcaInt16Sensor GetObject() => (OcaInt16Sensor)o;

        public OcaInt16SensorProperties(OcaInt16Sensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for a 32-bit signed reading with optional bounds filled only by FetchReading.
    /// </summary>
    public class OcaInt32SensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// Null until a value arrives; any int is a valid cached reading.
        /// </summary>
        private int? _Reading;
        /// <summary>
        /// Optional.
        /// </summary>
        public int? MinReading;
        /// <summary>
        /// Optional.
        /// </summary>
        public int? MaxReading;

        private EventHandler<int> _ReadingChanged;
        /// <summary>
        /// No comparison with the old value, so repeated equal readings still notify.
        /// </summary>
        private void OnReadingChanged(int v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        public event EventHandler<int> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Same status handling as the other fetches; on success it applies up to three ints from
        /// the Arguments tuple.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaInt32SensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            var args = (Arguments<int, int, int>)result;
            OnReadingChanged(args.Item1);
            // A Count of 1 leaves both bounds at their earlier values; a Count of 2 or more
            // updates MinReading.
            if (args.Count > 1) MinReading = args.Item2;
            if (args.Count > 2) MaxReading = args.Item3;
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public int? Reading => _Reading;
        
        /// <summary>
        /// Uses OcaInt32Sensor.DefLevel instead of a literal, so the level taken as this class's
        /// own follows that constant: IDs above it are dropped and IDs below it go to the base.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > OcaInt32Sensor.DefLevel) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < OcaInt32Sensor.DefLevel)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes a 32-bit signed reading from offset 0.
                    OCP1.DecodeInt32(data, 0, out int vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Skips the reading fetch, and with it the bounds, when "Reading" is blacklisted.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Reports only the cached reading; bounds are read from their fields directly.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaInt32SensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element class path for the Int32 sensor.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 4 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the Int32 cache to OcaInt32Sensor.
    /// </summary>
    public class OcaInt32SensorProperties : OcaInt32SensorPropertiesBase, IRemoteProperties<OcaInt32Sensor>
    {
        public OcaInt32Sensor GetObject() => (OcaInt32Sensor)o;

        public OcaInt32SensorProperties(OcaInt32Sensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for a 64-bit signed reading, shaped like the other integer sensor caches.
    /// </summary>
    public class OcaInt64SensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// Null marks an unknown reading; otherwise the full long range applies.
        /// </summary>
        private long? _Reading;
        /// <summary>
        /// Optional.
        /// </summary>
        public long? MinReading;
        /// <summary>
        /// Optional.
        /// </summary>
        public long? MaxReading;

        private EventHandler<long> _ReadingChanged;
        /// <summary>
        /// Entry point for both the fetch and notification paths; always writes the cache before
        /// raising events.
        /// </summary>
        private void OnReadingChanged(long v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Each add and remove also calls RegisterPropertyChanged or UnregisterPropertyChanged,
        /// outside the lock.
        /// </summary>
        public event EventHandler<long> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// A NotImplemented status leaves Reading, MinReading and MaxReading untouched; other
        /// failure statuses throw CommandError before any field changes.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaInt64SensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            // Unpacks up to three longs; Count says how many are meaningful.
            var args = (Arguments<long, long, long>)result;
            OnReadingChanged(args.Item1);
            if (args.Count > 1) MinReading = args.Item2;
            if (args.Count > 2) MaxReading = args.Item3;
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public long? Reading => _Reading;
        
        /// <summary>
        /// Level test uses OcaInt64Sensor.DefLevel; only index 1 at that level is handled here.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > OcaInt64Sensor.DefLevel) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < OcaInt64Sensor.DefLevel)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes a 64-bit signed value from offset 0.
                    OCP1.DecodeInt64(data, 0, out long vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The base tasks come first in the list, then the reading fetch.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Adds "Reading" on top of the base entries.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaInt64SensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element ClassID for the Int64 sensor.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 5 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the Int64 cache to OcaInt64Sensor.
    /// </summary>
    public class OcaInt64SensorProperties : OcaInt64SensorPropertiesBase, IRemoteProperties<OcaInt64Sensor>
    {
        public OcaInt64Sensor GetObject() => (OcaInt64Sensor)o;

        public OcaInt64SensorProperties(OcaInt64Sensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for an unsigned 8-bit reading, with bounds that only FetchReading sets.
    /// </summary>
    public class OcaUint8SensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// A known reading lies in 0 to 255; null until one arrives.
        /// </summary>
        private byte? _Reading;
        /// <summary>
        /// Optional.
        /// </summary>
        public byte? MinReading;
        /// <summary>
        /// Optional.
        /// </summary>
        public byte? MaxReading;

        private EventHandler<byte> _ReadingChanged;
        /// <summary>
        /// Writes the cache, then raises PropertyChanged for "Reading", then the typed event.
        /// </summary>
        private void OnReadingChanged(byte v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Subscription changes go through EventLock and are mirrored by the register and
        /// unregister calls.
        /// </summary>
        public event EventHandler<byte> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Result is an OcaStatus on failure or an Arguments tuple of bytes on success.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaUint8SensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            var args = (Arguments<byte, byte, byte>)result;
            OnReadingChanged(args.Item1);
            // Bounds are applied by position: the second item is the minimum and the third the
            // maximum.
            if (args.Count > 1) MinReading = args.Item2;
            if (args.Count > 2) MaxReading = args.Item3;
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public byte? Reading => _Reading;
        
        /// <summary>
        /// Level test uses OcaUint8Sensor.DefLevel; equal levels reach the switch, lower ones go to
        /// the base.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > OcaUint8Sensor.DefLevel) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < OcaUint8Sensor.DefLevel)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes one unsigned byte from offset 0.
                    OCP1.DecodeUInt8(data, 0, out byte vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reading fetch is included unless its name is blacklisted.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Only the reading is reported here, not the bounds.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaUint8SensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element ClassID for the Uint8 sensor.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 6 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the Uint8 cache to OcaUint8Sensor.
    /// </summary>
    public class OcaUint8SensorProperties : OcaUint8SensorPropertiesBase, IRemoteProperties<OcaUint8Sensor>
    {
        public OcaUint8Sensor GetObject() => (OcaUint8Sensor)o;

        public OcaUint8SensorProperties(OcaUint8Sensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for an unsigned 16-bit reading with optional bounds.
    /// </summary>
    public class OcaUint16SensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// A known reading lies in 0 to 65535.
        /// </summary>
        private ushort? _Reading;
        /// <summary>
        /// Optional.
        /// </summary>
        public ushort? MinReading;
        /// <summary>
        /// Optional.
        /// </summary>
        public ushort? MaxReading;

        private EventHandler<ushort> _ReadingChanged;
        /// <summary>
        /// Notifies in the same order as the other change methods, after storing v.
        /// </summary>
        private void OnReadingChanged(ushort v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Delegate edits under EventLock; register and unregister calls follow each edit.
        /// </summary>
        public event EventHandler<ushort> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Fetch path: status check first, then the tuple of up to three ushorts.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaUint16SensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            var args = (Arguments<ushort, ushort, ushort>)result;
            OnReadingChanged(args.Item1);
            // Count 2 or 3 updates MinReading; Count 1 leaves it as before.
            if (args.Count > 1) MinReading = args.Item2;
            // Only a Count of 3 updates MaxReading.
            if (args.Count > 2) MaxReading = args.Item3;
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public ushort? Reading => _Reading;
        
        /// <summary>
        /// Level test uses OcaUint16Sensor.DefLevel; the switch only knows index 1.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > OcaUint16Sensor.DefLevel) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < OcaUint16Sensor.DefLevel)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes an unsigned 16-bit value from offset 0.
                    OCP1.DecodeUInt16(data, 0, out ushort vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Appends FetchReading after the base fetch tasks.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Adds the nullable reading under "Reading".
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaUint16SensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element ClassID for the Uint16 sensor.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 7 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the Uint16 cache to OcaUint16Sensor.
    /// </summary>
    public class OcaUint16SensorProperties : OcaUint16SensorPropertiesBase, IRemoteProperties<OcaUint16Sensor>
    {
        public OcaUint16Sensor GetObject() => (OcaUint16Sensor)o;

        public OcaUint16SensorProperties(OcaUint16Sensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for an unsigned 32-bit reading with bounds set only by fetching.
    /// </summary>
    public class OcaUint32SensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// A known reading lies in 0 to 4294967295.
        /// </summary>
        private uint? _Reading;
        /// <summary>
        /// Optional.
        /// </summary>
        public uint? MinReading;
        /// <summary>
        /// Optional.
        /// </summary>
        public uint? MaxReading;

        private EventHandler<uint> _ReadingChanged;
        /// <summary>
        /// Stores and notifies with no comparison to the previous reading.
        /// </summary>
        private void OnReadingChanged(uint v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        public event EventHandler<uint> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Failure statuses are handled before unpacking, so no field changes when the device
        /// reports an error.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaUint32SensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            var args = (Arguments<uint, uint, uint>)result;
            // The first tuple item always becomes Reading on success.
            OnReadingChanged(args.Item1);
            if (args.Count > 1) MinReading = args.Item2;
            if (args.Count > 2) MaxReading = args.Item3;
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public uint? Reading => _Reading;
        
        /// <summary>
        /// Level test uses OcaUint32Sensor.DefLevel; notifications for the bounds are not handled
        /// here.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > OcaUint32Sensor.DefLevel) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < OcaUint32Sensor.DefLevel)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes an unsigned 32-bit value from offset 0.
                    OCP1.DecodeUInt32(data, 0, out uint vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The reading fetch is the only task this level adds.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Adds the cached reading on top of the base dictionary.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaUint32SensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element ClassID for the Uint32 sensor.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 8 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the Uint32 cache to OcaUint32Sensor.
    /// </summary>
    public class OcaUint32SensorProperties : OcaUint32SensorPropertiesBase, IRemoteProperties<OcaUint32Sensor>
    {
        public OcaUint32Sensor GetObject() => (OcaUint32Sensor)o;

        public OcaUint32SensorProperties(OcaUint32Sensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for a single-precision floating-point reading with optional bounds.
    /// </summary>
    public class OcaFloat32SensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// Null until known; any float, including NaN or infinity, is stored as received.
        /// </summary>
        private float? _Reading;
        /// <summary>
        /// Optional.
        /// </summary>
        public float? MinReading;
        /// <summary>
        /// Optional.
        /// </summary>
        public float? MaxReading;

        private EventHandler<float> _ReadingChanged;
        /// <summary>
        /// With no equality check, even a NaN reading that equals nothing is stored and notified
        /// like any other value.
        /// </summary>
        private void OnReadingChanged(float v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        public event EventHandler<float> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Same status handling as the integer fetches; on success it applies up to three floats.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaFloat32SensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            var args = (Arguments<float, float, float>)result;
            // Reading is notified; the bounds that follow are silent field writes.
            OnReadingChanged(args.Item1);
            if (args.Count > 1) MinReading = args.Item2;
            if (args.Count > 2) MaxReading = args.Item3;
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public float? Reading => _Reading;
        
        /// <summary>
        /// Level test uses OcaFloat32Sensor.DefLevel; index 1 is the reading.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > OcaFloat32Sensor.DefLevel) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < OcaFloat32Sensor.DefLevel)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes a 32-bit float from offset 0.
                    OCP1.DecodeSingle(data, 0, out float vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds FetchReading unless "Reading" is in the blacklist.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Reports the cached float under "Reading".
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaFloat32SensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element ClassID for the Float32 sensor.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 10 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the Float32 cache to OcaFloat32Sensor.
    /// </summary>
    public class OcaFloat32SensorProperties : OcaFloat32SensorPropertiesBase, IRemoteProperties<OcaFloat32Sensor>
    {
        public OcaFloat32Sensor GetObject() => (OcaFloat32Sensor)o;

        public OcaFloat32SensorProperties(OcaFloat32Sensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for a double-precision reading, shaped like the Float32 cache.
    /// </summary>
    public class OcaFloat64SensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// Null until known; stored as received without range checks.
        /// </summary>
        private double? _Reading;
        /// <summary>
        /// Optional.
        /// </summary>
        public double? MinReading;
        /// <summary>
        /// Optional.
        /// </summary>
        public double? MaxReading;

        private EventHandler<double> _ReadingChanged;
        /// <summary>
        /// Stores first so handlers see the new value through Reading.
        /// </summary>
        private void OnReadingChanged(double v)
        {
            _Reading = v;
            OnPropertyChanged(nameof(Reading));
            _ReadingChanged?.Invoke(this, v);
        }
        
        public event EventHandler<double> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Applies up to three doubles from the tuple after ruling out an OcaStatus.
        /// </summary>
        public async Task FetchReading()
        {
            var result = await ((OcaFloat64SensorBase)o).TryGetReading();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            var args = (Arguments<double, double, double>)result;
            OnReadingChanged(args.Item1);
            if (args.Count > 1) MinReading = args.Item2;
            // MaxReading is written only when all three items are present.
            if (args.Count > 2) MaxReading = args.Item3;
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public double? Reading => _Reading;
        
        /// <summary>
        /// Level test uses OcaFloat64Sensor.DefLevel; lower levels go to
        /// OcaBasicSensorPropertiesBase.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > OcaFloat64Sensor.DefLevel) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < OcaFloat64Sensor.DefLevel)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes a 64-bit float from offset 0.
                    OCP1.DecodeDouble(data, 0, out double vReading);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnReadingChanged(vReading);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Base tasks first, then the reading fetch.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(Reading))) ret.Add(FetchReading());
            return ret;
        }

        /// <summary>
        /// Only the reading is added for this level.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(Reading), Reading);
            return ret;
        }

        public OcaFloat64SensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element ClassID for the Float64 sensor.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 11 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the Float64 cache to OcaFloat64Sensor.
    /// </summary>
    public class OcaFloat64SensorProperties : OcaFloat64SensorPropertiesBase, IRemoteProperties<OcaFloat64Sensor>
    {
        public OcaFloat64Sensor GetObject() => (OcaFloat64Sensor)o;

        public OcaFloat64SensorProperties(OcaFloat64Sensor o) : base(o)
        {
        }
    }

    /// <summary>
    /// Cache for a string sensor with two properties at its level: the text at index 1 and MaxLen
    /// at index 2. MaxLen is the only property in this file with a setter that sends a command to
    /// the device.
    /// </summary>
    public class OcaStringSensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// A reference type, so null already marks an unknown value without a nullable wrapper.
        /// </summary>
        private string _String;
        private EventHandler<string> _StringChanged;
        /// <summary>
        /// Stores the text and raises PropertyChanged with the key "String", then the typed event.
        /// </summary>
        private void OnStringChanged(string v)
        {
            _String = v;
            OnPropertyChanged(nameof(String));
            _StringChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Subscription changes take EventLock; each add or remove also makes the matching register
        /// or unregister call.
        /// </summary>
        public event EventHandler<string> StringChanged
        {
            add
            {
                lock (EventLock)
                {
                    _StringChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _StringChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Returns quietly on NotImplemented, throws CommandError on any other status, and
        /// otherwise takes the result as the string.
        /// </summary>
        public async Task FetchString()
        {
            var result = await ((OcaStringSensorBase)o).TryGetString();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            var v = (string)result;
            OnStringChanged(v);
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public string String => _String;

        /// <summary>
        /// Nullable so an unknown length differs from a real 0.
        /// </summary>
        private ushort? _MaxLen;
        private EventHandler<ushort> _MaxLenChanged;
        /// <summary>
        /// Second change method of this class, for the MaxLen property only.
        /// </summary>
        private void OnMaxLenChanged(ushort v)
        {
            _MaxLen = v;
            OnPropertyChanged(nameof(MaxLen));
            _MaxLenChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Same accessor pattern as StringChanged, with its own backing delegate.
        /// </summary>
        public event EventHandler<ushort> MaxLenChanged
        {
            add
            {
                lock (EventLock)
                {
                    _MaxLenChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _MaxLenChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Fetches MaxLen separately from the text, so each can fail or be skipped on its own.
        /// </summary>
        public async Task FetchMaxLen()
        {
            var result = await ((OcaStringSensorBase)o).TryGetMaxLen();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            var v = (ushort)result;
            OnMaxLenChanged(v);
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public ushort? MaxLen
        {
            // Returns the cache, which the setter never writes; a new value appears only after a
            // change notification or FetchMaxLen.
            get => _MaxLen;
            set
            {
                // A null assignment is rejected at once with ArgumentException, before any request
                // is sent.
                if (value == null) throw new ArgumentException("Argument cannot be null.");
                // The setter returns without waiting for the device; the SetMaxLen task is handed
                // to HandleAsyncError to deal with its outcome.
                HandleAsyncError( ((OcaStringSensorBase)o).SetMaxLen(value.Value) );
            }
        }
        
        /// <summary>
        /// Two indices at this level. For example, with DefLevel equal to OcaStringSensor.DefLevel,
        /// PropertyIndex 1 decodes a string and PropertyIndex 2 decodes a UInt16 MaxLen; other
        /// indices are ignored.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > OcaStringSensor.DefLevel) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < OcaStringSensor.DefLevel)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes the string from offset 0; only a CurrentChanged notification stores
                    // it.
                    OCP1.DecodeString(data, 0, out string vString);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnStringChanged(vString);
                    break;
                case 2:
                    // MaxLen arrives as an unsigned 16-bit value, so it lies in 0 to 65535.
                    OCP1.DecodeUInt16(data, 0, out ushort vMaxLen);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnMaxLenChanged(vMaxLen);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Appends two fetches, String then MaxLen; each can be blacklisted separately by its
        /// property name.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(String))) ret.Add(FetchString());
            if (blacklist == null || !blacklist.Contains(nameof(MaxLen))) ret.Add(FetchMaxLen());
            return ret;
        }

        /// <summary>
        /// Adds both keys, "String" and "MaxLen", after the base entries.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(String), String);
            ret.Add(nameof(MaxLen), MaxLen);
            return ret;
        }

        public OcaStringSensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element ClassID for the string sensor.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 12 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the string cache to OcaStringSensor.
    /// </summary>
    public class OcaStringSensorProperties : OcaStringSensorPropertiesBase, IRemoteProperties<OcaStringSensor>
    {
        public OcaStringSensor GetObject() => (OcaStringSensor)o;

        public OcaStringSensorProperties(OcaStringSensor o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Cache for a bitstring sensor whose single property at this level is a BitArray.
    /// </summary>
    public class OcaBitstringSensorPropertiesBase : OcaBasicSensorPropertiesBase
    {
        /// <summary>
        /// Holds whatever BitArray reference was last passed in; null until one arrives.
        /// </summary>
        private BitArray _BitString;
        private EventHandler<BitArray> _BitStringChanged;
        /// <summary>
        /// The same BitArray instance is stored and handed to handlers, so a handler that changes
        /// its bits also changes the cached value.
        /// </summary>
        private void OnBitStringChanged(BitArray v)
        {
            _BitString = v;
            OnPropertyChanged(nameof(BitString));
            _BitStringChanged?.Invoke(this, v);
        }
        
        /// <summary>
        /// Same locking and register or unregister pairing as the other events.
        /// </summary>
        public event EventHandler<BitArray> BitStringChanged
        {
            add
            {
                lock (EventLock)
                {
                    _BitStringChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _BitStringChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Status handling matches the other fetches; on success the result is taken as a BitArray.
        /// </summary>
        public async Task FetchBitString()
        {
            var result = await ((OcaBitstringSensorBase)o).TryGetBitString();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            var v = (BitArray)result;
            OnBitStringChanged(v);
        }
        
        /// <summary>
        /// Required.
        /// </summary>
        public BitArray BitString => _BitString;
        
        /// <summary>
        /// Level test uses OcaBitstringSensor.DefLevel; only index 1 is handled at that level.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Because this is the (icky) end of the class hierarchy, the properties we are synchronizing are not only
            //  ours, but all above.
            if (ID.DefLevel > OcaBitstringSensor.DefLevel) return;
        
            // If this isn't one of our properties, forward to base class.
            if (ID.DefLevel < OcaBitstringSensor.DefLevel)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            // These are our properties.
            switch (ID.PropertyIndex)
            {
                case 1:
                    // Decodes the bitstring from offset 0 into a BitArray; it is stored only for
                    // CurrentChanged.
                    OCP1.DecodeBitstring(data, 0, out BitArray vBitstring);
                    if (type == OcaPropertyChangeType.CurrentChanged) OnBitStringChanged(vBitstring);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds FetchBitString unless "BitString" is blacklisted.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var ret = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(BitString))) ret.Add(FetchBitString());
            return ret;
        }

        /// <summary>
        /// Reports the cached BitArray reference under "BitString".
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            ret.Add(nameof(BitString), BitString);
            return ret;
        }

        public OcaBitstringSensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
        
        /// <summary>
        /// Five-element ClassID for the bitstring sensor.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 1, 13 };
        public static readonly ushort ClassVersion = 2;
    }
    
    /// <summary>
    /// Binds the bitstring cache to OcaBitstringSensor; GetObject casts to the type the constructor
    /// requires.
    /// </summary>
    public class OcaBitstringSensorProperties : OcaBitstringSensorPropertiesBase, IRemoteProperties<OcaBitstringSensor>
    {
        public OcaBitstringSensor GetObject() => (OcaBitstringSensor)o;

        public OcaBitstringSensorProperties(OcaBitstringSensor o) : base(o)
        {
        }
    }
}
