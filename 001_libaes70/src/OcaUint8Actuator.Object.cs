/*
 * Ties a remote 8-bit unsigned actuator to its own properties type. FetchProperties builds an
 * empty holder, runs all of its property synchronizations in parallel and awaits every one before
 * the holder is returned.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaUint8Actuator : OcaUint8ActuatorBase, IRemoteObject
{
    public OcaUint8ActuatorProperties CreateProperties()
      => new OcaUint8ActuatorProperties(this);

    public OcaUint8Actuator(Device device, OcaUint32 ObjectNumber)
        : base(device, ObjectNumber)
    {}

    ObjectPropertiesBase IRemoteObject.CreateProperties()
      => CreateProperties();
    public async Task<OcaUint8ActuatorProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }
    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
      => await FetchProperties(blacklist);
}
