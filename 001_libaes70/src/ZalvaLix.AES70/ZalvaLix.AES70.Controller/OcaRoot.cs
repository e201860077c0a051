/*
 * Wraps a device object so its properties can be read as an OcaRootProperties; FetchProperties
 * builds a new properties object, runs SynchronizeAllProperties and waits for every returned task.
 * The explicit IRemoteObject members forward to the typed ones so ObjectTree can call them through
 * the interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel; // INotifyPropertyChanged

using System.Threading.Tasks;

using ZalvaLix.AES70;

namespace ZalvaLix.AES70.Controller;

public class OcaRoot: OcaRootBase, IRemoteObject
{
  public OcaRoot(Device device, uint ObjectNumber) : base(device, ObjectNumber) {}

  public OcaRootProperties CreateProperties()
  {
    return new OcaRootProperties(this);
  }

  ObjectPropertiesBase IRemoteObject.CreateProperties()
  {
    return CreateProperties();
  }

  public async Task<OcaRootProperties> FetchProperties(HashSet<string>? blacklist = null)
  {
    OcaRootProperties p = CreateProperties();
    // SynchronizeAllProperties registers the change handler before fetching; each call returns a
    // fresh, uncached object.
    await Task.WhenAll(p.SynchronizeAllProperties(blacklist));
    return p;
  }

  async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
  {
    return await FetchProperties(blacklist);
  }
}
