/*
 * Mirrors a remote firmware manager's list of component versions on the controller side. The list
 * is cached in one field and filled two ways: by an explicit FetchComponentVersions call on the
 * remote object, or by property-change notifications routed to SynchronizeAllPropertiesHandler.
 * Both paths store the value through the same update method, which also notifies listeners.
 * OcaFirmwareManagerProperties adds a typed accessor for the wrapped object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller

{
    public class OcaFirmwareManagerPropertiesBase : OcaManagerPropertiesBase
    {
        public static readonly ushort[] ClassID = { 0x0001, 0x0003, 0x0003 };

        /// <summary>
        /// Class version corresponding to this *CS* API release.
        /// </summary>
        public static readonly ushort ClassVersion = 2;

        #region Backing fields for properties.

        /// <summary>
        /// Stays null until a successful fetch or a CurrentChanged notification arrives. A
        /// NotImplemented reply leaves it unset.
        /// </summary>
        private OcaVersion[] _ComponentVersions = default;

        #endregion

        #region Property handlers

        #region ComponentVersions

        private event EventHandler<OcaVersion[]> _ComponentVersionsChanged;

        /// <summary>
        /// The field is written before any notification, so handlers that read ComponentVersions
        /// see the new array. The delegate is copied to a local first, so a concurrent unsubscribe
        /// cannot null it between the check and the call.
        /// </summary>
        private void OnComponentVersionsChanged(OcaVersion[] v)
        {
            _ComponentVersions = v;
            OnPropertyChanged("ComponentVersions");
            var handler = _ComponentVersionsChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="ComponentVersions"/>.
        /// </summary>
        public event EventHandler<OcaVersion[]> ComponentVersionsChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ComponentVersionsChanged += value;
                }

                // Runs after the lock is released, once for each handler added; remove mirrors
                // this with UnregisterPropertyChanged.
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ComponentVersionsChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="ComponentVersions"/>.
        /// </summary>
        public async Task FetchComponentVersions()
        {
            var ret = await ((OcaFirmwareManagerBase)o).TryGetComponentVersions();
            // The reply is either the array or an OcaStatus. NotImplemented keeps the cached value
            // as it was, and any other status throws CommandError.
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (OcaVersion[])ret;
            OnComponentVersionsChanged(v);
        }

        /// <summary>
        /// Firmware versions of all device components.
        /// </summary>
        public OcaVersion[] ComponentVersions => _ComponentVersions;

        #endregion

        #endregion

        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Levels deeper than 3 are ignored and shallower ones go to the base class, so a
            // DefLevel 2 notification is never decoded here.
            if (ID.DefLevel > 3)
                return;
            if (ID.DefLevel < 3)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            switch (ID.PropertyIndex)
            {
                case 1:
                {
                    OcaVersion[] v; OCP1.DecodeArray<OcaVersion>(data, 0, out v, OcaVersion.OCP1Decode);
                    // Index 1 is always decoded, but only CurrentChanged updates the cache. Any
                    // other index at level 3 leaves the switch with no effect.
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnComponentVersionsChanged(v);
                    return;
                }
            }
        }

        /// <inheritdoc />
        public override List<Task> FetchAllProperties(HashSet<string>? blacklist=null)
        {
            var ret = base.FetchAllProperties(blacklist);
            // Each fetch starts running when it is called here, so the returned tasks are already
            // in flight.
            if (blacklist is null || !blacklist.Contains("ComponentVersions")) ret.Add(FetchComponentVersions());
            return ret;
        }

        /// <inheritdoc />
        public override Dictionary<string, object?> GetAllOcaPropertyValues()
        {
            var ret = base.GetAllOcaPropertyValues();
            // Dictionary.Add throws if the base has already added this key.
            ret.Add("ComponentVersions", ComponentVersions);
            return ret;
        }

        public OcaFirmwareManagerPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    public class OcaFirmwareManagerProperties : OcaFirmwareManagerPropertiesBase, IRemoteProperties<OcaFirmwareManager>
    {
        public OcaFirmwareManager GetObject()
        {
            return (OcaFirmwareManager)o;
        }

        public OcaFirmwareManagerProperties(OcaFirmwareManager o) : base(o)
        {
        }
    }
}
