/*
 * Controller-side proxy for the root class of device objects. Each Try method sends one request to
 * this object number on its device and returns either the non-OK status or the decoded result; the
 * matching plain method turns a status into CommandError. Name and ID lookups cover definition
 * level 1, indexes 1 to 5. The OcaPropertyChanged event subscribes on the device when its first
 * handler is added and unsubscribes when the last is removed, and errors from those unawaited
 * calls are reported through AsyncError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel; // INotifyPropertyChanged
using System.Linq;

using System.Threading.Tasks;

using ZalvaLix.AES70;

namespace ZalvaLix.AES70.Controller;

public class OcaRootBase: ObjectBase
{
  public static readonly ushort[] ClassID = new ushort[]{0x1};
  public static readonly ushort ClassVersion = 0x2;

  /// <summary>
  /// The result is boxed as object so one return can carry either an OcaStatus or the decoded
  /// OcaClassIdentification; callers tell them apart by pattern matching.
  /// </summary>
  public async Task<object> TryGetClassIdentification()
  {
    Response rsp = await device.SendCommandRrq(ObjectNumber,
        new OcaMethodID(1, 1)); //[ClassID : ObjectProperties : Root : xOCC]
    if (rsp.status != OcaStatus.OK) return rsp.status;
    OcaClassIdentification.OCP1Decode(rsp.parameters.data, 0u, out OcaClassIdentification classIdentification);
    return classIdentification;
  }

  public async Task<OcaClassIdentification> GetClassIdentification()
  {
    object o = await TryGetClassIdentification();
    // The Try method only returns a status when it is not OK, so any status here ends in
    // CommandError; otherwise the boxed value is cast back.
    if (o is OcaStatus st) if (st != OcaStatus.OK) throw new CommandError(st);
    return (OcaClassIdentification)o;
  }

  public async Task<object> TryGetLockable()
  {
    Response rsp = await device.SendCommandRrq(ObjectNumber,
        new OcaMethodID(1, 2)); //[Lockable : ObjectProperties : Root : xOCC]
    if (rsp.status != OcaStatus.OK) return rsp.status;
    OCP1.DecodeBoolean(rsp.parameters.data, 0u, out bool lockable);
    return lockable;
  }

  public async Task<bool> GetLockable()
  {
    object o = await TryGetLockable();
    if (o is OcaStatus st) if (st != OcaStatus.OK) throw new CommandError(st);
    return (bool)o;
  }

  public async Task<OcaStatus> TryLockTotal()
  {
    Response rsp = await device.SendCommandRrq(ObjectNumber,
        new OcaMethodID(1, 3)); //[LockTotal : ObjectProperties : Root : xOCC]
    // Only the status matters here; no payload is decoded.
    return rsp.status;
  }

  public async Task LockTotal()
  {
    OcaStatus o = await TryLockTotal();
    if (o != OcaStatus.OK) throw new CommandError(o);
  }

  public async Task<OcaStatus> TryUnlock()
  {
    Response rsp = await device.SendCommandRrq(ObjectNumber,
        new OcaMethodID(1, 4)); //[Unlock : ObjectProperties : Root : xOCC]
    return rsp.status;
  }

  public async Task Unlock()
  {
    OcaStatus o = await TryUnlock();
    if (o != OcaStatus.OK) throw new CommandError(o);
  }

  public async Task<object> TryGetRole()
  {
    Response rsp = await device.SendCommandRrq(ObjectNumber,
        new OcaMethodID(1, 5)); //[Role : ObjectProperties : Root : xOCC]
    if (rsp.status != OcaStatus.OK) return rsp.status;
    OCP1.DecodeString(rsp.parameters.data, 0u, out string role);
    return role;
  }

  public async Task<string> GetRole()
  {
    object o = await TryGetRole();
    if (o is OcaStatus st) if (st != OcaStatus.OK) throw new CommandError(st);
    return (string)o;
  }

  public async Task<OcaStatus> TryLockReadonly()
  {
    Response rsp = await device.SendCommandRrq(ObjectNumber,
        new OcaMethodID(1, 6)); //[LockReadonly : ObjectProperties : Root : xOCC]
    return rsp.status;
  }

  public async Task LockReadonly()
  {
    OcaStatus o = await TryLockReadonly();
    if (o != OcaStatus.OK) throw new CommandError(o);
  }

  /// <summary>
  /// Private backing field for OcaPropertyChanged; it is null exactly when no handler is attached,
  /// which decides when to subscribe and unsubscribe.
  /// </summary>
  private event EventHandler<Tuple<OcaPropertyID, byte[], OcaPropertyChangeType>>?
      _OcaPropertyChanged;

  private void _OcaPropertyChangedHandler(object? sender, Parameters p)
  {
    // Copying to a local keeps a concurrent remove from nulling the field between the check and
    // the call.
    var handler = _OcaPropertyChanged;
    // Perhaps someone has unregistered us in the meantime
    if (handler is null) return;
    UInt32 pos = 0u;
    pos = OcaPropertyID.OCP1Decode(p.data, pos, out OcaPropertyID propertyID);
    // Need to split up value into binary form and type of change
    int len = p.data.Length-(int)pos-1;
    Byte[] value = new Byte[len];
    Buffer.BlockCopy(p.data, (int)pos, value, 0, len);
    pos += (UInt32)len;
    EncodersOcaPropertyChangeType.OCP1Decode(p.data, pos, out OcaPropertyChangeType type);
    // Call all attached event handlers
    handler(this, new Tuple<OcaPropertyID, Byte[], OcaPropertyChangeType>(propertyID, value, type));
  }

  // This must be an event of OcaRootBase, not of OcaRoot, because OcaBlock is
  // derived from OcaRootBase only so OcaPropertyChanged must be accessible from
  // bobs of type OcaRootBase
  public event EventHandler<Tuple<OcaPropertyID, Byte[], OcaPropertyChangeType>>?
  OcaPropertyChanged
  {
    // The null check and the add run under EventLock, so only the transition from no handlers to
    // one starts a Subscribe.
    add
    {
      lock(EventLock)
      {
        if (_OcaPropertyChanged == null)
        {
          HandleAsyncError(device.Subscribe(
                new OcaEvent(ObjectNumber, new OcaEventID(1, 1)),
                _OcaPropertyChangedHandler));
        }
        _OcaPropertyChanged += value;
      }
    }
    remove
    {
      lock(EventLock)
      {
        _OcaPropertyChanged -= value;
        // Unsubscribe is sent only once the last handler is gone, mirroring the single Subscribe
        // in add.
        if (_OcaPropertyChanged == null)
        {
          HandleAsyncError(device.Unsubscribe(
                new OcaEvent(ObjectNumber, new OcaEventID(1, 1)),
                _OcaPropertyChangedHandler));
        }
      }
    }
  }

  /// <summary>
  /// Hides the ObjectBase list and extends it; GetAllOcaPropertyNames returns this list for
  /// instances.
  /// </summary>
  public new static List<string> OcaPropertyNames()
  {
    List<string> lst = ObjectBase.OcaPropertyNames();
    lst.Add("Lockable");
    lst.Add("Role");
    return lst;
  }

  /// <summary>
  /// Levels above 1 belong to derived classes and yield null; levels below 1 go to the base, which
  /// also yields null. For example, level 1, index 5 gives "Role".
  /// </summary>
  public override string? GetOcaPropertyName(OcaPropertyID id)
  {
    if (id.DefLevel > 1) return null;
    if (id.DefLevel < 1) return base.GetOcaPropertyName(id);

    if (id.PropertyIndex == 1) return "ClassID";
    if (id.PropertyIndex == 2) return "ClassVersion";
    if (id.PropertyIndex == 3) return "ObjectNumber";
    if (id.PropertyIndex == 4) return "Lockable";
    if (id.PropertyIndex == 5) return "Role";
    return null;
  }

  /// <summary>
  /// Inverse of GetOcaPropertyName; unknown names fall through to the base, which returns null.
  /// </summary>
  public override OcaPropertyID? GetOcaPropertyID(string name)
  {
    if (name == "ClassID") return new OcaPropertyID(1, 1);
    if (name == "ClassVersion") return new OcaPropertyID(1, 2);
    if (name == "ObjectNumber") return new OcaPropertyID(1, 3);
    if (name == "Lockable") return new OcaPropertyID(1, 4);
    if (name == "Role") return new OcaPropertyID(1, 5);
    return base.GetOcaPropertyID(name);
  }

  public override List<string> GetAllOcaPropertyNames() {return OcaPropertyNames();}

  public OcaRootBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) {}

  /// <summary>
  /// Only Lockable (index 4) and Role (index 5) are probed by calling their getter; other level-1
  /// indexes return false without contacting the device. OK means true, NotImplemented means false,
  /// any other status throws CommandError.
  /// </summary>
  public override async Task<bool> PropertyExists(OcaPropertyID id)
  {
    if (id.DefLevel > 1) return false;
    if (id.DefLevel < 1) return await base.PropertyExists(id);

    Response rsp;
    Parameters prms = new Parameters();

    switch (id.PropertyIndex)
    {
      case 4: rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(1, 2), prms); break;
      case 5: rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(1, 5), prms); break;
      default: return false;
    }
    if (rsp.status == OcaStatus.OK) return true;
    if (rsp.status == OcaStatus.NotImplemented) return false;
    throw new CommandError(rsp.status);
  }
  
  /// <summary>
  /// Uses GetRole as a probe: BadONo means the device does not know this object number, so false;
  /// other CommandErrors and any other exception propagate.
  /// </summary>
  public async Task<bool> Exists()
  {
    try
    {
      await GetRole();
      return true;
    }
    catch (CommandError e)
    {
      if (e.Status == OcaStatus.BadONo) return false;
      throw;
    }
  }
}
