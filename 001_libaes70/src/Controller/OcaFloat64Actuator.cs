using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaFloat64ActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
    {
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
            var _up0 = await ((OcaFloat64ActuatorBase)o).TryGetSetting();
            if (_up0 is OcaStatus)
            {
                var _up1 = (OcaStatus)_up0;
                if (_up1 == OcaStatus.NotImplemented)
                {
                    // NotImplemented was explicitly called out by the device
                    return;
                }
                throw new CommandError(_up1);
            }
            var args = (Arguments<double, double, double>)_up0;
            OnSettingChanged(args.Item1);
            if (args.Count > 1) MinSetting = args.Item2;
            if (args.Count > 2) MaxSetting = args.Item3;
        }
        public double? Setting
        {
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaFloat64ActuatorBase)o).SetSetting(value.Value));
            }
            get
            {
                return _Setting;
            }
        }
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
            
            if(ID.PropertyIndex == 1)
            {
                double newvalue;
                OCP1.DecodeDouble(data, 0, out newvalue);
                if(type == OcaPropertyChangeType.CurrentChanged)
                {
                    OnSettingChanged(newvalue);
                }
                
                return;
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var _up0 = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("Setting"))
                _up0.Add(FetchSetting());
            return _up0;
        }

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 1, 11 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var _up0 = base.GetAllOcaPropertyValues();
            _up0.Add("Setting", Setting);
            return _up0;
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
