using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaTemperatureSensorPropertiesBase : OcaSensorPropertiesBase
    {
        private float? _Reading;
        private event EventHandler<float> _ReadingChanged;
        private void OnReadingChanged(float v)
        {
            _Reading = v;
            OnPropertyChanged("Reading");
            _ReadingChanged?.Invoke(this, v);
        }
        public event EventHandler<float> ReadingChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ReadingChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ReadingChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchReading()
        {
            var _up0 = await ((OcaTemperatureSensorBase)o).TryGetReading();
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
            var args = (Arguments<float, float, float>)_up0;
            OnReadingChanged(args.Item1);
            if (args.Count > 1) MinReading = args.Item2;
            if (args.Count > 2) MaxReading = args.Item3;
        }
        public float? Reading
        {
            // get only
            get
            {
                return _Reading;
            }
        }
        public float? MinReading;
        public float? MaxReading;

        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 4)
            {
                // custom property
                return;
            }
            if (ID.DefLevel < 4)
            {
                // some property on a base class
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            if(ID.PropertyIndex == 1)
            {
                float newvalue;
                OCP1.DecodeSingle(data, 0, out newvalue);
                if(type == OcaPropertyChangeType.CurrentChanged)
                {
                    OnReadingChanged(newvalue);
                }
                
                return;
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var _up0 = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("Reading"))
                _up0.Add(FetchReading());
            return _up0;
        }

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 5 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var _up0 = base.GetAllOcaPropertyValues();
            _up0.Add("Reading", Reading);
            return _up0;
        }

        public OcaTemperatureSensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaTemperatureSensorProperties : OcaTemperatureSensorPropertiesBase, IRemoteProperties<OcaTemperatureSensor>
    {
        public OcaTemperatureSensor GetObject()
        {
            return (OcaTemperatureSensor)o;
        }
        public OcaTemperatureSensorProperties(OcaTemperatureSensor o) : base(o)
        {
        }
    }
}
