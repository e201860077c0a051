/*
 * Mirrors a remote frequency actuator's Frequency, with its optional limits. Values come from
 * FetchFrequency or from pushed level-4 changes, and the setter only sends a command to the
 * device.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaFrequencyActuatorPropertiesBase
		: OcaActuatorPropertiesBase
	{
		/// <summary>
		/// Four entries, matching DefLevel 4 in the sync handler below.
		/// </summary>
		public static readonly ushort[] ClassID = new ushort[] {1,1,1,8};
		public static readonly ushort ClassVersion = 2;
		private float? _Frequency;
		public float? MinFrequency;
		public float? MaxFrequency;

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
			var res = await ((OcaFrequencyActuatorBase)o).TryGetFrequency();
			
			if (res is OcaStatus st)
			{
				if (st == OcaStatus.NotImplemented) return;
				throw new CommandError(st);
			}
			
			// Example: a reply with Count 3 and values 1000, 20 and 20000 sets Frequency to 1000,
			// MinFrequency to 20 and MaxFrequency to 20000.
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
				HandleAsyncError(((OcaFrequencyActuatorBase)o).SetFrequency(value.Value));
			}
		}

		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// Only index 1 is known at level 4. Higher levels are ignored, and lower levels go to
			// OcaActuatorPropertiesBase.
			if (ID.DefLevel > 4) return;
			if (ID.DefLevel < 4)
			{
				base.SynchronizeAllPropertiesHandler(ID, data, type);
				return;
			}
			switch (ID.PropertyIndex)
			{
				case 1: // Frequency
				{
					OCP1.DecodeSingle(data, 0, out float v);
					if (type == OcaPropertyChangeType.CurrentChanged)
						OnFrequencyChanged(v);
					break;
				}
			}
		}

		public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
		{
			var ls = base.FetchAllProperties(blacklist);
			// A null blacklist fetches everything, and the base class's tasks come first in the
			// returned list.
			if (blacklist == null || !blacklist.Contains(nameof(Frequency)))
				ls.Add(FetchFrequency());
			return ls;
		}

		public override Dictionary<string, object?> GetAllOcaPropertyValues()
		{
			var ls = base.GetAllOcaPropertyValues();
			ls.Add(nameof(Frequency), Frequency);
			return ls;
		}

		public OcaFrequencyActuatorPropertiesBase(ObjectBase o) :
			base(o) { }
	}

	public class OcaFrequencyActuatorProperties :
		OcaFrequencyActuatorPropertiesBase, IRemoteProperties<OcaFrequencyActuator>
	{
		public new OcaFrequencyActuator GetObject() => (OcaFrequencyActuator)o;

		public OcaFrequencyActuatorProperties(OcaFrequencyActuator o) : base(o) { }
	}
}
