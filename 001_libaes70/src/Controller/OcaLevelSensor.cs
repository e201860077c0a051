/*
 * Keeps a local copy of a remote level sensor's read-only Reading, plus the minimum and maximum
 * that FetchReading may return with it. The fetch and change notifications at definition level 4,
 * index 1 both pass the reading to OnReadingChanged, which stores it and then raises
 * PropertyChanged and ReadingChanged. The audio level sensor builds on this class. Its handler
 * passes every level below 5 up to here, so its Reading notifications are decoded by this class.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaLevelSensorPropertiesBase : OcaSensorPropertiesBase
    {
        /// <summary>
        /// Null until the first fetch or notification, and it stays null on a NotImplemented reply.
        /// </summary>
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
            var result = await ((OcaLevelSensorBase)o).TryGetReading();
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
            var args = (Arguments<float, float, float>)result;
            // Example: a reply of Count 2 sets Reading and MinReading, while MaxReading keeps
            // whatever it held before.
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
        /// <summary>
        /// Only FetchReading writes these fields, and nothing is raised when they change.
        /// </summary>
        public float? MinReading;
        public float? MaxReading;

        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Level 4 is this class's own level, because ClassID has four entries. The audio level
            // sensor's five-entry ID 1,1,2,2,1 extends it, and level-5 IDs are handled in that
            // subclass, not here.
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
                // Only CurrentChanged updates the cache. Other change types decode the data and
                // drop it.
                if(type == OcaPropertyChangeType.CurrentChanged)
                {
                    OnReadingChanged(newvalue);
                }
                
                return;
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var tasks = base.FetchAllProperties(blacklist);
            // Skipping Reading also skips the only source of its limits.
            if (blacklist == null || !blacklist.Contains("Reading"))
                tasks.Add(FetchReading());
            return tasks;
        }

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 2 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var values = base.GetAllOcaPropertyValues();
            values.Add("Reading", Reading);
            return values;
        }

        public OcaLevelSensorPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaLevelSensorProperties : OcaLevelSensorPropertiesBase, IRemoteProperties<OcaLevelSensor>
    {
        public OcaLevelSensor GetObject()
        {
            return (OcaLevelSensor)o;
        }
        public OcaLevelSensorProperties(OcaLevelSensor o) : base(o)
        {
        }
    }
}
