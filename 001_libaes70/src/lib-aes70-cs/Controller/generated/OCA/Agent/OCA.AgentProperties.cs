/*
 * Keeps a local, change-notifying copy of an agent's Label and Owner. Values arrive in two ways:
 * FetchLabel and FetchOwner await a TryGet request, and SynchronizeAllPropertiesHandler decodes
 * incoming change data. Both routes end in OnLabelChanged or OnOwnerChanged. Subclasses extend
 * FetchAllProperties, GetAllOcaPropertyValues and the handler one definition level at a time.
 * Writing Label sends a request without touching the cached value.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;


namespace ZalvaLix.AES70.Controller
{
  public class OcaAgentPropertiesBase : OcaRootPropertiesBase
  {
    /// <summary>
    /// Hides the base class's ClassID; its two entries match the DefLevel of 2 that
    /// SynchronizeAllPropertiesHandler treats as this class's own.
    /// </summary>
    public new static readonly ushort[] ClassID = { 1, 2 };
    public new static readonly ushort ClassVersion = 2;
    
    #region Label
    string _Label;

    event EventHandler<string> _LabelChanged;
    /// <summary>
    /// Stores the value before raising PropertyChanged, so handlers that read Label see the new
    /// value; the typed event fires last.
    /// </summary>
    void OnLabelChanged(string v)
    {
      _Label = v;
      OnPropertyChanged(nameof(Label));
      _LabelChanged?.Invoke(this, v);
    }
    public event EventHandler<string> LabelChanged
    {
      // Only the delegate change happens under EventLock; RegisterPropertyChanged runs after the
      // lock, once for every handler added, and remove mirrors it with UnregisterPropertyChanged.
      add { lock (EventLock) { _LabelChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _LabelChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchLabel()
    {
      var status = await ((OcaAgentBase)o).TryGetLabel();
      // A returned OcaStatus means failure: NotImplemented returns quietly and leaves the cached
      // value as it was, while any other status throws CommandError.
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
        OnLabelChanged(r);
        return;
      }
    }

    public string Label
    {
      get => _Label;
      set
      {
        // Label changes only when a fetch or a change notification brings the device's value back.
        HandleAsyncError(((OcaAgentBase)o).SetLabel(value));
      }
    }

    #endregion

    #region Owner
    uint? _Owner;

    event EventHandler<uint> _OwnerChanged;
    void OnOwnerChanged(uint v)
    {
      _Owner = v;
      OnPropertyChanged(nameof(Owner));
      _OwnerChanged?.Invoke(this, v);
    }
    public event EventHandler<uint> OwnerChanged
    {
      add { lock (EventLock) { _OwnerChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _OwnerChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchOwner()
    {
      var status = await ((OcaAgentBase)o).TryGetOwner();
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        var r = (uint)status;  // void or result
        OnOwnerChanged(r);
        return;
      }
    }

    public uint? Owner => _Owner;

    #endregion

    #region Initializer

    protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, Byte[] data, OcaPropertyChangeType type)
    {
      // Example: DefLevel 1 goes to the base class; DefLevel 2 with PropertyIndex 2 decodes a
      // UInt32 from offset 0 and calls OnOwnerChanged; DefLevel 3 or more is dropped.
      if (ID.DefLevel > 2)
      {
        // can't know these properties
      }
      else if (ID.DefLevel < 2)
      {
        // not ourselves
        base.SynchronizeAllPropertiesHandler(ID, data, type);
      }
      else
      {
        switch (ID.PropertyIndex)
        {
          case 1:  // Label
            string v1;
            OCP1.DecodeString(data, 0, out v1);
            // Other change types are decoded but discarded, and an unlisted PropertyIndex matches
            // no case and is ignored.
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnLabelChanged(v1);
            }
            break;
          case 2:  // Owner
            uint v2;
            OCP1.DecodeUInt32(data, 0, out v2);
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnOwnerChanged(v2);
            }
            break;
        }
      }
    }

    public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
    {
      var l = base.FetchAllProperties(blacklist);
      // A null blacklist fetches everything; the returned tasks are started but not awaited here.
      if (blacklist == null || !blacklist.Contains(nameof(Label)))
        l.Add(FetchLabel());
      if (blacklist == null || !blacklist.Contains(nameof(Owner)))
        l.Add(FetchOwner());
      return l;
    }

    public override Dictionary<string, object> GetAllOcaPropertyValues()
    {
      var d = base.GetAllOcaPropertyValues();
      d.Add(nameof(Label), Label);
      d.Add(nameof(Owner), Owner);
      return d;
    }

    #endregion

    public OcaAgentPropertiesBase(ObjectBase o) : base(o) {}
  }

  public class OcaAgentProperties : OcaAgentPropertiesBase, IRemoteProperties<OcaAgent>
  {
    public OcaAgent GetObject() => (OcaAgent)o;
    public OcaAgentProperties(OcaAgent o) : base(o) {}
  }
}
