/*
 * Binds a remote boolean actuator to its own properties type. FetchProperties creates an empty
 * holder, runs all of its synchronization tasks at once and waits for every one before returning
 * it. The blacklist, null or not, goes straight to SynchronizeAllProperties.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaBooleanActuator : OcaBooleanActuatorBase, IRemoteObject
{
    public OcaBooleanActuatorProperties CreateProperties()
      => new OcaBooleanActuatorProperties(this);

    public OcaBooleanActuator(Device device, OcaUint32 ObjectNumber)
        : base(device, ObjectNumber)
    {}

    ObjectPropertiesBase IRemoteObject.CreateProperties()
      => CreateProperties();
    public async Task<OcaBooleanActuatorProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }
    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
      => await FetchProperties(blacklist);
}
