/*
 * Wraps the control network object's level 3 getter. TryGetControlProtocol returns a failing
 * status boxed as object or the decoded protocol, and GetControlProtocol throws CommandError on
 * failure. Name and ID lookups cover level 3 and defer lower levels to the application network
 * base. OcaControlNetwork adds properties creation and fetching for IRemoteObject.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
  public class OcaControlNetworkBase : OcaApplicationNetworkBase
  {

    public OcaControlNetworkBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) {}

    public async Task<object> TryGetControlProtocol()
    {
      Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1));
      if (r.status != OcaStatus.OK) return r.status;
      // The protocol is decoded by its own encoder class from offset 0 of the response data.
      EncodersOcaNetworkControlProtocol.OCP1Decode(r.parameters.data, 0, out OcaNetworkControlProtocol Protocol);
      return Protocol;
    }
    
      
    public async Task<OcaNetworkControlProtocol> GetControlProtocol()
    {
      object ret = await TryGetControlProtocol();
      if (ret is OcaStatus) { OcaStatus status = (OcaStatus)ret; if (status != OcaStatus.OK) throw new CommandError(status); }
      return (OcaNetworkControlProtocol)ret;
    }

    
    public static readonly ushort[] ClassID = new ushort[] {1, 4, 1};
    public static readonly ushort ClassVersion = 1;

    /// <summary>
    /// new hides the base's static list, and the result is the base names with "Protocol" appended.
    /// </summary>
    public static new List<string> OcaPropertyNames()
    {
      List<string> ret = OcaApplicationNetworkBase.OcaPropertyNames();
      ret.Add("Protocol");
      return ret;
    }
    public override string GetOcaPropertyName(OcaPropertyID id)
    {
      // For example, (2, 1) goes to the base, (3, 1) gives "Protocol", and (3, 2) or (4, 1) gives
      // null.
      if (id.DefLevel > 3) return null;
      if (id.DefLevel < 3) return base.GetOcaPropertyName(id);
      if (id.PropertyIndex == 1) return "Protocol";
      return null;
    }

    public override OcaPropertyID? GetOcaPropertyID(string name)
    {
      if (name == "Protocol") return new OcaPropertyID(3, 1);
      return base.GetOcaPropertyID(name);
    }

    public override List<string> GetAllOcaPropertyNames()
    {
      return OcaPropertyNames();
    }

    public override async Task<bool> PropertyExists(OcaPropertyID id)
    {
      if (id.DefLevel > 3) return false;
      if (id.DefLevel < 3) return await base.PropertyExists(id);
      Response r;
      Parameters prms;
      prms = new Parameters();
      // Protocol's existence is probed by calling its getter (3, 1). NotImplemented yields false
      // and other failures throw CommandError.
      if (id.PropertyIndex == 1) r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), prms);
      else return false;
      if (r.status == OcaStatus.OK) return true;
      if (r.status == OcaStatus.NotImplemented) return false;
      throw new CommandError(r.status);
    }
  }

  public class OcaControlNetwork : OcaControlNetworkBase, IRemoteObject
  {
    public OcaControlNetworkProperties CreateProperties()
    {
      return new OcaControlNetworkProperties(this);
    }
    public OcaControlNetwork(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }

    ObjectPropertiesBase IRemoteObject.CreateProperties()
    {
      return this.CreateProperties();
    }

    /// <summary>
    /// Builds a new OcaControlNetworkProperties and awaits its synchronization, skipping
    /// blacklisted names.
    /// </summary>
    public async Task<OcaControlNetworkProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
      OcaControlNetworkProperties o = this.CreateProperties();
      await Task.WhenAll(o.SynchronizeAllProperties(blacklist));
      return o;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
    {
      return await this.FetchProperties(blacklist);
    }
  }
}
