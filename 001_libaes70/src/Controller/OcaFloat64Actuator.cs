/*
 * Keeps a local copy of a remote float64 actuator's Setting, together with the minimum and maximum
 * the device returns with it. FetchSetting reads up to three double values. The first goes through
 * OnSettingChanged to the cache and change events, and the second and third fill MinSetting and
 * MaxSetting. Change notifications at definition level 5, index 1 update Setting only. Assigning
 * Setting sends a set command and leaves the cache for the device's answer to update.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaFloat64ActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
    {
        /// <summary>
        /// Null until a fetch or notification supplies a value, and it stays null if the device
        /// answers NotImplemented.
        /// </summary>
        private double? _Setting;
        private event EventHandler<double> _SettingChanged;
        private void OnSettingChanged(double v)
        {
            _Setting = v;
            OnPropertyChanged("Setting");
            _SettingChanged?.Invoke(this, v);
        }
        public event EventHandler<double> SettingChanged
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
            var result = await ((OcaFloat64ActuatorBase)o).TryGetSetting();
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
            // Count gives the number of values in the reply. Example: a reply of 2.5, -10, 10 has
            // Count 3 and sets Setting to 2.5 and the limits to -10 and 10. With Count 2 only the
            // minimum is refreshed.
            var args = (Arguments<double, double, double>)result;
            OnSettingChanged(args.Item1);
            // The limits are assigned without raising any event, unlike Setting.
            if (args.Count > 1) MinSetting = args.Item2;
            if (args.Count > 2) MaxSetting = args.Item3;
        }
        public double? Setting
        {
            set
            {
                // Assigning null throws ArgumentException, and no command is sent.
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFloat64ActuatorBase)o).SetSetting(value.Value));
            }
            get
            {
                return _Setting;
            }
        }
        /// <summary>
        /// Only FetchSetting fills these fields. Notifications at index 1 leave them as they were.
        /// </summary>
        public double? MinSetting;
        public double? MaxSetting;

        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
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
            
            // At level 5 the only index handled is 1, decoded as a double starting at offset 0.
            // Other indexes at this level fall through and do nothing.
            if(ID.PropertyIndex == 1)
            {
                double newvalue;
                OCP1.DecodeDouble(data, 0, out newvalue);
                // Other change types decode the value but do not store it or raise events.
                if(type == OcaPropertyChangeType.CurrentChanged)
                {
                    OnSettingChanged(newvalue);
                }
                
                return;
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var tasks = base.FetchAllProperties(blacklist);
            // Skipping Setting here also skips the only fetch that fills the limits.
            if (blacklist == null || !blacklist.Contains("Setting"))
                tasks.Add(FetchSetting());
            return tasks;
        }

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 1, 11 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var values = base.GetAllOcaPropertyValues();
            values.Add("Setting", Setting);
            return values;
        }

        public OcaFloat64ActuatorPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaFloat64ActuatorProperties : OcaFloat64ActuatorPropertiesBase, IRemoteProperties<OcaFloat64Actuator>
    {
        public OcaFloat64Actuator GetObject()
        {
            return (OcaFloat64Actuator)o;
        }
        public OcaFloat64ActuatorProperties(OcaFloat64Actuator o) : base(o)
        {
        }
    }
}
