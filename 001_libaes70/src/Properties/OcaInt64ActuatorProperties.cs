/*
 * Caches a remote signed 64-bit actuator's Setting and its optional bounds. FetchSetting and the
 * notification handler are the only ways values come in, and each ends in OnSettingChanged, which
 * stores the value and raises the events. Assigning Setting just issues the remote set, so the
 * cached value changes only after it returns by one of those paths.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaInt64ActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
	{
		#region Setting
		#region Methods
		private Int64? _Setting; // Synchronized by default
		public Int64? MinSetting;
		public Int64? MaxSetting;

		private event EventHandler<Int64> _SettingChanged;
		private void OnSettingChanged(Int64 v)
		{
			_Setting = v;
			OnPropertyChanged("Setting");
			_SettingChanged?.Invoke(this, v);
		}
		public event EventHandler<Int64> SettingChanged
		{
			add { lock (EventLock) _SettingChanged += value; RegisterPropertyChanged(); }
			remove { lock (EventLock) _SettingChanged -= value; UnregisterPropertyChanged(); }
		}

		public async Task FetchSetting()
		{
			// A reply of NotImplemented leaves Setting null without an error. Any other status is
			// thrown as a CommandError.
			var t = await ((OcaInt64ActuatorBase)o).TryGetSetting();
			if (t is OcaStatus)
			{
				var status = (OcaStatus)t;
				if (status == OcaStatus.NotImplemented) return;
				else throw new CommandError(status);
			}
			var r = (Arguments<Int64,Int64,Int64>)t;

			OnSettingChanged(r.Item1);
			// The value is always stored; each bound is stored only if the reply carries it. With
			// Count 2, for example, only MinSetting is set.
			if (r.Count > 1) { MinSetting = r.Item2; }
			if (r.Count > 2) { MaxSetting = r.Item3; }
		}
		#endregion

		#region Properties
		public Int64? Setting
		{
			get => _Setting;
			// Null is rejected before the request is built. The returned task is given to
			// HandleAsyncError, not awaited.
			set => HandleAsyncError(((OcaInt64ActuatorBase)o).SetSetting(value ?? throw new ArgumentException("Argument cannot be null.")));
		}
		#endregion
		#endregion

		#region Serialization
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// Only level-5 events belong here. Higher levels are skipped and lower levels go to
			// the base; index 1 with CurrentChanged is the only case that updates the cache.
			if (ID.DefLevel > 5) return;
			else if (ID.DefLevel < 5) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex)
			{
				case 1:
					OCP1.DecodeInt64(data, 0, out Int64 w0);
					if (type == OcaPropertyChangeType.CurrentChanged) OnSettingChanged(w0);
					break;
			}
		}

		public static readonly UInt16[] ClassID = { 1, 1, 1, 1, 5 };
		public new static readonly UInt16 ClassVersion = 2;
		#endregion

		public OcaInt64ActuatorPropertiesBase(ObjectBase o)
			: base(o)
		{ }

		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{
			var r = base.FetchAllProperties(blacklist);
			if (blacklist == null || !blacklist.Contains("Setting")) r.Add(FetchSetting());
			return r;
		}

		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			var r = base.GetAllOcaPropertyValues();
		
			// This holds null until the first fetch or notification.
			r.Add("Setting", Setting);
		
			return r;
		}
	}

	public class OcaInt64ActuatorProperties : OcaInt64ActuatorPropertiesBase, IRemoteProperties<OcaInt64Actuator>
	{
		#region Properties
		public OcaInt64Actuator GetObject() => (OcaInt64Actuator)o;
		#endregion

		public OcaInt64ActuatorProperties(OcaInt64Actuator o)
			: base(o)
		{ }
	}
}
