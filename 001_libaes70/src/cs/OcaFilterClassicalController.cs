/*
 * Mirrors five properties of a remote classical filter: Frequency, Passband, Shape, Order and
 * Parameter. Each property has a cached nullable value, a change event, a Fetch method and a
 * setter that sends a command. FetchAllProperties starts the base-class fetches first and then one
 * fetch per property that is not blacklisted. The sync handler routes level-4 pushed changes to
 * the same On...Changed methods that the fetches use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaFilterClassicalPropertiesBase
		: OcaActuatorPropertiesBase
	{
		public static readonly ushort[] ClassID = new ushort[] {1,1,1,9};
		public static readonly ushort ClassVersion = 2;
		/// <summary>
		/// The nullable fields start as null, which means not yet known. Only Frequency, Order and
		/// Parameter carry Min and Max limits.
		/// </summary>
		private float? _Frequency;
		public float? MinFrequency;
		public float? MaxFrequency;
		private OcaFilterPassband? _Passband;
		private OcaClassicalFilterShape? _Shape;
		private ushort? _Order;
		public ushort? MinOrder;
		public ushort? MaxOrder;
		private float? _Parameter;
		public float? MinParameter;
		public float? MaxParameter;

		private event EventHandler<float> _FrequencyChanged;

		private void OnFrequencyChanged(float v)
		{
			_Frequency = v;
			OnPropertyChanged(nameof(Frequency));
			_FrequencyChanged?.Invoke(this, v);
		}

		public event EventHandler<float>? FrequencyChanged {
			add { lock (EventLock) { _FrequencyChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _FrequencyChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchFrequency()
		{
			var res = await ((OcaFilterClassicalBase)o).TryGetFrequency();
			
			if (res is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented) return;
				throw new CommandError(st);
			}
			
			var args = (Arguments<float, float, float>)res;
			OnFrequencyChanged(args.Item1);
		    if (args.Count > 1) MinFrequency = args.Item2;
		    if (args.Count > 2) MaxFrequency = args.Item3;
		}

		public float? Frequency
		{
			get => _Frequency;
			set
			{
				if (!value.HasValue)
					throw new ArgumentException("Argument cannot be null.");
				// The value goes to the device, and the cache changes only when the device reports
				// back.
				HandleAsyncError(((OcaFilterClassicalBase)o).SetFrequency(value.Value));
			}
		}

		private event EventHandler<OcaFilterPassband> _PassbandChanged;

		private void OnPassbandChanged(OcaFilterPassband v)
		{
			_Passband = v;
			OnPropertyChanged(nameof(Passband));
			_PassbandChanged?.Invoke(this, v);
		}

		public event EventHandler<OcaFilterPassband>? PassbandChanged {
			add { lock (EventLock) { _PassbandChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _PassbandChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchPassband()
		{
			var res = await ((OcaFilterClassicalBase)o).TryGetPassband();
			
			if (res is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented) return;
				throw new CommandError(st);
			}
			
			// The Passband reply is a single value with no limits, so it is cast directly rather
			// than unpacked from Arguments.
			var args = (OcaFilterPassband)res;
			OnPassbandChanged(args);
		}

		public OcaFilterPassband? Passband
		{
			get => _Passband;
			set
			{
				if (!value.HasValue)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaFilterClassicalBase)o).SetPassband(value.Value));
			}
		}

		private event EventHandler<OcaClassicalFilterShape> _ShapeChanged;

		private void OnShapeChanged(OcaClassicalFilterShape v)
		{
			_Shape = v;
			OnPropertyChanged(nameof(Shape));
			_ShapeChanged?.Invoke(this, v);
		}

		public event EventHandler<OcaClassicalFilterShape>? ShapeChanged {
			add { lock (EventLock) { _ShapeChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _ShapeChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchShape()
		{
			var res = await ((OcaFilterClassicalBase)o).TryGetShape();
			
			if (res is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented) return;
				throw new CommandError(st);
			}
			
			// Shape, like Passband, has no Min or Max, so Count is never checked here.
			var args = (OcaClassicalFilterShape)res;
			OnShapeChanged(args);
		}

		public OcaClassicalFilterShape? Shape
		{
			get => _Shape;
			set
			{
				if (!value.HasValue)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaFilterClassicalBase)o).SetShape(value.Value));
			}
		}

		private event EventHandler<ushort> _OrderChanged;

		private void OnOrderChanged(ushort v)
		{
			_Order = v;
			OnPropertyChanged(nameof(Order));
			_OrderChanged?.Invoke(this, v);
		}

		public event EventHandler<ushort>? OrderChanged {
			add { lock (EventLock) { _OrderChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _OrderChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchOrder()
		{
			var res = await ((OcaFilterClassicalBase)o).TryGetOrder();
			
			if (res is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented) return;
				throw new CommandError(st);
			}
			
			// Order uses ushort in all three slots. Example: with Count 3, reply items 4, 1 and 8
			// give Order 4, MinOrder 1 and MaxOrder 8.
			var args = (Arguments<ushort, ushort, ushort>)res;
			OnOrderChanged(args.Item1);
		    if (args.Count > 1) MinOrder = args.Item2;
		    if (args.Count > 2) MaxOrder = args.Item3;
		}

		public ushort? Order
		{
			get => _Order;
			set
			{
				if (!value.HasValue)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaFilterClassicalBase)o).SetOrder(value.Value));
			}
		}

		private event EventHandler<float> _ParameterChanged;

		private void OnParameterChanged(float v)
		{
			_Parameter = v;
			OnPropertyChanged(nameof(Parameter));
			_ParameterChanged?.Invoke(this, v);
		}

		public event EventHandler<float>? ParameterChanged {
			add { lock (EventLock) { _ParameterChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _ParameterChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchParameter()
		{
			var res = await ((OcaFilterClassicalBase)o).TryGetParameter();
			
			if (res is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented) return;
				throw new CommandError(st);
			}
			
			var args = (Arguments<float, float, float>)res;
			OnParameterChanged(args.Item1);
		    if (args.Count > 1) MinParameter = args.Item2;
		    if (args.Count > 2) MaxParameter = args.Item3;
		}

		public float? Parameter
		{
			get => _Parameter;
			set
			{
				if (!value.HasValue)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaFilterClassicalBase)o).SetParameter(value.Value));
			}
		}

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// This class sits at DefLevel 4, the same level as the frequency actuator and delay
			// classes. Each of them handles only its own indices at that level.
			if (ID.DefLevel > 4) return;
			if (ID.DefLevel < 4)
			{
				base.SynchronizeAllPropertiesHandler(ID, data, type);
				return;
			}
			// Indices 1 to 5 follow the field order. Any other index at level 4 matches no case
			// and is ignored.
			switch (ID.PropertyIndex)
			{
				case 1: // Frequency
				{
					OCP1.DecodeSingle(data, 0, out float v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnFrequencyChanged(v);
					break;
				}
				case 2: // Passband
				{
					// Passband and Shape are read through their own encoder classes, while the
					// numeric properties use OCP1 primitives. Every property is decoded from
					// offset 0 of the payload.
					EncodersOcaFilterPassband.OCP1Decode(data, 0, out OcaFilterPassband v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnPassbandChanged(v);
					break;
				}
				case 3: // Shape
				{
					EncodersOcaClassicalFilterShape.OCP1Decode(data, 0, out OcaClassicalFilterShape v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnShapeChanged(v);
					break;
				}
				case 4: // Order
				{
					// Order is a 16-bit unsigned value on the wire, so it is decoded with
					// DecodeUInt16 rather than DecodeSingle.
					OCP1.DecodeUInt16(data, 0, out ushort v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnOrderChanged(v);
					break;
				}
				case 5: // Parameter
				{
					OCP1.DecodeSingle(data, 0, out float v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnParameterChanged(v);
					break;
				}
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
		{
			var ls = base.FetchAllProperties(blacklist);
			// The tasks are started here but not awaited. The caller awaits the list, and a
			// blacklisted name leaves its cached value untouched.
			if (blacklist == null || !blacklist.Contains(nameof(Frequency)))
				ls.Add(FetchFrequency());
			if (blacklist == null || !blacklist.Contains(nameof(Passband)))
				ls.Add(FetchPassband());
			if (blacklist == null || !blacklist.Contains(nameof(Shape)))
				ls.Add(FetchShape());
			if (blacklist == null || !blacklist.Contains(nameof(Order)))
				ls.Add(FetchOrder());
			if (blacklist == null || !blacklist.Contains(nameof(Parameter)))
				ls.Add(FetchParameter());
			return ls;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues()
		{
			var ls = base.GetAllOcaPropertyValues();
			// Unfetched properties appear with a null value rather than being left out.
			ls.Add(nameof(Frequency), Frequency);
			ls.Add(nameof(Passband), Passband);
			ls.Add(nameof(Shape), Shape);
			ls.Add(nameof(Order), Order);
			ls.Add(nameof(Parameter), Parameter);
			return ls;
		}

		public OcaFilterClassicalPropertiesBase(ObjectBase o) :
			base(o) { }
	}

	public class OcaFilterClassicalProperties :
		OcaFilterClassicalPropertiesBase, IRemoteProperties<OcaFilterClassical>
	{
		/// <summary>
		/// GetObject returns the same reference that the Fetch and set calls use, cast to the
		/// concrete filter type.
		/// </summary>
		public new OcaFilterClassical GetObject() => (OcaFilterClassical)o;

		public OcaFilterClassicalProperties(OcaFilterClassical o) : base(o) { }
	}
}
