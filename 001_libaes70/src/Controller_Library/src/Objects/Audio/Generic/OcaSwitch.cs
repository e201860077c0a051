namespace ZalvaLix.AES70.Controller {
	/// <see cref="OcaSwitch"/>
	public class OcaSwitchPropertiesBase : OcaActuatorPropertiesBase {
		/// <see cref="OcaSwitch.Position"/>
		private ushort? _Position = null;
		public ushort? MinPosition;
		public ushort? MaxPosition;
		/// <summary>
		/// Raised when <see cref="Position"/> is changed.
		/// </summary>
		public event EventHandler<ushort>? PositionChanged {
			add {
				// One RegisterPropertyChanged call per subscription and one
				// UnregisterPropertyChanged call per removal, both outside the lock.
				lock (EventLock) _PositionChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _PositionChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<ushort>? _PositionChanged;
		private void OnPositionChanged(ushort v) {
			_Position = v; OnPropertyChanged(nameof(Position)); _PositionChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="Position"/> from the remote device and raises <see cref="PositionChanged"/>.
		/// </summary>
		public async Task FetchPosition() {
			var value = await ((OcaSwitchBase)o).TryGetPosition();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			// The reply holds the position, then optionally its minimum and maximum as ushort. A
			// limit that is absent keeps its previous MinPosition or MaxPosition.
			var casted = (Arguments<ushort, ushort, ushort>)value;
			OnPositionChanged(casted.Item1);
			if(casted.Count > 1) MinPosition = casted.Item2;
			if(casted.Count > 2) MaxPosition = casted.Item3;
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaSwitch.Position"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchPosition"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class. Setting <c>null</c> throws <see cref="ArgumentException"/>.
		/// </summary>
		/// <remarks>
		/// The limits reported by <see cref="FetchPosition"/> are stored in <see cref="MinPosition"/> and <see cref="MaxPosition"/>.
		/// </remarks>
		/// <value>view <see cref="Position"/></value>
		public ushort? Position { get => _Position;
			set {
				if (value == null) throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaSwitchBase)o).SetPosition((ushort)value));
			}
		}
		
		/// <see cref="OcaSwitch.PositionNames"/>
		private string[]? _PositionNames = null;
		/// <summary>
		/// Raised when <see cref="PositionNames"/> is changed.
		/// </summary>
		public event EventHandler<string[]>? PositionNamesChanged {
			add {
				lock (EventLock) _PositionNamesChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _PositionNamesChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<string[]>? _PositionNamesChanged;
		private void OnPositionNamesChanged(string[] v) {
			// The array is stored as received, so the cache, PropertyChanged readers and event
			// handlers all share the same instance, and changing its elements changes the cache.
			_PositionNames = v; OnPropertyChanged(nameof(PositionNames)); _PositionNamesChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="PositionNames"/> from the remote device and raises <see cref="PositionNamesChanged"/>.
		/// </summary>
		public async Task FetchPositionNames() {
			var value = await ((OcaSwitchBase)o).TryGetPositionNames();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			// Any non-status result is cast to string[]; a reply of another type throws
			// InvalidCastException.
			var casted = (string[])value;
			OnPositionNamesChanged(casted);
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaSwitch.PositionNames"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchPositionNames"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class.
		/// </summary>
		/// <value>view <see cref="PositionNames"/></value>
		public string[]? PositionNames { get => _PositionNames;
			set {
				// Unlike Position, null is not rejected here; it is passed to SetPositionNames
				// unchanged.
				HandleAsyncError(((OcaSwitchBase)o).SetPositionNames(value));
			}
		}
		
		/// <see cref="OcaSwitch.PositionEnableds"/>
		private bool[]? _PositionEnableds = null;
		/// <summary>
		/// Raised when <see cref="PositionEnableds"/> is changed.
		/// </summary>
		public event EventHandler<bool[]>? PositionEnabledsChanged {
			add {
				lock (EventLock) _PositionEnabledsChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _PositionEnabledsChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<bool[]>? _PositionEnabledsChanged;
		private void OnPositionEnabledsChanged(bool[] v) {
			// The whole array replaces the cache; no elements are merged from the previous value.
			_PositionEnableds = v; OnPropertyChanged(nameof(PositionEnableds)); _PositionEnabledsChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="PositionEnableds"/> from the remote device and raises <see cref="PositionEnabledsChanged"/>.
		/// </summary>
		public async Task FetchPositionEnableds() {
			var value = await ((OcaSwitchBase)o).TryGetPositionEnableds();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			var casted = (bool[])value;
			OnPositionEnabledsChanged(casted);
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaSwitch.PositionEnableds"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchPositionEnableds"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class.
		/// </summary>
		/// <value>view <see cref="PositionEnableds"/></value>
		public bool[]? PositionEnableds { get => _PositionEnableds;
			set {
				// As with PositionNames, null is passed through unchanged instead of throwing
				// ArgumentException.
				HandleAsyncError(((OcaSwitchBase)o).SetPositionEnableds(value));
			}
		}

		public static new readonly ushort[] ClassID = [1, 1, 1, 4];
		public static new readonly ushort ClassVersion = 2;

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type) {
			// DefLevel 4 matches the four entries of ClassID. Indexes 1 to 3 are Position,
			// PositionNames and PositionEnableds, and any other index is ignored.
			if (ID.DefLevel > 4) return;
			if (ID.DefLevel < 4) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex) {
				case 1:
				OCP1.DecodeUInt16(data, 0, out ushort r0_p4);
				if (type == OcaPropertyChangeType.CurrentChanged) OnPositionChanged(r0_p4);
				break;
				case 2:
				// Each element is decoded with OCP1.DecodeString, and the resulting array replaces
				// PositionNames as a whole.
				OCP1.DecodeArray<string>(data, 0, out string[] r1_p4, OCP1.DecodeString);
				if (type == OcaPropertyChangeType.CurrentChanged) OnPositionNamesChanged(r1_p4);
				break;
				case 3:
				// Each element is decoded with OCP1.DecodeBoolean.
				OCP1.DecodeArray<bool>(data, 0, out bool[] r2_p4, OCP1.DecodeBoolean);
				if (type == OcaPropertyChangeType.CurrentChanged) OnPositionEnabledsChanged(r2_p4);
				break;
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null){
			var returns = base.FetchAllProperties(blacklist);
			// Three independent fetches are started, each skippable by its exact property name. A
			// failure in one does not stop the others from being started.
			if (blacklist == null || !blacklist.Contains(nameof(Position))) returns.Add(FetchPosition());
			if (blacklist == null || !blacklist.Contains(nameof(PositionNames))) returns.Add(FetchPositionNames());
			if (blacklist == null || !blacklist.Contains(nameof(PositionEnableds))) returns.Add(FetchPositionEnableds());
			return returns;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues(){
			var returns = base.GetAllOcaPropertyValues();
			// Entries are null until fetched or notified. Add throws if a base class already used
			// the same key.
			returns.Add(nameof(Position), Position);
			returns.Add(nameof(PositionNames), PositionNames);
			returns.Add(nameof(PositionEnableds), PositionEnableds);
			return returns;
		}
		
		/// <summary>
		/// o must be an OcaSwitchBase, because every fetch and setter casts to it.
		/// </summary>
		public OcaSwitchPropertiesBase(ObjectBase o) : base(o) {}
	}
	public class OcaSwitchProperties : OcaSwitchPropertiesBase, IRemoteProperties<OcaSwitch> {
		public OcaSwitch GetObject() => (OcaSwitch)o;
		public OcaSwitchProperties(OcaSwitch o) : base(o) {}
	}
}
