/*
 * Caches a remote unsigned 8-bit actuator's Setting and its optional bounds. Values arrive only
 * through FetchSetting or through decoded change notifications, and both end in OnSettingChanged,
 * which stores the value and fires PropertyChanged and SettingChanged. Assigning Setting only
 * sends the request, so reading it back gives the old value until an update arrives.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	public class OcaUint8ActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
	{
		#region Setting
		#region Methods
		private byte? _Setting; // Synchronized by default
		public byte? MinSetting;
		public byte? MaxSetting;

		private event EventHandler<byte> _SettingChanged;
		private void OnSettingChanged(byte v)
		{
			_Setting = v;
			OnPropertyChanged("Setting");
			_SettingChanged?.Invoke(this, v);
		}
		public event EventHandler<byte> SettingChanged
		{
			add { lock (EventLock) _SettingChanged += value; RegisterPropertyChanged(); }
			remove { lock (EventLock) _SettingChanged -= value; UnregisterPropertyChanged(); }
		}

		public async Task FetchSetting()
		{
			// If the device reports NotImplemented, Setting is left null. Any other status throws
			// CommandError.
			var t = await ((OcaUint8ActuatorBase)o).TryGetSetting();
			if (t is OcaStatus)
			{
				var status = (OcaStatus)t;
				if (status == OcaStatus.NotImplemented) return;
				else throw new CommandError(status);
			}
			var r = (Arguments<byte,byte,byte>)t;

			OnSettingChanged(r.Item1);
			// Only Item1 is required. A reply with Count 2 updates MinSetting alone, and one with
			// Count 3 updates both bounds.
			if (r.Count > 1) { MinSetting = r.Item2; }
			if (r.Count > 2) { MaxSetting = r.Item3; }
		}
		#endregion

		#region Properties
		public byte? Setting
		{
			get => _Setting;
			// Null throws immediately, so no request is sent. Failures of the remote call go to
			// HandleAsyncError.
			set => HandleAsyncError(((OcaUint8ActuatorBase)o).SetSetting(value ?? throw new ArgumentException("Argument cannot be null.")));
		}
		#endregion
		#endregion

		#region Serialization
		protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
		{
			// Levels above 5 are ignored and levels below 5 go to the base class. At level 5, only
			// index 1 with CurrentChanged changes the cache.
			if (ID.DefLevel > 5) return;
			else if (ID.DefLevel < 5) { base.SynchronizeAllPropertiesHandler(ID, data, type); return; }
			switch (ID.PropertyIndex)
			{
				case 1:
					OCP1.DecodeUInt8(data, 0, out byte w0);
					if (type == OcaPropertyChangeType.CurrentChanged) OnSettingChanged(w0);
					break;
			}
		}

		public static readonly UInt16[] ClassID = { 1, 1, 1, 1, 6 };
		public new static readonly UInt16 ClassVersion = 2;
		#endregion

		public OcaUint8ActuatorPropertiesBase(ObjectBase o)
			: base(o)
		{ }

		public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
		{
			var r = base.FetchAllProperties(blacklist);
			// The fetch task starts here and is appended after the base's tasks, unless "Setting"
			// is blacklisted.
			if (blacklist == null || !blacklist.Contains("Setting")) r.Add(FetchSetting());
			return r;
		}

		public override Dictionary<string, object> GetAllOcaPropertyValues()
		{
			var r = base.GetAllOcaPropertyValues();
		
			r.Add("Setting", Setting);
		
			return r;
		}
	}

	public class OcaUint8ActuatorProperties : OcaUint8ActuatorPropertiesBase, IRemoteProperties<OcaUint8Actuator>
	{
		#region Properties
		public OcaUint8Actuator GetObject() => (OcaUint8Actuator)o;
		#endregion

		public OcaUint8ActuatorProperties(OcaUint8Actuator o)
			: base(o)
		{ }
	}
}
