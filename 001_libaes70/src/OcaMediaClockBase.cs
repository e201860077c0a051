/*
 * Provides typed remote calls for a media clock object at definition level 3, along with the name
 * and ID tables for its level-3 properties. Each Try method sends one request, OcaMethodID(3, n),
 * through device.SendCommandRrq to this object's ObjectNumber. It returns either a non-OK
 * OcaStatus or the decoded result boxed as object. The matching plain method turns a non-OK status
 * into a CommandError and unboxes the value. Setters encode their argument into an exactly sized
 * buffer before sending, and property lookups below level 3 are delegated to OcaAgentBase.
 */
#pragma warning disable SYSLIB1054
#pragma warning restore SYSLIB1054

using System.Runtime.CompilerServices;
using static ZalvaLix.AES70.EncodersOcaMediaClockType;
using static ZalvaLix.AES70.EncodersOcaMediaClockLockState;

namespace ZalvaLix.AES70.Controller;

public class OcaMediaClockBase : OcaAgentBase
{
    public OcaMediaClockBase(Device device, uint ObjectNumber) : base(device, ObjectNumber)
    {
    }

    public async Task<object /*OcaStatus or OcaMediaClockType*/> TryGetMediaClockType()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,1), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaMediaClockType Type;
        // The type is decoded from offset 0 of the reply data. The unqualified OCP1Decode resolves
        // to the enum decoder imported by the using static directive, chosen by the out
        // parameter's type.
        OCP1Decode(rsp.parameters.data, 0, out Type);
        return (object) Type;
    }

    public async Task<OcaMediaClockType /*Type*/> GetMediaClockType()
    {
        var rsp_ = await TryGetMediaClockType();
        // Try returns an OcaStatus only for a non-OK reply, so this branch always throws. Any
        // other object is the decoded value, which the cast below unboxes.
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var Type = (OcaMediaClockType) rsp_;
        return Type;
    }

    public async Task<OcaStatus /* status */> TrySetType(OcaMediaClockType Type)
    {
        Parameters parameters;
        // One byte is reserved for the encoded type enum. The index that OCP1Encode returns is not
        // used after this.
        byte[] serialized_data = new byte[0
                + 1
            ];
        uint serialized_index = 0;
        serialized_index = OCP1Encode(serialized_data, serialized_index, /*OcaMediaClockType*/Type);
        // Wraps the single encoded argument. The reply is checked only for its status.
        parameters = new Parameters(1, serialized_data);
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,2), parameters);
        return rsp.status;
    }

    public async Task SetType(OcaMediaClockType Type)
    {
        var status_ = await TrySetType(Type);
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    public async Task<object /*OcaStatus or ushort*/> TryGetDomainID()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,3), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        ushort ID;
        OCP1.DecodeUInt16(rsp.parameters.data, 0, out ID);
        return (object) ID;
    }

    public async Task<ushort /*ID*/> GetDomainID()
    {
        var rsp_ = await TryGetDomainID();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var ID = (ushort) rsp_;
        return ID;
    }

    public async Task<OcaStatus /* status */> TrySetDomainID(ushort ID)
    {
        Parameters parameters;
        // Two bytes hold the UInt16 domain ID, which is written by EncodeUInt16 from index 0.
        byte[] serialized_data = new byte[0
                + 2
            ];
        uint serialized_index = 0;
        serialized_index = OCP1.EncodeUInt16(serialized_data, serialized_index, /*ushort*/ID);
        parameters = new Parameters(1, serialized_data);
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,4), parameters);
        return rsp.status;
    }

    public async Task SetDomainID(ushort ID)
    {
        var status_ = await TrySetDomainID(ID);
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    public async Task<object /*OcaStatus or OcaMediaClockRate[]*/> TryGetSupportedRates()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,5), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaMediaClockRate[] rates;
        // The reply holds a list. DecodeArray reads it from offset 0 and decodes each element with
        // OcaMediaClockRate.OCP1Decode.
        OCP1.DecodeArray(rsp.parameters.data, 0, out rates, OcaMediaClockRate.OCP1Decode);
        return (object) rates;
    }

    public async Task<OcaMediaClockRate[] /*rates*/> GetSupportedRates()
    {
        var rsp_ = await TryGetSupportedRates();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var rates = (OcaMediaClockRate[]) rsp_;
        return rates;
    }

    public async Task<object /*OcaStatus or OcaMediaClockRate*/> TryGetCurrentRate()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,6), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaMediaClockRate rate;
        OcaMediaClockRate.OCP1Decode(rsp.parameters.data, 0, out rate);
        return (object) rate;
    }

    public async Task<OcaMediaClockRate /*rate*/> GetCurrentRate()
    {
        var rsp_ = await TryGetCurrentRate();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var rate = (OcaMediaClockRate) rsp_;
        return rate;
    }

    public async Task<OcaStatus /* status */> TrySetCurrentRate(OcaMediaClockRate rate)
    {
        Parameters parameters;
        // The buffer is fixed at 16 bytes for the encoded rate. rate.OCP1Encode writes from index
        // 0, so its encoding has to fit this size.
        byte[] serialized_data = new byte[0
                + 16
            ];
        uint serialized_index = 0;
        serialized_index = rate.OCP1Encode(serialized_data, serialized_index);
        parameters = new Parameters(1, serialized_data);
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,7), parameters);
        return rsp.status;
    }

    public async Task SetCurrentRate(OcaMediaClockRate rate)
    {
        var status_ = await TrySetCurrentRate(rate);
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    public async Task<object /*OcaStatus or OcaMediaClockLockState*/> TryGetLockState()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,8), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaMediaClockLockState state;
        OCP1Decode(rsp.parameters.data, 0, out state);
        return (object) state;
    }

    public async Task<OcaMediaClockLockState /*state*/> GetLockState()
    {
        var rsp_ = await TryGetLockState();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var state = (OcaMediaClockLockState) rsp_;
        return state;
    }

    /// <summary>
    /// Static class identification and version, separate from the ObjectNumber that addresses one
    /// instance.
    /// </summary>
    public static readonly ushort[] ClassID = {1, 2, 6} ;

    public static readonly ushort ClassVersion = 2;

    /// <summary>
    /// The 'new' modifier hides OcaAgentBase's static list. The method takes the inherited names
    /// and appends four level-3 names. "RatesSupported" is not added here, although both lookups
    /// below resolve it.
    /// </summary>
    public static new List<string> OcaPropertyNames()
    {
        var ret = OcaAgentBase.OcaPropertyNames();
        ret.Add("Type");
        ret.Add("DomainID");
        ret.Add("CurrentRate");
        ret.Add("LockState");
        
        return ret;
    }

    /// <summary>
    /// Maps a level-3 property ID to its name. For example, (3, 4) gives "CurrentRate", (3, 6)
    /// gives null, and any level-2 ID is answered by OcaAgentBase.
    /// </summary>
    public override string? GetOcaPropertyName(OcaPropertyID id)
    {
        if (id.DefLevel > 3)
            return null;
        else if (id.DefLevel < 3)
            return base.GetOcaPropertyName(id);

        switch (id.PropertyIndex)
        {
            case 1: return "Type";
            case 2: return "DomainID";
            case 3: return "RatesSupported";
            case 4: return "CurrentRate";
            case 5: return "LockState";
            default: return null;
        }
    }

    /// <summary>
    /// Inverse of GetOcaPropertyName for level 3. Names not listed fall through to the base class,
    /// which handles inherited properties.
    /// </summary>
    public override OcaPropertyID? GetOcaPropertyID(string name)
    {
        switch (name)
        {
            case "Type": return new OcaPropertyID(3, 1);
            case "DomainID": return new OcaPropertyID(3, 2);
            case "RatesSupported": return new OcaPropertyID(3, 3);
            case "CurrentRate": return new OcaPropertyID(3, 4);
            case "LockState": return new OcaPropertyID(3, 5);
            default: return base.GetOcaPropertyID(name);
        }
    }

    /// <summary>
    /// Returns the static list, so the instance result equals OcaPropertyNames().
    /// </summary>
    public override List<string> GetAllOcaPropertyNames()
    {
        return OcaPropertyNames();
    }

    /// <summary>
    /// Tests for a property by calling its getter and looking only at the reply status. Level-3
    /// index 3 and unknown indices return false without sending anything, and levels above 3 are
    /// always false.
    /// </summary>
    public override async Task<bool /*exists*/> PropertyExists(OcaPropertyID id)
    {
        if (id.DefLevel > 3)
            return false;
        else if (id.DefLevel < 3)
            return await base.PropertyExists(id);
        
        {
            Response rsp;
            Parameters cmd_params = default(Parameters);
            // Property index and getter method number differ. Index 2 uses method 3.3, index 4
            // uses 3.6 and index 5 uses 3.8, so a query for (3, 5) sends the lock-state getter.
            if (id.PropertyIndex == 1)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 1), cmd_params);
            else if (id.PropertyIndex == 2)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 3), cmd_params);
            else if (id.PropertyIndex == 4)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 6), cmd_params);
            else if (id.PropertyIndex == 5)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 8), cmd_params);
            else
                return false;

            // NotImplemented counts as absent. Any other non-OK status is raised as CommandError
            // instead of being answered.
            if (rsp.status == OcaStatus.OK)
                return true;
            else if (rsp.status == OcaStatus.NotImplemented)
                return false;
            else
                throw new CommandError(rsp.status);
        }
    }
}
