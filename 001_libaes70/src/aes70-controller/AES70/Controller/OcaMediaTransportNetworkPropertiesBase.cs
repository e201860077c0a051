/*
 * Adds the level-3 media transport properties to the application network cache. It follows the
 * same pattern as its base: Fetch methods ask the remote object, SynchronizeAllPropertiesHandler
 * decodes notifications, and both end in On...Changed methods that store the value and raise
 * events. Alignment level and gain also carry public minimum and maximum fields, set only by their
 * Fetch methods. Definition levels below 3 pass down to OcaApplicationNetworkPropertiesBase, so a
 * single notification entry point serves all three levels.
 */
using System.Net.Sockets;

namespace ZalvaLix.AES70.Controller;

/// <summary>
/// Extends the application network cache with the third definition level, matching the
/// three-element ClassID below.
/// </summary>
public class OcaMediaTransportNetworkPropertiesBase : OcaApplicationNetworkPropertiesBase
{
    #region OcaMediaTransportNetwork properties

    /// <summary>
    /// As in the base class, each nullable cache field is null until a fetch or a CurrentChanged
    /// notification sets it.
    /// </summary>
    private OcaNetworkMediaProtocol? _Protocol;
    private OcaPort[]? _Ports;
    private ushort? _MaxSourceConnectors;
    private ushort? _MaxSinkConnectors;
    private ushort? _MaxPinsPerConnector;
    private ushort? _MaxPortsPerPin;
    private float? _AlignmentLevel;
    /// <summary>
    /// Public fields with no event of their own: FetchAlignmentLevel writes them directly, and
    /// notifications never touch them.
    /// </summary>
    public float? MinAlignmentLevel;
    public float? MaxAlignmentLevel;
    private float? _AlignmentGain;
    public float? MinAlignmentGain;
    public float? MaxAlignmentGain;
    private OcaMediaSinkConnector[]? _SinkConnectors;
    private OcaMediaSourceConnector[]? _SourceConnectors;

    /// <summary>
    /// Private backing delegate reached only through the ProtocolChanged accessors, which call
    /// RegisterPropertyChanged after the locked add.
    /// </summary>
    private event EventHandler<OcaNetworkMediaProtocol>? _ProtocolChanged;
    /// <summary>
    /// Writes the cache before notifying, so handlers reading Protocol see the new value.
    /// </summary>
    private void OnProtocolChanged(OcaNetworkMediaProtocol v)
    {
        _Protocol = v;
        OnPropertyChanged(nameof(Protocol));
        _ProtocolChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaNetworkMediaProtocol>? ProtocolChanged
    {
        add { lock (EventLock) _ProtocolChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _ProtocolChanged -= value; UnregisterPropertyChanged(); }
    }
    /// <summary>
    /// The property is named Protocol, but the remote call is TryGetMediaProtocol.
    /// </summary>
    public async Task FetchProtocol()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetMediaProtocol();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            // NotImplemented leaves the cache as it was; any other status throws CommandError.
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        OcaNetworkMediaProtocol v = (OcaNetworkMediaProtocol)result;

        OnProtocolChanged(v);
    }
    /// <summary>
    /// Read-only here; like the other properties of this level, it has no setter that sends a
    /// change to the device.
    /// </summary>
    public OcaNetworkMediaProtocol? Protocol { get => _Protocol; }

    private event EventHandler<OcaPort[]>? _PortsChanged;
    private void OnPortsChanged(OcaPort[] v)
    {
        _Ports = v;
        OnPropertyChanged(nameof(Ports));
        _PortsChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaPort[]>? PortsChanged
    {
        add { lock (EventLock) _PortsChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _PortsChanged -= value; UnregisterPropertyChanged(); }
    }
    /// <summary>
    /// Fetches the port list; the returned array becomes the cache as it is.
    /// </summary>
    public async Task FetchPorts()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetPorts();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        OcaPort[] v = (OcaPort[])result;

        OnPortsChanged(v);
    }
    /// <summary>
    /// Ports, the connector limits and the connector lists below all expose getters only.
    /// </summary>
    public OcaPort[]? Ports { get => _Ports; }

    private event EventHandler<ushort>? _MaxSourceConnectorsChanged;
    private void OnMaxSourceConnectorsChanged(ushort v)
    {
        _MaxSourceConnectors = v;
        OnPropertyChanged(nameof(MaxSourceConnectors));
        _MaxSourceConnectorsChanged?.Invoke(this, v);
    }
    public event EventHandler<ushort>? MaxSourceConnectorsChanged
    {
        add { lock (EventLock) _MaxSourceConnectorsChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _MaxSourceConnectorsChanged -= value; UnregisterPropertyChanged(); }
    }
    /// <summary>
    /// The four limits below (source connectors, sink connectors, pins per connector, ports per
    /// pin) use the same fetch, status check and cast pattern, each with its own remote getter.
    /// </summary>
    public async Task FetchMaxSourceConnectors()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetMaxSourceConnectors();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        ushort v = (ushort)result;

        OnMaxSourceConnectorsChanged(v);
    }
    public ushort? MaxSourceConnectors { get => _MaxSourceConnectors; }

    private event EventHandler<ushort>? _MaxSinkConnectorsChanged;
    private void OnMaxSinkConnectorsChanged(ushort v)
    {
        _MaxSinkConnectors = v;
        OnPropertyChanged(nameof(MaxSinkConnectors));
        _MaxSinkConnectorsChanged?.Invoke(this, v);
    }
    public event EventHandler<ushort>? MaxSinkConnectorsChanged
    {
        add { lock (EventLock) _MaxSinkConnectorsChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _MaxSinkConnectorsChanged -= value; UnregisterPropertyChanged(); }
    }
    public async Task FetchMaxSinkConnectors()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetMaxSinkConnectors();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        ushort v = (ushort)result;

        OnMaxSinkConnectorsChanged(v);
    }
    public ushort? MaxSinkConnectors { get => _MaxSinkConnectors; }

    private event EventHandler<ushort>? _MaxPinsPerConnectorChanged;
    private void OnMaxPinsPerConnectorChanged(ushort v)
    {
        _MaxPinsPerConnector = v;
        OnPropertyChanged(nameof(MaxPinsPerConnector));
        _MaxPinsPerConnectorChanged?.Invoke(this, v);
    }
    public event EventHandler<ushort>? MaxPinsPerConnectorChanged
    {
        add { lock (EventLock) _MaxPinsPerConnectorChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _MaxPinsPerConnectorChanged -= value; UnregisterPropertyChanged(); }
    }
    public async Task FetchMaxPinsPerConnector()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetMaxPinsPerConnector();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        ushort v = (ushort)result;

        OnMaxPinsPerConnectorChanged(v);
    }
    public ushort? MaxPinsPerConnector { get => _MaxPinsPerConnector; }

    private event EventHandler<ushort>? _MaxPortsPerPinChanged;
    private void OnMaxPortsPerPinChanged(ushort v)
    {
        _MaxPortsPerPin = v;
        OnPropertyChanged(nameof(MaxPortsPerPin));
        _MaxPortsPerPinChanged?.Invoke(this, v);
    }
    public event EventHandler<ushort>? MaxPortsPerPinChanged
    {
        add { lock (EventLock) _MaxPortsPerPinChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _MaxPortsPerPinChanged -= value; UnregisterPropertyChanged(); }
    }
    public async Task FetchMaxPortsPerPin()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetMaxPortsPerPin();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        ushort v = (ushort)result;

        OnMaxPortsPerPinChanged(v);
    }
    public ushort? MaxPortsPerPin { get => _MaxPortsPerPin; }

    /// <summary>
    /// AlignmentLevel raises events only for its current value, not for its limits.
    /// </summary>
    private event EventHandler<float>? _AlignmentLevelChanged;
    private void OnAlignmentLevelChanged(float v)
    {
        _AlignmentLevel = v;
        OnPropertyChanged(nameof(AlignmentLevel));
        _AlignmentLevelChanged?.Invoke(this, v);
    }
    public event EventHandler<float>? AlignmentLevelChanged
    {
        add { lock (EventLock) _AlignmentLevelChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _AlignmentLevelChanged -= value; UnregisterPropertyChanged(); }
    }
    /// <summary>
    /// Unlike the single-value fetches, the remote call returns up to three floats: current value,
    /// minimum and maximum.
    /// </summary>
    public async Task FetchAlignmentLevel()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetAlignmentLevel();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        // A result that is neither an OcaStatus nor this tuple type makes the cast throw
        // InvalidCastException.
        Arguments<float, float, float> v = (Arguments<float, float, float>)result;

        // The current value goes through the normal change path, so property-changed and typed
        // events fire only for Item1.
        OnAlignmentLevelChanged(v.Item1);
        // The limits are written only when the reply holds them. For example a Count of 1 updates
        // AlignmentLevel alone and keeps any earlier minimum and maximum; a Count of 3 sets all
        // three.
        if (v.Count > 1) MinAlignmentLevel = v.Item2;
        if (v.Count > 2) MaxAlignmentLevel = v.Item3;
    }
    public float? AlignmentLevel { get => _AlignmentLevel; }

    private event EventHandler<float>? _AlignmentGainChanged;
    private void OnAlignmentGainChanged(float v)
    {
        _AlignmentGain = v;
        OnPropertyChanged(nameof(AlignmentGain));
        _AlignmentGainChanged?.Invoke(this, v);
    }
    public event EventHandler<float>? AlignmentGainChanged
    {
        add { lock (EventLock) _AlignmentGainChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _AlignmentGainChanged -= value; UnregisterPropertyChanged(); }
    }
    /// <summary>
    /// Works like FetchAlignmentLevel: Item1 is the current gain and raises events, while Item2 and
    /// Item3 fill MinAlignmentGain and MaxAlignmentGain only when Count is large enough.
    /// </summary>
    public async Task FetchAlignmentGain()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetAlignmentGain();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        Arguments<float, float, float> v = (Arguments<float, float, float>)result;

        // The event fires before the limits are written, so a handler running synchronously here
        // still sees the previous minimum and maximum.
        OnAlignmentGainChanged(v.Item1);
        if (v.Count > 1) MinAlignmentGain = v.Item2;
        if (v.Count > 2) MaxAlignmentGain = v.Item3;
    }
    public float? AlignmentGain { get => _AlignmentGain; }

    /// <summary>
    /// Holds the sink connector list from the last successful FetchSinkConnectors.
    /// </summary>
    private event EventHandler<OcaMediaSinkConnector[]>? _SinkConnectorsChanged;
    private void OnSinkConnectorsChanged(OcaMediaSinkConnector[] v)
    {
        _SinkConnectors = v;
        OnPropertyChanged(nameof(SinkConnectors));
        _SinkConnectorsChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaMediaSinkConnector[]>? SinkConnectorsChanged
    {
        add { lock (EventLock) _SinkConnectorsChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _SinkConnectorsChanged -= value; UnregisterPropertyChanged(); }
    }
    /// <summary>
    /// The array from the device replaces the cached list as a whole; nothing is merged with
    /// earlier entries.
    /// </summary>
    public async Task FetchSinkConnectors()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetSinkConnectors();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        OcaMediaSinkConnector[] v = (OcaMediaSinkConnector[])result;

        OnSinkConnectorsChanged(v);
    }
    public OcaMediaSinkConnector[]? SinkConnectors { get => _SinkConnectors; }

    /// <summary>
    /// Holds the source connector list from the last successful FetchSourceConnectors.
    /// </summary>
    private event EventHandler<OcaMediaSourceConnector[]>? _SourceConnectorsChanged;
    private void OnSourceConnectorsChanged(OcaMediaSourceConnector[] v)
    {
        _SourceConnectors = v;
        OnPropertyChanged(nameof(SourceConnectors));
        _SourceConnectorsChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaMediaSourceConnector[]>? SourceConnectorsChanged
    {
        add { lock (EventLock) _SourceConnectorsChanged += value; RegisterPropertyChanged(); }
        remove { lock (EventLock) _SourceConnectorsChanged -= value; UnregisterPropertyChanged(); }
    }
    /// <summary>
    /// Replaces the cached source connector list with the device reply, under the same status rules
    /// as the other fetches.
    /// </summary>
    public async Task FetchSourceConnectors()
    {
        var result = await ((OcaMediaTransportNetworkBase)o).TryGetSourceConnectors();
        if (result is OcaStatus)
        {
            var status = (OcaStatus)result;
            if (status == OcaStatus.NotImplemented)
                return;

            throw new CommandError(status);
        }
        OcaMediaSourceConnector[] v = (OcaMediaSourceConnector[])result;

        OnSourceConnectorsChanged(v);
    }
    public OcaMediaSourceConnector[]? SourceConnectors { get => _SourceConnectors; }

    /// <summary>
    /// Entry point for change notifications at every level; this override decodes level 3 and hands
    /// lower levels down the chain.
    /// </summary>
    protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
    {
        // No higher level is handled at this point, so such notifications are dropped.
        if (ID.DefLevel > 3)
        {
            return;
        }
        else if (ID.DefLevel < 3)
        {
            // For example a level-2 notification with PropertyIndex 4 goes to the base handler,
            // which decodes it as SystemInterfaces.
            base.SynchronizeAllPropertiesHandler(ID, data, type);
            return;
        }
        // Indexes 1 to 8 are decoded here; any index outside that range matches no case and leaves
        // the cache unchanged.
        switch (ID.PropertyIndex)
        {
            case 1:
                {
                    OcaNetworkMediaProtocol Protocol;
                    // The protocol value is an enum read through its generated encoder, from
                    // offset 0 like every case here.
                    EncodersOcaNetworkMediaProtocol.OCP1Decode(data, 0, out Protocol);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnProtocolChanged(Protocol);
                    break;
                }
            case 2:
                {
                    OcaPort[] Ports;
                    // Each port in the array is decoded by OcaPort.OCP1Decode.
                    OCP1.DecodeArray(data, 0, out Ports, OcaPort.OCP1Decode);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnPortsChanged(Ports);
                    break;
                }
            case 3:
                {
                    ushort MaxSourceConnectors;
                    OCP1.DecodeUInt16(data, 0, out MaxSourceConnectors);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnMaxSourceConnectorsChanged(MaxSourceConnectors);
                    break;
                }
            case 4:
                {
                    ushort MaxSinkConnectors;
                    OCP1.DecodeUInt16(data, 0, out MaxSinkConnectors);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnMaxSinkConnectorsChanged(MaxSinkConnectors);
                    break;
                }
            case 5:
                {
                    ushort MaxPinsPerConnector;
                    OCP1.DecodeUInt16(data, 0, out MaxPinsPerConnector);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnMaxPinsPerConnectorChanged(MaxPinsPerConnector);
                    break;
                }
            case 6:
                {
                    ushort MaxPortsPerPin;
                    OCP1.DecodeUInt16(data, 0, out MaxPortsPerPin);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnMaxPortsPerPinChanged(MaxPortsPerPin);
                    break;
                }
            case 7:
                {
                    float AlignmentLevel;
                    // A notification carries one float, so only the current alignment level is
                    // updated; the minimum and maximum stay as the last fetch left them.
                    OCP1.DecodeSingle(data, 0, out AlignmentLevel);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnAlignmentLevelChanged(AlignmentLevel);
                    break;
                }
            case 8:
                {
                    float AlignmentGain;
                    // Likewise only the current gain is decoded here, and the gain limits are not
                    // changed by notifications.
                    OCP1.DecodeSingle(data, 0, out AlignmentGain);
                    if (type == OcaPropertyChangeType.CurrentChanged)
                        OnAlignmentGainChanged(AlignmentGain);
                    break;
                }
        }
    }

    /// <summary>
    /// Collects the base tasks first, then starts this level's fetches, so one call covers all
    /// three levels of the hierarchy.
    /// </summary>
    public override List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
    {
        var Tasks = base.FetchAllProperties(blacklist);
        // The blacklist holds property names as produced by nameof; for example a blacklist of
        // {"Ports", "Label"} skips FetchPorts here and FetchLabel in the base class.
        if (blacklist == null || !blacklist.Contains(nameof(Protocol)))
            Tasks.Add(FetchProtocol());
        if (blacklist == null || !blacklist.Contains(nameof(Ports)))
            Tasks.Add(FetchPorts());
        if (blacklist == null || !blacklist.Contains(nameof(MaxSourceConnectors)))
            Tasks.Add(FetchMaxSourceConnectors());
        if (blacklist == null || !blacklist.Contains(nameof(MaxSinkConnectors)))
            Tasks.Add(FetchMaxSinkConnectors());
        if (blacklist == null || !blacklist.Contains(nameof(MaxPinsPerConnector)))
            Tasks.Add(FetchMaxPinsPerConnector());
        if (blacklist == null || !blacklist.Contains(nameof(MaxPortsPerPin)))
            Tasks.Add(FetchMaxPortsPerPin());
        if (blacklist == null || !blacklist.Contains(nameof(AlignmentLevel)))
            Tasks.Add(FetchAlignmentLevel());
        if (blacklist == null || !blacklist.Contains(nameof(AlignmentGain)))
            Tasks.Add(FetchAlignmentGain());
        if (blacklist == null || !blacklist.Contains(nameof(SinkConnectors)))
            Tasks.Add(FetchSinkConnectors());
        if (blacklist == null || !blacklist.Contains(nameof(SourceConnectors)))
            Tasks.Add(FetchSourceConnectors());
        return Tasks;
    }
    /// <summary>
    /// Adds this level's cached values to the dictionary from the base class; keys must not repeat
    /// names already added there, since Add throws on duplicates.
    /// </summary>
    public override Dictionary<string, object?> GetAllOcaPropertyValues()
    {
        var ret = base.GetAllOcaPropertyValues();
        ret.Add(nameof(Protocol), Protocol);
        ret.Add(nameof(Ports), Ports);
        ret.Add(nameof(MaxSourceConnectors), MaxSourceConnectors);
        ret.Add(nameof(MaxSinkConnectors), MaxSinkConnectors);
        ret.Add(nameof(MaxPinsPerConnector), MaxPinsPerConnector);
        ret.Add(nameof(MaxPortsPerPin), MaxPortsPerPin);
        // Only the current alignment level and gain are listed; the public limit fields are not
        // added to the dictionary.
        ret.Add(nameof(AlignmentLevel), AlignmentLevel);
        ret.Add(nameof(AlignmentGain), AlignmentGain);
        return ret;
    }

    #endregion

    /// <summary>
    /// The object passed here is stored by the base chain as o and cast to
    /// OcaMediaTransportNetworkBase by each fetch.
    /// </summary>
    public OcaMediaTransportNetworkPropertiesBase(ObjectBase o) : base(o) { }

    /// <summary>
    /// Three-element class ID, one element more than the base class's, matching the level 3 checked
    /// in SynchronizeAllPropertiesHandler.
    /// </summary>
    public static readonly ushort[] ClassID = new ushort[] { 1, 4, 2 };
    public static readonly ushort ClassVersion = 1;
}
