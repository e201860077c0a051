/*
 * Provides typed remote calls for a stream network object at definition level 3, along with name
 * and ID tables for its eleven level-3 properties. Every Try method sends one request numbered
 * OcaMethodID(3, n) to this object's ObjectNumber through device.SendCommandRrq. Getters return
 * either a non-OK OcaStatus or the decoded value boxed as object, while setters and actions return
 * only the status. Each plain method awaits its Try counterpart, raises CommandError on a non-OK
 * status, and unboxes the value where there is one. Setters build an exactly sized buffer before
 * sending, and property lookups below level 3 go to OcaAgentBase.
 */
#pragma warning disable SYSLIB1054
#pragma warning restore SYSLIB1054

using System.Runtime.CompilerServices;
using static ZalvaLix.AES70.EncodersOcaNetworkLinkType;
using static ZalvaLix.AES70.EncodersOcaNetworkControlProtocol;
using static ZalvaLix.AES70.EncodersOcaNetworkMediaProtocol;
using static ZalvaLix.AES70.EncodersOcaNetworkStatus;

namespace ZalvaLix.AES70.Controller;

public class OcaStreamNetworkBase : OcaAgentBase
{
    public OcaStreamNetworkBase(Device device, uint ObjectNumber) : base(device, ObjectNumber)
    {
    }

    public async Task<object /*OcaStatus or OcaNetworkLinkType*/> TryGetLinkType()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,1), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaNetworkLinkType LinkType;
        // The request carries no parameters. The link type is decoded from offset 0 by the enum
        // decoder imported with using static, picked by the out parameter's type.
        OCP1Decode(rsp.parameters.data, 0, out LinkType);
        return (object) LinkType;
    }

    public async Task<OcaNetworkLinkType /*LinkType*/> GetLinkType()
    {
        var rsp_ = await TryGetLinkType();
        // Try returns an OcaStatus only for a non-OK reply, so this branch always throws. Any
        // other object is the decoded value, which the cast below unboxes.
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var LinkType = (OcaNetworkLinkType) rsp_;
        return LinkType;
    }

    public async Task<object /*OcaStatus or byte[]*/> TryGetIDAdvertised()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,2), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        byte[] Name;
        // The advertised ID arrives as a blob and is returned as raw bytes, not as text.
        OCP1.DecodeBlob(rsp.parameters.data, 0, out Name);
        return (object) Name;
    }

    public async Task<byte[] /*Name*/> GetIDAdvertised()
    {
        var rsp_ = await TryGetIDAdvertised();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var Name = (byte[]) rsp_;
        return Name;
    }

    public async Task<OcaStatus /* status */> TrySetIDAdvertised(byte[] Name)
    {
        Parameters parameters;
        // The buffer length comes from EncodedLengthBlob, so EncodeBlob fills it exactly from
        // index 0 whatever the blob's size.
        byte[] serialized_data = new byte[0
                + (int) OCP1.EncodedLengthBlob(/*OcaBlob*/Name)
            ];
        uint serialized_index = 0;
        serialized_index = OCP1.EncodeBlob(serialized_data, serialized_index, /*OcaBlob*/Name);
        // Wraps the single encoded argument. Only the reply status is used.
        parameters = new Parameters(1, serialized_data);
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,3), parameters);
        return rsp.status;
    }

    public async Task SetIDAdvertised(byte[] Name)
    {
        var status_ = await TrySetIDAdvertised(Name);
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    public async Task<object /*OcaStatus or OcaNetworkControlProtocol*/> TryGetControlProtocol()
    {
        // Method 3.4 reads the control protocol, whose property index is 3. PropertyExists maps
        // that index back to this method.
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,4), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaNetworkControlProtocol Protocol;
        OCP1Decode(rsp.parameters.data, 0, out Protocol);
        return (object) Protocol;
    }

    public async Task<OcaNetworkControlProtocol /*Protocol*/> GetControlProtocol()
    {
        var rsp_ = await TryGetControlProtocol();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var Protocol = (OcaNetworkControlProtocol) rsp_;
        return Protocol;
    }

    public async Task<object /*OcaStatus or OcaNetworkMediaProtocol*/> TryGetMediaProtocol()
    {
        // Method 3.5 reads the media protocol, which is property index 4.
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,5), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaNetworkMediaProtocol Protocol;
        OCP1Decode(rsp.parameters.data, 0, out Protocol);
        return (object) Protocol;
    }

    public async Task<OcaNetworkMediaProtocol /*Protocol*/> GetMediaProtocol()
    {
        var rsp_ = await TryGetMediaProtocol();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var Protocol = (OcaNetworkMediaProtocol) rsp_;
        return Protocol;
    }

    public async Task<object /*OcaStatus or OcaNetworkStatus*/> TryGetStatus()
    {
        // Method 3.6 reads the status, which is property index 5.
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,6), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaNetworkStatus Status;
        OCP1Decode(rsp.parameters.data, 0, out Status);
        return (object) Status;
    }

    public async Task<OcaNetworkStatus /*Status*/> GetStatus()
    {
        var rsp_ = await TryGetStatus();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var Status = (OcaNetworkStatus) rsp_;
        return Status;
    }

    public async Task<object /*OcaStatus or OcaNetworkStatistics*/> TryGetStatistics()
    {
        // Statistics form a structured value, decoded by OcaNetworkStatistics.OCP1Decode rather
        // than by an imported enum decoder.
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,7), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaNetworkStatistics Statistics;
        OcaNetworkStatistics.OCP1Decode(rsp.parameters.data, 0, out Statistics);
        return (object) Statistics;
    }

    public async Task<OcaNetworkStatistics /*Statistics*/> GetStatistics()
    {
        var rsp_ = await TryGetStatistics();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var Statistics = (OcaNetworkStatistics) rsp_;
        return Statistics;
    }

    /// <summary>
    /// Parameterless action that returns no data. Only the status shows whether the command
    /// succeeded.
    /// </summary>
    public async Task<OcaStatus /* status */> TryResetStatistics()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,8), default(Parameters));
        return rsp.status;
    }

    public async Task ResetStatistics()
    {
        var status_ = await TryResetStatistics();
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    public async Task<object /*OcaStatus or OcaNetworkSystemInterfaceID[]*/> TryGetSystemInterfaces()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,9), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        OcaNetworkSystemInterfaceID[] Interfaces;
        // Decodes a list from offset 0, with each element read by
        // OcaNetworkSystemInterfaceID.OCP1Decode.
        OCP1.DecodeArray(rsp.parameters.data, 0, out Interfaces, OcaNetworkSystemInterfaceID.OCP1Decode);
        return (object) Interfaces;
    }

    public async Task<OcaNetworkSystemInterfaceID[] /*Interfaces*/> GetSystemInterfaces()
    {
        var rsp_ = await TryGetSystemInterfaces();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var Interfaces = (OcaNetworkSystemInterfaceID[]) rsp_;
        return Interfaces;
    }

    public async Task<OcaStatus /* status */> TrySetSystemInterfaces(OcaNetworkSystemInterfaceID[] Interfaces)
    {
        Parameters parameters;
        // The buffer length is computed by EncodedLengthArray from each element's
        // OCP1EncodedLength rather than a fixed width. EncodeArray then writes the elements with
        // OcaNetworkSystemInterfaceID.OCP1Encoder.
        byte[] serialized_data = new byte[0
                + (int) OCP1.EncodedLengthArray(/*OcaList*/Interfaces, OcaNetworkSystemInterfaceID.OCP1EncodedLength)
            ];
        uint serialized_index = 0;
        serialized_index = OCP1.EncodeArray(serialized_data, serialized_index, /*OcaList*/Interfaces, OcaNetworkSystemInterfaceID.OCP1Encoder);
        parameters = new Parameters(1, serialized_data);
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,10), parameters);
        return rsp.status;
    }

    public async Task SetSystemInterfaces(OcaNetworkSystemInterfaceID[] Interfaces)
    {
        var status_ = await TrySetSystemInterfaces(Interfaces);
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    public async Task<object /*OcaStatus or uint[]*/> TryGetStreamConnectorsSource()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,11), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        uint[] StreamConnectors;
        // Stream connector IDs come back as a list of UInt32 values.
        OCP1.DecodeArray(rsp.parameters.data, 0, out StreamConnectors, OCP1.DecodeUInt32);
        return (object) StreamConnectors;
    }

    public async Task<uint[] /*StreamConnectors*/> GetStreamConnectorsSource()
    {
        var rsp_ = await TryGetStreamConnectorsSource();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var streamConnectors = (uint[]) rsp_;
        return streamConnectors;
    }

    public async Task<OcaStatus /* status */> TrySetStreamConnectorsSource(uint[] StreamConnectors)
    {
        Parameters parameters;
        // The size is a 2-byte count plus 4 bytes per UInt32 entry. Three connectors need 2 + 3 *
        // 4 = 14 bytes, and an empty array still needs 2.
        byte[] serialized_data = new byte[0
                + (2 + StreamConnectors.Length * 4)
            ];
        uint serialized_index = 0;
        serialized_index = OCP1.EncodeArray(serialized_data, serialized_index, /*OcaList*/StreamConnectors, OCP1.EncodeUInt32);
        parameters = new Parameters(1, serialized_data);
        // Method 3.12 sets the source connectors. The sink list uses 3.14 with the same encoding.
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,12), parameters);
        return rsp.status;
    }

    public async Task SetStreamConnectorsSource(uint[] StreamConnectors)
    {
        var status_ = await TrySetStreamConnectorsSource(StreamConnectors);
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    public async Task<object /*OcaStatus or uint[]*/> TryGetStreamConnectorsSink()
    {
        // Sink connectors are read by 3.13, a separate method from the source list's 3.11.
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,13), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        uint[] StreamConnectors;
        OCP1.DecodeArray(rsp.parameters.data, 0, out StreamConnectors, OCP1.DecodeUInt32);
        return (object) StreamConnectors;
    }

    public async Task<uint[] /*StreamConnectors*/> GetStreamConnectorsSink()
    {
        var rsp_ = await TryGetStreamConnectorsSink();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var streamConnectors = (uint[]) rsp_;
        return streamConnectors;
    }

    public async Task<OcaStatus /* status */> TrySetStreamConnectorsSink(uint[] StreamConnectors)
    {
        Parameters parameters;
        byte[] serialized_data = new byte[0
                + (2 + StreamConnectors.Length * 4)
            ];
        uint serialized_index = 0;
        serialized_index = OCP1.EncodeArray(serialized_data, serialized_index, /*OcaList*/StreamConnectors, OCP1.EncodeUInt32);
        parameters = new Parameters(1, serialized_data);
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,14), parameters);
        return rsp.status;
    }

    public async Task SetStreamConnectorsSink(uint[] StreamConnectors)
    {
        var status_ = await TrySetStreamConnectorsSink(StreamConnectors);
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    /// <summary>
    /// Signal channel lists use the same UInt32 list encoding as the connector lists, with methods
    /// 3.15 to 3.18.
    /// </summary>
    public async Task<object /*OcaStatus or uint[]*/> TryGetSignalChannelsSource()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,15), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        uint[] SignalChannels;
        OCP1.DecodeArray(rsp.parameters.data, 0, out SignalChannels, OCP1.DecodeUInt32);
        return (object) SignalChannels;
    }

    public async Task<uint[] /*SignalChannels*/> GetSignalChannelsSource()
    {
        var rsp_ = await TryGetSignalChannelsSource();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var signalChannels = (uint[]) rsp_;
        return signalChannels;
    }

    public async Task<OcaStatus /* status */> TrySetSignalChannelsSource(uint[] SignalChannels)
    {
        Parameters parameters;
        // Same sizing as the connector setters: 2 bytes for the count plus 4 per channel, so 5
        // channels take 22 bytes.
        byte[] serialized_data = new byte[0
                + (2 + SignalChannels.Length * 4)
            ];
        uint serialized_index = 0;
        serialized_index = OCP1.EncodeArray(serialized_data, serialized_index, /*OcaList*/SignalChannels, OCP1.EncodeUInt32);
        parameters = new Parameters(1, serialized_data);
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,16), parameters);
        return rsp.status;
    }

    public async Task SetSignalChannelsSource(uint[] SignalChannels)
    {
        var status_ = await TrySetSignalChannelsSource(SignalChannels);
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    public async Task<object /*OcaStatus or uint[]*/> TryGetSignalChannelsSink()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,17), default(Parameters));
        if (rsp.status != OcaStatus.OK)
            return (object) rsp.status;
        uint[] SignalChannels;
        OCP1.DecodeArray(rsp.parameters.data, 0, out SignalChannels, OCP1.DecodeUInt32);
        return (object) SignalChannels;
    }

    public async Task<uint[] /*SignalChannels*/> GetSignalChannelsSink()
    {
        var rsp_ = await TryGetSignalChannelsSink();
        if (rsp_ is OcaStatus)
        {
            var status_ = (OcaStatus) rsp_;
            if (status_ != OcaStatus.OK)
                throw new CommandError(status_);
        }
        var signalChannels = (uint[]) rsp_;
        return signalChannels;
    }

    public async Task<OcaStatus /* status */> TrySetSignalChannelsSink(uint[] SignalChannels)
    {
        Parameters parameters;
        byte[] serialized_data = new byte[0
                + (2 + SignalChannels.Length * 4)
            ];
        uint serialized_index = 0;
        serialized_index = OCP1.EncodeArray(serialized_data, serialized_index, /*OcaList*/SignalChannels, OCP1.EncodeUInt32);
        parameters = new Parameters(1, serialized_data);
        // Method 3.18 writes the sink channel list.
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,18), parameters);
        return rsp.status;
    }

    public async Task SetSignalChannelsSink(uint[] SignalChannels)
    {
        var status_ = await TrySetSignalChannelsSink(SignalChannels);
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    /// <summary>
    /// Startup and Shutdown are parameterless actions, methods 3.19 and 3.20. Their outcome is
    /// reported only through the status.
    /// </summary>
    public async Task<OcaStatus /* status */> TryStartup()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,19), default(Parameters));
        return rsp.status;
    }

    public async Task Startup()
    {
        var status_ = await TryStartup();
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    public async Task<OcaStatus /* status */> TryShutdown()
    {
        var rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3,20), default(Parameters));
        return rsp.status;
    }

    public async Task Shutdown()
    {
        var status_ = await TryShutdown();
        if (status_ != OcaStatus.OK)
            throw new CommandError(status_);
    }

    /// <summary>
    /// Static class identification and version, independent of the ObjectNumber that addresses one
    /// instance.
    /// </summary>
    public static readonly ushort[] ClassID = {1, 2, 10} ;

    public static readonly ushort ClassVersion = 2;

    /// <summary>
    /// The 'new' modifier hides the base static list. The method starts from the inherited names
    /// and appends all eleven level-3 names in alphabetical order, not index order.
    /// </summary>
    public static new List<string> OcaPropertyNames()
    {
        var ret = OcaAgentBase.OcaPropertyNames();
        ret.Add("ControlProtocol");
        ret.Add("IDAdvertised");
        ret.Add("LinkType");
        ret.Add("MediaProtocol");
        ret.Add("SignalChannelsSink");
        ret.Add("SignalChannelsSource");
        ret.Add("Statistics");
        ret.Add("Status");
        ret.Add("StreamConnectorsSink");
        ret.Add("StreamConnectorsSource");
        ret.Add("SystemInterfaces");
        
        return ret;
    }

    /// <summary>
    /// Resolves level-3 indices 1 to 11 to names. For example, (3, 7) gives
    /// "StreamConnectorsSource", (3, 12) gives null, and levels below 3 are answered by the base.
    /// </summary>
    public override string? GetOcaPropertyName(OcaPropertyID id)
    {
        if (id.DefLevel > 3)
            return null;
        else if (id.DefLevel < 3)
            return base.GetOcaPropertyName(id);

        // Cases follow the alphabetical name list. The index order is LinkType 1, IDAdvertised 2,
        // ControlProtocol 3, MediaProtocol 4, Status 5 and SystemInterfaces 6, then the connector
        // and channel lists 7 to 10 and Statistics 11.
        switch (id.PropertyIndex)
        {
            case 3: return "ControlProtocol";
            case 2: return "IDAdvertised";
            case 1: return "LinkType";
            case 4: return "MediaProtocol";
            case 10: return "SignalChannelsSink";
            case 9: return "SignalChannelsSource";
            case 11: return "Statistics";
            case 5: return "Status";
            case 8: return "StreamConnectorsSink";
            case 7: return "StreamConnectorsSource";
            case 6: return "SystemInterfaces";
            default: return null;
        }
    }

    /// <summary>
    /// Must stay the exact inverse of GetOcaPropertyName. Unknown names fall through to the base
    /// class.
    /// </summary>
    public override OcaPropertyID? GetOcaPropertyID(string name)
    {
        switch (name)
        {
            case "ControlProtocol": return new OcaPropertyID(3, 3);
            case "IDAdvertised": return new OcaPropertyID(3, 2);
            case "LinkType": return new OcaPropertyID(3, 1);
            case "MediaProtocol": return new OcaPropertyID(3, 4);
            case "SignalChannelsSink": return new OcaPropertyID(3, 10);
            case "SignalChannelsSource": return new OcaPropertyID(3, 9);
            case "Statistics": return new OcaPropertyID(3, 11);
            case "Status": return new OcaPropertyID(3, 5);
            case "StreamConnectorsSink": return new OcaPropertyID(3, 8);
            case "StreamConnectorsSource": return new OcaPropertyID(3, 7);
            case "SystemInterfaces": return new OcaPropertyID(3, 6);
            default: return base.GetOcaPropertyID(name);
        }
    }

    /// <summary>
    /// Instance view of the static name list.
    /// </summary>
    public override List<string> GetAllOcaPropertyNames()
    {
        return OcaPropertyNames();
    }

    /// <summary>
    /// Tests for a level-3 property by issuing its getter and judging only the status. Indices
    /// outside 1 to 11 return false without a request, and levels above 3 are always false.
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
            // Property index and getter number do not line up, so each case names its getter. For
            // example, index 10 sends 3.17 and index 6 sends 3.9. This table must stay in step
            // with the getter methods above.
            if (id.PropertyIndex == 3)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 4), cmd_params);
            else if (id.PropertyIndex == 2)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 2), cmd_params);
            else if (id.PropertyIndex == 1)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 1), cmd_params);
            else if (id.PropertyIndex == 4)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 5), cmd_params);
            else if (id.PropertyIndex == 10)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 17), cmd_params);
            else if (id.PropertyIndex == 9)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 15), cmd_params);
            else if (id.PropertyIndex == 11)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 7), cmd_params);
            else if (id.PropertyIndex == 5)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 6), cmd_params);
            else if (id.PropertyIndex == 8)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 13), cmd_params);
            else if (id.PropertyIndex == 7)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 11), cmd_params);
            else if (id.PropertyIndex == 6)
                rsp = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 9), cmd_params);
            else
                return false;

            // OK means the property exists and NotImplemented means it does not. Any other status
            // throws CommandError.
            if (rsp.status == OcaStatus.OK)
                return true;
            else if (rsp.status == OcaStatus.NotImplemented)
                return false;
            else
                throw new CommandError(rsp.status);
        }
    }
}
