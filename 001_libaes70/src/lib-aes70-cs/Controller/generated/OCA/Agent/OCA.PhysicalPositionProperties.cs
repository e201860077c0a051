/*
 * Extends the agent property cache with a physical position's coordinate system, field flags and
 * position descriptor, plus the descriptor's minimum and maximum. It follows the base's pattern:
 * the Fetch methods and SynchronizeAllPropertiesHandler both feed the OnXChanged methods, which
 * store a value and raise PropertyChanged and a typed event. Notifications at definition level 3
 * are handled here, and lower levels pass to the agent base, so Label and Owner keep updating.
 * Only PositionDescriptor can be written; its setter sends a request and waits for the device's
 * value to come back.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;


namespace ZalvaLix.AES70.Controller
{
  public class OcaPhysicalPositionPropertiesBase : OcaAgentPropertiesBase
  {
    /// <summary>
    /// Three entries, so this class owns DefLevel 3 in SynchronizeAllPropertiesHandler;
    /// ClassVersion 1 hides the agent base's 2.
    /// </summary>
    public new static readonly ushort[] ClassID = { 1, 2, 17 };
    public new static readonly ushort ClassVersion = 1;
    
    #region CoordinateSystem
    OcaPositionCoordinateSystem? _CoordinateSystem;

    event EventHandler<OcaPositionCoordinateSystem> _CoordinateSystemChanged;
    void OnCoordinateSystemChanged(OcaPositionCoordinateSystem v)
    {
      _CoordinateSystem = v;
      OnPropertyChanged(nameof(CoordinateSystem));
      _CoordinateSystemChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaPositionCoordinateSystem> CoordinateSystemChanged
    {
      add { lock (EventLock) { _CoordinateSystemChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _CoordinateSystemChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchCoordinateSystem()
    {
      var status = await ((OcaPhysicalPositionBase)o).TryGetCoordinateSystem();
      // NotImplemented leaves the cached coordinate system unchanged; any other error status
      // throws CommandError.
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        var r = (OcaPositionCoordinateSystem)status;  // void or result
        OnCoordinateSystemChanged(r);
        return;
      }
    }

    public OcaPositionCoordinateSystem? CoordinateSystem => _CoordinateSystem;

    #endregion

    #region PositionDescriptorFieldFlags
    /// <summary>
    /// Not nullable, unlike the other cached values, so before any fetch it holds the type's
    /// default rather than null.
    /// </summary>
    OcaBitSet16 _PositionDescriptorFieldFlags;

    event EventHandler<OcaBitSet16> _PositionDescriptorFieldFlagsChanged;
    void OnPositionDescriptorFieldFlagsChanged(OcaBitSet16 v)
    {
      _PositionDescriptorFieldFlags = v;
      OnPropertyChanged(nameof(PositionDescriptorFieldFlags));
      _PositionDescriptorFieldFlagsChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaBitSet16> PositionDescriptorFieldFlagsChanged
    {
      add { lock (EventLock) { _PositionDescriptorFieldFlagsChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _PositionDescriptorFieldFlagsChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchPositionDescriptorFieldFlags()
    {
      var status = await ((OcaPhysicalPositionBase)o).TryGetPositionDescriptorFieldFlags();
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        var r = (OcaBitSet16)status;  // void or result
        OnPositionDescriptorFieldFlagsChanged(r);
        return;
      }
    }

    public OcaBitSet16 PositionDescriptorFieldFlags => _PositionDescriptorFieldFlags;

    #endregion

    #region PositionDescriptor
    OcaPositionDescriptor _PositionDescriptor;

    event EventHandler<OcaPositionDescriptor> _PositionDescriptorChanged;
    void OnPositionDescriptorChanged(OcaPositionDescriptor v)
    {
      _PositionDescriptor = v;
      OnPropertyChanged(nameof(PositionDescriptor));
      _PositionDescriptorChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaPositionDescriptor> PositionDescriptorChanged
    {
      add { lock (EventLock) { _PositionDescriptorChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _PositionDescriptorChanged -= value; } UnregisterPropertyChanged(); }
    }

    /// <summary>
    /// Plain fields set only by FetchPositionDescriptor; no event fires when they change,
    /// notifications never update them, and GetAllOcaPropertyValues leaves them out.
    /// </summary>
    public OcaPositionDescriptor MinPositionDescriptor;
    public OcaPositionDescriptor MaxPositionDescriptor;
    public async Task FetchPositionDescriptor()
    {
      var status = await ((OcaPhysicalPositionBase)o).TryGetPositionDescriptor();
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        // The reply carries up to three values, and Item1 is the current descriptor. Example: a
        // reply with Count 2 sets MinPositionDescriptor but leaves MaxPositionDescriptor at
        // whatever it held before.
        var r = (Arguments<OcaPositionDescriptor, OcaPositionDescriptor, OcaPositionDescriptor>)status;  // void or result
        OnPositionDescriptorChanged(r.Item1);
        if (r.Count > 1)
          MinPositionDescriptor = r.Item2;
        if (r.Count > 2)
          MaxPositionDescriptor = r.Item3;
        return;
      }
    }

    public OcaPositionDescriptor PositionDescriptor
    {
      get => _PositionDescriptor;
      set
      {
        // The cached descriptor changes only when a change notification or a later fetch returns
        // it.
        HandleAsyncError(((OcaPhysicalPositionBase)o).SetPositionDescriptor(value));
      }
    }

    #endregion

    #region Initializer

    protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, Byte[] data, OcaPropertyChangeType type)
    {
      // DefLevel 3 is this class; levels 1 and 2 go to the agent base, and anything deeper is
      // ignored.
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
        switch (ID.PropertyIndex)
        {
          case 1:  // CoordinateSystem
            OcaPositionCoordinateSystem v1;
            EncodersOcaPositionCoordinateSystem.OCP1Decode(data, 0, out v1);
            // Only CurrentChanged updates the cache; other change types are decoded and dropped.
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnCoordinateSystemChanged(v1);
            }
            break;
          case 2:  // PositionDescriptorFieldFlags
            OcaBitSet16 v2;
            OCP1.DecodeBitSet16<OcaBitSet16>(data, 0, out v2);
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnPositionDescriptorFieldFlagsChanged(v2);
            }
            break;
          // Notifications carry only the current descriptor, so the limits from the last fetch
          // stay as they were.
          case 3:  // PositionDescriptor
            OcaPositionDescriptor v3;
            OcaPositionDescriptor.OCP1Decode(data, 0, out v3);
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnPositionDescriptorChanged(v3);
            }
            break;
        }
      }
    }

    public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
    {
      // Base tasks come first, then the three position fetches; a blacklist entry such as
      // "PositionDescriptor" skips that fetch.
      var l = base.FetchAllProperties(blacklist);
      if (blacklist == null || !blacklist.Contains(nameof(CoordinateSystem)))
        l.Add(FetchCoordinateSystem());
      if (blacklist == null || !blacklist.Contains(nameof(PositionDescriptorFieldFlags)))
        l.Add(FetchPositionDescriptorFieldFlags());
      if (blacklist == null || !blacklist.Contains(nameof(PositionDescriptor)))
        l.Add(FetchPositionDescriptor());
      return l;
    }

    public override Dictionary<string, object> GetAllOcaPropertyValues()
    {
      var d = base.GetAllOcaPropertyValues();
      d.Add(nameof(CoordinateSystem), CoordinateSystem);
      d.Add(nameof(PositionDescriptorFieldFlags), PositionDescriptorFieldFlags);
      d.Add(nameof(PositionDescriptor), PositionDescriptor);
      return d;
    }

    #endregion

    public OcaPhysicalPositionPropertiesBase(ObjectBase o) : base(o) {}
  }

  public class OcaPhysicalPositionProperties : OcaPhysicalPositionPropertiesBase, IRemoteProperties<OcaPhysicalPosition>
  {
    /// <summary>
    /// Casts back to OcaPhysicalPosition, the type the constructor requires.
    /// </summary>
    public OcaPhysicalPosition GetObject() => (OcaPhysicalPosition)o;
    public OcaPhysicalPositionProperties(OcaPhysicalPosition o) : base(o) {}
  }
}
