namespace ZalvaLix.AES70.Controller {
	/// <see cref="OcaGain"/>
	public class OcaGainPropertiesBase : OcaActuatorPropertiesBase {
		/// <see cref="OcaGain.Gain"/>
		private float? _Gain = null;
		public float? MinGain;
		public float? MaxGain;
		/// <summary>
		/// Raised when <see cref="Gain"/> is changed.
		/// </summary>
		public event EventHandler<float>? GainChanged {
			add {
				lock (EventLock) _GainChanged += value;
				RegisterPropertyChanged();
			}
			remove {
				lock (EventLock) _GainChanged -= value;
				UnregisterPropertyChanged();
			}
		}
		private event EventHandler<float>? _GainChanged;
		private void OnGainChanged(float v) {
			// The cache is written before either notification, so handlers that read Gain already
			// see the new value.
			_Gain = v; OnPropertyChanged(nameof(Gain)); _GainChanged?.Invoke(this, v);
		}
		/// <summary>
		/// Retrieves <see cref="Gain"/> from the remote device and raises <see cref="GainChanged"/>.
		/// </summary>
		public async Task FetchGain() {
			var value = await ((OcaGainBase)o).TryGetGain();
			if (value is OcaStatus stat) {
				if (stat == OcaStatus.NotImplemented) return;
				throw new CommandError(stat);
			}
			// The reply holds the value first, then optionally its minimum and maximum, and Count
			// says how many arrived. A missing limit leaves the earlier MinGain or MaxGain in
			// place rather than clearing it.
			var casted = (Arguments<float, float, float>)value;
			OnGainChanged(casted.Item1);
			if(casted.Count > 1) MinGain = casted.Item2;
			if(casted.Count > 2) MaxGain = casted.Item3;
		}
		/// <summary>
		/// Gets the internally cached value of <see cref="OcaGain.Gain"/> or sets it on the remote device. For the get operation, the property must be synchronized beforehand with <see cref="FetchAllProperties(HashSet{string}?)"/> or <see cref="FetchGain"/>; afterwards it is updated by incoming property change notifications. For the set operation, a set command is sent asynchronously and errors are passed to the error handling of the base class. Setting <c>null</c> throws <see cref="ArgumentException"/>.
		/// </summary>
		/// <remarks>
		/// The limits reported by <see cref="FetchGain"/> are stored in <see cref="MinGain"/> and <see cref="MaxGain"/>.
		/// </remarks>
		/// <value>view <see cref="Gain"/></value>
		public float? Gain { get => _Gain;
			set {
				if (value == null) throw new ArgumentException("Argument cannot be null.");
				// The cache is not touched here. Gain changes only when the device reports the new
				// value or a fetch runs.
				HandleAsyncError(((OcaGainBase)o).SetGain((float)value));
			}
		}

		public static new readonly ushort[] ClassID = [1, 1, 1, 5];
		public static new readonly ushort ClassVersion = 2;

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type) {
			// Level 4 matches the four entries of ClassID. Higher levels are not handled by this
			// class and are dropped, while lower ones go to the base handler.
			if (ID.DefLevel > 4) return;
			if (ID.DefLevel < 4) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex) {
				case 1:
				OCP1.DecodeSingle(data, 0, out float r0_p4);
				if (type == OcaPropertyChangeType.CurrentChanged) OnGainChanged(r0_p4);
				break;
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null){
			var returns = base.FetchAllProperties(blacklist);
			if (blacklist == null || !blacklist.Contains(nameof(Gain))) returns.Add(FetchGain());
			return returns;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues(){
			var returns = base.GetAllOcaPropertyValues();
			returns.Add(nameof(Gain), Gain);
			return returns;
		}
		
		public OcaGainPropertiesBase(ObjectBase o) : base(o) {}
	}
	public class OcaGainProperties : OcaGainPropertiesBase, IRemoteProperties<OcaGain> {
		public OcaGain GetObject() => (OcaGain)o;
		public OcaGainProperties(OcaGain o) : base(o) {}
	}
}
