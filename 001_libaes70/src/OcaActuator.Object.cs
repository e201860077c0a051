/*
 * Pairs a remote actuator with a properties holder. CreateProperties binds a fresh, empty holder
 * to this object, and FetchProperties starts every property synchronization together, awaits them
 * all, then returns the filled holder. The interface members forward to these typed versions.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaActuator : OcaActuatorBase, IRemoteObject
{
    public OcaActuatorProperties CreateProperties()
      => new OcaActuatorProperties(this);

    public OcaActuator(Device device, OcaUint32 ObjectNumber)
        : base(device, ObjectNumber)
    {}

    ObjectPropertiesBase IRemoteObject.CreateProperties()
      => CreateProperties();
    public async Task<OcaActuatorProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }
    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
      => await FetchProperties(blacklist);
}
