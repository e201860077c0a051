/*
 * Links a remote OcaSummingPoint to its properties type. CreateProperties returns an empty holder
 * bound to this object, and FetchProperties fills it by running every property synchronization
 * concurrently and awaiting all of them before returning.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaSummingPoint : OcaSummingPointBase, IRemoteObject
{
    public OcaSummingPointProperties CreateProperties()
      => new OcaSummingPointProperties(this);

    public OcaSummingPoint(Device device, OcaUint32 ObjectNumber)
        : base(device, ObjectNumber)
    {}

    ObjectPropertiesBase IRemoteObject.CreateProperties()
      => CreateProperties();
    public async Task<OcaSummingPointProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }
    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
      => await FetchProperties(blacklist);
}
