// AUTO GENERATED
namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class OcaLibraryPropertiesBase : OcaAgentPropertiesBase
    {
        #region Access
        /// <summary>
        /// Stays null until a fetch or a change notification delivers a value, and the Access
        /// getter reports that null.
        /// </summary>
        private OcaLibAccess? _Access;
        private event EventHandler<OcaLibAccess>? _AccessChanged;
        /// <summary>
        /// This is the single path that updates the cache. It stores the value first, so handlers
        /// that read Access see the new value, and then raises the named change notification and
        /// the typed event.
        /// </summary>
        private void OnAccessChanged(OcaLibAccess v)
        {
            _Access = v;
            OnPropertyChanged("Access");
            _AccessChanged?.Invoke(this, v);
        }
        public event EventHandler<OcaLibAccess>? AccessChanged
        {
            // The delegate is combined under EventLock, but RegisterPropertyChanged is called
            // after the lock is released. It runs once for every add, so each add needs a matching
            // remove.
            add
            {
                lock (EventLock)
                {
                    _AccessChanged += value;
                }
                RegisterPropertyChanged();
            }
            // UnregisterPropertyChanged runs on every remove, even if the handler was never
            // subscribed, which keeps register and unregister calls paired one for one.
            remove
            {
                lock (EventLock)
                {
                    _AccessChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        /// <summary>
        /// TryGetAccess returns either an OcaStatus or the value itself. NotImplemented is taken as
        /// "the device has no such property" and leaves the cache unchanged, and any other status
        /// faults the returned task with CommandError.
        /// </summary>
        public async Task FetchAccess()
        {
            var result = await ((OcaLibraryBase)o).TryGetAccess();
            if (result is OcaStatus s)
            {
                if (s == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(s);
            }
            else
            {
                var value = (OcaLibAccess)result;
                OnAccessChanged(value);
            }
        }
        public OcaLibAccess? Access
        {
            get
            {
                return _Access;
            }
            set
            {
                // A null value throws ArgumentException from the throw expression before SetAccess
                // is called. The task from SetAccess is not awaited but passed to
                // HandleAsyncError. The setter never writes _Access, so Access changes only after
                // a fetch or a notification.
                HandleAsyncError(((OcaLibraryBase)o).SetAccess(value == null ? throw new ArgumentException("Argument cannot be null.") : (OcaLibAccess)value));
            }
        }
        #endregion

        #region Volumes
        /// <summary>
        /// Holds the dictionary as it was decoded or fetched, and the Volumes getter returns that
        /// same instance. It is null until the first fetch or notification.
        /// </summary>
        private Dictionary<uint, OcaLibVol> _Volumes;
        private event EventHandler<Dictionary<uint, OcaLibVol>>? _VolumesChanged;
        private void OnVolumesChanged(Dictionary<uint, OcaLibVol> v)
        {
            _Volumes = v;
            OnPropertyChanged("Volumes");
            _VolumesChanged?.Invoke(this, v);
        }
        public event EventHandler<Dictionary<uint, OcaLibVol>>? VolumesChanged
        {
            add
            {
                lock (EventLock)
                {
                    _VolumesChanged += value;
                }
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _VolumesChanged -= value;
                }
                UnregisterPropertyChanged();
            }
        }
        public async Task FetchVolumes()
        {
            var result = await ((OcaLibraryBase)o).TryGetVolumes();
            if (result is OcaStatus s)
            {
                if (s == OcaStatus.NotImplemented)
                    return;
                else
                    throw new CommandError(s);
            }
            else
            {
                var value = (Dictionary<uint, OcaLibVol>)result;
                OnVolumesChanged(value);
            }
        }
        /// <summary>
        /// Read-only here, and there is no setter or Set call for volumes in this class.
        /// </summary>
        public Dictionary<uint, OcaLibVol> Volumes
        {
            get
            {
                return _Volumes;
            }
        }
        #endregion

        /// <summary>
        /// Dispatches a property-change notification on its definition level. Level 3 belongs to
        /// this class, lower levels go to the base, and higher levels are ignored.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            ushort defLevel = ID.DefLevel;
            if (defLevel == 3)
            {
                ushort propertyIndex = ID.PropertyIndex;
                // Each index is decoded before the change type is checked, so a payload that fails
                // to decode fails even for change types that are then dropped.
                if (propertyIndex == 2)
                {
                    EncodersOcaLibAccess.OCP1Decode(data, 0, out OcaLibAccess value);
                    // Only CurrentChanged updates the cache, and any other change type is decoded
                    // and dropped.
                    if (type == OcaPropertyChangeType.CurrentChanged)
                    {
                        OnAccessChanged(value);
                    }
                }
                else if (propertyIndex == 3)
                {
                    // Decodes a map with uint keys and OcaLibVol values from offset 0 and produces
                    // a new dictionary that replaces the cached one completely.
                    OCP1.DecodeMap(data, 0, out Dictionary<uint, OcaLibVol> value, OCP1.DecodeUInt32, OcaLibVol.OCP1Decode);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                    {
                        OnVolumesChanged(value);
                    }
                }
            }
            else if (defLevel < 3)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
            }
        }
        /// <summary>
        /// Calling each Fetch method starts its request at once, and the caller awaits the list.
        /// For example, with blacklist {"Volumes"} the base tasks come first, then only
        /// FetchAccess.
        /// </summary>
        public override List<Task> FetchAllProperties(HashSet<string>? blacklist=null)
        {
            var tasks = base.FetchAllProperties(blacklist);
            if (blacklist == null || !blacklist.Contains("Access"))
            {
                tasks.Add(FetchAccess());
            }
            if (blacklist == null || !blacklist.Contains("Volumes"))
            {
                tasks.Add(FetchVolumes());
            }
            return tasks;
        }
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so these names must not already be used by a
        /// base level.
        /// </summary>
        public override Dictionary<string, object?> GetAllOcaPropertyValues()
        {
            var values = base.GetAllOcaPropertyValues();
            values.Add("Access", Access);
            values.Add("Volumes", Volumes);
            return values;
        }
        public OcaLibraryPropertiesBase(ObjectBase o)
            : base(o)
        {
        }
        /// <summary>
        /// Has three entries, the same number as the definition level 3 that
        /// SynchronizeAllPropertiesHandler treats as this class's own.
        /// </summary>
        new public static readonly ushort[] ClassID = new ushort[] { 1, 2, 5 };
        new public static readonly ushort ClassVersion = 2;
    }
    public class OcaLibraryProperties : OcaLibraryPropertiesBase, IRemoteProperties<OcaLibrary>
    {
        public OcaLibrary GetObject()
        {
            return (OcaLibrary)o;
        }
        public OcaLibraryProperties(OcaLibrary o)
            : base(o)
        {
        }
    }
}
