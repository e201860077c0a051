using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Client-side cache of an OcaDeviceManager's properties. Each property is filled by an
    /// explicit Fetch call or by a change notification, and can raise its own change event.
    /// </summary>
    public class OcaDeviceManagerPropertiesBase : OcaManagerPropertiesBase
    {
        /// <summary>
        /// Three-level class ID. The first two entries match the other manager classes in these
        /// files, and only the last one differs.
        /// </summary>
        public static readonly ushort[] ClassID = { 0x0001, 0x0003, 0x0001 };

        /// <summary>
        /// Class version corresponding to this *CS* API release.
        /// </summary>
        public static readonly ushort ClassVersion = 2;

        #region Backing fields for properties.

        /// <summary>
        /// All backing fields start out null or default. They stay that way until a fetch or a
        /// notification delivers a value.
        /// </summary>
        private OcaModelGUID _ModelGUID = default;

        private string _SerialNumber = default;

        private OcaModelDescription _ModelDescription = default;

        private string _DeviceName = default;

        /// <summary>
        /// Value-type properties are nullable here, so null means "not yet known" rather than zero
        /// or false.
        /// </summary>
        private ushort? _OcaVersion = default;

        private string _DeviceRole = default;

        private string _UserInventoryCode = default;

        private bool? _Enabled = default;

        /// <summary>
        /// Unlike the other value types, State is not nullable. Before the first update it reads as
        /// the enum's default, not as "unknown".
        /// </summary>
        private OcaDeviceState _State = default;

        private OcaResetCause? _ResetCause = default;

        private string _Message = default;

        private OcaManagerDescriptor[] _Managers = default;

        private string _DeviceRevisionID = default;

        #endregion

        #region Property handlers

        #region ModelGUID

        /// <summary>
        /// Private delegate behind the public ModelGUIDChanged event. Subscription runs through the
        /// custom accessors below.
        /// </summary>
        private event EventHandler<OcaModelGUID> _ModelGUIDChanged;

        /// <summary>
        /// The field is stored before any notification is raised. Handlers that read ModelGUID
        /// therefore already see the new value.
        /// </summary>
        private void OnModelGUIDChanged(OcaModelGUID v)
        {
            _ModelGUID = v;
            OnPropertyChanged("ModelGUID");
            // The delegate is copied to a local first. A handler removed on another thread between
            // the null check and the call then cannot cause a null dereference.
            var handler = _ModelGUIDChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="ModelGUID"/>.
        /// </summary>
        public event EventHandler<OcaModelGUID> ModelGUIDChanged
        {
            // The delegate is changed under EventLock, which guards it against concurrent add and
            // remove.
            add
            {
                lock (EventLock)
                {
                    _ModelGUIDChanged += value;
                }

                // Runs outside the lock, once for every handler added. Every add is matched by an
                // Unregister in remove.
                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ModelGUIDChanged -= value;
                }

                // Called once per remove, even if the handler was never subscribed.
                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="ModelGUID"/>.
        /// </summary>
        public async Task FetchModelGUID()
        {
            // The call returns either an OcaStatus or the decoded value, so the type must be
            // checked before the value is used.
            var ret = await ((OcaDeviceManagerBase)o).TryGetModelGUID();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                // A device that lacks this property is not treated as an error. The cached value
                // is simply left as it was, possibly still null.
                if (status == OcaStatus.NotImplemented)
                    return;
                // Any other failing status reaches the caller as a CommandError, and the cache is
                // not changed.
                throw new CommandError(status);
            }
            // This cast must match the type that TryGetModelGUID returns, or it throws
            // InvalidCastException.
            var v = (OcaModelGUID)ret;
            OnModelGUIDChanged(v);
        }

        /// <summary>
        /// Globally unique and permanent identifier of the device model. This MUST be set equal to the device's = OcaDeviceManager::ModelGUID. Common values MUST be assigned for all devices of
        /// the same model with the same hardware, firmware, and OCA object model to aid software developers and users.
        /// </summary>
        public OcaModelGUID ModelGUID => _ModelGUID;

        #endregion

        #region SerialNumber

        private event EventHandler<string> _SerialNumberChanged;

        private void OnSerialNumberChanged(string v)
        {
            _SerialNumber = v;
            OnPropertyChanged("SerialNumber");
            var handler = _SerialNumberChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="SerialNumber"/>.
        /// </summary>
        public event EventHandler<string> SerialNumberChanged
        {
            add
            {
                lock (EventLock)
                {
                    _SerialNumberChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _SerialNumberChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="SerialNumber"/>.
        /// </summary>
        public async Task FetchSerialNumber()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetSerialNumber();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (string)ret;
            OnSerialNumberChanged(v);
        }

        /// <summary>
        /// The device's serial number. This property MUST accurately represent the serial number whether assigned by the manufacturer or user. It MAY be empty (i.e. a string with zero length) if no serial number is available.
        /// </summary>
        public string SerialNumber => _SerialNumber;

        #endregion

        #region ModelDescription

        private event EventHandler<OcaModelDescription> _ModelDescriptionChanged;

        private void OnModelDescriptionChanged(OcaModelDescription v)
        {
            _ModelDescription = v;
            OnPropertyChanged("ModelDescription");
            var handler = _ModelDescriptionChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="ModelDescription"/>.
        /// </summary>
        public event EventHandler<OcaModelDescription> ModelDescriptionChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ModelDescriptionChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ModelDescriptionChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="ModelDescription"/>.
        /// </summary>
        public async Task FetchModelDescription()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetModelDescription();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (OcaModelDescription)ret;
            OnModelDescriptionChanged(v);
        }

        /// <summary>
        /// Human readable device model description to aid software developers and users. Common values MUST be assigned for all devices of the same model with the same hardware, firmware, and OCA object model.
        ///
        /// An example of how this should be constructed: Acme Corporation AG1580 12-Input Microphone Mixer
        /// </summary>
        public OcaModelDescription ModelDescription => _ModelDescription;

        #endregion

        #region DeviceName

        private event EventHandler<string> _DeviceNameChanged;

        private void OnDeviceNameChanged(string v)
        {
            _DeviceName = v;
            OnPropertyChanged("DeviceName");
            var handler = _DeviceNameChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="DeviceName"/>.
        /// </summary>
        public event EventHandler<string> DeviceNameChanged
        {
            add
            {
                lock (EventLock)
                {
                    _DeviceNameChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _DeviceNameChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="DeviceName"/>.
        /// </summary>
        public async Task FetchDeviceName()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetDeviceName();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (string)ret;
            OnDeviceNameChanged(v);
        }

        /// <summary>
        /// User-assigned name of this device. Any UTF8 string is valid except a string with zero length, which is the default value. Users MUST be able to set, but not get, this property.
        /// </summary>
        public string DeviceName
        {
            get => _DeviceName;
            // The set is fire-and-forget: the remote call is handed to HandleAsyncError and not
            // awaited. The getter keeps the old value until a notification or fetch brings the new
            // one.
            set => HandleAsyncError(((OcaDeviceManagerBase)o).SetDeviceName(value));
        }

        #endregion

        #region OcaVersion

        private event EventHandler<ushort> _OcaVersionChanged;

        private void OnOcaVersionChanged(ushort v)
        {
            _OcaVersion = v;
            OnPropertyChanged("OcaVersion");
            var handler = _OcaVersionChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="OcaVersion"/>.
        /// </summary>
        public event EventHandler<ushort> OcaVersionChanged
        {
            add
            {
                lock (EventLock)
                {
                    _OcaVersionChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _OcaVersionChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="OcaVersion"/>.
        /// </summary>
        public async Task FetchOcaVersion()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetOcaVersion();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (ushort)ret;
            OnOcaVersionChanged(v);
        }

        /// <summary>
        /// Software Interface Version [e.g. 1.0]
        ///
        /// This version number MUST match the OCA major and minor version number =OCA::Class_Version. For this version of the specification, the number is updated to~1.0.
        /// </summary>
        public ushort? OcaVersion => _OcaVersion;

        #endregion

        #region DeviceRole

        private event EventHandler<string> _DeviceRoleChanged;

        private void OnDeviceRoleChanged(string v)
        {
            _DeviceRole = v;
            OnPropertyChanged("DeviceRole");
            var handler = _DeviceRoleChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="DeviceRole"/>.
        /// </summary>
        public event EventHandler<string> DeviceRoleChanged
        {
            add
            {
                lock (EventLock)
                {
                    _DeviceRoleChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _DeviceRoleChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="DeviceRole"/>.
        /// </summary>
        public async Task FetchDeviceRole()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetDeviceRole();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (string)ret;
            OnDeviceRoleChanged(v);
        }

        /// <summary>
        /// User-assigned role description of this device [e.g. mixer, speaker, DSP: room 1, digital mic: Zoe]
        ///
        /// Users MUST be able to set, but not get, this property.
        /// </summary>
        public string DeviceRole
        {
            get => _DeviceRole;
            // Same pattern as DeviceName: the local cache is not written by the setter.
            set => HandleAsyncError(((OcaDeviceManagerBase)o).SetDeviceRole(value));
        }

        #endregion

        #region UserInventoryCode

        private event EventHandler<string> _UserInventoryCodeChanged;

        private void OnUserInventoryCodeChanged(string v)
        {
            _UserInventoryCode = v;
            OnPropertyChanged("UserInventoryCode");
            var handler = _UserInventoryCodeChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="UserInventoryCode"/>.
        /// </summary>
        public event EventHandler<string> UserInventoryCodeChanged
        {
            add
            {
                lock (EventLock)
                {
                    _UserInventoryCodeChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _UserInventoryCodeChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="UserInventoryCode"/>.
        /// </summary>
        public async Task FetchUserInventoryCode()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetUserInventoryCode();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (string)ret;
            OnUserInventoryCodeChanged(v);
        }

        /// <summary>
        /// User-defined inventory tracking code.
        ///
        /// Users MUST be able to set, but not get, this property.
        /// </summary>
        public string UserInventoryCode
        {
            get => _UserInventoryCode;
            set => HandleAsyncError(((OcaDeviceManagerBase)o).SetUserInventoryCode(value));
        }

        #endregion

        #region Enabled

        private event EventHandler<bool> _EnabledChanged;

        private void OnEnabledChanged(bool v)
        {
            _Enabled = v;
            OnPropertyChanged("Enabled");
            var handler = _EnabledChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="Enabled"/>.
        /// </summary>
        public event EventHandler<bool> EnabledChanged
        {
            add
            {
                lock (EventLock)
                {
                    _EnabledChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _EnabledChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="Enabled"/>.
        /// </summary>
        public async Task FetchEnabled()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetEnabled();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (bool)ret;
            OnEnabledChanged(v);
        }

        /// <summary>
        /// true if the device is enabled, i.e. functional; false if the device is disabled.
        /// </summary>
        public bool? Enabled
        {
            get => _Enabled;
            set
            {
                // The property is bool? only so that "unknown" can be shown. Null cannot be sent
                // to the device, so it is rejected before any remote call is made.
                if (!value.HasValue)
                    throw new ArgumentException("Argument cannot be null.");
                // Not awaited. Errors from the remote call go to HandleAsyncError, not to the
                // caller.
                HandleAsyncError(((OcaDeviceManagerBase)o).SetEnabled(value.Value));
            }
        }

        #endregion

        #region State

        private event EventHandler<OcaDeviceState> _StateChanged;

        private void OnStateChanged(OcaDeviceState v)
        {
            _State = v;
            OnPropertyChanged("State");
            var handler = _StateChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="State"/>.
        /// </summary>
        public event EventHandler<OcaDeviceState> StateChanged
        {
            add
            {
                lock (EventLock)
                {
                    _StateChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _StateChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="State"/>.
        /// </summary>
        public async Task FetchState()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetState();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (OcaDeviceState)ret;
            OnStateChanged(v);
        }

        /// <summary>
        /// Bit field that contains information about the overall device state. The following bit mask values are defined:
        ///
        /// * NormalOperation = 0x0000,
        /// * Initializing = 0x0001,
        /// * UpdatingFirmware = 0x0002,
        /// * LicensingError = 0x0004,
        /// * InternalError = 0x0008,
        /// * PhysicalDeviceError = 0x0010,
        /// * MediaError = 0x0020,
        /// * ComponentMissing = 0x0040,
        /// * Overheating = 0x0080,
        /// * PowerSupplyProblem = 0x0100
        ///
        /// Setting properties of the device MAY change its state. For example, audio processing blocks can enter the audio processing error state after parameter changes. These changes MUST be communicated to the controller via event messages.
        /// </summary>
        public OcaDeviceState State => _State;

        #endregion

        #region ResetCause

        private event EventHandler<OcaResetCause> _ResetCauseChanged;

        private void OnResetCauseChanged(OcaResetCause v)
        {
            _ResetCause = v;
            OnPropertyChanged("ResetCause");
            var handler = _ResetCauseChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="ResetCause"/>.
        /// </summary>
        public event EventHandler<OcaResetCause> ResetCauseChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ResetCauseChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ResetCauseChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="ResetCause"/>.
        /// </summary>
        public async Task FetchResetCause()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetResetCause();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (OcaResetCause)ret;
            OnResetCauseChanged(v);
        }

        /// <summary>
        /// Enumeration that explains the last reset cause. The following enumeration items are defined:
        ///
        /// * Undefined = 0,
        /// * SoftReset = 1,
        /// * ResetPin = 2,
        /// * WatchdogPowerLoss = 3,
        /// * Watchdog = 4,
        /// * Panic = 5,
        /// * FirmwareUpdate = 6,
        /// * UserReset = 7,
        /// * FactoryDefault = 8
        /// </summary>
        public OcaResetCause? ResetCause => _ResetCause;

        #endregion

        #region Message

        private event EventHandler<string> _MessageChanged;

        private void OnMessageChanged(string v)
        {
            _Message = v;
            OnPropertyChanged("Message");
            var handler = _MessageChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="Message"/>.
        /// </summary>
        public event EventHandler<string> MessageChanged
        {
            add
            {
                lock (EventLock)
                {
                    _MessageChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _MessageChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="Message"/>.
        /// </summary>
        public async Task FetchMessage()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetMessage();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (string)ret;
            OnMessageChanged(v);
        }

        /// <summary>
        /// Generic message string that MAY be displayed to users of the device or to its controller. Controllers, however, might choose not to display messages. Users MUST be able to write, but
        /// not read, this property. The string MAY be empty, in which case "no message" SHOULD be indicated.
        ///
        /// In addition to user strings, the string MAY contain machine readable subsections containing error codes or other information, preferably in XML format. Machine readable messages MAY be at
        /// the beginning or end of the string to allow human readable strings to be conveniently displayed by simply truncating the XML.
        /// </summary>
        public string Message
        {
            get => _Message;
            // Message has both a getter and a setter. The getter returns only what a fetch or
            // notification last stored.
            set => HandleAsyncError(((OcaDeviceManagerBase)o).SetMessage(value));
        }

        #endregion

        #region Managers

        private event EventHandler<OcaManagerDescriptor[]> _ManagersChanged;

        private void OnManagersChanged(OcaManagerDescriptor[] v)
        {
            _Managers = v;
            OnPropertyChanged("Managers");
            var handler = _ManagersChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="Managers"/>.
        /// </summary>
        public event EventHandler<OcaManagerDescriptor[]> ManagersChanged
        {
            add
            {
                lock (EventLock)
                {
                    _ManagersChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _ManagersChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="Managers"/>.
        /// </summary>
        public async Task FetchManagers()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetManagers();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (OcaManagerDescriptor[])ret;
            OnManagersChanged(v);
        }

        /// <summary>
        /// Enumerates all managers and their classIDs.
        /// </summary>
        public OcaManagerDescriptor[] Managers => _Managers;

        #endregion

        #region DeviceRevisionID

        private event EventHandler<string> _DeviceRevisionIDChanged;

        private void OnDeviceRevisionIDChanged(string v)
        {
            _DeviceRevisionID = v;
            OnPropertyChanged("DeviceRevisionID");
            var handler = _DeviceRevisionIDChanged;
            if (handler is not null) handler(this, v);
        }

        /// <summary>
        /// Notification on property updates of <see cref="DeviceRevisionID"/>.
        /// </summary>
        public event EventHandler<string> DeviceRevisionIDChanged
        {
            add
            {
                lock (EventLock)
                {
                    _DeviceRevisionIDChanged += value;
                }

                RegisterPropertyChanged();
            }
            remove
            {
                lock (EventLock)
                {
                    _DeviceRevisionIDChanged -= value;
                }

                UnregisterPropertyChanged();
            }
        }

        /// <summary>
        /// Explicit live query of remote value of <see cref="DeviceRevisionID"/>.
        /// </summary>
        public async Task FetchDeviceRevisionID()
        {
            var ret = await ((OcaDeviceManagerBase)o).TryGetDeviceRevisionID();
            if (ret is OcaStatus)
            {
                var status = (OcaStatus)ret;
                if (status == OcaStatus.NotImplemented)
                    return;
                throw new CommandError(status);
            }
            var v = (string)ret;
            OnDeviceRevisionIDChanged(v);
        }

        /// <summary>
        /// Identifies the revision of the device (a.k.a. the device version).
        /// </summary>
        public string DeviceRevisionID => _DeviceRevisionID;

        #endregion

        #endregion

        /// <summary>
        /// Decodes one property-change notification and routes it to the matching On...Changed
        /// method.
        /// </summary>
        protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
        {
            // Levels above 3 are not handled by this class and are dropped.
            if (ID.DefLevel > 3)
                return;
            // Levels below 3 belong to ancestor classes, so they are passed to the base handler.
            if (ID.DefLevel < 3)
            {
                base.SynchronizeAllPropertiesHandler(ID, data, type);
                return;
            }
            // At level 3 the index picks the property. An index with no case, such as 10, is
            // ignored without any error.
            switch (ID.PropertyIndex)
            {
                case 1:
                {
                    // Each property is decoded from offset 0 of the payload.
                    OcaModelGUID v; OcaModelGUID.OCP1Decode(data, 0, out v);
                    // Only CurrentChanged updates the cache and raises events. Other change types
                    // are decoded and then discarded.
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnModelGUIDChanged(v);
                    return;
                }

                case 2:
                {
                    string v; OCP1.DecodeString(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnSerialNumberChanged(v);
                    return;
                }

                case 3:
                {
                    OcaModelDescription v; OcaModelDescription.OCP1Decode(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnModelDescriptionChanged(v);
                    return;
                }

                case 4:
                {
                    string v; OCP1.DecodeString(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnDeviceNameChanged(v);
                    return;
                }

                case 5:
                {
                    ushort v; OCP1.DecodeUInt16(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnOcaVersionChanged(v);
                    return;
                }

                case 6:
                {
                    string v; OCP1.DecodeString(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnDeviceRoleChanged(v);
                    return;
                }

                case 7:
                {
                    string v; OCP1.DecodeString(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnUserInventoryCodeChanged(v);
                    return;
                }

                case 8:
                {
                    bool v; OCP1.DecodeBoolean(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnEnabledChanged(v);
                    return;
                }

                case 9:
                {
                    // State is decoded as a 16-bit bit set, matching its flag values up to 0x0100.
                    OcaDeviceState v; OCP1.DecodeBitSet16<OcaDeviceState>(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnStateChanged(v);
                    return;
                }

                case 11:
                {
                    // ResetCause uses its own enum decoder instead of a generic OCP1 one.
                    OcaResetCause v; EncodersOcaResetCause.OCP1Decode(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnResetCauseChanged(v);
                    return;
                }

                case 12:
                {
                    string v; OCP1.DecodeString(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnMessageChanged(v);
                    return;
                }

                case 13:
                {
                    // The array decoder is given the per-element decoder for OcaManagerDescriptor.
                    OcaManagerDescriptor[] v; OCP1.DecodeArray<OcaManagerDescriptor>(data, 0, out v, OcaManagerDescriptor.OCP1Decode);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnManagersChanged(v);
                    return;
                }

                case 14:
                {
                    string v; OCP1.DecodeString(data, 0, out v);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnDeviceRevisionIDChanged(v);
                    return;
                }
            }
        }

        /// <inheritdoc />
        public override List<Task> FetchAllProperties(HashSet<string>? blacklist=null)
        {
            // Base-class fetches are collected first, and this class's fetches are appended to the
            // same list.
            var ret = base.FetchAllProperties(blacklist);
            // Each blacklist entry is matched against the property name. A null blacklist fetches
            // everything.
            if (blacklist is null || !blacklist.Contains("ModelGUID")) ret.Add(FetchModelGUID());
            if (blacklist is null || !blacklist.Contains("SerialNumber")) ret.Add(FetchSerialNumber());
            if (blacklist is null || !blacklist.Contains("ModelDescription")) ret.Add(FetchModelDescription());
            if (blacklist is null || !blacklist.Contains("DeviceName")) ret.Add(FetchDeviceName());
            if (blacklist is null || !blacklist.Contains("OcaVersion")) ret.Add(FetchOcaVersion());
            if (blacklist is null || !blacklist.Contains("DeviceRole")) ret.Add(FetchDeviceRole());
            if (blacklist is null || !blacklist.Contains("UserInventoryCode")) ret.Add(FetchUserInventoryCode());
            if (blacklist is null || !blacklist.Contains("Enabled")) ret.Add(FetchEnabled());
            if (blacklist is null || !blacklist.Contains("State")) ret.Add(FetchState());
            if (blacklist is null || !blacklist.Contains("ResetCause")) ret.Add(FetchResetCause());
            if (blacklist is null || !blacklist.Contains("Message")) ret.Add(FetchMessage());
            if (blacklist is null || !blacklist.Contains("Managers")) ret.Add(FetchManagers());
            if (blacklist is null || !blacklist.Contains("DeviceRevisionID")) ret.Add(FetchDeviceRevisionID());
            // The tasks are started but not awaited here. They run at the same time, and the
            // caller decides how to wait and handle errors.
            return ret;
        }

        /// <inheritdoc />
        public override Dictionary<string, object?> GetAllOcaPropertyValues()
        {
            // The base dictionary already holds the inherited properties. Dictionary.Add throws on
            // a duplicate key, so these names must not repeat a key the base added.
            var ret = base.GetAllOcaPropertyValues();
            // Values are the cached ones and may be null or default if nothing was fetched.
            ret.Add("ModelGUID", ModelGUID);
            ret.Add("SerialNumber", SerialNumber);
            ret.Add("ModelDescription", ModelDescription);
            ret.Add("DeviceName", DeviceName);
            ret.Add("OcaVersion", OcaVersion);
            ret.Add("DeviceRole", DeviceRole);
            ret.Add("UserInventoryCode", UserInventoryCode);
            ret.Add("Enabled", Enabled);
            ret.Add("State", State);
            ret.Add("ResetCause", ResetCause);
            ret.Add("Message", Message);
            ret.Add("Managers", Managers);
            ret.Add("DeviceRevisionID", DeviceRevisionID);
            return ret;
        }

        /// <summary>
        /// Takes ObjectBase so that derived property classes can pass their own object type. Fetch
        /// and set methods cast it to OcaDeviceManagerBase.
        /// </summary>
        public OcaDeviceManagerPropertiesBase(ObjectBase o) : base(o)
        {
        }
    }

    /// <summary>
    /// Typed view whose GetObject returns the OcaDeviceManager.
    /// </summary>
    public class OcaDeviceManagerProperties : OcaDeviceManagerPropertiesBase, IRemoteProperties<OcaDeviceManager>
    {
        public OcaDeviceManager GetObject()
        {
            // Safe because the constructor only accepts an OcaDeviceManager.
            return (OcaDeviceManager)o;
        }

        public OcaDeviceManagerProperties(OcaDeviceManager o) : base(o)
        {
        }
    }
}
