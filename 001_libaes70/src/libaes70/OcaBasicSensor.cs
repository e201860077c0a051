/*
 * The basic sensor layer of the AES70 controller object tree. OcaBasicSensorBase adds no methods
 * or properties over OcaSensorBase and only reuses its property names. OcaBasicSensor builds an
 * OcaBasicSensorProperties snapshot and fills it through typed and IRemoteObject entry points.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaBasicSensorBase : OcaSensorBase {
    public static readonly UInt16[] ClassID = [ 1, 1, 2, 1 ];
    public static readonly UInt16 ClassVersion = 2;

    public OcaBasicSensorBase(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber) { }

    new public static List<string> OcaPropertyNames()
        => OcaSensorBase.OcaPropertyNames();
}

public class OcaBasicSensor : OcaBasicSensorBase, IRemoteObject {
    public OcaBasicSensorProperties CreateProperties()
        => new OcaBasicSensorProperties(this);

    public OcaBasicSensor(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber) { }

    ObjectPropertiesBase IRemoteObject.CreateProperties() {
        return CreateProperties();
    }

    public async Task<OcaBasicSensorProperties> FetchProperties(
        HashSet<string>? blacklist = null
    ) {
        var properties = CreateProperties();
        // Completes only after every synchronization task has finished; the blacklist is passed
        // through as given, including null.
        await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
        return properties;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(
        HashSet<string>? blacklist
    ) {
        return await FetchProperties(blacklist);
    }
}
