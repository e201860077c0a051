/*
 * Keeps a local, change-notifying copy of a remote delay object's DelayTime, and in the derived
 * class also its DelayValue. Values arrive by two paths: a Fetch call awaits a Try-get reply, or
 * the sync handler decodes a pushed change. Both paths end in the same On...Changed method, which
 * updates the cache and raises PropertyChanged and the typed event. Setters only send a command,
 * so the cache moves only when a fetch or a notification comes back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaDelayPropertiesBase
		: OcaActuatorPropertiesBase
	{
		/// <summary>
		/// Has four entries, the same number as the DefLevel that SynchronizeAllPropertiesHandler
		/// treats as this class's own.
		/// </summary>
		public static readonly ushort[] ClassID = new ushort[] {1,1,1,7};
		public static readonly ushort ClassVersion = 2;
		/// <summary>
		/// Null until the first successful fetch or CurrentChanged notification. The Min and Max
		/// fields are set only by FetchDelayTime and raise no event.
		/// </summary>
		private float? _DelayTime;
		public float? MinDelayTime;
		public float? MaxDelayTime;

		private event EventHandler<float> _DelayTimeChanged;

		private void OnDelayTimeChanged(float v)
		{
			_DelayTime = v;
			OnPropertyChanged(nameof(DelayTime));
			_DelayTimeChanged?.Invoke(this, v);
		}

		public event EventHandler<float>? DelayTimeChanged {
			// Handlers are combined under EventLock. Each add then calls RegisterPropertyChanged
			// and each remove calls UnregisterPropertyChanged, both outside the lock.
			add { lock (EventLock) { _DelayTimeChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _DelayTimeChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchDelayTime()
		{
			var res = await ((OcaDelayBase)o).TryGetDelayTime();
			
			// NotImplemented returns quietly and leaves every cached value as it was. Any other
			// status throws CommandError to whoever awaits the fetch.
			if (res is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented) return;
				throw new CommandError(st);
			}
			
			var args = (Arguments<float, float, float>)res;
			OnDelayTimeChanged(args.Item1);
		    // The limits are optional in the reply. With Count 1 only DelayTime changes; with
		    // Count 2 MinDelayTime is updated as well and MaxDelayTime keeps its old value.
		    if (args.Count > 1) MinDelayTime = args.Item2;
		    if (args.Count > 2) MaxDelayTime = args.Item3;
		}

		public float? DelayTime
		{
			get => _DelayTime;
			set
			{
				// The set task goes to HandleAsyncError unawaited, so _DelayTime is not changed
				// here.
				if (!value.HasValue)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaDelayBase)o).SetDelayTime(value.Value));
			}
		}

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// Dispatch is by definition level. Level 4 is handled here, lower levels go to the
			// base class, and higher levels are ignored. Example: DefLevel 3 is passed up, while
			// DefLevel 4 with index 1 decodes a float at offset 0.
			if (ID.DefLevel > 4) return;
			if (ID.DefLevel < 4)
			{
				base.SynchronizeAllPropertiesHandler(ID, data, type);
				return;
			}
			switch (ID.PropertyIndex)
			{
				case 1: // DelayTime
				{
					OCP1.DecodeSingle(data, 0, out float v);
					// Other change types are decoded and then dropped, so pushed limit changes
					// never reach MinDelayTime or MaxDelayTime.
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnDelayTimeChanged(v);
					break;
				}
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
		{
			var ls = base.FetchAllProperties(blacklist);
			if (blacklist == null || !blacklist.Contains(nameof(DelayTime)))
				ls.Add(FetchDelayTime());
			return ls;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues()
		{
			var ls = base.GetAllOcaPropertyValues();
			ls.Add(nameof(DelayTime), DelayTime);
			return ls;
		}

		public OcaDelayPropertiesBase(ObjectBase o) :
			base(o) { }
	}

	public class OcaDelayProperties :
		OcaDelayPropertiesBase, IRemoteProperties<OcaDelay>
	{
		public new OcaDelay GetObject() => (OcaDelay)o;

		public OcaDelayProperties(OcaDelay o) : base(o) { }
	}
	
	public class OcaDelayExtendedPropertiesBase
		: OcaDelayPropertiesBase
	{
		/// <summary>
		/// Five entries, one more than the base class, matching the DefLevel 5 claimed in this
		/// class's sync handler.
		/// </summary>
		public static readonly new ushort[] ClassID = new ushort[] {1,1,1,7,1};
		public static readonly new ushort ClassVersion = 2;
		private OcaDelayValue? _DelayValue;
		public OcaDelayValue? MinDelayValue;
		public OcaDelayValue? MaxDelayValue;

		private event EventHandler<OcaDelayValue> _DelayValueChanged;

		private void OnDelayValueChanged(OcaDelayValue v)
		{
			_DelayValue = v;
			OnPropertyChanged(nameof(DelayValue));
			_DelayValueChanged?.Invoke(this, v);
		}

		public event EventHandler<OcaDelayValue>? DelayValueChanged {
			add { lock (EventLock) { _DelayValueChanged += value; } RegisterPropertyChanged(); }
			remove { lock (EventLock) { _DelayValueChanged -= value; } UnregisterPropertyChanged(); }
		}

		public async Task FetchDelayValue()
		{
			var res = await ((OcaDelayExtendedBase)o).TryGetDelayValue();
			
			if (res is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented) return;
				throw new CommandError(st);
			}
			
			var args = (Arguments<OcaDelayValue, OcaDelayValue, OcaDelayValue>)res;
			OnDelayValueChanged(args.Item1);
		    if (args.Count > 1) MinDelayValue = args.Item2;
		    if (args.Count > 2) MaxDelayValue = args.Item3;
		}

		public OcaDelayValue? DelayValue
		{
			get => _DelayValue;
			set
			{
				if (!value.HasValue)
					throw new ArgumentException("Argument cannot be null.");
				HandleAsyncError(((OcaDelayExtendedBase)o).SetDelayValue(value.Value));
			}
		}

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// Level 5 belongs here. Level 4 falls through to OcaDelayPropertiesBase, which handles
			// DelayTime, so one notification path serves both properties.
			if (ID.DefLevel > 5) return;
			if (ID.DefLevel < 5)
			{
				base.SynchronizeAllPropertiesHandler(ID, data, type);
				return;
			}
			switch (ID.PropertyIndex)
			{
				case 1: // DelayValue
				{
					OcaDelayValue.OCP1Decode(data, 0, out var v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnDelayValueChanged(v);
					break;
				}
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
		{
			var ls = base.FetchAllProperties(blacklist);
			if (blacklist == null || !blacklist.Contains(nameof(DelayValue)))
				ls.Add(FetchDelayValue());
			return ls;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues()
		{
			var ls = base.GetAllOcaPropertyValues();
			// Dictionary.Add throws on a duplicate key, so property names must differ across the
			// whole class chain.
			ls.Add(nameof(DelayValue), DelayValue);
			return ls;
		}

		public OcaDelayExtendedPropertiesBase(ObjectBase o) :
			base(o) { }
	}

	public class OcaDelayExtendedProperties :
		OcaDelayExtendedPropertiesBase, IRemoteProperties<OcaDelayExtended>
	{
		public new OcaDelayExtended GetObject() => (OcaDelayExtended)o;

		public OcaDelayExtendedProperties(OcaDelayExtended o) : base(o) { }
	}
}
