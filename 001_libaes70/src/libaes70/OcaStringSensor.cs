/*
 * Proxies a remote string sensor that has a string reading and a settable maximum length. The
 * getters and the setter each send one request/response command with a level-5 method ID, and
 * replies are decoded from offset 0 of the parameter data. Try methods hand back the non-OK
 * OcaStatus in place of a value, and the plain methods convert that into CommandError. Property
 * name/ID lookup and PropertyExists cover String and MaxLen at level 5 and defer anything lower to
 * OcaBasicSensorBase.
 */
namespace ZalvaLix.AES70.Controller;

public class OcaStringSensorBase : OcaBasicSensorBase {
    /// <summary>
    /// Uses the same basic sensor prefix as the bitstring sensor but ends in 12, giving a
    /// five-element ID that matches DefLevel 5.
    /// </summary>
    public static readonly UInt16[] ClassID = [ 1, 1, 2, 1, 12 ];
    public static readonly UInt16 ClassVersion = 2;
    public static readonly UInt16 DefLevel = 5;

    public OcaStringSensorBase(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber) { }

    /// <summary>
    /// Method 5.1 returns the current string reading; a failed status comes back boxed as the
    /// result.
    /// </summary>
    public async Task<object> TryGetString() {
        var result = await device.SendCommandRrq(ObjectNumber,
            new OcaMethodID(DefLevel, 1), default(Parameters));
        if (result.status != OcaStatus.OK) return result.status;
        OCP1.DecodeString(result.parameters.data, 0, out string value);
        return value;
    }

    public async Task<string> GetString() {
        var result = await TryGetString();
        if (result is OcaStatus ocaerr) {
            if (ocaerr != OcaStatus.OK) throw new CommandError(ocaerr);
        }
        return (string)result;
    }

    /// <summary>
    /// Method 5.2 reads the length limit as a UInt16 from the start of the reply.
    /// </summary>
    public async Task<object> TryGetMaxLen() {
        var result = await device.SendCommandRrq(ObjectNumber,
            new OcaMethodID(DefLevel, 2), default(Parameters));
        if (result.status != OcaStatus.OK) return result.status;
        OCP1.DecodeUInt16(result.parameters.data, 0, out ushort value);
        return value;
    }

    public async Task<UInt16> GetMaxLen() {
        var result = await TryGetMaxLen();
        if (result is OcaStatus ocaerr) {
            if (ocaerr != OcaStatus.OK) throw new CommandError(ocaerr);
        }
        return (ushort)result;
    }

    /// <summary>
    /// Encodes maxLen into a two-byte buffer and sends method 5.3. Only the status is returned, so
    /// nothing is decoded from the reply.
    /// </summary>
    public async Task<OcaStatus> TrySetMaxLen(UInt16 maxLen) {
        Parameters commandParameters;
        byte[] data = new byte[0 + 2];
        uint dataPosition = 0;
        OCP1.EncodeUInt16(data, dataPosition, maxLen);

        commandParameters = new(1, data);
        var result = await device.SendCommandRrq(ObjectNumber,
            new OcaMethodID(DefLevel, 3), commandParameters);
        return result.status;
    }

    /// <summary>
    /// Only non-OK results throw; for example, a NotImplemented status from the device surfaces as
    /// CommandError carrying that status.
    /// </summary>
    public async Task SetMaxLen(UInt16 maxLen) {
        var result = await TrySetMaxLen(maxLen);
        if (result != OcaStatus.OK) throw new CommandError(result);
    }

    /// <summary>
    /// Appends String and then MaxLen after the basic sensor names, matching their indices 1 and 2
    /// at this level.
    /// </summary>
    new public static List<string> OcaPropertyNames() {
        var propertyNames = OcaBasicSensorBase.OcaPropertyNames();
        propertyNames.Add("String");
        propertyNames.Add("MaxLen");
        return propertyNames;
    }

    /// <summary>
    /// The level is checked first. (5,2) yields MaxLen, (5,3) yields null since only two indices
    /// exist here, and any level below 5 goes to the base mapping.
    /// </summary>
    override public string? GetOcaPropertyName(OcaPropertyID id) {
        if (id.DefLevel > DefLevel) return null;
        if (id.DefLevel < DefLevel) return base.GetOcaPropertyName(id);
        return id.PropertyIndex switch {
            1 => "String",
            2 => "MaxLen",
            _ => null,
        };
    }

    /// <summary>
    /// Unmatched names are handed to the base lookup, so names from ancestor levels still resolve
    /// through this override.
    /// </summary>
    override public OcaPropertyID? GetOcaPropertyID(string name) {
        return name switch {
            "String" => new OcaPropertyID(DefLevel, 1),
            "MaxLen" => new OcaPropertyID(DefLevel, 2),
            _ => base.GetOcaPropertyID(name),
        };
    }

    override public List<string> GetAllOcaPropertyNames() { return OcaPropertyNames(); }

    /// <summary>
    /// Each index is probed with its own getter: 5.1 for String and 5.2 for MaxLen. The setter 5.3
    /// is not used for probing, so the check does not write to the device.
    /// </summary>
    public async override Task<bool> PropertyExists(OcaPropertyID id) {
        if (id.DefLevel > DefLevel) return false;
        if (id.DefLevel < DefLevel) return await base.PropertyExists(id);

        Response result;
        var commandParameters = default(Parameters);
        switch (id.PropertyIndex) {
            case 1:
                result = await device.SendCommandRrq(ObjectNumber,
                    new OcaMethodID(DefLevel, 1), commandParameters);
                break;
            case 2:
                result = await device.SendCommandRrq(ObjectNumber,
                    new OcaMethodID(DefLevel, 2), commandParameters);
                break;
            default:
                return false;
        }
        // NotImplemented is the only failure read as absence. Other non-OK statuses throw
        // CommandError because they do not show whether the property exists.
        if (result.status == OcaStatus.OK) return true;
        if (result.status == OcaStatus.NotImplemented) return false;
        throw new CommandError(result.status);
    }
}

/// <summary>
/// Concrete proxy whose typed CreateProperties and FetchProperties are forwarded from
/// IRemoteObject, so both build the same OcaStringSensorProperties.
/// </summary>
public class OcaStringSensor : OcaStringSensorBase, IRemoteObject {
    public OcaStringSensorProperties CreateProperties()
        => new OcaStringSensorProperties(this);

    public OcaStringSensor(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber) { }

    ObjectPropertiesBase IRemoteObject.CreateProperties() {
        return CreateProperties();
    }

    public async Task<OcaStringSensorProperties> FetchProperties(
        HashSet<string>? blacklist = null
    ) {
        var properties = CreateProperties();
        // Every property sync is started and awaited as one batch; a blacklist, when given, is
        // passed along unchanged.
        await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
        return properties;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(
        HashSet<string>? blacklist
    ) {
        return await FetchProperties(blacklist);
    }
}
