/*
 * Keeps local copies of four media-clock properties (Type, DomainID, CurrentRate, LockState) read
 * from the object it wraps, and raises change notifications when they move. Values enter the cache
 * by two paths. The Fetch methods await a TryGet call, and SynchronizeAllPropertiesHandler decodes
 * a change payload; both then call the same On...Changed method. Setters never write the cache:
 * they only send a Set call, so the getter shows the new value only after a later fetch or
 * notification. FetchAllProperties and GetAllOcaPropertyValues extend the base results with these
 * four names, and OcaMediaClockProperties only narrows GetObject to OcaMediaClock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace ZalvaLix.AES70.Controller
{
    /** Base Properties Class for OcaMediaClock
     */
    public class OcaMediaClockPropertiesBase : OcaAgentPropertiesBase
    {
        /// <summary>
        /// Class path of this level. Its Length (three) is the definition level that
        /// SynchronizeAllPropertiesHandler treats as belonging to this class. Declared new, so it
        /// hides the base array instead of replacing it.
        /// </summary>
        public static new readonly ushort[] ClassID = new ushort[]
            {
                1,
                2,
                6
            };
        public static new readonly ushort ClassVersion = 2;

        /// <summary>
        /// The nullable fields stay null until the first successful fetch or CurrentChanged
        /// notification, so null here means not known yet.
        /// </summary>
        private OcaMediaClockType? _Type;
        private ushort? _DomainID;
        private OcaMediaClockRate _CurrentRate;
        private OcaMediaClockLockState? _LockState;

        private event EventHandler<OcaMediaClockType> _TypeChanged;

        /// <summary>
        /// Single funnel for new Type values from both FetchType and the change handler. The field
        /// is written first, so PropertyChanged listeners that read Type see the new value. The
        /// delegate is copied to a local so that a concurrent remove between the null check and the
        /// call cannot leave it null.
        /// </summary>
        private void OnTypeChanged(OcaMediaClockType v)
        {
            _Type = v;
            OnPropertyChanged("Type");
            EventHandler<OcaMediaClockType> handler = _TypeChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        /// <summary>
        /// Subscriptions are combined under EventLock. RegisterPropertyChanged and
        /// UnregisterPropertyChanged run after the lock is released, once per add or remove, so
        /// every add should be matched by one remove.
        /// </summary>
        public event EventHandler<OcaMediaClockType> TypeChanged
        {
            add
            {
                lock(EventLock)
                {
                    _TypeChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _TypeChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// A returned OcaStatus is the failure path. NotImplemented is swallowed and leaves the
        /// cache and events untouched; any other status throws CommandError. Otherwise the result
        /// is unboxed to OcaMediaClockType and passed to OnTypeChanged.
        /// </summary>
        public async Task FetchType()
        {
            object result = await ((OcaMediaClockBase)o).TryGetMediaClockType();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnTypeChanged((OcaMediaClockType)result);
        }

        public OcaMediaClockType? Type
        {
            get
            {
                return _Type;
            }
            set
            {
                // Null is rejected before anything is sent. The setter returns at once, handing
                // the Set task to HandleAsyncError, and Type keeps its old value until a fetch or
                // notification brings the new one.
                if(!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaMediaClockBase)o).SetType(value.Value));
            }
        }

        private event EventHandler<ushort> _DomainIDChanged;

        private void OnDomainIDChanged(ushort v)
        {
            _DomainID = v;
            OnPropertyChanged("DomainID");
            EventHandler<ushort> handler = _DomainIDChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<ushort> DomainIDChanged
        {
            add
            {
                lock(EventLock)
                {
                    _DomainIDChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _DomainIDChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Same status handling as FetchType. The cast unboxes, so the result must hold a boxed
        /// ushort.
        /// </summary>
        public async Task FetchDomainID()
        {
            object result = await ((OcaMediaClockBase)o).TryGetDomainID();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnDomainIDChanged((ushort)result);
        }

        public ushort? DomainID
        {
            get
            {
                return _DomainID;
            }
            set
            {
                if(!value.HasValue) throw new ArgumentException("Argument cannot be null.");
                HandleAsyncError(((OcaMediaClockBase)o).SetDomainID(value.Value));
            }
        }

        private event EventHandler<OcaMediaClockRate> _CurrentRateChanged;

        private void OnCurrentRateChanged(OcaMediaClockRate v)
        {
            _CurrentRate = v;
            OnPropertyChanged("CurrentRate");
            EventHandler<OcaMediaClockRate> handler = _CurrentRateChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<OcaMediaClockRate> CurrentRateChanged
        {
            add
            {
                lock(EventLock)
                {
                    _CurrentRateChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _CurrentRateChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchCurrentRate()
        {
            object result = await ((OcaMediaClockBase)o).TryGetCurrentRate();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnCurrentRateChanged((OcaMediaClockRate)result);
        }

        public OcaMediaClockRate CurrentRate
        {
            get
            {
                return _CurrentRate;
            }
            set
            {
                // Unlike Type and DomainID there is no HasValue check, because CurrentRate is not
                // declared nullable; the value is passed on as given.
                HandleAsyncError(((OcaMediaClockBase)o).SetCurrentRate(value));
            }
        }

        private event EventHandler<OcaMediaClockLockState> _LockStateChanged;

        private void OnLockStateChanged(OcaMediaClockLockState v)
        {
            _LockState = v;
            OnPropertyChanged("LockState");
            EventHandler<OcaMediaClockLockState> handler = _LockStateChanged;
            if(handler != null)
            {
                handler(this, v);
            }
        }

        public event EventHandler<OcaMediaClockLockState> LockStateChanged
        {
            add
            {
                lock(EventLock)
                {
                    _LockStateChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock(EventLock)
                {
                    _LockStateChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }

        public async Task FetchLockState()
        {
            object result = await ((OcaMediaClockBase)o).TryGetLockState();
            if(result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if(status == OcaStatus.NotImplemented) return;
                throw new CommandError(status);
            }
            OnLockStateChanged((OcaMediaClockLockState)result);
        }

        /// <summary>
        /// Read-only: LockState changes only through FetchLockState or a notification with property
        /// index 5.
        /// </summary>
        public OcaMediaClockLockState? LockState
        {
            get
            {
                return _LockState;
            }
        }

        /// <summary>
        /// Starts the base fetches, then one fetch per property of this class unless its name is in
        /// blacklist; a null blacklist means fetch everything. Calling an async method starts it,
        /// so the returned tasks are already running. Example: blacklist {"DomainID"} yields the
        /// base tasks plus FetchType, FetchCurrentRate and FetchLockState.
        /// </summary>
        override public List<Task> FetchAllProperties(HashSet<string> blacklist = null)
        {
            List<Task> tasks = base.FetchAllProperties(blacklist);

            if(blacklist == null || !blacklist.Contains("Type"))
            {
                tasks.Add(FetchType());
            }

            if(blacklist == null || !blacklist.Contains("DomainID"))
            {
                tasks.Add(FetchDomainID());
            }

            if(blacklist == null || !blacklist.Contains("CurrentRate"))
            {
                tasks.Add(FetchCurrentRate());
            }

            if(blacklist == null || !blacklist.Contains("LockState"))
            {
                tasks.Add(FetchLockState());
            }

            return tasks;

        }

        /// <summary>
        /// Adds the four cached values on top of the base dictionary. Dictionary.Add throws on a
        /// duplicate key, so these names must not also be used by a base level. Unfetched nullable
        /// values are stored as null.
        /// </summary>
        override public Dictionary<string, object> GetAllOcaPropertyValues()
        {
            Dictionary<string, object> properties = base.GetAllOcaPropertyValues();

            properties.Add("Type", Type);
            properties.Add("DomainID", DomainID);
            properties.Add("CurrentRate", CurrentRate);
            properties.Add("LockState", LockState);

            return properties;
        }


        /// <summary>
        /// Routes a change by definition level. A level higher than this class's three-element
        /// ClassID is ignored, a lower one goes to the base, and an equal one is decoded here by
        /// PropertyIndex. Only CurrentChanged updates the cache; other change types, and indexes
        /// without a case, are dropped. Example: DefLevel 3 with PropertyIndex 2 decodes a UInt16
        /// from offset 0 and calls OnDomainIDChanged.
        /// </summary>
        override protected void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            if(ID.DefLevel > ClassID.Length) return;
            if(ID.DefLevel < ClassID.Length)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }

            switch(ID.PropertyIndex)
            {
                case 1:
                    OcaMediaClockType v_Type;
                    EncodersOcaMediaClockType.OCP1Decode(data, 0, out v_Type);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnTypeChanged(v_Type);
                            break;
                    }
                    break;
                case 2:
                    ushort v_DomainID;
                    OCP1.DecodeUInt16(data, 0, out v_DomainID);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnDomainIDChanged(v_DomainID);
                            break;
                    }
                    break;
                case 4:
                    OcaMediaClockRate v_CurrentRate;
                    OcaMediaClockRate.OCP1Decode(data, 0, out v_CurrentRate);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnCurrentRateChanged(v_CurrentRate);
                            break;
                    }
                    break;
                case 5:
                    OcaMediaClockLockState v_LockState;
                    EncodersOcaMediaClockLockState.OCP1Decode(data, 0, out v_LockState);

                    switch(type)
                    {
                        case OcaPropertyChangeType.CurrentChanged:
                            OnLockStateChanged(v_LockState);
                            break;
                    }
                    break;
            }
        }

        public OcaMediaClockPropertiesBase(ObjectBase o) : base(o) { }
    }

    /** Properties Class for OcaMediaClock, for use by 3rd party code
     */
    public class OcaMediaClockProperties : OcaMediaClockPropertiesBase, IRemoteProperties<OcaMediaClock>
    {
        /// <summary>
        /// Hides the base GetObject with a typed one. The cast holds for the object given to this
        /// class's constructor, which only accepts OcaMediaClock.
        /// </summary>
        public new OcaMediaClock GetObject()
        {
            return (OcaMediaClock)o;
        }

        public OcaMediaClockProperties(OcaMediaClock o) : base(o) { }
    }
}
