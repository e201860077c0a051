/*
 * Client-side proxy for one remote OcaFilterParametric object. CreateProperties builds its typed
 * properties object, and FetchProperties fills it by awaiting all SynchronizeAllProperties tasks
 * together. The explicit IRemoteObject members forward to these and return the same objects typed
 * as ObjectPropertiesBase.
 */
namespace ZalvaLix.AES70.Controller;

using System.Collections.Generic;
using System.Threading.Tasks;

using ZalvaLix.AES70;

[Class( [0, 0, 0, 0, 0, 0, 0, 0], [1, 1, 1, 10], 2)]
public class OcaFilterParametric : OcaFilterParametricBase, IRemoteObject
{
    public new OcaFilterParametricProperties CreateProperties() => new( this );

    public OcaFilterParametric(Device device, uint ObjectNumber)
        : base(device, ObjectNumber) {}


    ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

    public async Task<OcaFilterParametricProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var properties = CreateProperties();
        await Task.WhenAll( properties.SynchronizeAllProperties(blacklist) );
        return properties;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
        => await FetchProperties(blacklist);
}
