/*
 * Ties a remote 8-bit signed actuator to its own properties type. FetchProperties builds an empty
 * holder, starts every property synchronization at the same time and awaits the full set before
 * handing the holder back.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaInt8Actuator : OcaInt8ActuatorBase, IRemoteObject
{
    public OcaInt8ActuatorProperties CreateProperties()
      => new OcaInt8ActuatorProperties(this);

    public OcaInt8Actuator(Device device, OcaUint32 ObjectNumber)
        : base(device, ObjectNumber)
    {}

    ObjectPropertiesBase IRemoteObject.CreateProperties()
      => CreateProperties();
    public async Task<OcaInt8ActuatorProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }
    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
      => await FetchProperties(blacklist);
}
