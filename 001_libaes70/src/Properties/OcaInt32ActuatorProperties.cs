/*
 * Caches a remote signed 32-bit actuator's Setting and its optional bounds. Values enter only
 * through FetchSetting or through change notifications, and both paths end in OnSettingChanged,
 * which stores the value and raises PropertyChanged and SettingChanged. Writing Setting sends a
 * request without touching the cache, so the getter keeps the old value until a reply or
 * notification.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaInt32ActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
	{
		#region Setting
		#region Methods
		private Int32? _Setting; // Synchronized by default
		public Int32? MinSetting;
		public Int32? MaxSetting;

		private event EventHandler<Int32> _SettingChanged;
		private void OnSettingChanged(Int32 v)
		{
			_Setting = v;
			OnPropertyChanged("Setting");
			_SettingChanged?.Invoke(this, v);
		}
		public event EventHandler<Int32> SettingChanged
		{
			add { lock (EventLock) _SettingChanged += value; RegisterPropertyChanged(); }
			remove { lock (EventLock) _SettingChanged -= value; UnregisterPropertyChanged(); }
		}

		public async Task FetchSetting()
		{
			// A NotImplemented status returns quietly and leaves the cache unchanged. Every other
			// status becomes a CommandError.
			var t = await ((OcaInt32ActuatorBase)o).TryGetSetting();
			if (t is OcaStatus)
			{
				var status = (OcaStatus)t;
				if (status == OcaStatus.NotImplemented) return;
				else throw new CommandError(status);
			}
			var r = (Arguments<Int32,Int32,Int32>)t;

			OnSettingChanged(r.Item1);
			// Bounds are optional in the reply. With Count 1 only the value is stored; with Count
			// 3 both MinSetting and MaxSetting are stored as well.
			if (r.Count > 1) { MinSetting = r.Item2; }
			if (r.Count > 2) { MaxSetting = r.Item3; }
		}
		#endregion

		#region Properties
		public Int32? Setting
		{
			get => _Setting;
			// A null value throws before any request is made. Otherwise the pending set call is
			// handed to HandleAsyncError.
			set => HandleAsyncError(((OcaInt32ActuatorBase)o).SetSetting(value ?? throw new ArgumentException("Argument cannot be null.")));
		}
		#endregion
		#endregion

		#region Serialization
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// Notifications above level 5 are dropped and those below are forwarded to the base. A
			// level-5 notification updates the cache only for index 1 and only when the change
			// type is CurrentChanged.
			if (ID.DefLevel > 5) return;
			else if (ID.DefLevel < 5) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex)
			{
				case 1:
					OCP1.DecodeInt32(data, 0, out Int32 w0);
					if (type == OcaPropertyChangeType.CurrentChanged) OnSettingChanged(w0);
					break;
			}
		}

		public static readonly UInt16[] ClassID = { 1, 1, 1, 1, 4 };
		public new static readonly UInt16 ClassVersion = 2;
		#endregion

		public OcaInt32ActuatorPropertiesBase(ObjectBase o)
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
		
			// The value is null if nothing has been fetched or received yet.
			r.Add("Setting", Setting);
		
			return r;
		}
	}

	public class OcaInt32ActuatorProperties : OcaInt32ActuatorPropertiesBase, IRemoteProperties<OcaInt32Actuator>
	{
		#region Properties
		public OcaInt32Actuator GetObject() => (OcaInt32Actuator)o;
		#endregion

		public OcaInt32ActuatorProperties(OcaInt32Actuator o)
			: base(o)
		{ }
	}
}
