/*
 * Keeps a local cache of the seven ramper properties of the remote object held in o, and raises
 * events when values in that cache change. A Fetch call or a change notification passes a value to
 * the matching On...Changed method, which stores it, calls OnPropertyChanged and raises the typed
 * event. Setters only send commands through HandleAsyncError; the cache changes later, when a
 * fetch or notification arrives. Duration is the one exception to the pattern: its fetch also
 * fills the MinDuration and MaxDuration fields.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Each member casts o to OcaRamperBase. The object given to the constructor must be of that
    /// type, or every fetch and set throws InvalidCastException.
    /// </summary>
    public class OcaRamperPropertiesBase : OcaAgentPropertiesBase
    {
        // State Property
        private OcaRamperState? _State;
        private event EventHandler<OcaRamperState> _StateChanged;
        private void OnStateChanged(OcaRamperState v) { _State = v; OnPropertyChanged(nameof(State)); _StateChanged?.Invoke(this, v); }

        public event EventHandler<OcaRamperState> StateChanged
        {
            // The handler list changes under EventLock; RegisterPropertyChanged is called after
            // the lock, once per add. Each remove calls UnregisterPropertyChanged once to match.
            add { lock (EventLock) { _StateChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _StateChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchState()
        {
            var result = await ((OcaRamperBase)o).TryGetState();
            // NotImplemented leaves the cache unchanged, and any other status throws CommandError.
            // A missing feature therefore shows up as a null value, not as an error.
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            OcaRamperState value = (OcaRamperState)result;
            OnStateChanged(value);
        }

        public OcaRamperState? State
        {
            get { return _State; }
        }

        // RampedProperty Property
        private OcaProperty _RampedProperty;
        private event EventHandler<OcaProperty> _RampedPropertyChanged;
        private void OnRampedPropertyChanged(OcaProperty v) { _RampedProperty = v; OnPropertyChanged(nameof(RampedProperty)); _RampedPropertyChanged?.Invoke(this, v); }

        public event EventHandler<OcaProperty> RampedPropertyChanged
        {
            add { lock (EventLock) { _RampedPropertyChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _RampedPropertyChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchRampedProperty()
        {
            var result = await ((OcaRamperBase)o).TryGetRampedProperty();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            OcaProperty value = (OcaProperty)result;
            OnRampedPropertyChanged(value);
        }

        public OcaProperty RampedProperty
        {
            get { return _RampedProperty; }
            set
            {
                // The setter sends the command without waiting for an answer, and the getter still
                // returns the old value until it is refreshed.
                HandleAsyncError(((OcaRamperBase)o).SetRampedProperty(value));
            }
        }

        // TimeMode Property
        private OcaTimeMode? _TimeMode;
        private event EventHandler<OcaTimeMode> _TimeModeChanged;
        private void OnTimeModeChanged(OcaTimeMode v) { _TimeMode = v; OnPropertyChanged(nameof(TimeMode)); _TimeModeChanged?.Invoke(this, v); }

        public event EventHandler<OcaTimeMode> TimeModeChanged
        {
            add { lock (EventLock) { _TimeModeChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _TimeModeChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchTimeMode()
        {
            var result = await ((OcaRamperBase)o).TryGetTimeMode();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            OcaTimeMode value = (OcaTimeMode)result;
            OnTimeModeChanged(value);
        }

        public OcaTimeMode? TimeMode
        {
            get { return _TimeMode; }
            set
            {
                // A null value throws ArgumentException before any command is sent, because
                // SetTimeMode needs a concrete value.
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaRamperBase)o).SetTimeMode(value.Value));
            }
        }

        // StartTime Property
        private ulong? _StartTime;
        private event EventHandler<ulong> _StartTimeChanged;
        private void OnStartTimeChanged(ulong v) { _StartTime = v; OnPropertyChanged(nameof(StartTime)); _StartTimeChanged?.Invoke(this, v); }

        public event EventHandler<ulong> StartTimeChanged
        {
            add { lock (EventLock) { _StartTimeChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _StartTimeChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchStartTime()
        {
            var result = await ((OcaRamperBase)o).TryGetStartTime();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            ulong value = (ulong)result;
            OnStartTimeChanged(value);
        }

        public ulong? StartTime
        {
            get { return _StartTime; }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaRamperBase)o).SetStartTime(value.Value));
            }
        }

        // Duration Property
        private float? _Duration;
        /// <summary>
        /// These are plain public fields. Only FetchDuration writes them: notifications do not,
        /// they raise no events, and GetAllOcaPropertyValues leaves them out.
        /// </summary>
        public float? MinDuration;
        public float? MaxDuration;
        private event EventHandler<float> _DurationChanged;
        private void OnDurationChanged(float v) { _Duration = v; OnPropertyChanged(nameof(Duration)); _DurationChanged?.Invoke(this, v); }

        public event EventHandler<float> DurationChanged
        {
            add { lock (EventLock) { _DurationChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _DurationChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchDuration()
        {
            // The Duration getter returns the current value together with two limits, packed as
            // three floats.
            var result = await ((OcaRamperBase)o).TryGetDuration();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            Arguments<float,float,float> value = (Arguments<float,float,float>)result;
            // Item1 is always applied as the current duration.
            OnDurationChanged(value.Item1);
            // The limits are stored only when present. If Count is 1, both fields keep their
            // earlier values, which are null if never set. If Count is 2, only MinDuration is
            // updated.
            if (value.Count > 1) MinDuration = value.Item2;
            if (value.Count > 2) MaxDuration = value.Item3;
        }

        public float? Duration
        {
            get { return _Duration; }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                // The value is sent without being checked locally against MinDuration or
                // MaxDuration.
                HandleAsyncError(((OcaRamperBase)o).SetDuration(value.Value));
            }
        }

        // InterpolationLaw Property
        private OcaRamperInterpolationLaw? _InterpolationLaw;
        private event EventHandler<OcaRamperInterpolationLaw> _InterpolationLawChanged;
        private void OnInterpolationLawChanged(OcaRamperInterpolationLaw v) { _InterpolationLaw = v; OnPropertyChanged(nameof(InterpolationLaw)); _InterpolationLawChanged?.Invoke(this, v); }

        public event EventHandler<OcaRamperInterpolationLaw> InterpolationLawChanged
        {
            add { lock (EventLock) { _InterpolationLawChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _InterpolationLawChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchInterpolationLaw()
        {
            var result = await ((OcaRamperBase)o).TryGetInterpolationLaw();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            OcaRamperInterpolationLaw value = (OcaRamperInterpolationLaw)result;
            OnInterpolationLawChanged(value);
        }

        public OcaRamperInterpolationLaw? InterpolationLaw
        {
            get { return _InterpolationLaw; }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                // Like the other setters, this needs a value. The cached InterpolationLaw changes
                // only after a fetch or a notification.
                HandleAsyncError(((OcaRamperBase)o).SetInterpolationLaw(value.Value));
            }
        }

        // Goal Property
        private double? _Goal;
        private event EventHandler<double> _GoalChanged;
        private void OnGoalChanged(double v) { _Goal = v; OnPropertyChanged(nameof(Goal)); _GoalChanged?.Invoke(this, v); }

        public event EventHandler<double> GoalChanged
        {
            add { lock (EventLock) { _GoalChanged += value; } RegisterPropertyChanged(); }
            remove { lock (EventLock) { _GoalChanged -= value; } UnregisterPropertyChanged(); }
        }

        public async Task FetchGoal()
        {
            var result = await ((OcaRamperBase)o).TryGetGoal();
            if (result is OcaStatus status) { if (status == OcaStatus.NotImplemented) return; throw new CommandError(status); }
            // Goal is a double and uses the same unboxing cast as the other scalar properties.
            double value = (double)result;
            OnGoalChanged(value);
        }

        public double? Goal
        {
            get { return _Goal; }
            set
            {
                if (!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaRamperBase)o).SetGoal(value.Value));
            }
        }

        /// <summary>
        /// Handles notifications for DefLevel 3, which matches the three entries of ClassID. Lower
        /// levels go to the base handler, and higher ones are ignored. For example, DefLevel 3 with
        /// index 4 decodes a UInt64 from offset 0 and updates StartTime.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 3) return;
            if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
            switch (ID.PropertyIndex)
            {
                case 1:
                    {
                        OcaRamperState value;
                        EncodersOcaRamperState.OCP1Decode(data, 0, out value);
                        // Only CurrentChanged is applied; for other change types the value is
                        // decoded and then discarded.
                        if (type == OcaPropertyChangeType.CurrentChanged) OnStateChanged(value);
                        return;
                    }
                case 2:
                    {
                        OcaProperty value;
                        OcaProperty.OCP1Decode(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnRampedPropertyChanged(value);
                        return;
                    }
                case 3:
                    {
                        OcaTimeMode value;
                        EncodersOcaTimeMode.OCP1Decode(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnTimeModeChanged(value);
                        return;
                    }
                case 4:
                    {
                        ulong value;
                        OCP1.DecodeUInt64(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnStartTimeChanged(value);
                        return;
                    }
                case 5:
                    {
                        float value;
                        OCP1.DecodeSingle(data, 0, out value);
                        // Index 5 carries only the duration itself, so MinDuration and MaxDuration
                        // keep whatever the last FetchDuration stored.
                        if (type == OcaPropertyChangeType.CurrentChanged) OnDurationChanged(value);
                        return;
                    }
                case 6:
                    {
                        OcaRamperInterpolationLaw value;
                        EncodersOcaRamperInterpolationLaw.OCP1Decode(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnInterpolationLawChanged(value);
                        return;
                    }
                case 7:
                    {
                        double value;
                        OCP1.DecodeDouble(data, 0, out value);
                        if (type == OcaPropertyChangeType.CurrentChanged) OnGoalChanged(value);
                        return;
                    }
                // An unknown index returns without reaching the base handler.
                default: return;
            }
        }

        /// <summary>
        /// The returned list holds already-running tasks, with the base class's tasks first. A
        /// blacklist entry such as "Goal" skips that fetch, and a null blacklist fetches all seven
        /// properties.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains(nameof(State))) tasks.Add(FetchState());
            if (blacklist == null || !blacklist.Contains(nameof(RampedProperty))) tasks.Add(FetchRampedProperty());
            if (blacklist == null || !blacklist.Contains(nameof(TimeMode))) tasks.Add(FetchTimeMode());
            if (blacklist == null || !blacklist.Contains(nameof(StartTime))) tasks.Add(FetchStartTime());
            if (blacklist == null || !blacklist.Contains(nameof(Duration))) tasks.Add(FetchDuration());
            if (blacklist == null || !blacklist.Contains(nameof(InterpolationLaw))) tasks.Add(FetchInterpolationLaw());
            if (blacklist == null || !blacklist.Contains(nameof(Goal))) tasks.Add(FetchGoal());
            return tasks;
        }

        /// <summary>
        /// Unfetched properties appear as null. MinDuration and MaxDuration are not part of this
        /// dictionary.
        /// </summary>
        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            Dictionary<string, object> dict = base.GetAllOcaPropertyValues();
            dict.Add(nameof(State), State);
            dict.Add(nameof(RampedProperty), RampedProperty);
            dict.Add(nameof(TimeMode), TimeMode);
            dict.Add(nameof(StartTime), StartTime);
            dict.Add(nameof(Duration), Duration);
            dict.Add(nameof(InterpolationLaw), InterpolationLaw);
            dict.Add(nameof(Goal), Goal);
            return dict;
        }

        /// <summary>
        /// All cached values start as null, since nothing is fetched during construction.
        /// </summary>
        public OcaRamperPropertiesBase(ObjectBase o) : base(o)
        {
        }

        /// <summary>
        /// These hide the base class's static fields of the same names, so the value read depends
        /// on the static type used.
        /// </summary>
        public new static readonly ushort[] ClassID = { 1, 2, 3 };
        public new static readonly ushort ClassVersion = 2;
    }

    /// <summary>
    /// The constructor accepts only an OcaRamper, which makes the cast in GetObject hold.
    /// </summary>
    public class OcaRamperProperties : OcaRamperPropertiesBase, IRemoteProperties<OcaRamper>
    {
        /// <summary>
        /// The new modifier hides the base GetObject instead of overriding it, so calls through a
        /// base-typed reference do not reach this typed version.
        /// </summary>
        public new OcaRamper GetObject()
        {
            return (OcaRamper)o;
        }

        public OcaRamperProperties(OcaRamper o) : base(o)
        {
        }
    }
}
