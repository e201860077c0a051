/*
 * Keeps a local cache of a remote object's property values for several related classes, and keeps
 * that cache current. Each PropertiesBase class holds nullable cached values. They are filled in
 * two ways: FetchX methods, which await TryGetX on the wrapped object o, and
 * SynchronizeAllPropertiesHandler, which decodes OCP1 bytes from change notifications. Both paths
 * end in a private OnXChanged method that writes the cache and raises the change events. The
 * setters send SetX through o and leave the cache alone. FetchAllProperties and
 * GetAllOcaPropertyValues call base first and then add their own entries, and each thin Properties
 * subclass pairs a base with one concrete object type through GetObject.
 */
using System;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Caches eight properties, Frequency1 through Generating, which arrive at definition level 4
    /// as property indices 1 to 8; the float-valued ones also keep the bounds reported by their
    /// fetch replies.
    /// </summary>
    public class OcaSignalGeneratorPropertiesBase : OcaActuatorPropertiesBase
    {
        /// <summary>
        /// Cached current value. It stays null until a fetch or a CurrentChanged notification
        /// supplies one, and it also stays null when the device answers NotImplemented.
        /// </summary>
        private float? _Frequency1 = null;
        /// <summary>
        /// Bounds reported with Frequency1. Only FetchFrequency1 writes them, and only when the
        /// reply carries them; change notifications never touch them, so they can lag behind the
        /// device.
        /// </summary>
        public float? MinFrequency1;
        public float? MaxFrequency1;
        
        /// <summary>
        /// Adding a handler combines it under EventLock and then calls RegisterPropertyChanged
        /// outside the lock. Each add pairs with one RegisterPropertyChanged and each remove with
        /// one UnregisterPropertyChanged, even for a duplicate add or for removing an absent
        /// handler, so adds and removes should stay balanced.
        /// </summary>
        public event EventHandler<float> Frequency1Changed
        {
            add
            {
                lock(EventLock)
                {
                    _Frequency1Changed += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _Frequency1Changed -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        /// <summary>
        /// Backing delegate for the public event; it is raised only from OnFrequency1Changed.
        /// </summary>
        private event EventHandler<float> _Frequency1Changed;
        
        /// <summary>
        /// The only place _Frequency1 changes. The cache is written first, then OnPropertyChanged
        /// runs, then the typed event fires, so a handler that reads Frequency1 already sees v.
        /// </summary>
        private void OnFrequency1Changed(float v)
        {
            this._Frequency1 = v;
            this.OnPropertyChanged("Frequency1");
            // Copying to a local means a remove on another thread, between the null check and the
            // call, cannot leave a null delegate to invoke.
            EventHandler<float> e = this._Frequency1Changed;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        /// <summary>
        /// The awaited result is either an OcaStatus, meaning there is no value, or the value
        /// tuple.
        /// </summary>
        public async Task FetchFrequency1()
        {
            object result = await ((OcaSignalGeneratorBase)this.o).TryGetFrequency1();
            // NotImplemented returns quietly and leaves the cache and bounds unchanged. Any other
            // status throws CommandError to whoever awaits this task, including the caller of
            // FetchAllProperties.
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            // Any result that is not a status must be this three-float tuple, or the cast throws
            // InvalidCastException. With Count 1 only the value is updated. With Count 3, for
            // example 1000, 20 and 20000, the cache becomes 1000, MinFrequency1 becomes 20 and
            // MaxFrequency1 becomes 20000.
            var args = (Arguments<float, float, float>)result;
            OnFrequency1Changed(args.Item1);
            if (args.Count > 1)
                this.MinFrequency1 = args.Item2;
            if (args.Count > 2)
                this.MaxFrequency1 = args.Item3;
        }
        
        /// <summary>
        /// The getter returns the cached value with no round trip. The setter rejects null, unwraps
        /// the value and passes the task from SetFrequency1 to HandleAsyncError without awaiting
        /// it. The setter does not write _Frequency1, so reading right after a set can still return
        /// the old value.
        /// </summary>
        public float? Frequency1
        {
            get
            {
                return this._Frequency1;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaSignalGeneratorBase)this.o).SetFrequency1((float)value));
            }
        }
        
        /// <summary>
        /// Second frequency, property index 2; it is built the same way as Frequency1.
        /// </summary>
        private float? _Frequency2 = null;
        public float? MinFrequency2;
        public float? MaxFrequency2;
        
        public event EventHandler<float> Frequency2Changed
        {
            add
            {
                lock(EventLock)
                {
                    _Frequency2Changed += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _Frequency2Changed -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<float> _Frequency2Changed;
        
        private void OnFrequency2Changed(float v)
        {
            this._Frequency2 = v;
            this.OnPropertyChanged("Frequency2");
            EventHandler<float> e = this._Frequency2Changed;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        /// <summary>
        /// Same status handling and Count-based bounds as FetchFrequency1; for example, a reply
        /// with Count 2 updates the value and MinFrequency2 but leaves MaxFrequency2 as it was.
        /// </summary>
        public async Task FetchFrequency2()
        {
            object result = await ((OcaSignalGeneratorBase)this.o).TryGetFrequency2();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var args = (Arguments<float, float, float>)result;
            OnFrequency2Changed(args.Item1);
            if (args.Count > 1)
                this.MinFrequency2 = args.Item2;
            if (args.Count > 2)
                this.MaxFrequency2 = args.Item3;
        }
        
        /// <summary>
        /// The setter only issues SetFrequency2; the cache follows later through FetchFrequency2 or
        /// an index-2 notification.
        /// </summary>
        public float? Frequency2
        {
            get
            {
                return this._Frequency2;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaSignalGeneratorBase)this.o).SetFrequency2((float)value));
            }
        }
        
        /// <summary>
        /// Level, property index 3, with bounds filled only by FetchLevel.
        /// </summary>
        private float? _Level = null;
        public float? MinLevel;
        public float? MaxLevel;
        
        public event EventHandler<float> LevelChanged
        {
            add
            {
                lock(EventLock)
                {
                    _LevelChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _LevelChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<float> _LevelChanged;
        
        private void OnLevelChanged(float v)
        {
            this._Level = v;
            this.OnPropertyChanged("Level");
            EventHandler<float> e = this._LevelChanged;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        /// <summary>
        /// A status other than NotImplemented throws CommandError, and a tuple result updates the
        /// value plus whichever bounds Count includes.
        /// </summary>
        public async Task FetchLevel()
        {
            object result = await ((OcaSignalGeneratorBase)this.o).TryGetLevel();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var args = (Arguments<float, float, float>)result;
            OnLevelChanged(args.Item1);
            if (args.Count > 1)
                this.MinLevel = args.Item2;
            if (args.Count > 2)
                this.MaxLevel = args.Item3;
        }
        
        /// <summary>
        /// Null is rejected before the cast, since casting a null float? to float would throw
        /// InvalidOperationException instead.
        /// </summary>
        public float? Level
        {
            get
            {
                return this._Level;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaSignalGeneratorBase)this.o).SetLevel((float)value));
            }
        }
        
        /// <summary>
        /// Waveform has no bounds fields, because its fetch reply is a single enum value rather
        /// than a tuple.
        /// </summary>
        private OcaWaveformType? _Waveform = null;
        
        public event EventHandler<OcaWaveformType> WaveformChanged
        {
            add
            {
                lock(EventLock)
                {
                    _WaveformChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _WaveformChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<OcaWaveformType> _WaveformChanged;
        
        private void OnWaveformChanged(OcaWaveformType v)
        {
            this._Waveform = v;
            this.OnPropertyChanged("Waveform");
            EventHandler<OcaWaveformType> e = this._WaveformChanged;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        public async Task FetchWaveform()
        {
            // The reply is either an OcaStatus or an OcaWaveformType.
            object result = await ((OcaSignalGeneratorBase)this.o).TryGetWaveform();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            // Unboxed directly, so a result of any other type throws InvalidCastException here.
            var args = (OcaWaveformType)result;
            OnWaveformChanged(args);
        }
        
        /// <summary>
        /// The setter forwards the unwrapped enum to SetWaveform; the cache changes only through
        /// FetchWaveform or an index-4 notification.
        /// </summary>
        public OcaWaveformType? Waveform
        {
            get
            {
                return this._Waveform;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaSignalGeneratorBase)this.o).SetWaveform((OcaWaveformType)value));
            }
        }
        
        /// <summary>
        /// SweepType, property index 4's neighbour at index 5; like Waveform it is an enum with no
        /// bounds.
        /// </summary>
        private OcaSweepType? _SweepType = null;
        
        public event EventHandler<OcaSweepType> SweepTypeChanged
        {
            add
            {
                lock(EventLock)
                {
                    _SweepTypeChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _SweepTypeChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<OcaSweepType> _SweepTypeChanged;
        
        private void OnSweepTypeChanged(OcaSweepType v)
        {
            this._SweepType = v;
            this.OnPropertyChanged("SweepType");
            EventHandler<OcaSweepType> e = this._SweepTypeChanged;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        public async Task FetchSweepType()
        {
            object result = await ((OcaSignalGeneratorBase)this.o).TryGetSweepType();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            // A single unboxed enum value; nothing else is read from the reply.
            var args = (OcaSweepType)result;
            OnSweepTypeChanged(args);
        }
        
        public OcaSweepType? SweepType
        {
            get
            {
                return this._SweepType;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaSignalGeneratorBase)this.o).SetSweepType((OcaSweepType)value));
            }
        }
        
        /// <summary>
        /// SweepTime, property index 6, a float with bounds taken from the fetch reply's Count.
        /// </summary>
        private float? _SweepTime = null;
        public float? MinSweepTime;
        public float? MaxSweepTime;
        
        public event EventHandler<float> SweepTimeChanged
        {
            add
            {
                lock(EventLock)
                {
                    _SweepTimeChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _SweepTimeChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<float> _SweepTimeChanged;
        
        private void OnSweepTimeChanged(float v)
        {
            this._SweepTime = v;
            this.OnPropertyChanged("SweepTime");
            EventHandler<float> e = this._SweepTimeChanged;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        public async Task FetchSweepTime()
        {
            object result = await ((OcaSignalGeneratorBase)this.o).TryGetSweepTime();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            // With Count 1 only SweepTime is updated, so MinSweepTime and MaxSweepTime keep any
            // earlier values.
            var args = (Arguments<float, float, float>)result;
            OnSweepTimeChanged(args.Item1);
            if (args.Count > 1)
                this.MinSweepTime = args.Item2;
            if (args.Count > 2)
                this.MaxSweepTime = args.Item3;
        }
        
        public float? SweepTime
        {
            get
            {
                return this._SweepTime;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaSignalGeneratorBase)this.o).SetSweepTime((float)value));
            }
        }
        
        /// <summary>
        /// SweepRepeat, property index 7, a plain boolean with no bounds.
        /// </summary>
        private bool? _SweepRepeat = null;
        
        public event EventHandler<bool> SweepRepeatChanged
        {
            add
            {
                lock(EventLock)
                {
                    _SweepRepeatChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _SweepRepeatChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<bool> _SweepRepeatChanged;
        
        private void OnSweepRepeatChanged(bool v)
        {
            this._SweepRepeat = v;
            this.OnPropertyChanged("SweepRepeat");
            EventHandler<bool> e = this._SweepRepeatChanged;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        public async Task FetchSweepRepeat()
        {
            object result = await ((OcaSignalGeneratorBase)this.o).TryGetSweepRepeat();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            // A non-status result must be a boxed bool, or the cast throws.
            var args = (bool)result;
            OnSweepRepeatChanged(args);
        }
        
        public bool? SweepRepeat
        {
            get
            {
                return this._SweepRepeat;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaSignalGeneratorBase)this.o).SetSweepRepeat((bool)value));
            }
        }
        
        /// <summary>
        /// Generating, property index 8, a boolean reported by the device.
        /// </summary>
        private bool? _Generating = null;
        
        public event EventHandler<bool> GeneratingChanged
        {
            add
            {
                lock(EventLock)
                {
                    _GeneratingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _GeneratingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<bool> _GeneratingChanged;
        
        private void OnGeneratingChanged(bool v)
        {
            this._Generating = v;
            this.OnPropertyChanged("Generating");
            EventHandler<bool> e = this._GeneratingChanged;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        public async Task FetchGenerating()
        {
            object result = await ((OcaSignalGeneratorBase)this.o).TryGetGenerating();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            // A non-status result must be a boxed bool; the value then goes through
            // OnGeneratingChanged like every other property.
            var args = (bool)result;
            OnGeneratingChanged(args);
        }
        
        /// <summary>
        /// Only a getter exists, so this class gives no way to change Generating. Its value comes
        /// only from FetchGenerating or index-8 notifications.
        /// </summary>
        public bool? Generating
        {
            get
            {
                return this._Generating;
            }
        }
        
        /// <summary>
        /// Routes one property-change notification by definition level and index. The level matches
        /// the length of this class's ClassID, which is four elements here.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Levels deeper than 4 are ignored. Shallower levels go up to the base handler; for
            // example, DefLevel 3 is handled by an ancestor and never reaches this switch.
            if (ID.DefLevel > 4) { // we don't support defining anything below level 4
                return;
            }
            else if (ID.DefLevel < 4) {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            // At level 4 the index selects the property, from 1 for Frequency1 to 8 for
            // Generating. An index outside 1 to 8 matches no case and is dropped. For example,
            // index 3 with CurrentChanged decodes a float at offset 0 and calls OnLevelChanged.
            switch (ID.PropertyIndex)
            {
            case 1:
                float vOcaSignalGeneratorBase_Frequency1;
                // The value is decoded before the change type is checked, but only CurrentChanged
                // reaches the cache. Other change types are discarded, so bounds are never
                // refreshed from notifications.
                OCP1.DecodeSingle(data, 0, out vOcaSignalGeneratorBase_Frequency1);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnFrequency1Changed(vOcaSignalGeneratorBase_Frequency1);
                }
                return;
            case 2:
                float vOcaSignalGeneratorBase_Frequency2;
                OCP1.DecodeSingle(data, 0, out vOcaSignalGeneratorBase_Frequency2);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnFrequency2Changed(vOcaSignalGeneratorBase_Frequency2);
                }
                return;
            case 3:
                float vOcaSignalGeneratorBase_Level;
                OCP1.DecodeSingle(data, 0, out vOcaSignalGeneratorBase_Level);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnLevelChanged(vOcaSignalGeneratorBase_Level);
                }
                return;
            case 4:
                OcaWaveformType vOcaSignalGeneratorBase_Waveform;
                // Enum properties use their type-specific decoders instead of the OCP1 primitive
                // decoders that the float and bool cases use.
                EncodersOcaWaveformType.OCP1Decode(data, 0, out vOcaSignalGeneratorBase_Waveform);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnWaveformChanged(vOcaSignalGeneratorBase_Waveform);
                }
                return;
            case 5:
                OcaSweepType vOcaSignalGeneratorBase_SweepType;
                EncodersOcaSweepType.OCP1Decode(data, 0, out vOcaSignalGeneratorBase_SweepType);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnSweepTypeChanged(vOcaSignalGeneratorBase_SweepType);
                }
                return;
            case 6:
                float vOcaSignalGeneratorBase_SweepTime;
                OCP1.DecodeSingle(data, 0, out vOcaSignalGeneratorBase_SweepTime);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnSweepTimeChanged(vOcaSignalGeneratorBase_SweepTime);
                }
                return;
            case 7:
                bool vOcaSignalGeneratorBase_SweepRepeat;
                // Booleans are decoded from offset 0 with DecodeBoolean; a CurrentChanged
                // notification then updates SweepRepeat.
                OCP1.DecodeBoolean(data, 0, out vOcaSignalGeneratorBase_SweepRepeat);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnSweepRepeatChanged(vOcaSignalGeneratorBase_SweepRepeat);
                }
                return;
            case 8:
                bool vOcaSignalGeneratorBase_Generating;
                OCP1.DecodeBoolean(data, 0, out vOcaSignalGeneratorBase_Generating);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnGeneratingChanged(vOcaSignalGeneratorBase_Generating);
                }
                return;
            }
        }
        
        /// <summary>
        /// Builds the list of fetch tasks for this class and all its ancestors, leaving out the
        /// names in blacklist.
        /// </summary>
        public override System.Collections.Generic.List<Task> FetchAllProperties(System.Collections.Generic.HashSet<string> blacklist = null)
        {
            // Base tasks are added first, so ancestor fetches come ahead of these in the list.
            // Each Fetch call begins running as soon as it is called, so the fetches run at the
            // same time; awaiting them is left to the caller, and a failed status shows up as a
            // faulted task.
            var l = base.FetchAllProperties(blacklist);
            // Blacklist entries must match these exact names, which are also the names used by
            // OnPropertyChanged and the keys used by GetAllOcaPropertyValues. A null blacklist
            // fetches everything.
            if (blacklist == null || !blacklist.Contains("Frequency1"))
                l.Add(FetchFrequency1());
            if (blacklist == null || !blacklist.Contains("Frequency2"))
                l.Add(FetchFrequency2());
            if (blacklist == null || !blacklist.Contains("Level"))
                l.Add(FetchLevel());
            if (blacklist == null || !blacklist.Contains("Waveform"))
                l.Add(FetchWaveform());
            if (blacklist == null || !blacklist.Contains("SweepType"))
                l.Add(FetchSweepType());
            if (blacklist == null || !blacklist.Contains("SweepTime"))
                l.Add(FetchSweepTime());
            if (blacklist == null || !blacklist.Contains("SweepRepeat"))
                l.Add(FetchSweepRepeat());
            if (blacklist == null || !blacklist.Contains("Generating"))
                l.Add(FetchGenerating());
            return l;
        }
        
        /// <summary>
        /// Returns a snapshot of cached values only, with no remote calls. A property that has
        /// never been fetched is stored as null.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, object> GetAllOcaPropertyValues()
        {
            System.Collections.Generic.Dictionary<string, object> d = base.GetAllOcaPropertyValues();
            // Dictionary.Add throws ArgumentException if an ancestor has already added a key with
            // the same name.
            d.Add("Frequency1", Frequency1);
            d.Add("Frequency2", Frequency2);
            d.Add("Level", Level);
            d.Add("Waveform", Waveform);
            d.Add("SweepType", SweepType);
            d.Add("SweepTime", SweepTime);
            d.Add("SweepRepeat", SweepRepeat);
            d.Add("Generating", Generating);
            return d;
        }
        
        /// <summary>
        /// Each class declares its own static ClassID and ClassVersion, which hide the ancestor's.
        /// The element count here, four, is the definition level that
        /// SynchronizeAllPropertiesHandler accepts.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[]{1, 1, 1, 17};
        public static readonly ushort ClassVersion = 2;
        
        public OcaSignalGeneratorPropertiesBase(ObjectBase o) : base(o)
        {}
    }

    /// <summary>
    /// Ties the signal-generator cache to the concrete OcaSignalGenerator object type.
    /// </summary>
    public class OcaSignalGeneratorProperties : OcaSignalGeneratorPropertiesBase, IRemoteProperties<OcaSignalGenerator>
    {
        /// <summary>
        /// The cast holds because the only constructor takes an OcaSignalGenerator and passes it to
        /// base as o.
        /// </summary>
        public OcaSignalGenerator GetObject()
        {
            return (OcaSignalGenerator)o;
        }
        
        public OcaSignalGeneratorProperties(OcaSignalGenerator o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Adds no properties. Both overrides just forward to base, and there is no notification
    /// handler override, so notifications go straight to the ancestors.
    /// </summary>
    public class OcaSignalInputPropertiesBase : OcaActuatorPropertiesBase
    {
        public override System.Collections.Generic.List<Task> FetchAllProperties(System.Collections.Generic.HashSet<string> blacklist = null)
        {
            return base.FetchAllProperties(blacklist);
        }
        
        public override System.Collections.Generic.Dictionary<string, object> GetAllOcaPropertyValues()
        {
            return base.GetAllOcaPropertyValues();
        }
        
        /// <summary>
        /// Fourth-level class ID; with no properties of its own, level-4 notifications for this
        /// class find no handler in this class.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[]{1, 1, 1, 18};
        public static readonly ushort ClassVersion = 2;
        
        public OcaSignalInputPropertiesBase(ObjectBase o) : base(o)
        {}
    }

    /// <summary>
    /// Typed view over an OcaSignalInput; GetObject casts the object supplied at construction.
    /// </summary>
    public class OcaSignalInputProperties : OcaSignalInputPropertiesBase, IRemoteProperties<OcaSignalInput>
    {
        public OcaSignalInput GetObject()
        {
            return (OcaSignalInput)o;
        }
        
        public OcaSignalInputProperties(OcaSignalInput o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Also adds no properties; its fetch list and value map are exactly those of
    /// OcaActuatorPropertiesBase.
    /// </summary>
    public class OcaSignalOutputPropertiesBase : OcaActuatorPropertiesBase
    {
        public override System.Collections.Generic.List<Task> FetchAllProperties(System.Collections.Generic.HashSet<string> blacklist = null)
        {
            return base.FetchAllProperties(blacklist);
        }
        
        public override System.Collections.Generic.Dictionary<string, object> GetAllOcaPropertyValues()
        {
            return base.GetAllOcaPropertyValues();
        }
        
        /// <summary>
        /// Differs from its signal-input sibling only in the last ClassID element.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[]{1, 1, 1, 19};
        public static readonly ushort ClassVersion = 2;
        
        public OcaSignalOutputPropertiesBase(ObjectBase o) : base(o)
        {}
    }

    /// <summary>
    /// Typed view over an OcaSignalOutput, with the same casting rule as the other wrappers.
    /// </summary>
    public class OcaSignalOutputProperties : OcaSignalOutputPropertiesBase, IRemoteProperties<OcaSignalOutput>
    {
        public OcaSignalOutput GetObject()
        {
            return (OcaSignalOutput)o;
        }
        
        public OcaSignalOutputProperties(OcaSignalOutput o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Caches one float, Temperature, at level 4 index 1, with its bounds.
    /// </summary>
    public class OcaTemperatureActuatorPropertiesBase : OcaActuatorPropertiesBase
    {
        private float? _Temperature = null;
        public float? MinTemperature;
        public float? MaxTemperature;
        
        public event EventHandler<float> TemperatureChanged
        {
            add
            {
                lock(EventLock)
                {
                    _TemperatureChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _TemperatureChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<float> _TemperatureChanged;
        
        private void OnTemperatureChanged(float v)
        {
            this._Temperature = v;
            this.OnPropertyChanged("Temperature");
            EventHandler<float> e = this._TemperatureChanged;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        /// <summary>
        /// NotImplemented leaves Temperature and its bounds unchanged, and any other status throws
        /// CommandError.
        /// </summary>
        public async Task FetchTemperature()
        {
            object result = await ((OcaTemperatureActuatorBase)this.o).TryGetTemperature();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            // With Count 3, for example 40, 0 and 85, Temperature becomes 40, MinTemperature 0 and
            // MaxTemperature 85; a shorter reply leaves the missing bounds untouched.
            var args = (Arguments<float, float, float>)result;
            OnTemperatureChanged(args.Item1);
            if (args.Count > 1)
                this.MinTemperature = args.Item2;
            if (args.Count > 2)
                this.MaxTemperature = args.Item3;
        }
        
        /// <summary>
        /// The setter issues SetTemperature without awaiting it and without writing the cache.
        /// </summary>
        public float? Temperature
        {
            get
            {
                return this._Temperature;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaTemperatureActuatorBase)this.o).SetTemperature((float)value));
            }
        }
        
        /// <summary>
        /// Accepts only level-4 notifications for itself and passes shallower levels to base.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 4) { // we don't support defining anything below level 4
                return;
            }
            else if (ID.DefLevel < 4) {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            // Only index 1 exists at this level; any other level-4 index is dropped silently.
            switch (ID.PropertyIndex)
            {
            case 1:
                float vOcaTemperatureActuatorBase_Temperature;
                OCP1.DecodeSingle(data, 0, out vOcaTemperatureActuatorBase_Temperature);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnTemperatureChanged(vOcaTemperatureActuatorBase_Temperature);
                }
                return;
            }
        }
        
        /// <summary>
        /// Adds the Temperature fetch after the ancestors' tasks, unless "Temperature" is in the
        /// blacklist.
        /// </summary>
        public override System.Collections.Generic.List<Task> FetchAllProperties(System.Collections.Generic.HashSet<string> blacklist = null)
        {
            var l = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("Temperature"))
                l.Add(FetchTemperature());
            return l;
        }
        
        /// <summary>
        /// Adds the cached Temperature, which is null if it has never been fetched.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, object> GetAllOcaPropertyValues()
        {
            System.Collections.Generic.Dictionary<string, object> d = base.GetAllOcaPropertyValues();
            d.Add("Temperature", Temperature);
            return d;
        }
        
        /// <summary>
        /// The four-element ClassID matches the level-4 check in the notification handler.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[]{1, 1, 1, 20};
        public static readonly ushort ClassVersion = 2;
        
        public OcaTemperatureActuatorPropertiesBase(ObjectBase o) : base(o)
        {}
    }

    /// <summary>
    /// Typed view over an OcaTemperatureActuator.
    /// </summary>
    public class OcaTemperatureActuatorProperties : OcaTemperatureActuatorPropertiesBase, IRemoteProperties<OcaTemperatureActuator>
    {
        public OcaTemperatureActuator GetObject()
        {
            return (OcaTemperatureActuator)o;
        }
        
        public OcaTemperatureActuatorProperties(OcaTemperatureActuator o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Caches one boolean, Active, at level 4 index 1, with no bounds.
    /// </summary>
    public class OcaIdentificationActuatorPropertiesBase : OcaActuatorPropertiesBase
    {
        private bool? _Active = null;
        
        public event EventHandler<bool> ActiveChanged
        {
            add
            {
                lock(EventLock)
                {
                    _ActiveChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _ActiveChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<bool> _ActiveChanged;
        
        private void OnActiveChanged(bool v)
        {
            this._Active = v;
            this.OnPropertyChanged("Active");
            EventHandler<bool> e = this._ActiveChanged;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        /// <summary>
        /// A status other than NotImplemented throws CommandError; otherwise the boxed bool is
        /// unwrapped and cached.
        /// </summary>
        public async Task FetchActive()
        {
            object result = await ((OcaIdentificationActuatorBase)this.o).TryGetActive();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var args = (bool)result;
            OnActiveChanged(args);
        }
        
        /// <summary>
        /// The setter rejects null and issues SetActive; the getter only reflects what the last
        /// fetch or notification delivered.
        /// </summary>
        public bool? Active
        {
            get
            {
                return this._Active;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaIdentificationActuatorBase)this.o).SetActive((bool)value));
            }
        }
        
        /// <summary>
        /// As in the other level-4 classes, deeper levels are ignored, shallower ones go to base,
        /// and index 1 carries Active.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 4) { // we don't support defining anything below level 4
                return;
            }
            else if (ID.DefLevel < 4) {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            switch (ID.PropertyIndex)
            {
            case 1:
                bool vOcaIdentificationActuatorBase_Active;
                OCP1.DecodeBoolean(data, 0, out vOcaIdentificationActuatorBase_Active);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnActiveChanged(vOcaIdentificationActuatorBase_Active);
                }
                return;
            }
        }
        
        /// <summary>
        /// "Active" is the name to put in the blacklist to skip this fetch.
        /// </summary>
        public override System.Collections.Generic.List<Task> FetchAllProperties(System.Collections.Generic.HashSet<string> blacklist = null)
        {
            var l = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("Active"))
                l.Add(FetchActive());
            return l;
        }
        
        /// <summary>
        /// Active goes into the map after every ancestor entry.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, object> GetAllOcaPropertyValues()
        {
            System.Collections.Generic.Dictionary<string, object> d = base.GetAllOcaPropertyValues();
            d.Add("Active", Active);
            return d;
        }
        
        /// <summary>
        /// Fourth-level ID, matching the level-4 check above.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[]{1, 1, 1, 21};
        public static readonly ushort ClassVersion = 2;
        
        public OcaIdentificationActuatorPropertiesBase(ObjectBase o) : base(o)
        {}
    }

    /// <summary>
    /// Typed view over an OcaIdentificationActuator.
    /// </summary>
    public class OcaIdentificationActuatorProperties : OcaIdentificationActuatorPropertiesBase, IRemoteProperties<OcaIdentificationActuator>
    {
        public OcaIdentificationActuator GetObject()
        {
            return (OcaIdentificationActuator)o;
        }
        
        public OcaIdentificationActuatorProperties(OcaIdentificationActuator o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Adds no properties and simply forwards both overrides to the actuator base.
    /// </summary>
    public class OcaSummingPointPropertiesBase : OcaActuatorPropertiesBase
    {
        public override System.Collections.Generic.List<Task> FetchAllProperties(System.Collections.Generic.HashSet<string> blacklist = null)
        {
            return base.FetchAllProperties(blacklist);
        }
        
        public override System.Collections.Generic.Dictionary<string, object> GetAllOcaPropertyValues()
        {
            return base.GetAllOcaPropertyValues();
        }
        
        public static readonly ushort[] ClassID = new ushort[]{1, 1, 1, 22};
        /// <summary>
        /// ClassVersion is 1 here, whereas the other classes in this file declare 2.
        /// </summary>
        public static readonly ushort ClassVersion = 1;
        
        public OcaSummingPointPropertiesBase(ObjectBase o) : base(o)
        {}
    }

    /// <summary>
    /// Typed view over an OcaSummingPoint.
    /// </summary>
    public class OcaSummingPointProperties : OcaSummingPointPropertiesBase, IRemoteProperties<OcaSummingPoint>
    {
        public OcaSummingPoint GetObject()
        {
            return (OcaSummingPoint)o;
        }
        
        public OcaSummingPointProperties(OcaSummingPoint o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Common ancestor for the classes above. It adds no properties, and its overrides pass
    /// straight through to OcaWorkerPropertiesBase.
    /// </summary>
    public class OcaActuatorPropertiesBase : OcaWorkerPropertiesBase
    {
        public override System.Collections.Generic.List<Task> FetchAllProperties(System.Collections.Generic.HashSet<string> blacklist = null)
        {
            return base.FetchAllProperties(blacklist);
        }
        
        public override System.Collections.Generic.Dictionary<string, object> GetAllOcaPropertyValues()
        {
            return base.GetAllOcaPropertyValues();
        }
        
        /// <summary>
        /// Three elements, so no level-4 class property is defined here; the level-4 subclasses
        /// send shallower notifications through this class to its own base.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[]{1, 1, 1};
        public static readonly ushort ClassVersion = 2;
        
        public OcaActuatorPropertiesBase(ObjectBase o) : base(o)
        {}
    }

    /// <summary>
    /// Typed view over a plain OcaActuator.
    /// </summary>
    public class OcaActuatorProperties : OcaActuatorPropertiesBase, IRemoteProperties<OcaActuator>
    {
        public OcaActuator GetObject()
        {
            return (OcaActuator)o;
        }
        
        public OcaActuatorProperties(OcaActuator o) : base(o)
        {
        }
    }
    
    /// <summary>
    /// Caches one boolean, Setting. It sits one level deeper than the classes above because it
    /// derives from OcaBasicActuatorPropertiesBase.
    /// </summary>
    public class OcaBooleanActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
    {
        private bool? _Setting = null;
        
        public event EventHandler<bool> SettingChanged
        {
            add
            {
                lock(EventLock)
                {
                    _SettingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _SettingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        
        private event EventHandler<bool> _SettingChanged;
        
        private void OnSettingChanged(bool v)
        {
            this._Setting = v;
            this.OnPropertyChanged("Setting");
            EventHandler<bool> e = this._SettingChanged;
            if (e != null)
            {
                e(this, v);
            }
        }
        
        /// <summary>
        /// Same status handling as the other boolean fetches: NotImplemented is ignored, and other
        /// statuses throw CommandError.
        /// </summary>
        public async Task FetchSetting()
        {
            object result = await ((OcaBooleanActuatorBase)this.o).TryGetSetting();
            if (result is OcaStatus status)
            {
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var args = (bool)result;
            OnSettingChanged(args);
        }
        
        /// <summary>
        /// The setter forwards to SetSetting; the cache changes only through OnSettingChanged.
        /// </summary>
        public bool? Setting
        {
            get
            {
                return this._Setting;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                this.HandleAsyncError(((OcaBooleanActuatorBase)this.o).SetSetting((bool)value));
            }
        }
        
        /// <summary>
        /// Uses level 5, matching the five-element ClassID. Levels below 5, including level 4
        /// notifications meant for the parent class, go to base, and index 1 at level 5 is Setting.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 5) { // we don't support defining anything below level 5
                return;
            }
            else if (ID.DefLevel < 5) {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            switch (ID.PropertyIndex)
            {
            case 1:
                bool vOcaBooleanActuatorBase_Setting;
                OCP1.DecodeBoolean(data, 0, out vOcaBooleanActuatorBase_Setting);
                if (type == OcaPropertyChangeType.CurrentChanged) {
                    OnSettingChanged(vOcaBooleanActuatorBase_Setting);
                }
                return;
            }
        }
        
        /// <summary>
        /// Appends FetchSetting after whatever the ancestors add, including tasks from
        /// OcaBasicActuatorPropertiesBase.
        /// </summary>
        public override System.Collections.Generic.List<Task> FetchAllProperties(System.Collections.Generic.HashSet<string> blacklist = null)
        {
            var l = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("Setting"))
                l.Add(FetchSetting());
            return l;
        }
        
        /// <summary>
        /// Setting is added last; a duplicate key from an ancestor would make Add throw.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, object> GetAllOcaPropertyValues()
        {
            System.Collections.Generic.Dictionary<string, object> d = base.GetAllOcaPropertyValues();
            d.Add("Setting", Setting);
            return d;
        }
        
        /// <summary>
        /// Five elements, and that count is why the notification handler checks level 5 rather than
        /// 4.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[]{1, 1, 1, 1, 1};
        public static readonly ushort ClassVersion = 2;
        
        public OcaBooleanActuatorPropertiesBase(ObjectBase o) : base(o)
        {}
    }

    /// <summary>
    /// Typed view over an OcaBooleanActuator; GetObject's cast holds because the constructor
    /// accepts only that type.
    /// </summary>
    public class OcaBooleanActuatorProperties : OcaBooleanActuatorPropertiesBase, IRemoteProperties<OcaBooleanActuator>
    {
        public OcaBooleanActuator GetObject()
        {
            return (OcaBooleanActuator)o;
        }
        
        public OcaBooleanActuatorProperties(OcaBooleanActuator o) : base(o)
        {
        }
    }
}
