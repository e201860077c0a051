/*
 * Keeps a local copy of a remote audio level sensor's Law property and keeps it up to date. A
 * value arrives by one of two paths. FetchLaw asks the device, and SynchronizeAllPropertiesHandler
 * decodes change notifications at definition level 5, index 1. Both paths end in OnLawChanged,
 * which stores the value and raises the change events. Assigning Law only sends a set command, so
 * the stored copy changes once the device reports the new value.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaAudioLevelSensorPropertiesBase : OcaLevelSensorPropertiesBase
    {
        /// <summary>
        /// Null until a fetch or notification supplies a value. It stays null if the device answers
        /// NotImplemented.
        /// </summary>
        private OcaLevelMeterLaw? _Law;
        private event EventHandler<OcaLevelMeterLaw> _LawChanged;
        /// <summary>
        /// Stores the value first and raises notifications after, so a handler that reads Law sees
        /// the new value.
        /// </summary>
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
                // Runs once per subscription, after the lock is released.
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
            // The reply is either an OcaStatus, when the call failed, or the law itself, so the
            // type test below chooses between returning, throwing and storing.
            var result = await ((OcaAudioLevelSensorBase)o).TryGetLaw();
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
            var args = (OcaLevelMeterLaw)result;
            OnLawChanged(args);
        }
        public OcaLevelMeterLaw? Law
        {
            set
            {
                if (value == null)
                    throw new ArgumentException("Argument cannot be null.");
                // Hands the command task to HandleAsyncError without awaiting it and leaves _Law
                // alone. The getter returns the old value until FetchLaw or a notification calls
                // OnLawChanged.
                HandleAsyncError(((OcaAudioLevelSensorBase)o).SetLaw(value.Value));
            }
            get
            {
                return _Law;
            }
        }

        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // The level of a property ID matches the length of ClassID. Example: ClassID here has
            // five entries, so DefLevel 5 with index 1 is Law, DefLevel 6 is ignored and DefLevel
            // 2 goes up the base chain.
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
                // Other change types still decode the data but leave the cache and events
                // untouched. A level-5 index other than 1 falls through and does nothing.
                if(type == OcaPropertyChangeType.CurrentChanged)
                {
                    OnLawChanged(newvalue);
                }
                
                return;
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var tasks = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("Law"))
                tasks.Add(FetchLaw());
            return tasks;
        }

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 2, 2, 1 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var values = base.GetAllOcaPropertyValues();
            // Dictionary.Add throws if a base class already used the key, so property names must
            // stay unique along the inheritance chain.
            values.Add("Law", Law);
            return values;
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
