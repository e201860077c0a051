namespace ZalvaLix.AES70.Controller {
	/// <see cref="OcaMute"/>
	public class OcaMutePropertiesBase : OcaActuatorPropertiesBase {
		/// <see cref="OcaMute.State"/>
		private OcaMuteState? _State = null;
		/// <summary>
		/// Raised when <see cref="State"/> is changed.
		/// </summary>
		public event EventHandler<OcaMuteState>? StateChanged {
			add {
				lock (EventLock) _StateChanged += value;
				// Each subscription makes one RegisterPropertyChanged call and each removal one
				// UnregisterPropertyChanged call, both outside the lock.
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _StateChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<OcaMuteState>? _StateChanged;
		private void OnStateChanged(OcaMuteState v) {
			_State = v; OnPropertyChanged(nameof(State)); _StateChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="State"/> from the remote device and raises <see cref="StateChanged"/>.
		/// </summary>
		public async Task FetchState() {
			var value = await ((OcaMuteBase)o).TryGetState();
			if (value is OcaStatus stat) {
				// If the device does not implement the getter, State stays null instead of the
				// whole fetch failing. Any other status throws CommandError.
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			var casted = (OcaMuteState)value;
			OnStateChanged(casted);
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaMute.State"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchState"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class. Setting <c>null</c> throws <see cref="ArgumentException"/>.
		/// </summary>
		/// <value>view <see cref="State"/></value>
		public OcaMuteState? State { get => _State;
			set {
				// Checked before the cast, because casting a null nullable would throw
				// InvalidOperationException instead.
				if (value == null) throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaMuteBase)o).SetState((OcaMuteState)value));
			}
		}

		public static new readonly ushort[] ClassID = [1, 1, 1, 2];
		public static new readonly ushort ClassVersion = 2;

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type) {
			if (ID.DefLevel > 4) return;
			if (ID.DefLevel < 4) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex) {
				case 1:
				// Only CurrentChanged updates the cache; the value decoded for any other change
				// type is discarded.
				EncodersOcaMuteState.OCP1Decode(data, 0, out OcaMuteState r0_p4);
				if (type == OcaPropertyChangeType.CurrentChanged) OnStateChanged(r0_p4);
				break;
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null){
			var returns = base.FetchAllProperties(blacklist);
			if (blacklist == null || !blacklist.Contains(nameof(State))) returns.Add(FetchState());
			return returns;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues(){
			var returns = base.GetAllOcaPropertyValues();
			// Values stay null until fetched. Add throws if a base class already used the same
			// key.
			returns.Add(nameof(State), State);
			return returns;
		}
		
		public OcaMutePropertiesBase(ObjectBase o) : base(o) {}
	}
	public class OcaMuteProperties : OcaMutePropertiesBase, IRemoteProperties<OcaMute> {
		public OcaMute GetObject() => (OcaMute)o;
		public OcaMuteProperties(OcaMute o) : base(o) {}
	}
}
