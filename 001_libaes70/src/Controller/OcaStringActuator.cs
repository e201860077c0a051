/*
 * Keeps local copies of two properties of a remote string actuator: the writable Setting text and
 * the read-only MaxLen. Each has its own cache, change events and fetch method, following the same
 * path: the device's reply or a notification leads to an On…Changed method, which stores the value
 * and then raises events. Change notifications at definition level 5 are routed by index, 1 to
 * Setting and 2 to MaxLen. FetchAllProperties starts both fetches before it returns. Assigning
 * Setting sends a set command, and the cache changes only when a value comes back.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaStringActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
    {
        /// <summary>
        /// Null both before the first value arrives and after a NotImplemented reply, so a null
        /// here differs from a fetched empty string.
        /// </summary>
        private string _Setting;
        private event EventHandler<string> _SettingChanged;
        /// <summary>
        /// Stores first and notifies second, so handlers that read Setting see the new text.
        /// </summary>
        private void OnSettingChanged(string v)
        {
            _Setting = v;
            OnPropertyChanged("Setting");
            _SettingChanged?.Invoke(this, v);
        }
        public event EventHandler<string> SettingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _SettingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _SettingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchSetting()
        {
            var result = await ((OcaStringActuatorBase)o).TryGetSetting();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status == OcaStatus.NotImplemented)
                {
                    // NotImplemented was explicitly called out by the device
                    return;
                }
                throw new CommandError(status);
            }
            // The reply is the text alone, with no limit values attached as in the numeric
            // actuators.
            var args = (string)result;
            OnSettingChanged(args);
        }
        public string Setting
        {
            set
            {
                // The value is passed through as given and the command is not awaited. Setting
                // keeps its old text until a fetch or notification updates it.
                HandleAsyncError(((OcaStringActuatorBase)o).SetSetting(value));
            }
            get
            {
                return _Setting;
            }
        }
        /// <summary>
        /// Only FetchMaxLen and index-2 notifications set this value. No setter exists, so the
        /// device alone controls it.
        /// </summary>
        private ushort? _MaxLen;
        private event EventHandler<ushort> _MaxLenChanged;
        private void OnMaxLenChanged(ushort v)
        {
            _MaxLen = v;
            OnPropertyChanged("MaxLen");
            _MaxLenChanged?.Invoke(this, v);
        }
        public event EventHandler<ushort> MaxLenChanged
        {
            add
            {
                lock (EventLock)
                {
                    _MaxLenChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _MaxLenChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchMaxLen()
        {
            // A failed call returns an OcaStatus. NotImplemented leaves MaxLen null, and any other
            // status throws CommandError.
            var result = await ((OcaStringActuatorBase)o).TryGetMaxLen();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status == OcaStatus.NotImplemented)
                {
                    // NotImplemented was explicitly called out by the device
                    return;
                }
                throw new CommandError(status);
            }
            // Unboxed as ushort, the same 16-bit unsigned type that the notification path decodes.
            var args = (ushort)result;
            OnMaxLenChanged(args);
        }
        public ushort? MaxLen
        {
            // get only
            get
            {
                return _MaxLen;
            }
        }

        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Level 5 matches the five entries of ClassID. Higher levels are ignored, and lower
            // ones go to the base actuator chain.
            if (ID.DefLevel > 5)
            {
                // custom property
                return;
            }
            if (ID.DefLevel < 5)
            {
                // some property on a base class
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
			// Example: DefLevel 5 with index 2 decodes a 16-bit unsigned value from offset 0 and
			// updates MaxLen. Index 3 or above matches no case and is ignored.
			switch(ID.PropertyIndex)
            {
              case 1:
            {
                string newvalue;
                OCP1.DecodeString(data, 0, out newvalue);
                // Only CurrentChanged updates the cache. Other change types decode and drop the
                // text.
                if(type == OcaPropertyChangeType.CurrentChanged)
                {
                    OnSettingChanged(newvalue);
                }
                
                return;
            }
            case 2:
            {
                ushort newvalue;
                OCP1.DecodeUInt16(data, 0, out newvalue);
                if(type == OcaPropertyChangeType.CurrentChanged)
                {
                    OnMaxLenChanged(newvalue);
                }
                
                return;
            }
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var tasks = base.FetchAllProperties(blacklist);
            // Each name is checked separately, so a caller can skip one fetch and still run the
            // other.
            if (blacklist == null || !blacklist.Contains("Setting"))
                tasks.Add(FetchSetting());
            if (blacklist == null || !blacklist.Contains("MaxLen"))
                tasks.Add(FetchMaxLen());
            return tasks;
        }

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 1, 12 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var values = base.GetAllOcaPropertyValues();
            // Add throws on a duplicate key, so neither name may already appear in the dictionary
            // built by the base classes.
            values.Add("Setting", Setting);
            values.Add("MaxLen", MaxLen);
            return values;
        }

        public OcaStringActuatorPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaStringActuatorProperties : OcaStringActuatorPropertiesBase, IRemoteProperties<OcaStringActuator>
    {
        public OcaStringActuator GetObject()
        {
            return (OcaStringActuator)o;
        }
        public OcaStringActuatorProperties(OcaStringActuator o) : base(o)
        {
        }
    }
}
