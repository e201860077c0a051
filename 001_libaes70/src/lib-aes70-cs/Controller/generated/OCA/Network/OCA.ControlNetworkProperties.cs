/*
 * Adds the control network's protocol to the cached properties of its application-network base.
 * FetchProtocol and change notifications at definition level 3 both end in OnProtocolChanged,
 * which stores the value and raises PropertyChanged and ProtocolChanged; lower levels go to the
 * base handler. The property has no setter, so it can only be read.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;


namespace ZalvaLix.AES70.Controller
{
  public class OcaControlNetworkPropertiesBase : OcaApplicationNetworkPropertiesBase
  {
    /// <summary>
    /// {1, 4, 1} has three entries, so this class decodes DefLevel 3 itself.
    /// </summary>
    public new static readonly ushort[] ClassID = { 1, 4, 1 };
    public new static readonly ushort ClassVersion = 1;
    
    #region Protocol
    OcaNetworkControlProtocol? _Protocol;

    event EventHandler<OcaNetworkControlProtocol> _ProtocolChanged;
    void OnProtocolChanged(OcaNetworkControlProtocol v)
    {
      _Protocol = v;
      OnPropertyChanged(nameof(Protocol));
      _ProtocolChanged?.Invoke(this, v);
    }
    public event EventHandler<OcaNetworkControlProtocol> ProtocolChanged
    {
      add { lock (EventLock) { _ProtocolChanged += value; } RegisterPropertyChanged(); }
      remove { lock (EventLock) { _ProtocolChanged -= value; } UnregisterPropertyChanged(); }
    }

    public async Task FetchProtocol()
    {
      // The device call is TryGetControlProtocol although the cached property is named Protocol.
      // NotImplemented leaves it null, and other error statuses throw CommandError.
      var status = await ((OcaControlNetworkBase)o).TryGetControlProtocol();
      if (status is OcaStatus errorStatus)
      {
        if (errorStatus == OcaStatus.NotImplemented)
          return;
        else
          throw new CommandError(errorStatus);
      }
      else
      {
        var r = (OcaNetworkControlProtocol)status;  // void or result
        OnProtocolChanged(r);
        return;
      }
    }

    public OcaNetworkControlProtocol? Protocol => _Protocol;

    #endregion

    #region Initializer

    protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, Byte[] data, OcaPropertyChangeType type)
    {
      // Example: DefLevel 3 with PropertyIndex 1 decodes an OcaNetworkControlProtocol and calls
      // OnProtocolChanged; DefLevel 1 or 2 goes to the base; any other index or a deeper level is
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
          case 1:  // Protocol
            OcaNetworkControlProtocol v1;
            EncodersOcaNetworkControlProtocol.OCP1Decode(data, 0, out v1);
            // Change types other than CurrentChanged are decoded and discarded.
            if (type == OcaPropertyChangeType.CurrentChanged)
            {
              OnProtocolChanged(v1);
            }
            break;
        }
      }
    }

    public override List<Task> FetchAllProperties(HashSet<string> blacklist = null)
    {
      var l = base.FetchAllProperties(blacklist);
      // Skipped when the blacklist holds "Protocol"; otherwise the task joins the base list
      // unawaited.
      if (blacklist == null || !blacklist.Contains(nameof(Protocol)))
        l.Add(FetchProtocol());
      return l;
    }

    public override Dictionary<string, object> GetAllOcaPropertyValues()
    {
      var d = base.GetAllOcaPropertyValues();
      d.Add(nameof(Protocol), Protocol);
      return d;
    }

    #endregion

    public OcaControlNetworkPropertiesBase(ObjectBase o) : base(o) {}
  }

  public class OcaControlNetworkProperties : OcaControlNetworkPropertiesBase, IRemoteProperties<OcaControlNetwork>
  {
    public OcaControlNetwork GetObject() => (OcaControlNetwork)o;
    public OcaControlNetworkProperties(OcaControlNetwork o) : base(o) {}
  }
}
