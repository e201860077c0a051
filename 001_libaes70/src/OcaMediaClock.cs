/*
 * Controller-side proxy for a remote media clock. It builds an OcaMediaClockProperties object for
 * itself and fills it by synchronizing every property except those named in an optional blacklist.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaMediaClock : OcaMediaClockBase, IRemoteObject
{
    public OcaMediaClockProperties CreateProperties()
    {
        return new OcaMediaClockProperties(this);
    }

    public OcaMediaClock(Device device, uint ObjectNumber) : base(device, ObjectNumber)
    {
    }

    ObjectPropertiesBase IRemoteObject.CreateProperties()
    {
        return CreateProperties();
    }

    public async Task<OcaMediaClockProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        // Each call creates a new properties object and awaits all the synchronization work that
        // SynchronizeAllProperties returns before handing it back.
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
    {
        return await FetchProperties(blacklist);
    }
}
