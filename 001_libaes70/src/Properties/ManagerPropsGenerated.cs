/*
 * Keeps a controller-side cache of property values for several AES70 manager objects, with one
 * properties class per manager type, each wrapping a remote object o. Values enter the cache in
 * two ways: a Fetch method awaits a TryGet call on o, or SynchronizeAllPropertiesHandler decodes
 * an OCP1 change notification. Both paths end in the same On...Changed method, which stores the
 * value and then raises the change notifications. FetchAllProperties and GetAllOcaPropertyValues
 * walk up the class chain: each level calls its base first and then adds its own entries. Setters
 * do not write the cache; they send a Set command and leave the cached value to a later fetch or
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Caches the device time manager's time source list, current time source and PTP time. Each
	/// value stays null until it is first fetched or notified.
	/// </summary>
	public class OcaDeviceTimeManagerPropertiesBase : OcaManagerPropertiesBase
	{
		/// <summary>
		/// Holds the array reference exactly as received from the reply or the decoder; it is null
		/// until the first store.
		/// </summary>
		private uint[]								_TimeSources;
		private uint?								_CurrentDeviceTimeSource;
		private OcaTimePTP?							_DeviceTimePTP;

		private event EventHandler<uint[]>	_TimeSourcesChanged;
		/// <summary>
		/// The field is stored before any notification is raised, so a handler that reads
		/// TimeSources already sees the new array. Every On...Changed method in this file follows
		/// the same order: store, then OnPropertyChanged, then the private event.
		/// </summary>
		private void OnTimeSourcesChanged(uint[] v)
		{
			_TimeSources = v;
			OnPropertyChanged("TimeSources");
			_TimeSourcesChanged?.Invoke(this, v);
		}

		/// <summary>
		/// Fires when the value of the TimeSources property has changed.
		/// </summary>
		public event EventHandler<uint[]> TimeSourcesChanged
		{
			// Only the delegate change runs under EventLock; RegisterPropertyChanged runs after
			// the lock is released. Each add calls RegisterPropertyChanged once, and each remove
			// calls UnregisterPropertyChanged once.
			add { lock (EventLock) { _TimeSourcesChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _TimeSourcesChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// Fetch the value of the TimeSources property from the device.
		/// </summary>
		public async Task FetchTimeSources() {
			// The reply is either an OcaStatus or the decoded value, so its type is tested before
			// the cast below.
			var reply = await ((OcaDeviceTimeManagerBase) o).TryGetTimeSources();
			if (reply is OcaStatus) {
				var status = (OcaStatus) reply;
				// If the device does not implement the getter, the cache is left as it was, with
				// no event and no error. Any other status is thrown as a CommandError to whoever
				// awaits this task.
				if (status == OcaStatus.NotImplemented) { return; }
				throw new CommandError(status);
			}

			var v = (uint[]) reply;
			OnTimeSourcesChanged(v);
		}

		/// <summary>
		/// Accessor for the cached value of the TimeSources property.
		/// </summary>
		public uint[] TimeSources { get { return _TimeSources; } }

		private event EventHandler<uint>	_CurrentDeviceTimeSourceChanged;
		private void OnCurrentDeviceTimeSourceChanged(uint v)
		{
			_CurrentDeviceTimeSource = v;
			OnPropertyChanged("CurrentDeviceTimeSource");
			_CurrentDeviceTimeSourceChanged?.Invoke(this, v);
		}

		/// <summary>
		/// Fires when the value of the CurrentDeviceTimeSource property has changed.
		/// </summary>
		public event EventHandler<uint> CurrentDeviceTimeSourceChanged
		{
			add { lock (EventLock) { _CurrentDeviceTimeSourceChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _CurrentDeviceTimeSourceChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// Fetch the value of the CurrentDeviceTimeSource property from the device.
		/// </summary>
		public async Task FetchCurrentDeviceTimeSource() {
			var reply = await ((OcaDeviceTimeManagerBase) o).TryGetCurrentDeviceTimeSource();
			if (reply is OcaStatus) {
				var status = (OcaStatus) reply;
				if (status == OcaStatus.NotImplemented) { return; }
				throw new CommandError(status);
			}

			// Unboxes the reply to uint. The nullable field can then tell a value that has not
			// been fetched yet (null) apart from source 0.
			var v = (uint) reply;
			OnCurrentDeviceTimeSourceChanged(v);
		}

		/// <summary>
		/// The current time source of the device
		/// </summary>
		public uint? CurrentDeviceTimeSource
		{
			get
			{
				return _CurrentDeviceTimeSource;
			}
			
			// The setter only writes to the device. It rejects null, starts
			// SetCurrentDeviceTimeSource and passes the task to HandleAsyncError without waiting
			// for it. CurrentDeviceTimeSource keeps its old value until a fetch or a change
			// notification updates it.
			set
			{
				if (value == null) { throw new ArgumentException("Argument cannot be null."); }
				HandleAsyncError(((OcaDeviceTimeManagerBase) o).SetCurrentDeviceTimeSource(value.Value));
			}
		}

		private event EventHandler<OcaTimePTP>	_DeviceTimePTPChanged;
		private void OnDeviceTimePTPChanged(OcaTimePTP v)
		{
			_DeviceTimePTP = v;
			OnPropertyChanged("DeviceTimePTP");
			_DeviceTimePTPChanged?.Invoke(this, v);
		}

		/// <summary>
		/// Fires when the value of the DeviceTimePTP property has changed.
		/// </summary>
		public event EventHandler<OcaTimePTP> DeviceTimePTPChanged
		{
			add { lock (EventLock) { _DeviceTimePTPChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _DeviceTimePTPChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// Fetch the value of the DeviceTimePTP property from the device.
		/// </summary>
		public async Task FetchDeviceTimePTP() {
			var reply = await ((OcaDeviceTimeManagerBase) o).TryGetDeviceTimePTP();
			if (reply is OcaStatus) {
				var status = (OcaStatus) reply;
				if (status == OcaStatus.NotImplemented) { return; }
				throw new CommandError(status);
			}

			// Casts the boxed reply to the OcaTimePTP struct, which is then cached in the nullable
			// field.
			var v = (OcaTimePTP) reply;
			OnDeviceTimePTPChanged(v);
		}

		/// <summary>
		/// The current device time relative to PTP time
		/// </summary>
		public OcaTimePTP? DeviceTimePTP
		{
			get
			{
				return _DeviceTimePTP;
			}
			
			// Follows the same rules as the CurrentDeviceTimeSource setter: null throws
			// ArgumentException, the Set command is not awaited, and the cached DeviceTimePTP is
			// not changed here.
			set
			{
				if (value == null) { throw new ArgumentException("Argument cannot be null."); }
				HandleAsyncError(((OcaDeviceTimeManagerBase) o).SetDeviceTimePTP(value.Value));
			}
		}

		/// <summary>
		/// Routes an OCP1 property-change notification by its definition level. Level 3 holds this
		/// class's own properties, matching the three elements of ClassID. Lower levels go to the
		/// base class, and higher levels are dropped here.
		/// </summary>
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			if (ID.DefLevel > 3) { return; }
			if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			// Index 1 is decoded as a UInt32 array into TimeSources, and index 2 as a single
			// UInt32 into CurrentDeviceTimeSource. Both are read from offset 0 of data.
			switch (ID.PropertyIndex)
			{
				case 1:
					uint[] TimeSources;
					OCP1.DecodeArray<uint>(data, 0, out TimeSources, OCP1.DecodeUInt32);
					// The payload is decoded for every change type, but only CurrentChanged
					// updates the cache and fires events; other change types leave the cache
					// unchanged.
					if (type == OcaPropertyChangeType.CurrentChanged) { OnTimeSourcesChanged(TimeSources); }
					break;
				case 2:
					uint CurrentDeviceTimeSource;
					OCP1.DecodeUInt32(data, 0, out CurrentDeviceTimeSource);
					if (type == OcaPropertyChangeType.CurrentChanged) { OnCurrentDeviceTimeSourceChanged(CurrentDeviceTimeSource); }
					break;
			}
		}

		/// <summary>
		/// Extends the manager ID { 1, 3 } by one element. Its length of three is the DefLevel that
		/// SynchronizeAllPropertiesHandler treats as this class's own.
		/// </summary>
		public static readonly UInt16[] ClassID = { 1, 3, 10 };
		public static readonly UInt16 ClassVersion = 2;

		/// <summary>
		/// Each Fetch call starts running as soon as it is invoked, so the returned list holds
		/// tasks that are already in flight, with base-level tasks first. A property name found in
		/// blacklist is skipped, and a null blacklist fetches everything.
		/// </summary>
		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{
			var result = base.FetchAllProperties(blacklist);
			if (blacklist == null || !blacklist.Contains("TimeSources")) { result.Add(FetchTimeSources()); }
			if (blacklist == null || !blacklist.Contains("CurrentDeviceTimeSource")) { result.Add(FetchCurrentDeviceTimeSource()); }
			if (blacklist == null || !blacklist.Contains("DeviceTimePTP")) { result.Add(FetchDeviceTimePTP()); }
			return result;
		}

		/// <summary>
		/// Dictionary.Add throws on a repeated key, so these names must differ from those the base
		/// classes add. A property that was never fetched is added with a null value.
		/// </summary>
		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			var result = base.GetAllOcaPropertyValues();
			result.Add("TimeSources", TimeSources);
			result.Add("CurrentDeviceTimeSource", CurrentDeviceTimeSource);
			return result;
		}

		public OcaDeviceTimeManagerPropertiesBase(ObjectBase o) : base(o) {}
	}

	/// <summary>
	/// A typed wrapper whose constructor accepts only an OcaDeviceTimeManager, so the cast in
	/// GetObject holds for any instance built through it.
	/// </summary>
	public class OcaDeviceTimeManagerProperties : OcaDeviceTimeManagerPropertiesBase, IRemoteProperties<OcaDeviceTimeManager>
	{
		public OcaDeviceTimeManager GetObject() { return (OcaDeviceTimeManager) o; }
		public OcaDeviceTimeManagerProperties(OcaDeviceTimeManager o) : base(o) {}
	}
}

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Caches the task manager's state and its task table, keyed by UInt32. Both stay null until
	/// they are fetched or notified.
	/// </summary>
	public class OcaTaskManagerPropertiesBase : OcaManagerPropertiesBase
	{
		/// <summary>
		/// State has no public setter in this class, so it changes only through FetchState or a
		/// CurrentChanged notification.
		/// </summary>
		private OcaTaskManagerState?				_State;
		private Dictionary<UInt32, OcaTask>			_Tasks;

		private event EventHandler<OcaTaskManagerState>	_StateChanged;
		private void OnStateChanged(OcaTaskManagerState v)
		{
			_State = v;
			OnPropertyChanged("State");
			_StateChanged?.Invoke(this, v);
		}

		/// <summary>
		/// Fires when the value of the State property has changed.
		/// </summary>
		public event EventHandler<OcaTaskManagerState> StateChanged
		{
			add { lock (EventLock) { _StateChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _StateChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// Fetch the value of the State property from the device.
		/// </summary>
		public async Task FetchState() {
			var reply = await ((OcaTaskManagerBase) o).TryGetState();
			if (reply is OcaStatus) {
				var status = (OcaStatus) reply;
				if (status == OcaStatus.NotImplemented) { return; }
				// A NotImplemented reply returns quietly and leaves State as it was; any other
				// status is thrown as a CommandError.
				throw new CommandError(status);
			}

			var v = (OcaTaskManagerState) reply;
			OnStateChanged(v);
		}

		/// <summary>
		/// The current state of the task manager.
		/// </summary>
		public OcaTaskManagerState? State { get { return _State; } }

		private event EventHandler<Dictionary<uint, OcaTask>>	_TasksChanged;
		private void OnTasksChanged(Dictionary<uint, OcaTask> v)
		{
			_Tasks = v;
			OnPropertyChanged("Tasks");
			_TasksChanged?.Invoke(this, v);
		}

		/// <summary>
		/// Fires when the value of the Tasks property has changed.
		/// </summary>
		public event EventHandler<Dictionary<uint, OcaTask>> TasksChanged
		{
			add { lock (EventLock) { _TasksChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _TasksChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// Fetch the value of the Tasks property from the device.
		/// </summary>
		public async Task FetchTasks() {
			var reply = await ((OcaTaskManagerBase) o).TryGetTasks();
			if (reply is OcaStatus) {
				var status = (OcaStatus) reply;
				if (status == OcaStatus.NotImplemented) { return; }
				throw new CommandError(status);
			}

			// The dictionary from the reply is cached and passed to subscribers as the same
			// reference. A subscriber that mutates it therefore also changes what Tasks returns.
			var v = (Dictionary<uint, OcaTask>) reply;
			OnTasksChanged(v);
		}

		/// <summary>
		/// Accessor for the cached value of the Tasks property.
		/// </summary>
		public Dictionary<uint, OcaTask> Tasks { get { return _Tasks; } }

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			if (ID.DefLevel > 3) { return; }
			if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			// Index 1 is decoded with the state type's own OCP1Decode. Index 2 is decoded as a map
			// of UInt32 keys to OcaTask values, each value read by OcaTask.OCP1Decode.
			switch (ID.PropertyIndex)
			{
				case 1:
					OcaTaskManagerState State;
					EncodersOcaTaskManagerState.OCP1Decode(data, 0, out State);
					// As in the other handlers, only CurrentChanged reaches OnStateChanged; the
					// decoded value is discarded for other change types.
					if (type == OcaPropertyChangeType.CurrentChanged) { OnStateChanged(State); }
					break;
				case 2:
					Dictionary<uint, OcaTask> Tasks;
					OCP1.DecodeMap<uint, OcaTask>(data, 0, out Tasks, OCP1.DecodeUInt32, OcaTask.OCP1Decode);
					if (type == OcaPropertyChangeType.CurrentChanged) { OnTasksChanged(Tasks); }
					break;
			}
		}

		/// <summary>
		/// Uses third element 11 under { 1, 3 }, beside 10 for the device time manager and 12 for
		/// the coding manager in this file.
		/// </summary>
		public static readonly UInt16[] ClassID = { 1, 3, 11 };
		public static readonly UInt16 ClassVersion = 1;

		/// <summary>
		/// Adds the State and Tasks fetches after the base-level tasks, skipping any name listed in
		/// blacklist.
		/// </summary>
		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{
			var result = base.FetchAllProperties(blacklist);
			if (blacklist == null || !blacklist.Contains("State")) { result.Add(FetchState()); }
			if (blacklist == null || !blacklist.Contains("Tasks")) { result.Add(FetchTasks()); }
			return result;
		}

		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			var result = base.GetAllOcaPropertyValues();
			result.Add("State", State);
			result.Add("Tasks", Tasks);
			return result;
		}

		public OcaTaskManagerPropertiesBase(ObjectBase o) : base(o) {}
	}

	/// <summary>
	/// A typed wrapper whose constructor accepts only an OcaTaskManager, which keeps the cast in
	/// GetObject valid.
	/// </summary>
	public class OcaTaskManagerProperties : OcaTaskManagerPropertiesBase, IRemoteProperties<OcaTaskManager>
	{
		public OcaTaskManager GetObject() { return (OcaTaskManager) o; }
		public OcaTaskManagerProperties(OcaTaskManager o) : base(o) {}
	}
}

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Caches two maps from UInt16 scheme IDs to strings, one for encoding and one for decoding.
	/// Both are read-only here and stay null until fetched or notified.
	/// </summary>
	public class OcaCodingManagerPropertiesBase : OcaManagerPropertiesBase
	{
		private Dictionary<UInt16, string>			_AvailableEncodingSchemes;
		private Dictionary<UInt16, string>			_AvailableDecodingSchemes;

		private event EventHandler<Dictionary<UInt16, string>>	_AvailableEncodingSchemesChanged;
		private void OnAvailableEncodingSchemesChanged(Dictionary<UInt16, string> v)
		{
			_AvailableEncodingSchemes = v;
			OnPropertyChanged("AvailableEncodingSchemes");
			_AvailableEncodingSchemesChanged?.Invoke(this, v);
		}

		/// <summary>
		/// Fires when the value of the AvailableEncodingSchemes property has changed.
		/// </summary>
		public event EventHandler<Dictionary<UInt16, string>> AvailableEncodingSchemesChanged
		{
			add { lock (EventLock) { _AvailableEncodingSchemesChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _AvailableEncodingSchemesChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// Fetch the value of the AvailableEncodingSchemes property from the device.
		/// </summary>
		public async Task FetchAvailableEncodingSchemes() {
			// On success the reply is cast to the UInt16-to-string map and cached as the same
			// reference.
			var reply = await ((OcaCodingManagerBase) o).TryGetAvailableEncodingSchemes();
			if (reply is OcaStatus) {
				var status = (OcaStatus) reply;
				if (status == OcaStatus.NotImplemented) { return; }
				throw new CommandError(status);
			}

			var v = (Dictionary<UInt16, string>) reply;
			OnAvailableEncodingSchemesChanged(v);
		}

		/// <summary>
		/// Accessor for the cached value of the AvailableEncodingSchemes property.
		/// </summary>
		public Dictionary<UInt16, string> AvailableEncodingSchemes { get { return _AvailableEncodingSchemes; } }

		private event EventHandler<Dictionary<UInt16, string>>	_AvailableDecodingSchemesChanged;
		private void OnAvailableDecodingSchemesChanged(Dictionary<UInt16, string> v)
		{
			_AvailableDecodingSchemes = v;
			OnPropertyChanged("AvailableDecodingSchemes");
			_AvailableDecodingSchemesChanged?.Invoke(this, v);
		}

		/// <summary>
		/// Fires when the value of the AvailableDecodingSchemes property has changed.
		/// </summary>
		public event EventHandler<Dictionary<UInt16, string>> AvailableDecodingSchemesChanged
		{
			add { lock (EventLock) { _AvailableDecodingSchemesChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _AvailableDecodingSchemesChanged -= value; } UnregisterPropertyChanged(); }
		}

		/// <summary>
		/// Fetch the value of the AvailableDecodingSchemes property from the device.
		/// </summary>
		public async Task FetchAvailableDecodingSchemes() {
			var reply = await ((OcaCodingManagerBase) o).TryGetAvailableDecodingSchemes();
			if (reply is OcaStatus) {
				var status = (OcaStatus) reply;
				if (status == OcaStatus.NotImplemented) { return; }
				throw new CommandError(status);
			}

			var v = (Dictionary<UInt16, string>) reply;
			OnAvailableDecodingSchemesChanged(v);
		}

		/// <summary>
		/// Accessor for the cached value of the AvailableDecodingSchemes property.
		/// </summary>
		public Dictionary<UInt16, string> AvailableDecodingSchemes { get { return _AvailableDecodingSchemes; } }

		/// <summary>
		/// Accepts notifications only at DefLevel 3, like the other managers; lower levels go to
		/// the base class and higher levels are ignored.
		/// </summary>
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			if (ID.DefLevel > 3) { return; }
			if (ID.DefLevel < 3) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex)
			{
				case 1:
					Dictionary<UInt16, string> AvailableEncodingSchemes;
					// Both scheme maps have the same wire layout, UInt16 keys and string values.
					// Cases 1 and 2 therefore differ only in which cache and event they update.
					OCP1.DecodeMap<UInt16, string>(data, 0, out AvailableEncodingSchemes, OCP1.DecodeUInt16, OCP1.DecodeString);
					if (type == OcaPropertyChangeType.CurrentChanged) { OnAvailableEncodingSchemesChanged(AvailableEncodingSchemes); }
					break;
				case 2:
					Dictionary<UInt16, string> AvailableDecodingSchemes;
					OCP1.DecodeMap<UInt16, string>(data, 0, out AvailableDecodingSchemes, OCP1.DecodeUInt16, OCP1.DecodeString);
					if (type == OcaPropertyChangeType.CurrentChanged) { OnAvailableDecodingSchemesChanged(AvailableDecodingSchemes); }
					break;
			}
		}

		public static readonly UInt16[] ClassID = { 1, 3, 12 };
		public static readonly UInt16 ClassVersion = 1;

		/// <summary>
		/// Adds the two scheme fetches after the base-level tasks; a name listed in blacklist
		/// suppresses its fetch.
		/// </summary>
		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{
			var result = base.FetchAllProperties(blacklist);
			if (blacklist == null || !blacklist.Contains("AvailableEncodingSchemes")) { result.Add(FetchAvailableEncodingSchemes()); }
			if (blacklist == null || !blacklist.Contains("AvailableDecodingSchemes")) { result.Add(FetchAvailableDecodingSchemes()); }
			return result;
		}

		/// <summary>
		/// Both maps are added even if they were never fetched, so callers may get null values for
		/// these keys.
		/// </summary>
		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			var result = base.GetAllOcaPropertyValues();
			result.Add("AvailableEncodingSchemes", AvailableEncodingSchemes);
			result.Add("AvailableDecodingSchemes", AvailableDecodingSchemes);
			return result;
		}

		public OcaCodingManagerPropertiesBase(ObjectBase o) : base(o) {}
	}

	/// <summary>
	/// A typed wrapper; its constructor takes an OcaCodingManager, so GetObject can cast o back to
	/// that type.
	/// </summary>
	public class OcaCodingManagerProperties : OcaCodingManagerPropertiesBase, IRemoteProperties<OcaCodingManager>
	{
		public OcaCodingManager GetObject() { return (OcaCodingManager) o; }
		public OcaCodingManagerProperties(OcaCodingManager o) : base(o) {}
	}
}

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Adds no properties of its own. Both overrides pass straight through to the base, and
	/// notifications use the inherited SynchronizeAllPropertiesHandler unchanged.
	/// </summary>
	public class OcaDiagnosticManagerPropertiesBase : OcaManagerPropertiesBase
	{
		/// <summary>
		/// Uses third element 13 under the manager ID { 1, 3 }.
		/// </summary>
		public static readonly UInt16[] ClassID = { 1, 3, 13 };
		public static readonly UInt16 ClassVersion = 1;

		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{
			return base.FetchAllProperties(blacklist);
		}

		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			return base.GetAllOcaPropertyValues();
		}

		public OcaDiagnosticManagerPropertiesBase(ObjectBase o) : base(o) {}
	}

	/// <summary>
	/// A typed wrapper; the constructor accepts only an OcaDiagnosticManager, which keeps the cast
	/// in GetObject valid.
	/// </summary>
	public class OcaDiagnosticManagerProperties : OcaDiagnosticManagerPropertiesBase, IRemoteProperties<OcaDiagnosticManager>
	{
		public OcaDiagnosticManager GetObject() { return (OcaDiagnosticManager) o; }
		public OcaDiagnosticManagerProperties(OcaDiagnosticManager o) : base(o) {}
	}
}

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// The common base of the manager caches above, sitting between them and OcaRootPropertiesBase.
	/// Its overrides only pass through, so its level adds no properties or fetches of its own.
	/// </summary>
	public class OcaManagerPropertiesBase : OcaRootPropertiesBase
	{
		/// <summary>
		/// A two-element ID; each manager class in this file appends one more element to it.
		/// </summary>
		public static readonly UInt16[] ClassID = { 1, 3 };
		public static readonly UInt16 ClassVersion = 2;

		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{
			return base.FetchAllProperties(blacklist);
		}

		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			return base.GetAllOcaPropertyValues();
		}

		public OcaManagerPropertiesBase(ObjectBase o) : base(o) {}
	}

	/// <summary>
	/// A typed wrapper for a plain OcaManager; GetObject casts o to the type the constructor was
	/// given.
	/// </summary>
	public class OcaManagerProperties : OcaManagerPropertiesBase, IRemoteProperties<OcaManager>
	{
		public OcaManager GetObject() { return (OcaManager) o; }
		public OcaManagerProperties(OcaManager o) : base(o) {}
	}
}
