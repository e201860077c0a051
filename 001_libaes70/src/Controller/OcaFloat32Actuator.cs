/*
 * Keeps a local copy of a remote float32 actuator's Setting, together with the minimum and maximum
 * the device reports with it. FetchSetting reads a reply of up to three values. The first goes
 * through OnSettingChanged to the cache and change events, and the others fill MinSetting and
 * MaxSetting directly. Change notifications at definition level 5, index 1 update Setting only.
 * Assigning Setting sends a set command without changing the cache.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaFloat32ActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
    {
        private float? _Setting;
        private event EventHandler<float> _SettingChanged;
        private void OnSettingChanged(float v)
        {
            _Setting = v;
            OnPropertyChanged("Setting");
            _SettingChanged?.Invoke(this, v);
        }
        public event EventHandler<float> SettingChanged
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
            var result = await ((OcaFloat32ActuatorBase)o).TryGetSetting();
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
            // Count gives the number of values in the reply. Example: a reply of 0.5, 0, 1 has
            // Count 3 and fills all three fields. With Count 1 only Setting changes, and the
            // limits keep their earlier values.
            var args = (Arguments<float, float, float>)result;
            OnSettingChanged(args.Item1);
            // The limits are written straight to their fields, so no change event fires for them.
            if (args.Count > 1) MinSetting = args.Item2;
            if (args.Count > 2) MaxSetting = args.Item3;
        }
        public float? Setting
        {
            set
            {
                // Assigning null throws before any command is sent.
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFloat32ActuatorBase)o).SetSetting(value.Value));
            }
            get
            {
                return _Setting;
            }
        }
        /// <summary>
        /// Only FetchSetting fills these plain fields. Notifications never touch them, and
        /// GetAllOcaPropertyValues does not include them.
        /// </summary>
        public float? MinSetting;
        public float? MaxSetting;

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
            
            // At level 5 the only index handled is 1, which is decoded as a single-precision float
            // starting at offset 0 of the data.
            if(ID.PropertyIndex == 1)
            {
                float newvalue;
                OCP1.DecodeSingle(data, 0, out newvalue);
                // Other change types decode the data but leave the cache unchanged.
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
            // Skipping Setting here also skips the only fetch that fills MinSetting and
            // MaxSetting.
            if (blacklist == null || !blacklist.Contains("Setting"))
                tasks.Add(FetchSetting());
            return tasks;
        }

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 1, 10 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var values = base.GetAllOcaPropertyValues();
            values.Add("Setting", Setting);
            return values;
        }

        public OcaFloat32ActuatorPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaFloat32ActuatorProperties : OcaFloat32ActuatorPropertiesBase, IRemoteProperties<OcaFloat32Actuator>
    {
        public OcaFloat32Actuator GetObject()
        {
            return (OcaFloat32Actuator)o;
        }
        public OcaFloat32ActuatorProperties(OcaFloat32Actuator o) : base(o)
        {
        }
    }
}
