/*
 * Controller-side proxy for a remote stream network object. It builds an
 * OcaStreamNetworkProperties object and fills it by synchronizing every property except those
 * named in an optional blacklist.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaStreamNetwork : OcaStreamNetworkBase, IRemoteObject
{
    public OcaStreamNetworkProperties CreateProperties()
    {
        return new OcaStreamNetworkProperties(this);
    }

    public OcaStreamNetwork(Device device, uint ObjectNumber) : base(device, ObjectNumber)
    {
    }

    ObjectPropertiesBase IRemoteObject.CreateProperties()
    {
        return CreateProperties();
    }

    public async Task<OcaStreamNetworkProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        // A new properties object is made per call, and all the synchronization work that
        // SynchronizeAllProperties returns is awaited before it is returned.
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
    {
        return await FetchProperties(blacklist);
    }
}
