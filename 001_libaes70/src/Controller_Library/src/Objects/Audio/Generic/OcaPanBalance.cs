namespace ZalvaLix.AES70.Controller {
	/// <see cref="OcaPanBalance"/>
	public class OcaPanBalancePropertiesBase : OcaActuatorPropertiesBase {
		/// <see cref="OcaPanBalance.Position"/>
		private float? _Position = null;
		public float? MinPosition;
		public float? MaxPosition;
		/// <summary>
		/// Raised when <see cref="Position"/> is changed.
		/// </summary>
		public event EventHandler<float>? PositionChanged {
			add {
				lock (EventLock) _PositionChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _PositionChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<float>? _PositionChanged;
		private void OnPositionChanged(float v) {
			_Position = v; OnPropertyChanged(nameof(Position)); _PositionChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="Position"/> from the remote device and raises <see cref="PositionChanged"/>.
		/// </summary>
		public async Task FetchPosition() {
			var value = await ((OcaPanBalanceBase)o).TryGetPosition();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			// The reply holds Position, then optionally its minimum and maximum. With Count 1 only
			// Position is stored, and earlier limits stay as they were.
			var casted = (Arguments<float, float, float>)value;
			OnPositionChanged(casted.Item1);
			if(casted.Count > 1) MinPosition = casted.Item2;
			if(casted.Count > 2) MaxPosition = casted.Item3;
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaPanBalance.Position"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchPosition"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class. Setting <c>null</c> throws <see cref="ArgumentException"/>.
		/// </summary>
		/// <remarks>
		/// The limits reported by <see cref="FetchPosition"/> are stored in <see cref="MinPosition"/> and <see cref="MaxPosition"/>.
		/// </remarks>
		/// <value>view <see cref="Position"/></value>
		public float? Position { get => _Position;
			set {
				if (value == null) throw new ArgumentException("Argument cannot be null.");
				// This only sends the command; Position keeps its old value until the device's
				// change notification arrives.
				HandleAsyncError(((OcaPanBalanceBase)o).SetPosition((float)value));
			}
		}
		
		/// <see cref="OcaPanBalance.MidpointGain"/>
		private float? _MidpointGain = null;
		public float? MinMidpointGain;
		public float? MaxMidpointGain;
		/// <summary>
		/// Raised when <see cref="MidpointGain"/> is changed.
		/// </summary>
		public event EventHandler<float>? MidpointGainChanged {
			add {
				lock (EventLock) _MidpointGainChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _MidpointGainChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<float>? _MidpointGainChanged;
		private void OnMidpointGainChanged(float v) {
			// The cache is written first, so handlers of either event read the new MidpointGain.
			_MidpointGain = v; OnPropertyChanged(nameof(MidpointGain)); _MidpointGainChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="MidpointGain"/> from the remote device and raises <see cref="MidpointGainChanged"/>.
		/// </summary>
		public async Task FetchMidpointGain() {
			var value = await ((OcaPanBalanceBase)o).TryGetMidpointGain();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			// Same layout as Position: the value, then an optional minimum and maximum, each kept
			// from before when absent.
			var casted = (Arguments<float, float, float>)value;
			OnMidpointGainChanged(casted.Item1);
			if(casted.Count > 1) MinMidpointGain = casted.Item2;
			if(casted.Count > 2) MaxMidpointGain = casted.Item3;
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaPanBalance.MidpointGain"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchMidpointGain"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class. Setting <c>null</c> throws <see cref="ArgumentException"/>.
		/// </summary>
		/// <remarks>
		/// The limits reported by <see cref="FetchMidpointGain"/> are stored in <see cref="MinMidpointGain"/> and <see cref="MaxMidpointGain"/>.
		/// </remarks>
		/// <value>view <see cref="MidpointGain"/></value>
		public float? MidpointGain { get => _MidpointGain;
			set {
				if (value == null) throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaPanBalanceBase)o).SetMidpointGain((float)value));
			}
		}

		public static new readonly ushort[] ClassID = [1, 1, 1, 6];
		public static new readonly ushort ClassVersion = 2;

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type) {
			if (ID.DefLevel > 4) return;
			// Four entries in ClassID mean this class owns DefLevel 4. Notifications for deeper
			// levels are ignored and shallower ones are passed to the base handler.
			if (ID.DefLevel < 4) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex) {
				case 1:
				// The payload carries only the property value, so decoding starts at offset 0.
				OCP1.DecodeSingle(data, 0, out float r0_p4);
				if (type == OcaPropertyChangeType.CurrentChanged) OnPositionChanged(r0_p4);
				break;
				case 2:
				OCP1.DecodeSingle(data, 0, out float r1_p4);
				if (type == OcaPropertyChangeType.CurrentChanged) OnMidpointGainChanged(r1_p4);
				break;
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null){
			var returns = base.FetchAllProperties(blacklist);
			// Fetches are started here but not awaited. The caller awaits the list, which also
			// holds the base class fetches. A blacklist entry skips a fetch only if it equals the
			// property name exactly.
			if (blacklist == null || !blacklist.Contains(nameof(Position))) returns.Add(FetchPosition());
			if (blacklist == null || !blacklist.Contains(nameof(MidpointGain))) returns.Add(FetchMidpointGain());
			return returns;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues(){
			var returns = base.GetAllOcaPropertyValues();
			returns.Add(nameof(Position), Position);
			returns.Add(nameof(MidpointGain), MidpointGain);
			return returns;
		}
		
		/// <summary>
		/// o must be an OcaPanBalanceBase, because every fetch and setter casts to it and would
		/// throw InvalidCastException otherwise.
		/// </summary>
		public OcaPanBalancePropertiesBase(ObjectBase o) : base(o) {}
	}
}
