/*
 * Client-side proxy for one remote OcaFilterFIR object. CreateProperties builds a typed properties
 * object for it, and FetchProperties fills that object by awaiting all of its synchronisation
 * tasks together.
 */
namespace ZalvaLix.AES70.Controller;

using System.Collections.Generic;
using System.Threading.Tasks;

using ZalvaLix.AES70;

[Class( [0, 0, 0, 0, 0, 0, 0, 0], [1, 1, 1, 12], 2)]
public class OcaFilterFIR : OcaFilterFIRBase, IRemoteObject
{
    public new OcaFilterFIRProperties CreateProperties() => new( this );

    public OcaFilterFIR(Device device, uint ObjectNumber)
        : base(device, ObjectNumber) {}


    ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

    /// <summary>
    /// The blacklist, which may be null, is passed to SynchronizeAllProperties unchanged, and the
    /// properties object is returned only after every task has finished.
    /// </summary>
    public async Task<OcaFilterFIRProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var properties = CreateProperties();
        await Task.WhenAll( properties.SynchronizeAllProperties(blacklist) );
        return properties;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
        => await FetchProperties(blacklist);
}
