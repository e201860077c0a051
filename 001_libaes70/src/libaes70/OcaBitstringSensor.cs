/*
 * Proxies a remote bitstring sensor. Each getter sends one request/response command with a level-5
 * method ID and decodes the reply from offset 0 of its parameter data. Try variants return either
 * the decoded value or the non-OK OcaStatus, and plain variants turn that status into
 * CommandError. Name/ID lookup and PropertyExists handle level 5 themselves and pass lower levels
 * to the base chain. OcaBitstringSensor wraps it all for property snapshots.
 */
using System.Collections;

namespace ZalvaLix.AES70.Controller;

public class OcaBitstringSensorBase : OcaBasicSensorBase {
    public static readonly UInt16[] ClassID = [ 1, 1, 2, 1, 13 ];
    public static readonly UInt16 ClassVersion = 2;
    public static readonly UInt16 DefLevel = 5;

    public OcaBitstringSensorBase(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber) { }

    /// <summary>
    /// Sends method 5.1 with no parameters. On OK, the bit count is read as a UInt16 from the start
    /// of the reply; otherwise the status is returned boxed instead of thrown.
    /// </summary>
    public async Task<object> TryGetNrBits() {
        var result = await device.SendCommandRrq(ObjectNumber,
            new OcaMethodID(DefLevel, 1), default(Parameters));
        if (result.status != OcaStatus.OK) return result.status;
        OCP1.DecodeUInt16(result.parameters.data, 0, out ushort value);
        return value;
    }

    public async Task<UInt16> GetNrBits() {
        var result = await TryGetNrBits();
        // TryGetNrBits returns a status only when it is not OK, so the throw is the failure path
        // and any other result is the decoded ushort.
        if (result is OcaStatus ocaerr) {
            if (ocaerr != OcaStatus.OK) throw new CommandError(ocaerr);
        }
        return (ushort)result;
    }

    public async Task<object> TryGetBit(UInt16 bitNr) {
        Parameters commandParameters;
        // Two bytes hold the single UInt16 argument, encoded at position 0 of the buffer.
        byte[] data = new byte[0 + 2];
        uint dataPosition = 0;
        OCP1.EncodeUInt16(data, dataPosition, bitNr);

        commandParameters = new(1, data);
        var result = await device.SendCommandRrq(ObjectNumber,
            new OcaMethodID(DefLevel, 2), commandParameters);
        if (result.status != OcaStatus.OK) return result.status;
        // The reply carries one byte for the requested bit.
        OCP1.DecodeUInt8(result.parameters.data, 0, out byte value);
        return value;
    }

    public async Task<byte> GetBit (UInt16 bitNr) {
        var result = await TryGetBit(bitNr);
        if (result is OcaStatus ocaerr) {
            if (ocaerr != OcaStatus.OK) throw new CommandError(ocaerr);
        }
        return (byte)result;
    }

    public async Task<object> TryGetBitString() {
        var result = await device.SendCommandRrq(ObjectNumber,
            new OcaMethodID(DefLevel, 3), default(Parameters));
        if (result.status != OcaStatus.OK) return result.status;
        // Method 5.3 returns the whole bit string, decoded from offset 0 into a BitArray.
        OCP1.DecodeBitstring(result.parameters.data, 0, out BitArray? value);
        return value;
    }

    public async Task<BitArray> GetBitString() {
        var result = await TryGetBitString();
        if (result is OcaStatus ocaerr) {
            if (ocaerr != OcaStatus.OK) throw new CommandError(ocaerr);
        }
        return (BitArray)result;
    }

    /// <summary>
    /// Hides the inherited static list and appends this level's single property after the base
    /// names, so the order runs from ancestor to this class.
    /// </summary>
    new public static List<string> OcaPropertyNames() {
        var propertyNames = OcaBasicSensorBase.OcaPropertyNames();
        propertyNames.Add("BitString");
        return propertyNames;
    }

    override public string? GetOcaPropertyName(OcaPropertyID id) {
        // A level above 5 is unknown here and a lower one belongs to an ancestor. For example,
        // (5,1) gives BitString, (5,2) gives null and (3,1) is resolved by the base class.
        if (id.DefLevel > DefLevel) return null;
        if (id.DefLevel < DefLevel) return base.GetOcaPropertyName(id);
        return id.PropertyIndex switch {
            1 => "BitString",
            _ => null,
        };
    }

    override public OcaPropertyID? GetOcaPropertyID(string name) {
        if (name == "BitString") return new OcaPropertyID(DefLevel, 1);
        return base.GetOcaPropertyID(name);
    }

    override public List<string> GetAllOcaPropertyNames() { return OcaPropertyNames(); }

    /// <summary>
    /// Probes the device by calling the property's getter: index 1 maps to GetBitString (method
    /// 5.3). OK means present, NotImplemented means absent, and any other status throws
    /// CommandError.
    /// </summary>
    public async override Task<bool> PropertyExists(OcaPropertyID id) {
        if (id.DefLevel > DefLevel) return false;
        if (id.DefLevel < DefLevel) return await base.PropertyExists(id);

        Response result;
        var commandParameters = default(Parameters);
        switch (id.PropertyIndex) {
            case 1:
                result = await device.SendCommandRrq(ObjectNumber,
                    new OcaMethodID(DefLevel, 3), commandParameters);
                break;
            default:
                return false;
        }
        if (result.status == OcaStatus.OK) return true;
        if (result.status == OcaStatus.NotImplemented) return false;
        throw new CommandError(result.status);
    }
}

/// <summary>
/// Concrete proxy whose typed CreateProperties and FetchProperties are also reached through
/// IRemoteObject by forwarding, so both paths build the same OcaBitstringSensorProperties.
/// </summary>
public class OcaBitstringSensor : OcaBitstringSensorBase, IRemoteObject {
    public OcaBitstringSensorProperties CreateProperties()
        => new OcaBitstringSensorProperties(this);

    public OcaBitstringSensor(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber) { }

    ObjectPropertiesBase IRemoteObject.CreateProperties() {
        return CreateProperties();
    }

    public async Task<OcaBitstringSensorProperties> FetchProperties(
        HashSet<string>? blacklist = null
    ) {
        var properties = CreateProperties();
        // Waits for all synchronization tasks together before handing back the filled snapshot.
        await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
        return properties;
    }

    async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(
        HashSet<string>? blacklist
    ) {
        return await FetchProperties(blacklist);
    }
}
