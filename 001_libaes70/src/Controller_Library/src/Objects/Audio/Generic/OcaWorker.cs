namespace ZalvaLix.AES70.Controller {
	/// <see cref="OcaWorker"/>
	public class OcaWorkerPropertiesBase : OcaRootPropertiesBase {
		/// <see cref="OcaWorker.Enabled"/>
		private bool? _Enabled = null;
		/// <summary>
		/// Raised when <see cref="Enabled"/> is changed.
		/// </summary>
		public event EventHandler<bool>? EnabledChanged {
			add {
				// Each add makes one RegisterPropertyChanged call and each remove one
				// UnregisterPropertyChanged call, outside the lock.
				lock (EventLock) _EnabledChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _EnabledChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<bool>? _EnabledChanged;
		private void OnEnabledChanged(bool v) {
			// The cache is written before both notifications, so handlers read the new Enabled.
			_Enabled = v; OnPropertyChanged(nameof(Enabled)); _EnabledChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="Enabled"/> from the remote device and raises <see cref="EnabledChanged"/>.
		/// </summary>
		public async Task FetchEnabled() {
			var value = await ((OcaWorkerBase)o).TryGetEnabled();
			if (value is OcaStatus stat) {
				// NotImplemented leaves the cache null and returns normally; other statuses throw
				// CommandError.
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			// Unboxing requires the boxed reply to be exactly bool; any other type throws
			// InvalidCastException.
			var casted = (bool)value;
			OnEnabledChanged(casted);
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaWorker.Enabled"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchEnabled"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class. Setting <c>null</c> throws <see cref="ArgumentException"/>.
		/// </summary>
		/// <value>view <see cref="Enabled"/></value>
		public bool? Enabled { get => _Enabled;
			set {
				// Checked before the cast, because casting a null bool? throws
				// InvalidOperationException instead.
				if (value == null) throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaWorkerBase)o).SetEnabled((bool)value));
			}
		}
		
		/// <see cref="OcaWorker.Ports"/>
		private OcaPort[]? _Ports = null;
		/// <summary>
		/// Raised when <see cref="Ports"/> is changed.
		/// </summary>
		public event EventHandler<OcaPort[]>? PortsChanged {
			add {
				lock (EventLock) _PortsChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _PortsChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<OcaPort[]>? _PortsChanged;
		/// <summary>
		/// This is the only writer of _Ports. Ports has no setter, so its value comes only from
		/// FetchPorts or a change notification.
		/// </summary>
		private void OnPortsChanged(OcaPort[] v) {
			_Ports = v; OnPropertyChanged(nameof(Ports)); _PortsChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="Ports"/> from the remote device and raises <see cref="PortsChanged"/>.
		/// </summary>
		public async Task FetchPorts() {
			var value = await ((OcaWorkerBase)o).TryGetPorts();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			var casted = (OcaPort[])value;
			OnPortsChanged(casted);
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaWorker.Ports"/>. The property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchPorts"/>; afterwards it is updated by incoming property change notifications.
		/// </summary>
		/// <value>view <see cref="Ports"/></value>
		public OcaPort[]? Ports { get => _Ports; }
		
		/// <see cref="OcaWorker.Label"/>
		private string? _Label = null;
		/// <summary>
		/// Raised when <see cref="Label"/> is changed.
		/// </summary>
		public event EventHandler<string>? LabelChanged {
			add {
				lock (EventLock) _LabelChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _LabelChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<string>? _LabelChanged;
		private void OnLabelChanged(string v) {
			_Label = v; OnPropertyChanged(nameof(Label)); _LabelChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="Label"/> from the remote device and raises <see cref="LabelChanged"/>.
		/// </summary>
		public async Task FetchLabel() {
			var value = await ((OcaWorkerBase)o).TryGetLabel();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			var casted = (string)value;
			OnLabelChanged(casted);
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaWorker.Label"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchLabel"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class.
		/// </summary>
		/// <value>view <see cref="Label"/></value>
		public string? Label { get => _Label;
			set {
				// Null is not rejected here, unlike Enabled and Latency; it is passed to SetLabel
				// unchanged.
				HandleAsyncError(((OcaWorkerBase)o).SetLabel(value));
			}
		}
		
		/// <see cref="OcaWorker.Owner"/>
		private uint? _Owner = null;
		/// <summary>
		/// Raised when <see cref="Owner"/> is changed.
		/// </summary>
		public event EventHandler<uint>? OwnerChanged {
			add {
				lock (EventLock) _OwnerChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _OwnerChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<uint>? _OwnerChanged;
		/// <summary>
		/// This is the only writer of _Owner. Owner has no setter, so it changes only through
		/// FetchOwner or a change notification.
		/// </summary>
		private void OnOwnerChanged(uint v) {
			_Owner = v; OnPropertyChanged(nameof(Owner)); _OwnerChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="Owner"/> from the remote device and raises <see cref="OwnerChanged"/>.
		/// </summary>
		public async Task FetchOwner() {
			var value = await ((OcaWorkerBase)o).TryGetOwner();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			// Unboxing requires the boxed value to be exactly uint; a boxed int, for example,
			// would throw InvalidCastException.
			var casted = (uint)value;
			OnOwnerChanged(casted);
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaWorker.Owner"/>. The property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchOwner"/>; afterwards it is updated by incoming property change notifications.
		/// </summary>
		/// <value>view <see cref="Owner"/></value>
		public uint? Owner { get => _Owner; }
		
		/// <see cref="OcaWorker.Latency"/>
		private float? _Latency = null;
		/// <summary>
		/// Raised when <see cref="Latency"/> is changed.
		/// </summary>
		public event EventHandler<float>? LatencyChanged {
			add {
				lock (EventLock) _LatencyChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _LatencyChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<float>? _LatencyChanged;
		private void OnLatencyChanged(float v) {
			_Latency = v; OnPropertyChanged(nameof(Latency)); _LatencyChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="Latency"/> from the remote device and raises <see cref="LatencyChanged"/>.
		/// </summary>
		public async Task FetchLatency() {
			var value = await ((OcaWorkerBase)o).TryGetLatency();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			// Unboxing requires the boxed value to be exactly float.
			var casted = (float)value;
			OnLatencyChanged(casted);
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaWorker.Latency"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchLatency"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class. Setting <c>null</c> throws <see cref="ArgumentException"/>.
		/// </summary>
		/// <value>view <see cref="Latency"/></value>
		public float? Latency { get => _Latency;
			set {
				if (value == null) throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaWorkerBase)o).SetLatency((float)value));
			}
		}

		/// <summary>
		/// Two entries, matching the DefLevel 2 checks in SynchronizeAllPropertiesHandler.
		/// </summary>
		public static new readonly ushort[] ClassID = [1, 1];
		public static new readonly ushort ClassVersion = 2;

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type) {
			// Level 2 belongs to this class. Higher levels are not handled here and are dropped,
			// while lower ones go to the OcaRootPropertiesBase handler.
			if (ID.DefLevel > 2) return;
			if (ID.DefLevel < 2) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			// Indexes 1 to 5 map to Enabled, Ports, Label, Owner and Latency; an unknown index is
			// ignored without error.
			switch (ID.PropertyIndex) {
				case 1:
				OCP1.DecodeBoolean(data, 0, out bool r0_p2);
				if (type == OcaPropertyChangeType.CurrentChanged) OnEnabledChanged(r0_p2);
				break;
				case 2:
				// Each port is decoded with OcaPort.OCP1Decode, and the resulting array replaces
				// Ports as a whole.
				OCP1.DecodeArray<OcaPort>(data, 0, out OcaPort[] r1_p2, OcaPort.OCP1Decode);
				if (type == OcaPropertyChangeType.CurrentChanged) OnPortsChanged(r1_p2);
				break;
				case 3:
				OCP1.DecodeString(data, 0, out string r2_p2);
				if (type == OcaPropertyChangeType.CurrentChanged) OnLabelChanged(r2_p2);
				break;
				case 4:
				OCP1.DecodeUInt32(data, 0, out uint r3_p2);
				if (type == OcaPropertyChangeType.CurrentChanged) OnOwnerChanged(r3_p2);
				break;
				case 5:
				OCP1.DecodeSingle(data, 0, out float r4_p2);
				if (type == OcaPropertyChangeType.CurrentChanged) OnLatencyChanged(r4_p2);
				break;
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null){
			var returns = base.FetchAllProperties(blacklist);
			// The list holds started tasks that are not awaited here, so a failing fetch surfaces
			// only when the caller awaits its task.
			if (blacklist == null || !blacklist.Contains(nameof(Enabled))) returns.Add(FetchEnabled());
			if (blacklist == null || !blacklist.Contains(nameof(Ports))) returns.Add(FetchPorts());
			if (blacklist == null || !blacklist.Contains(nameof(Label))) returns.Add(FetchLabel());
			if (blacklist == null || !blacklist.Contains(nameof(Owner))) returns.Add(FetchOwner());
			if (blacklist == null || !blacklist.Contains(nameof(Latency))) returns.Add(FetchLatency());
			return returns;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues(){
			var returns = base.GetAllOcaPropertyValues();
			// Entries are null until fetched or notified. Add throws if OcaRootPropertiesBase
			// already used one of these keys.
			returns.Add(nameof(Enabled), Enabled);
			returns.Add(nameof(Ports), Ports);
			returns.Add(nameof(Label), Label);
			returns.Add(nameof(Owner), Owner);
			returns.Add(nameof(Latency), Latency);
			return returns;
		}
		
		/// <summary>
		/// o must be an OcaWorkerBase, because every fetch and setter casts to it.
		/// </summary>
		public OcaWorkerPropertiesBase(ObjectBase o) : base(o) {}
	}
	public class OcaWorkerProperties : OcaWorkerPropertiesBase, IRemoteProperties<OcaWorker> {
		public OcaWorker GetObject() => (OcaWorker)o;
		public OcaWorkerProperties(OcaWorker o) : base(o) {}
	}
}
