/*
 * Keeps a local copy of a remote bitstring actuator's Bitstring as a BitArray. FetchBitstring and
 * change notifications at definition level 5, index 1 both lead to OnBitstringChanged. That method
 * stores the array and then raises PropertyChanged and BitstringChanged. Assigning Bitstring only
 * sends a set command, and the stored copy updates when the device reports the value back.
 */
using System;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    public class OcaBitstringActuatorPropertiesBase : OcaBasicActuatorPropertiesBase
    {
        /// <summary>
        /// Event handlers receive the same BitArray instance that is stored here, so changing it
        /// inside a handler changes the cached value. Null until the first value arrives.
        /// </summary>
        private BitArray _Bitstring;
        private event EventHandler<BitArray> _BitstringChanged;
        private void OnBitstringChanged(BitArray v)
        {
            _Bitstring = v;
            OnPropertyChanged("Bitstring");
            _BitstringChanged?.Invoke(this, v);
        }
        public event EventHandler<BitArray> BitstringChanged
        {
            add
            {
                lock (EventLock)
                {
                    _BitstringChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _BitstringChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchBitstring()
        {
            // A failed call yields an OcaStatus. NotImplemented leaves the cache as it is, and any
            // other status throws CommandError.
            var result = await ((OcaBitstringActuatorBase)o).TryGetBitstring();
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
            var args = (BitArray)result;
            OnBitstringChanged(args);
        }
        public BitArray Bitstring
        {
            set
            {
                // The command is not awaited and _Bitstring is not updated. Bitstring keeps
                // returning the previous array until the device confirms the change.
                HandleAsyncError(((OcaBitstringActuatorBase)o).SetBitstring(value));
            }
            get
            {
                return _Bitstring;
            }
        }

        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if (ID.DefLevel > 5)
            {
                // custom property
                return;
            }
            // Level 5 matches the five entries of this class's ClassID. Example: DefLevel 4 with
            // index 1 names a property of an ancestor class and is handed up unchanged.
            if (ID.DefLevel < 5)
            {
                // some property on a base class
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            
            if(ID.PropertyIndex == 1)
            {
                BitArray newvalue;
                OCP1.DecodeBitstring(data, 0, out newvalue);
                // Only CurrentChanged updates the cache. Other change types are decoded and then
                // dropped.
                if(type == OcaPropertyChangeType.CurrentChanged)
                {
                    OnBitstringChanged(newvalue);
                }
                
                return;
            }
        }

        public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            var tasks = base.FetchAllProperties(blacklist);
            // If the blacklist skips this fetch, Bitstring stays null until a notification
            // supplies a value.
            if (blacklist == null || !blacklist.Contains("Bitstring"))
                tasks.Add(FetchBitstring());
            return tasks;
        }

        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 1, 1, 13 };
        public static readonly ushort ClassVersion = 2;


        public override Dictionary<string, object> GetAllOcaPropertyValues()
        {
            var values = base.GetAllOcaPropertyValues();
            // The stored reference goes into the dictionary, so the caller shares the same
            // BitArray object.
            values.Add("Bitstring", Bitstring);
            return values;
        }

        public OcaBitstringActuatorPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaBitstringActuatorProperties : OcaBitstringActuatorPropertiesBase, IRemoteProperties<OcaBitstringActuator>
    {
        public OcaBitstringActuator GetObject()
        {
            return (OcaBitstringActuator)o;
        }
        public OcaBitstringActuatorProperties(OcaBitstringActuator o) : base(o)
        {
        }
    }
}
