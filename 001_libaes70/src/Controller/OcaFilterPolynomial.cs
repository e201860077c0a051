/*
 * Client-side proxy for one remote OcaFilterPolynomial object. CreateProperties builds its typed
 * properties object, and FetchProperties fills it by awaiting all SynchronizeAllProperties tasks
 * together before returning it. The explicit IRemoteObject members forward to these, typed as
 * ObjectPropertiesBase.
 */
namespace ZalvaLix.AES70.Controller;

using System.Collections.Generic;
using System.Threading.Tasks;

using ZalvaLix.AES70;

[Class( [0, 0, 0, 0, 0, 0, 0, 0], [1, 1, 1, 11], 2)]
public class OcaFilterPolynomial : OcaFilterPolynomialBase, IRemoteObject
{
    public new OcaFilterPolynomialProperties CreateProperties() => new( this );

    public OcaFilterPolynomial(Device device, uint ObjectNumber)
        : base(device, ObjectNumber) {}


    ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

    public async Task<OcaFilterPolynomialProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var properties = CreateProperties();
        await Task.WhenAll( properties.SynchronizeAllProperties(blacklist) );
        return properties;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
        => await FetchProperties(blacklist);
}
