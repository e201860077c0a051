/*
 * Caches six time-source properties on top of the agent base: availability, protocol, parameters,
 * reference type, reference ID and sync status. Each property has a private field, a Fetch method,
 * and an OnXChanged method that stores the value, then raises PropertyChanged and a typed event.
 * SynchronizeAllPropertiesHandler routes definition-level-3 notifications to the same OnXChanged
 * methods by property index 1 to 6. Protocol, Parameters, ReferenceType and ReferenceID can be
 * written; Availability and SyncStatus can only be read. Setters send a request through
 * HandleAsyncError and leave the cache alone until the device reports the new value.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;


namespace ZalvaLix.AES70.Controller
{
  public class OcaTimeSourcePropertiesBase : OcaAgentPropertiesBase
  {
    /// <summary>
    /// {1, 2, 16} sits beside the physical-position class under the agent's {1, 2}; its length of 3
    /// is the DefLevel this class decodes itself.
    /// </summary>
    public new static readonly ushort[] ClassID = { 1, 2, 16 };
    public new static readonly ushort ClassVersion = 1;
    
    #region Availability
    /// <summary>
    /// Nullable, so a value not yet known is null; it stays null if the device answers
    /// NotImplemented.
    /// </summary>
    OcaTimeSourceAvailability? _Availability;

    event EventHandler<OcaTimeSourceAvailability> _AvailabilityChanged;
    /// <summary>
    /// The field is written before either event is raised, so a PropertyChanged handler reading
    /// Availability gets the new value.
    /// </summary>
    void OnAvailabilityChanged(OcaTimeSourceAvailability v)
    {
      _Availability = v;
      OnPropertyChanged(nameof(Availability));
      _AvailabilityChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaTimeSourceAvailability> AvailabilityChanged
    {
      // Each add calls RegisterPropertyChanged outside EventLock, and each remove calls
      // UnregisterPropertyChanged.
      add { lock (EventLock) { _AvailabilityChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _AvailabilityChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchAvailability()
    {
      var status = await ((OcaTimeSourceBase)o).TryGetAvailability();
      // An OcaStatus result signals an error. NotImplemented returns without throwing or changing
      // the cache; anything else throws CommandError.
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        // Any other result is the value itself, cast to the enum and passed on exactly as a
        // notification would be.
        var r = (OcaTimeSourceAvailability)status;  // void or result
        OnAvailabilityChanged(r);
        return;
      }
    }

    public OcaTimeSourceAvailability? Availability => _Availability;

    #endregion

    #region Protocol
    OcaTimeProtocol? _Protocol;

    event EventHandler<OcaTimeProtocol> _ProtocolChanged;
    void OnProtocolChanged(OcaTimeProtocol v)
    {
      _Protocol = v;
      OnPropertyChanged(nameof(Protocol));
      _ProtocolChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaTimeProtocol> ProtocolChanged
    {
      add { lock (EventLock) { _ProtocolChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _ProtocolChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchProtocol()
    {
      var status = await ((OcaTimeSourceBase)o).TryGetProtocol();
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        // The result is cast straight to OcaTimeProtocol, so a boxed value of another type would
        // make the cast throw InvalidCastException.
        var r = (OcaTimeProtocol)status;  // void or result
        OnProtocolChanged(r);
        return;
      }
    }

    public OcaTimeProtocol? Protocol
    {
      get => _Protocol;
      set
      {
        // A null Protocol is rejected with ArgumentException before anything is sent, because
        // SetProtocol takes the unwrapped Value.
        if (value == null)
          throw new ArgumentException("Argument cannot be null.");
        HandleAsyncError(((OcaTimeSourceBase)o).SetProtocol(value.Value));
      }
    }

    #endregion

    #region Parameters
    string _Parameters;

    event EventHandler<string> _ParametersChanged;
    void OnParametersChanged(string v)
    {
      _Parameters = v;
      OnPropertyChanged(nameof(Parameters));
      _ParametersChanged?.Invoke(this, v);
    }
    public event EventHandler<string> ParametersChanged
    {
      add { lock (EventLock) { _ParametersChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _ParametersChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchParameters()
    {
      var status = await ((OcaTimeSourceBase)o).TryGetParameters();
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        var r = (string)status;  // void or result
        OnParametersChanged(r);
        return;
      }
    }

    public string Parameters
    {
      get => _Parameters;
      set
      {
        // Unlike Protocol and ReferenceType, a string value is passed through without a null
        // check.
        HandleAsyncError(((OcaTimeSourceBase)o).SetParameters(value));
      }
    }

    #endregion

    #region ReferenceType
    OcaTimeReferenceType? _ReferenceType;

    event EventHandler<OcaTimeReferenceType> _ReferenceTypeChanged;
    void OnReferenceTypeChanged(OcaTimeReferenceType v)
    {
      _ReferenceType = v;
      OnPropertyChanged(nameof(ReferenceType));
      _ReferenceTypeChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaTimeReferenceType> ReferenceTypeChanged
    {
      add { lock (EventLock) { _ReferenceTypeChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _ReferenceTypeChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchReferenceType()
    {
      var status = await ((OcaTimeSourceBase)o).TryGetReferenceType();
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        var r = (OcaTimeReferenceType)status;  // void or result
        OnReferenceTypeChanged(r);
        return;
      }
    }

    public OcaTimeReferenceType? ReferenceType
    {
      get => _ReferenceType;
      set
      {
        // Same null guard as Protocol: null throws ArgumentException and no request is made.
        if (value == null)
          throw new ArgumentException("Argument cannot be null.");
        HandleAsyncError(((OcaTimeSourceBase)o).SetReferenceType(value.Value));
      }
    }

    #endregion

    #region ReferenceID
    string _ReferenceID;

    event EventHandler<string> _ReferenceIDChanged;
    void OnReferenceIDChanged(string v)
    {
      _ReferenceID = v;
      OnPropertyChanged(nameof(ReferenceID));
      _ReferenceIDChanged?.Invoke(this, v);
    }
    public event EventHandler<string> ReferenceIDChanged
    {
      add { lock (EventLock) { _ReferenceIDChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _ReferenceIDChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchReferenceID()
    {
      var status = await ((OcaTimeSourceBase)o).TryGetReferenceID();
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        var r = (string)status;  // void or result
        OnReferenceIDChanged(r);
        return;
      }
    }

    public string ReferenceID
    {
      get => _ReferenceID;
      set
      {
        // The cached ReferenceID is updated only when the device's value comes back.
        HandleAsyncError(((OcaTimeSourceBase)o).SetReferenceID(value));
      }
    }

    #endregion

    #region SyncStatus
    OcaTimeSourceSyncStatus? _SyncStatus;

    event EventHandler<OcaTimeSourceSyncStatus> _SyncStatusChanged;
    void OnSyncStatusChanged(OcaTimeSourceSyncStatus v)
    {
      _SyncStatus = v;
      OnPropertyChanged(nameof(SyncStatus));
      _SyncStatusChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaTimeSourceSyncStatus> SyncStatusChanged
    {
      add { lock (EventLock) { _SyncStatusChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _SyncStatusChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchSyncStatus()
    {
      var status = await ((OcaTimeSourceBase)o).TryGetSyncStatus();
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        var r = (OcaTimeSourceSyncStatus)status;  // void or result
        OnSyncStatusChanged(r);
        return;
      }
    }

    /// <summary>
    /// No setter: sync status is only read, through FetchSyncStatus or a change notification.
    /// </summary>
    public OcaTimeSourceSyncStatus? SyncStatus => _SyncStatus;

    #endregion

    #region Initializer

    protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, Byte[] data, OcaPropertyChangeType type)
    {
      // Example: DefLevel 3 with PropertyIndex 4 decodes an OcaTimeReferenceType and calls
      // OnReferenceTypeChanged; DefLevel 2 reaches the agent base for Label or Owner; DefLevel 4
      // or more is ignored.
      if (ID.DefLevel > 3)
      {
        // can't know these properties
      }
      else if (ID.DefLevel < 3)
      {
        // not ourselves
        base.SynchronizeAllPropertiesHandler(ID, data, type);
      }
      else
      {
        // Indices follow the region order, from 1 for Availability to 6 for SyncStatus; any other
        // index matches no case and is ignored.
        switch (ID.PropertyIndex)
        {
          case 1:  // Availability
            OcaTimeSourceAvailability v1;
            EncodersOcaTimeSourceAvailability.OCP1Decode(data, 0, out v1);
            // Every case decodes the payload from offset 0 but applies it only when the change
            // type is CurrentChanged.
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnAvailabilityChanged(v1);
            }
            break;
          case 2:  // Protocol
            OcaTimeProtocol v2;
            EncodersOcaTimeProtocol.OCP1Decode(data, 0, out v2);
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnProtocolChanged(v2);
            }
            break;
          // Parameters and ReferenceID travel as OCP1 strings, using the same decoder as the
          // agent's Label.
          case 3:  // Parameters
            string v3;
            OCP1.DecodeString(data, 0, out v3);
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnParametersChanged(v3);
            }
            break;
          case 4:  // ReferenceType
            OcaTimeReferenceType v4;
            EncodersOcaTimeReferenceType.OCP1Decode(data, 0, out v4);
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnReferenceTypeChanged(v4);
            }
            break;
          case 5:  // ReferenceID
            string v5;
            OCP1.DecodeString(data, 0, out v5);
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnReferenceIDChanged(v5);
            }
            break;
          case 6:  // SyncStatus
            OcaTimeSourceSyncStatus v6;
            EncodersOcaTimeSourceSyncStatus.OCP1Decode(data, 0, out v6);
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnSyncStatusChanged(v6);
            }
            break;
        }
      }
    }

    public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
    {
      // Up to six extra fetches are appended after the base class's, all started before the caller
      // awaits any. A fetch that throws CommandError faults only its own task.
      var l = base.FetchAllProperties(blacklist);
      if (blacklist == null || !blacklist.Contains(nameof(Availability)))
        l.Add(FetchAvailability());
      if (blacklist == null || !blacklist.Contains(nameof(Protocol)))
        l.Add(FetchProtocol());
      if (blacklist == null || !blacklist.Contains(nameof(Parameters)))
        l.Add(FetchParameters());
      // Blacklist entries are C# property names; for example, "ReferenceType" skips
      // FetchReferenceType.
      if (blacklist == null || !blacklist.Contains(nameof(ReferenceType)))
        l.Add(FetchReferenceType());
      if (blacklist == null || !blacklist.Contains(nameof(ReferenceID)))
        l.Add(FetchReferenceID());
      if (blacklist == null || !blacklist.Contains(nameof(SyncStatus)))
        l.Add(FetchSyncStatus());
      return l;
    }

    public override Dictionary<string, object> GetAllOcaPropertyValues()
    {
      // Keys are the property names; nullable values that were never fetched, or that got
      // NotImplemented, appear as null.
      var d = base.GetAllOcaPropertyValues();
      d.Add(nameof(Availability), Availability);
      d.Add(nameof(Protocol), Protocol);
      d.Add(nameof(Parameters), Parameters);
      d.Add(nameof(ReferenceType), ReferenceType);
      d.Add(nameof(ReferenceID), ReferenceID);
      d.Add(nameof(SyncStatus), SyncStatus);
      return d;
    }

    #endregion

    public OcaTimeSourcePropertiesBase(ObjectBase o) : base(o) {}
  }

  public class OcaTimeSourceProperties : OcaTimeSourcePropertiesBase, IRemoteProperties<OcaTimeSource>
  {
    /// <summary>
    /// Casts back to OcaTimeSource, the type the constructor accepts.
    /// </summary>
    public OcaTimeSource GetObject() => (OcaTimeSource)o;
    public OcaTimeSourceProperties(OcaTimeSource o) : base(o) {}
  }
}
