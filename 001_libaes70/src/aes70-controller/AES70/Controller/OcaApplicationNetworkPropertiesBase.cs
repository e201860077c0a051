/*
 * Keeps a local cache of six properties of a remote application network object and keeps it
 * current. Each Fetch method asks the remote object for one value through the wrapped object o.
 * Each change notification goes through SynchronizeAllPropertiesHandler, which decodes the raw
 * bytes. Both paths end in the same private On...Changed method, which stores the value, raises
 * OnPropertyChanged and then fires that property's typed event. FetchAllProperties and
 * GetAllOcaPropertyValues extend the base class lists, so derived classes build on all of these in
 * turn.
 */
using System.Net.Sockets;

namespace ZalvaLix.AES70.Controller;

/// <summary>
/// Adds the level-2 properties on top of OcaRootPropertiesBase and takes the same ObjectBase that
/// the base class keeps as o.
/// </summary>
public class OcaApplicationNetworkPropertiesBase : OcaRootPropertiesBase
{
    #region OcaApplicationNetwork properties

    /// <summary>
    /// Every cache field is nullable and stays null until a fetch succeeds or a CurrentChanged
    /// notification arrives, so null means "not yet known", not an empty remote value.
    /// </summary>
    private string? _Label;
    private uint? _Owner;
    private byte[]? _ServiceID;
    private OcaNetworkSystemInterfaceDescriptor[]? _SystemInterfaces;
    private OcaApplicationNetworkState? _State;
    private ushort? _ErrorCode;

    /// <summary>
    /// Private backing delegate, so subscribers can only be added through the custom accessors of
    /// LabelChanged below.
    /// </summary>
    private event EventHandler<string>? _LabelChanged;
    /// <summary>
    /// Stores the value first, so handlers of the property-changed notification and of the typed
    /// event both read the new value through Label.
    /// </summary>
    private void OnLabelChanged(string v)
    {
        _Label = v;
        OnPropertyChanged(nameof(Label));
        _LabelChanged?.Invoke(this, v);
    }
    public event EventHandler<string>? LabelChanged
    {
        // The lock covers only the delegate combination; RegisterPropertyChanged runs after the
        // lock is released, once per added handler.
        add { lock (EventLock) _LabelChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _LabelChanged -= value; UnregisterPropertyChanged(); }
    }
    /// <summary>
    /// Fetches the current label from the device and feeds it into the same path as a notification
    /// would.
    /// </summary>
    public async Task FetchLabel()
    {
        // The Try call yields either an OcaStatus on failure or the decoded value, so the result
        // must be type-tested before any cast.
        var result = await ((OcaApplicationNetworkBase)o).TryGetLabel();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            // A device that does not implement this getter is not an error here: the method
            // returns and the cached value keeps whatever it held, possibly null.
            if (status == OcaStatus.NotImplemented)
                return;

            // Any other status ends the fetch with a CommandError, and the cache and event stay
            // untouched.
            throw new CommandError(status);
        }
        string v = (string)result;

        OnLabelChanged(v);
    }
    /// <summary>
    /// The setter only sends SetLabel and hands the pending task to HandleAsyncError; it never
    /// writes _Label, so Label changes locally only when a fetch or notification later calls
    /// OnLabelChanged.
    /// </summary>
    public string? Label { get => _Label; set => HandleAsyncError(((OcaApplicationNetworkBase)o).SetLabel(value)); }

    private event EventHandler<uint>? _OwnerChanged;
    private void OnOwnerChanged(uint v)
    {
        _Owner = v;
        OnPropertyChanged(nameof(Owner));
        _OwnerChanged?.Invoke(this, v);
    }
    public event EventHandler<uint>? OwnerChanged
    {
        add { lock (EventLock) _OwnerChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _OwnerChanged -= value; UnregisterPropertyChanged(); }
    }
    public async Task FetchOwner()
    {
        var result = await ((OcaApplicationNetworkBase)o).TryGetOwner();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        uint v = (uint)result;

        OnOwnerChanged(v);
    }
    /// <summary>
    /// Owner has a getter only; this class offers no way to change it remotely.
    /// </summary>
    public uint? Owner { get => _Owner; }

    private event EventHandler<byte[]>? _ServiceIDChanged;
    private void OnServiceIDChanged(byte[] v)
    {
        _ServiceID = v;
        OnPropertyChanged(nameof(ServiceID));
        _ServiceIDChanged?.Invoke(this, v);
    }
    public event EventHandler<byte[]>? ServiceIDChanged
    {
        add { lock (EventLock) _ServiceIDChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _ServiceIDChanged -= value; UnregisterPropertyChanged(); }
    }
    public async Task FetchServiceID()
    {
        var result = await ((OcaApplicationNetworkBase)o).TryGetServiceID();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        byte[] v = (byte[])result;

        OnServiceIDChanged(v);
    }
    /// <summary>
    /// The array reference is passed to SetServiceID as given, and the cache is again updated only
    /// by a later fetch or notification.
    /// </summary>
    public byte[]? ServiceID { get => _ServiceID; set => HandleAsyncError(((OcaApplicationNetworkBase)o).SetServiceID(value)); }

    private event EventHandler<OcaNetworkSystemInterfaceDescriptor[]>? _SystemInterfacesChanged;
    private void OnSystemInterfacesChanged(OcaNetworkSystemInterfaceDescriptor[] v)
    {
        _SystemInterfaces = v;
        OnPropertyChanged(nameof(SystemInterfaces));
        _SystemInterfacesChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaNetworkSystemInterfaceDescriptor[]>? SystemInterfacesChanged
    {
        add { lock (EventLock) _SystemInterfacesChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _SystemInterfacesChanged -= value; UnregisterPropertyChanged(); }
    }
    public async Task FetchSystemInterfaces()
    {
        var result = await ((OcaApplicationNetworkBase)o).TryGetSystemInterfaces();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        OcaNetworkSystemInterfaceDescriptor[] v = (OcaNetworkSystemInterfaceDescriptor[])result;

        OnSystemInterfacesChanged(v);
    }
    public OcaNetworkSystemInterfaceDescriptor[]? SystemInterfaces { get => _SystemInterfaces; set => HandleAsyncError(((OcaApplicationNetworkBase)o).SetSystemInterfaces(value)); }

    private event EventHandler<OcaApplicationNetworkState>? _StateChanged;
    private void OnStateChanged(OcaApplicationNetworkState v)
    {
        _State = v;
        OnPropertyChanged(nameof(State));
        _StateChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaApplicationNetworkState>? StateChanged
    {
        add { lock (EventLock) _StateChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _StateChanged -= value; UnregisterPropertyChanged(); }
    }
    public async Task FetchState()
    {
        var result = await ((OcaApplicationNetworkBase)o).TryGetState();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        OcaApplicationNetworkState v = (OcaApplicationNetworkState)result;

        OnStateChanged(v);
    }
    /// <summary>
    /// State and ErrorCode are read-only here, like Owner.
    /// </summary>
    public OcaApplicationNetworkState? State { get => _State; }

    private event EventHandler<ushort>? _ErrorCodeChanged;
    private void OnErrorCodeChanged(ushort v)
    {
        _ErrorCode = v;
        OnPropertyChanged(nameof(ErrorCode));
        _ErrorCodeChanged?.Invoke(this, v);
    }
    public event EventHandler<ushort>? ErrorCodeChanged
    {
        add { lock (EventLock) _ErrorCodeChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _ErrorCodeChanged -= value; UnregisterPropertyChanged(); }
    }
    public async Task FetchErrorCode()
    {
        var result = await ((OcaApplicationNetworkBase)o).TryGetErrorCode();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        ushort v = (ushort)result;

        OnErrorCodeChanged(v);
    }
    public ushort? ErrorCode { get => _ErrorCode; }

    /// <summary>
    /// Receives notifications for properties at any definition level and decodes only those at
    /// level 2, the length of ClassID.
    /// </summary>
    protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
    {
        // Levels above 2 belong to derived classes, which handle them in their own override before
        // calling down, so nothing is done here.
        if (ID.DefLevel > 2)
        {
            return;
        }
        else if (ID.DefLevel < 2)
        {
            // Levels below 2 are passed on to the root class handler; for example level 1 goes to
            // OcaRootPropertiesBase unchanged.
            base.SynchronizeAllPropertiesHandler(ID, data, type);
            return;
        }
        // Indexes 1 to 6 map to Label, Owner, ServiceID, SystemInterfaces, State and ErrorCode;
        // any other index matches no case and is ignored.
        switch (ID.PropertyIndex)
        {
            case 1:
                {
                    string Label;
                    // Each case decodes from offset 0 of data, but only a CurrentChanged
                    // notification updates the cache; other change types are decoded and then
                    // dropped.
                    OCP1.DecodeString(data, 0, out Label);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnLabelChanged(Label);
                    break;
                }
            case 2:
                {
                    uint Owner;
                    OCP1.DecodeUInt32(data, 0, out Owner);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnOwnerChanged(Owner);
                    break;
                }
            case 3:
                {
                    byte[] ServiceID;
                    OCP1.DecodeBlob(data, 0, out ServiceID);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnServiceIDChanged(ServiceID);
                    break;
                }
            case 4:
                {
                    OcaNetworkSystemInterfaceDescriptor[] SystemInterfaces;
                    // Each array element is read with the element type's own OCP1Decode.
                    OCP1.DecodeArray(data, 0, out SystemInterfaces, OcaNetworkSystemInterfaceDescriptor.OCP1Decode);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnSystemInterfacesChanged(SystemInterfaces);
                    break;
                }
            case 5:
                {
                    OcaApplicationNetworkState State;
                    // Enum values use their generated encoder class rather than an OCP1 helper.
                    EncodersOcaApplicationNetworkState.OCP1Decode(data, 0, out State);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnStateChanged(State);
                    break;
                }
            case 6:
                {
                    ushort ErrorCode;
                    OCP1.DecodeUInt16(data, 0, out ErrorCode);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnErrorCodeChanged(ErrorCode);
                    break;
                }
        }
    }

    /// <summary>
    /// Starts the fetches of this level and returns their tasks without awaiting, so callers decide
    /// whether to await them together.
    /// </summary>
    public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
    {
        // The base list comes first, so the root level's tasks precede this level's in the
        // returned list.
        var Tasks = base.FetchAllProperties(blacklist);
        // The blacklist is matched against property names; null fetches all. For example a
        // blacklist of {"Owner"} starts five fetches here, not six.
        if (blacklist == null || !blacklist.Contains(nameof(Label)))
            Tasks.Add(FetchLabel());
        if (blacklist == null || !blacklist.Contains(nameof(Owner)))
            Tasks.Add(FetchOwner());
        if (blacklist == null || !blacklist.Contains(nameof(ServiceID)))
            Tasks.Add(FetchServiceID());
        if (blacklist == null || !blacklist.Contains(nameof(SystemInterfaces)))
            Tasks.Add(FetchSystemInterfaces());
        if (blacklist == null || !blacklist.Contains(nameof(State)))
            Tasks.Add(FetchState());
        if (blacklist == null || !blacklist.Contains(nameof(ErrorCode)))
            Tasks.Add(FetchErrorCode());
        return Tasks;
    }
    /// <summary>
    /// Returns the cached values, not fresh ones, so any never fetched appear as null.
    /// </summary>
    public override Dictionary<string, object?> GetAllOcaPropertyValues()
    {
        var ret = base.GetAllOcaPropertyValues();
        // Dictionary.Add throws on a key that is already present, so property names must stay
        // unique across the whole class chain.
        ret.Add(nameof(Label), Label);
        ret.Add(nameof(Owner), Owner);
        ret.Add(nameof(ServiceID), ServiceID);
        ret.Add(nameof(SystemInterfaces), SystemInterfaces);
        ret.Add(nameof(State), State);
        ret.Add(nameof(ErrorCode), ErrorCode);
        return ret;
    }

    #endregion

    /// <summary>
    /// The object passed here becomes o, which each Fetch and setter casts to
    /// OcaApplicationNetworkBase.
    /// </summary>
    public OcaApplicationNetworkPropertiesBase(ObjectBase o) : base(o) { }

    /// <summary>
    /// The two-element class ID; its length matches the level 2 handled in
    /// SynchronizeAllPropertiesHandler.
    /// </summary>
    public static readonly ushort[] ClassID = new ushort[] { 1, 4 };
    public static readonly ushort ClassVersion = 1;
}
