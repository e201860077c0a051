/*
 * Wraps remote calls to an agent object on a device by sending each command to this object's
 * number with a fixed method ID. The getters' Try methods return a failing OcaStatus boxed as
 * object, or else the value decoded from the response. Their plain counterparts turn that status
 * into a CommandError. Property name and ID lookups handle definition level 2 and pass lower
 * levels to the root base. OcaAgent adds the IRemoteObject side, which builds and synchronizes a
 * properties object bound to this instance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
  public class OcaAgentBase : OcaRootBase
  {
    public OcaAgentBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }

    /// <summary>
    /// Reads the label with method (2, 1) and no parameters, decoding the string from offset 0 of
    /// the response data.
    /// </summary>
    public async Task<object> TryGetLabel()
    {
      Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 1));
      if (r.status != OcaStatus.OK) return r.status;
      OCP1.DecodeString(r.parameters.data, 0, out string Label);
      return Label;
    }
    
      
    /// <summary>
    /// TryGetLabel only returns a status when it is not OK, so any failure throws here and
    /// otherwise the result is cast back to string.
    /// </summary>
    public async Task<string> GetLabel()
    {
      object ret = await TryGetLabel();
      if (ret is OcaStatus) { OcaStatus status = (OcaStatus)ret; if (status != OcaStatus.OK) throw new CommandError(status); }
      return (string)ret;
    }

    /// <summary>
    /// EncodedLengthString sizes the buffer so that EncodeString fills it exactly, and the buffer
    /// is sent as a single parameter with method (2, 2). The status is returned instead of thrown.
    /// </summary>
    public async Task<OcaStatus> TrySetLabel(string Label)
    {
      Parameters prms;
      {
        byte[] data = new byte[OCP1.EncodedLengthString(Label)];
        uint dataPos = 0;
        dataPos = OCP1.EncodeString(data, dataPos, Label);
        prms = new Parameters(1, data);
      }
      Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 2), prms);
      return r.status;
    }

    public async Task SetLabel(string Label)
    {
      OcaStatus status = await TrySetLabel(Label);
      if (status != OcaStatus.OK) throw new CommandError(status);
    }

    
    
    /// <summary>
    /// Owner is property index 2 but is read through method (2, 3), as a uint32 decoded from offset
    /// 0.
    /// </summary>
    public async Task<object> TryGetOwner()
    {
      Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 3));
      if (r.status != OcaStatus.OK) return r.status;
      OCP1.DecodeUInt32(r.parameters.data, 0, out uint Owner);
      return Owner;
    }
    
      
    public async Task<uint> GetOwner()
    {
      object ret = await TryGetOwner();
      if (ret is OcaStatus) { OcaStatus status = (OcaStatus)ret; if (status != OcaStatus.OK) throw new CommandError(status); }
      return (uint)ret;
    }

    

    
    /// <summary>
    /// The response holds up to two arrays, names then object numbers, and dataPos carries the end
    /// of the first array into the second decode.
    /// </summary>
    public async Task<object> TryGetPath()
    {
      Parameters prms = new Parameters();
      Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 4), prms);
      if (r.status != OcaStatus.OK) return r.status;
      prms = r.parameters;
      uint dataPos = 0; byte paramCount = prms.count; string[] NamePath = default; uint[] ONoPath = default;
      // Extra parameters are ignored. With a count of 1, only NamePath is decoded and ONoPath
      // stays null, and the returned Arguments carries that count so callers can tell which values
      // are set.
      if (paramCount > 2) paramCount = 2;
      if (paramCount >= 1) {
        dataPos = OCP1.DecodeArray(prms.data, dataPos, out NamePath, OCP1.DecodeString);
        if (paramCount >= 2) {
          dataPos = OCP1.DecodeArray(prms.data, dataPos, out ONoPath, OCP1.DecodeUInt32);
        }
      }
      return new Arguments<string[], uint[]>(paramCount, NamePath, ONoPath);
    }
    
      
    public async Task<Arguments<string[], uint[]>> GetPath()
    {
      object ret = await TryGetPath();
      if (ret is OcaStatus) { OcaStatus status = (OcaStatus)ret; if (status != OcaStatus.OK) throw new CommandError(status); }
      return (Arguments<string[], uint[]>)ret;
    }

    public static readonly ushort[] ClassID = new ushort[] {1, 2};
    public static readonly ushort ClassVersion = 2;

    public static List<string> OcaPropertyNames()
    {
      List<string> ret = OcaRootBase.OcaPropertyNames();
      ret.Add("Label");
      ret.Add("Owner");
      return ret;
    }
    public override string GetOcaPropertyName(OcaPropertyID id)
    {
      // For example, id (1, 5) goes to the base, (2, 2) gives "Owner", and (2, 3) or (3, 1) gives
      // null.
      if (id.DefLevel > 2) return null;
      if (id.DefLevel < 2) return base.GetOcaPropertyName(id);
      if (id.PropertyIndex == 1) return "Label";
      if (id.PropertyIndex == 2) return "Owner";
      return null;
    }

    public override OcaPropertyID? GetOcaPropertyID(string name)
    {
      switch (name)
      {
        case "Label": return new OcaPropertyID(2, 1);
        case "Owner": return new OcaPropertyID(2, 2);
        default: return base.GetOcaPropertyID(name);
      }
    }

    public override List<string> GetAllOcaPropertyNames()
    {
      return OcaPropertyNames();
    }

    /// <summary>
    /// Probes a level 2 property by calling its getter: index 1 via (2, 1) and index 2 via (2, 3).
    /// OK means it exists, NotImplemented means it does not, and any other status throws.
    /// </summary>
    public override async Task<bool> PropertyExists(OcaPropertyID id)
    {
      if (id.DefLevel > 2) return false;
      if (id.DefLevel < 2) return await base.PropertyExists(id);
      Response r;
      Parameters prms;
      prms = new Parameters();
      if (id.PropertyIndex == 1) r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 1), prms);
      else if (id.PropertyIndex == 2) r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 3), prms);
      else return false;
      if (r.status == OcaStatus.OK) return true;
      if (r.status == OcaStatus.NotImplemented) return false;
      throw new CommandError(r.status);
    }
  }

  public class OcaAgent : OcaAgentBase, IRemoteObject
  {
    public OcaAgentProperties CreateProperties()
    {
      return new OcaAgentProperties(this);
    }
    public OcaAgent(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }

    ObjectPropertiesBase IRemoteObject.CreateProperties()
    {
      return this.CreateProperties();
    }

    /// <summary>
    /// Builds a new properties object on every call and awaits its synchronization, skipping names
    /// in blacklist, before returning it.
    /// </summary>
    public async Task<OcaAgentProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
      OcaAgentProperties o = this.CreateProperties();
      await Task.WhenAll(o.SynchronizeAllProperties(blacklist));
      return o;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
    {
      return await this.FetchProperties(blacklist);
    }
  }
}
