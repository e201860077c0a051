using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaAudioLevelSensorPropertiesBase : OcaLevelSensorPropertiesBase
    {
        private OcaLevelMeterLaw? _Law;
        private event EventHandler<OcaLevelMeterLaw> _LawChanged;
        private void OnLawChanged(OcaLevelMeterLaw v)
        {
            _Law = v;
            OnPropertyChanged("Law");
            _LawChanged?.Invoke(this, v);
        }
        public event EventHandler<OcaLevelMeterLaw> LawChanged
        {
            add
            {
                lock (EventLock)
                {
                    _LawChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _LawChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchLaw()
        {
            var _up0 = await ((OcaAudioLevelSensorBase)o).TryGetLaw();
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
            var args = (OcaLevelMeterLaw)_up0;
            OnLawChanged(args);
        }
        public OcaLevelMeterLaw? Law
        {
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaAudioLevelSensorBase)o).SetLaw(value.Value));
            }
            get
            {
                return _Law;
            }
        }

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
                OcaLevelMeterLaw newvalue;
                EncodersOcaLevelMeterLaw.OCP1Decode(data, 0, out newvalue);
                if(type == OcaPropertyChangeType.CurrentChanged)
                {
                    OnLawChanged(newvalue);
                }
                
                return;
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var _up0 = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("Law"))
                _up0.Add(FetchLaw());
            return _up0;
        }

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 2, 1 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var _up0 = base.GetAllOcaPropertyValues();
            _up0.Add("Law", Law);
            return _up0;
        }

        public OcaAudioLevelSensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaAudioLevelSensorProperties : OcaAudioLevelSensorPropertiesBase, IRemoteProperties<OcaAudioLevelSensor>
    {
        public OcaAudioLevelSensor GetObject()
        {
            return (OcaAudioLevelSensor)o;
        }
        public OcaAudioLevelSensorProperties(OcaAudioLevelSensor o) : base(o)
        {
        }
    }
}
