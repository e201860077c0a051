/*
 * Ties a remote 16-bit integer actuator to its own properties type. FetchProperties builds an
 * empty holder, launches all of its property synchronizations at once and awaits the whole set
 * before handing the holder back.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaInt16Actuator : OcaInt16ActuatorBase, IRemoteObject
{
    public OcaInt16ActuatorProperties CreateProperties()
      => new OcaInt16ActuatorProperties(this);

    public OcaInt16Actuator(Device device, OcaUint32 ObjectNumber)
        : base(device, ObjectNumber)
    {}

    ObjectPropertiesBase IRemoteObject.CreateProperties()
      => CreateProperties();
    public async Task<OcaInt16ActuatorProperties> FetchProperties(HashSet<string>? blacklist = null)
    {
        var props = CreateProperties();
        await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
        return props;
    }
    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
      => await FetchProperties(blacklist);
}
