/*
 * Ties a remote 64-bit integer actuator to its own properties type. FetchProperties builds an
 * empty holder, fires off all of its property synchronizations concurrently and awaits them all
 * before returning the holder.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaInt64Actuator : OcaInt64ActuatorBase, IRemoteObject
{
    public OcaInt64ActuatorProperties CreateProperties()
      => new OcaInt64ActuatorProperties(this);

    public OcaInt64Actuator(Device device, OcaUint32 ObjectNumber)
        : base(device, ObjectNumber)
    {}

    ObjectPropertiesBase IRemoteObject.CreateProperties()
      => CreateProperties();
    public async Task<OcaInt64ActuatorProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }
    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
      => await FetchProperties(blacklist);
}
