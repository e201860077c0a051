/*
 * Ties a remote 32-bit integer actuator to its own properties type. FetchProperties builds an
 * empty holder, starts all of its property synchronizations together and awaits every one before
 * returning the holder to the caller.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaInt32Actuator : OcaInt32ActuatorBase, IRemoteObject
{
    public OcaInt32ActuatorProperties CreateProperties()
      => new OcaInt32ActuatorProperties(this);

    public OcaInt32Actuator(Device device, OcaUint32 ObjectNumber)
        : base(device, ObjectNumber)
    {}

    ObjectPropertiesBase IRemoteObject.CreateProperties()
      => CreateProperties();
    public async Task<OcaInt32ActuatorProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }
    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
      => await FetchProperties(blacklist);
}
