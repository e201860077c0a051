/*
 * Caches a remote unsigned 32-bit actuator's Setting and its optional bounds. FetchSetting and
 * change notifications are the only sources of values, and each goes through OnSettingChanged,
 * which stores the value and raises PropertyChanged and SettingChanged. Writing Setting sends a
 * remote request without touching the cache, so the getter updates only when a reply comes back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaUint32ActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
	{
		#region Setting
		#region Methods
		private UInt32? _Setting; // Synchronized by default
		public UInt32? MinSetting;
		public UInt32? MaxSetting;

		private event EventHandler<UInt32> _SettingChanged;
		private void OnSettingChanged(UInt32 v)
		{
			_Setting = v;
			OnPropertyChanged("Setting");
			_SettingChanged?.Invoke(this, v);
		}
		public event EventHandler<UInt32> SettingChanged
		{
			add { lock (EventLock) _SettingChanged += value; RegisterPropertyChanged(); }
			remove { lock (EventLock) _SettingChanged -= value; UnregisterPropertyChanged(); }
		}

		public async Task FetchSetting()
		{
			// If the device says NotImplemented, the method returns and Setting stays null. Every
			// other status becomes a CommandError.
			var t = await ((OcaUint32ActuatorBase)o).TryGetSetting();
			if (t is OcaStatus)
			{
				var status = (OcaStatus)t;
				if (status == OcaStatus.NotImplemented) return;
				else throw new CommandError(status);
			}
			var r = (Arguments<UInt32,UInt32,UInt32>)t;

			OnSettingChanged(r.Item1);
			// The bounds depend on the reply length. With Count 1 only the value is stored; with
			// Count 3 both MinSetting and MaxSetting are stored as well.
			if (r.Count > 1) { MinSetting = r.Item2; }
			if (r.Count > 2) { MaxSetting = r.Item3; }
		}
		#endregion

		#region Properties
		public UInt32? Setting
		{
			get => _Setting;
			// A null value throws and nothing is sent. The set call's task is given to
			// HandleAsyncError.
			set => HandleAsyncError(((OcaUint32ActuatorBase)o).SetSetting(value ?? throw new ArgumentException("Argument cannot be null.")));
		}
		#endregion
		#endregion

		#region Serialization
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// Higher definition levels are dropped and lower ones go to the base class. At level
			// 5, the cache changes only for index 1 with CurrentChanged.
			if (ID.DefLevel > 5) return;
			else if (ID.DefLevel < 5) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex)
			{
				case 1:
					OCP1.DecodeUInt32(data, 0, out UInt32 w0);
					if (type == OcaPropertyChangeType.CurrentChanged) OnSettingChanged(w0);
					break;
			}
		}

		public static readonly UInt16[] ClassID = { 1, 1, 1, 1, 8 };
		public new static readonly UInt16 ClassVersion = 2;
		#endregion

		public OcaUint32ActuatorPropertiesBase(ObjectBase o)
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
		
			// The value is null until a value has been fetched or received.
			r.Add("Setting", Setting);
		
			return r;
		}
	}

	public class OcaUint32ActuatorProperties : OcaUint32ActuatorPropertiesBase, IRemoteProperties<OcaUint32Actuator>
	{
		#region Properties
		public OcaUint32Actuator GetObject() => (OcaUint32Actuator)o;
		#endregion

		public OcaUint32ActuatorProperties(OcaUint32Actuator o)
			: base(o)
		{ }
	}
}
