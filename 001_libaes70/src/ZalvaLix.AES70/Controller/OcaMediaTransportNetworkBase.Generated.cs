/*
 * Acts as a controller-side proxy for one media transport network object on a remote device,
 * addressed by the device connection and object number passed to the constructor. Each remote
 * method has two forms: a Try form that encodes its arguments into a byte buffer, sends the
 * command with SendCommandRrq and either decodes the response or returns the failing OcaStatus,
 * and a plain form that turns a failing status into a CommandError. Three notifications are
 * exposed as events whose add and remove accessors subscribe the device on the first handler and
 * unsubscribe it after the last, under EventLock. The class also maps its level-3 property indices
 * to names and back, and probes whether a property exists by calling its getter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// A class that models the family of OCA applications that implement media transport functionality with input and/or output channels over a network.
    /// 
    /// CLASS IDENTIFICATION:  1.4.2
    /// </summary>
    public class OcaMediaTransportNetworkBase : OcaApplicationNetworkBase
    {
        /// <summary>
        /// The device and object number go to the base class; every command and subscription below
        /// is sent to this ObjectNumber on that device.
        /// </summary>
        public OcaMediaTransportNetworkBase(Device device, OcaUint32 ObjectNumber) :
            base(device, ObjectNumber) { }

        /// <summary>
        /// `new` hides the base class's static ClassID, so code reading the field through this type
        /// sees 1.4.2 while the base keeps its own value.
        /// </summary>
        public static new readonly OcaUint16[] ClassID =
            new OcaUint16[] { 1, 4, 2 };
        /// <summary>
        /// Also hides the base ClassVersion, in the same way as ClassID.
        /// </summary>
        public static new readonly OcaUint16 ClassVersion = 1;

        /// <summary>
        /// GetMediaProtocol
        /// </summary>
        public async Task<object> TryGetMediaProtocol() // ( out OcaNetworkMediaProtocol Protocol)
        {
            // Method 3.1 takes no arguments, so an empty Parameters object is sent; the call
            // awaits the device's Response, which carries a status and the returned parameter
            // bytes.
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1),
new Parameters()
                );
            // On a non-OK status the status itself is returned, boxed as object, in place of a
            // decoded value; callers tell the two cases apart by the runtime type.
            if (r.status != OcaStatus.OK) return r.status;
            OcaNetworkMediaProtocol OCP1NetLocalProtocol;
            // The single return value starts at offset 0 of the response data; the returned end
            // index is not needed because nothing follows it.
            EncodersOcaNetworkMediaProtocol.OCP1Decode(r.parameters.data, 0, out OCP1NetLocalProtocol);
            return OCP1NetLocalProtocol;
        }
        /// <summary>
        /// Wraps TryGetMediaProtocol: a failing status becomes a CommandError, otherwise the boxed
        /// protocol is cast back to its type.
        /// </summary>
        public async Task<OcaNetworkMediaProtocol> GetMediaProtocol()
        {
            object r = await TryGetMediaProtocol();
            // The Try form only returns an OcaStatus when the status was not OK, so this test
            // catches every failure; any other result is the decoded value and the cast below
            // succeeds.
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaNetworkMediaProtocol)r;
        }

        /// <summary>
        /// GetPorts
        /// </summary>
        public async Task<object> TryGetPorts() // ( out OcaPort[] Ports)
        {
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2),
new Parameters()
                );
            if (r.status != OcaStatus.OK) return r.status;
            OcaPort[] OCP1NetLocalPorts;
            // DecodeArray is handed OcaPort.OCP1Decode as the per-element decoder and builds the
            // whole port array from offset 0 of the response.
            OCP1.DecodeArray<OcaPort>(r.parameters.data, 0, out OCP1NetLocalPorts, OcaPort.OCP1Decode);
            return OCP1NetLocalPorts;
        }
        public async Task<OcaPort[]> GetPorts()
        {
            object r = await TryGetPorts();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaPort[])r;
        }

        /// <summary>
        /// GetPortName
        /// </summary>
        public async Task<object> TryGetPortName(OcaPortID PortID) // ( out OcaString Name)
        {
            // The buffer is a fixed 3 bytes because the port ID is the only argument and its
            // encoding is taken as 3 bytes; the encoder writes into it starting at index 0.
            byte[] data = new byte[0 + 3];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = PortID.OCP1Encode(data, OCP1NetLocalDataIndex);
            // The first Parameters argument is 1 here, matching the one argument encoded; the
            // methods below that encode two arguments pass 2.
            Parameters p = new Parameters(0x0001, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3),
p);
            if (r.status != OcaStatus.OK) return r.status;
            OcaString OCP1NetLocalName;
            // The port name comes back as an encoded string at offset 0 and is decoded with
            // DecodeString.
            OCP1.DecodeString(r.parameters.data, 0, out OCP1NetLocalName);
            return OCP1NetLocalName;
        }
        public async Task<OcaString> GetPortName(OcaPortID PortID)
        {
            object r = await TryGetPortName(PortID);
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaString)r;
        }

        /// <summary>
        /// SetPortName
        /// </summary>
        public async Task<OcaStatus> TrySetPortName(OcaPortID PortID, OcaString Name)
        {
            // The buffer is 3 bytes for the port ID plus the encoded length of the name; the port
            // ID must be written first and the name after it, at the index the first encoder
            // returns.
            byte[] data = new byte[3 + OCP1.EncodedLengthString(Name)];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = PortID.OCP1Encode(data, OCP1NetLocalDataIndex);
            OCP1NetLocalDataIndex = OCP1.EncodeString(data, OCP1NetLocalDataIndex, Name);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4),
p);
            // Set operations return no payload, so only the status is handed back; OK means the
            // device accepted the new name.
            return r.status;
        }
        /// <summary>
        /// Awaits TrySetPortName and throws CommandError for any status other than OK; nothing is
        /// returned on success.
        /// </summary>
        public async Task SetPortName(OcaPortID PortID, OcaString Name)
        {
            OcaStatus r = await TrySetPortName(PortID, Name);
            if (r != OcaStatus.OK) throw new CommandError(r);
        }

        /// <summary>
        /// GetMaxSourceConnectors
        /// </summary>
        public async Task<object> TryGetMaxSourceConnectors() // ( out OcaUint16 MaxSourceConnectors)
        {
            // Method 3.5 reads the maximum number of source connectors; like the other getters
            // without arguments it sends an empty Parameters object.
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5),
new Parameters()
                );
            if (r.status != OcaStatus.OK) return r.status;
            OcaUint16 OCP1NetLocalMaxSourceConnectors;
            // The result is a single UInt16 decoded from offset 0.
            OCP1.DecodeUInt16(r.parameters.data, 0, out OCP1NetLocalMaxSourceConnectors);
            return OCP1NetLocalMaxSourceConnectors;
        }
        public async Task<OcaUint16> GetMaxSourceConnectors()
        {
            object r = await TryGetMaxSourceConnectors();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaUint16)r;
        }

        /// <summary>
        /// GetMaxSinkConnectors
        /// </summary>
        public async Task<object> TryGetMaxSinkConnectors() // ( out OcaUint16 MaxSinkConnectors)
        {
            // Same pattern as the source-connector maximum, but calls method 3.6 for sink
            // connectors.
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6),
new Parameters()
                );
            if (r.status != OcaStatus.OK) return r.status;
            OcaUint16 OCP1NetLocalMaxSinkConnectors;
            OCP1.DecodeUInt16(r.parameters.data, 0, out OCP1NetLocalMaxSinkConnectors);
            return OCP1NetLocalMaxSinkConnectors;
        }
        public async Task<OcaUint16> GetMaxSinkConnectors()
        {
            object r = await TryGetMaxSinkConnectors();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaUint16)r;
        }

        /// <summary>
        /// GetMaxPinsPerConnector
        /// </summary>
        public async Task<object> TryGetMaxPinsPerConnector() // ( out OcaUint16 MaxPinsPerConnector)
        {
            // Method 3.7; the reply is again one UInt16 at offset 0.
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7),
new Parameters()
                );
            if (r.status != OcaStatus.OK) return r.status;
            OcaUint16 OCP1NetLocalMaxPinsPerConnector;
            OCP1.DecodeUInt16(r.parameters.data, 0, out OCP1NetLocalMaxPinsPerConnector);
            return OCP1NetLocalMaxPinsPerConnector;
        }
        public async Task<OcaUint16> GetMaxPinsPerConnector()
        {
            object r = await TryGetMaxPinsPerConnector();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaUint16)r;
        }

        /// <summary>
        /// GetMaxPortsPerPin
        /// </summary>
        public async Task<object> TryGetMaxPortsPerPin() // ( out OcaUint16 MaxPortsPerPin)
        {
            // Method 3.8, the last of the four UInt16 limit getters.
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8),
new Parameters()
                );
            if (r.status != OcaStatus.OK) return r.status;
            OcaUint16 OCP1NetLocalMaxPortsPerPin;
            OCP1.DecodeUInt16(r.parameters.data, 0, out OCP1NetLocalMaxPortsPerPin);
            return OCP1NetLocalMaxPortsPerPin;
        }
        public async Task<OcaUint16> GetMaxPortsPerPin()
        {
            object r = await TryGetMaxPortsPerPin();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaUint16)r;
        }

        /// <summary>
        /// GetSourceConnectors
        /// </summary>
        public async Task<object> TryGetSourceConnectors() // ( out OcaMediaSourceConnector[] Connectors)
        {
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9),
new Parameters()
                );
            if (r.status != OcaStatus.OK) return r.status;
            OcaMediaSourceConnector[] OCP1NetLocalConnectors;
            // Each source connector in the reply is decoded with
            // OcaMediaSourceConnector.OCP1Decode into one array.
            OCP1.DecodeArray<OcaMediaSourceConnector>(r.parameters.data, 0, out OCP1NetLocalConnectors, OcaMediaSourceConnector.OCP1Decode);
            return OCP1NetLocalConnectors;
        }
        public async Task<OcaMediaSourceConnector[]> GetSourceConnectors()
        {
            object r = await TryGetSourceConnectors();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaMediaSourceConnector[])r;
        }

        /// <summary>
        /// GetSourceConnector
        /// </summary>
        public async Task<object> TryGetSourceConnector(OcaUint16 ID) // ( out OcaMediaSourceConnector Connector)
        {
            // The buffer size comes from EncodedLengthUInt16 for the same ID that EncodeUInt16
            // then writes, so the size and the written bytes agree.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ID)];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ID);
            Parameters p = new Parameters(0x0001, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10),
p);
            if (r.status != OcaStatus.OK) return r.status;
            OcaMediaSourceConnector OCP1NetLocalConnector;
            // The reply holds one complete source connector, decoded from offset 0.
            OcaMediaSourceConnector.OCP1Decode(r.parameters.data, 0, out OCP1NetLocalConnector);
            return OCP1NetLocalConnector;
        }
        public async Task<OcaMediaSourceConnector> GetSourceConnector(OcaUint16 ID)
        {
            object r = await TryGetSourceConnector(ID);
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaMediaSourceConnector)r;
        }

        /// <summary>
        /// GetSinkConnectors
        /// </summary>
        public async Task<object> TryGetSinkConnectors() // ( out OcaMediaSinkConnector[] Connectors)
        {
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11),
new Parameters()
                );
            if (r.status != OcaStatus.OK) return r.status;
            OcaMediaSinkConnector[] OCP1NetLocalConnectors;
            // Builds the sink connector array with the sink connector decoder, mirroring the
            // source variant on method 3.9.
            OCP1.DecodeArray<OcaMediaSinkConnector>(r.parameters.data, 0, out OCP1NetLocalConnectors, OcaMediaSinkConnector.OCP1Decode);
            return OCP1NetLocalConnectors;
        }
        public async Task<OcaMediaSinkConnector[]> GetSinkConnectors()
        {
            object r = await TryGetSinkConnectors();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaMediaSinkConnector[])r;
        }

        /// <summary>
        /// GetSinkConnector
        /// </summary>
        public async Task<object> TryGetSinkConnector(OcaUint16 ID) // ( out OcaMediaSinkConnector Connector)
        {
            // Same request layout as TryGetSourceConnector, a single UInt16 ID, but sent to method
            // 3.12 and decoded as a sink connector.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ID)];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ID);
            Parameters p = new Parameters(0x0001, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12),
p);
            if (r.status != OcaStatus.OK) return r.status;
            OcaMediaSinkConnector OCP1NetLocalConnector;
            OcaMediaSinkConnector.OCP1Decode(r.parameters.data, 0, out OCP1NetLocalConnector);
            return OCP1NetLocalConnector;
        }
        public async Task<OcaMediaSinkConnector> GetSinkConnector(OcaUint16 ID)
        {
            object r = await TryGetSinkConnector(ID);
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaMediaSinkConnector)r;
        }

        /// <summary>
        /// GetConnectorsStatuses
        /// </summary>
        public async Task<object> TryGetConnectorsStatuses() // ( out OcaMediaConnectorStatus[] Statuses)
        {
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13),
new Parameters()
                );
            if (r.status != OcaStatus.OK) return r.status;
            OcaMediaConnectorStatus[] OCP1NetLocalStatuses;
            // The reply is an array of connector statuses, decoded element by element.
            OCP1.DecodeArray<OcaMediaConnectorStatus>(r.parameters.data, 0, out OCP1NetLocalStatuses, OcaMediaConnectorStatus.OCP1Decode);
            return OCP1NetLocalStatuses;
        }
        public async Task<OcaMediaConnectorStatus[]> GetConnectorsStatuses()
        {
            object r = await TryGetConnectorsStatuses();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaMediaConnectorStatus[])r;
        }

        /// <summary>
        /// GetConnectorStatus
        /// </summary>
        public async Task<object> TryGetConnectorStatus(OcaUint16 ConnectorID) // ( out OcaMediaConnectorStatus Status)
        {
            // Asks for the status of one connector; its ID is the only argument.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ConnectorID)];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ConnectorID);
            Parameters p = new Parameters(0x0001, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 14),
p);
            if (r.status != OcaStatus.OK) return r.status;
            OcaMediaConnectorStatus OCP1NetLocalStatus;
            OcaMediaConnectorStatus.OCP1Decode(r.parameters.data, 0, out OCP1NetLocalStatus);
            return OCP1NetLocalStatus;
        }
        public async Task<OcaMediaConnectorStatus> GetConnectorStatus(OcaUint16 ConnectorID)
        {
            object r = await TryGetConnectorStatus(ConnectorID);
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaMediaConnectorStatus)r;
        }

        /// <summary>
        /// AddSourceConnector
        /// </summary>
        public async Task<object> TryAddSourceConnector(OcaMediaSourceConnector Connector, OcaMediaConnectorState InitialStatus) // ( out OcaMediaSourceConnector NewConnector)
        {
            // The buffer is the connector's own encoded length plus 1 byte for the initial state;
            // the connector is written first and the state follows at the index it returns.
            byte[] data = new byte[0 + Connector.OCP1EncodedLength() + 1];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = Connector.OCP1Encode(data, OCP1NetLocalDataIndex);
            OCP1NetLocalDataIndex = EncodersOcaMediaConnectorState.OCP1Encode(data, OCP1NetLocalDataIndex, InitialStatus);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 15),
p);
            if (r.status != OcaStatus.OK) return r.status;
            OcaMediaSourceConnector OCP1NetLocalNewConnector;
            // The reply is decoded as a full source connector and returned in place of the
            // connector passed in.
            OcaMediaSourceConnector.OCP1Decode(r.parameters.data, 0, out OCP1NetLocalNewConnector);
            return OCP1NetLocalNewConnector;
        }
        public async Task<OcaMediaSourceConnector> AddSourceConnector(OcaMediaSourceConnector Connector, OcaMediaConnectorState InitialStatus)
        {
            object r = await TryAddSourceConnector(Connector, InitialStatus);
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaMediaSourceConnector)r;
        }

        /// <summary>
        /// AddSinkConnector
        /// </summary>
        public async Task<object> TryAddSinkConnector(OcaMediaConnectorStatus InitialStatus, OcaMediaSinkConnector Connector) // ( out OcaMediaSinkConnector NewConnector)
        {
            // 5 bytes for the status plus the connector's length; unlike the source variant, the
            // status comes first and the connector second, and the buffer layout must follow that
            // order.
            byte[] data = new byte[5 + Connector.OCP1EncodedLength()];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = InitialStatus.OCP1Encode(data, OCP1NetLocalDataIndex);
            OCP1NetLocalDataIndex = Connector.OCP1Encode(data, OCP1NetLocalDataIndex);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 16),
p);
            if (r.status != OcaStatus.OK) return r.status;
            OcaMediaSinkConnector OCP1NetLocalNewConnector;
            // The sink connector returned by the device is decoded from offset 0 and handed back
            // to the caller.
            OcaMediaSinkConnector.OCP1Decode(r.parameters.data, 0, out OCP1NetLocalNewConnector);
            return OCP1NetLocalNewConnector;
        }
        public async Task<OcaMediaSinkConnector> AddSinkConnector(OcaMediaConnectorStatus InitialStatus, OcaMediaSinkConnector Connector)
        {
            object r = await TryAddSinkConnector(InitialStatus, Connector);
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (OcaMediaSinkConnector)r;
        }

        /// <summary>
        /// ControlConnector
        /// </summary>
        public async Task<OcaStatus> TryControlConnector(OcaUint16 ConnectorID, OcaMediaConnectorCommand Command)
        {
            // The connector ID is followed by 1 byte for the command value, so the buffer is the
            // ID's length plus one.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ConnectorID) + 1];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ConnectorID);
            OCP1NetLocalDataIndex = EncodersOcaMediaConnectorCommand.OCP1Encode(data, OCP1NetLocalDataIndex, Command);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 17),
p);
            return r.status;
        }
        public async Task ControlConnector(OcaUint16 ConnectorID, OcaMediaConnectorCommand Command)
        {
            OcaStatus r = await TryControlConnector(ConnectorID, Command);
            if (r != OcaStatus.OK) throw new CommandError(r);
        }

        /// <summary>
        /// SetSourceConnectorPinMap
        /// </summary>
        public async Task<OcaStatus> TrySetSourceConnectorPinMap(OcaUint16 ConnectorID, Dictionary<OcaUint16, OcaPortID> ChannelPinMap)
        {
            // Sized as the ID, then a 2-byte count and 5 bytes per map entry. Example: 4 entries
            // give 2 + 4 × 5 = 22 bytes, plus the ID's length for the whole buffer; an empty map
            // still takes 2 bytes.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ConnectorID) + (2 + ChannelPinMap.Count * 5)];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ConnectorID);
            // EncodeMap receives the key encoder and the port ID encoder, and writes each entry
            // through them after the ID.
            OCP1NetLocalDataIndex = OCP1.EncodeMap<OcaUint16, OcaPortID>(data, OCP1NetLocalDataIndex, ChannelPinMap, OCP1.EncodeUInt16, OcaPortID.OCP1Encoder);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 18),
p);
            return r.status;
        }
        public async Task SetSourceConnectorPinMap(OcaUint16 ConnectorID, Dictionary<OcaUint16, OcaPortID> ChannelPinMap)
        {
            OcaStatus r = await TrySetSourceConnectorPinMap(ConnectorID, ChannelPinMap);
            if (r != OcaStatus.OK) throw new CommandError(r);
        }

        /// <summary>
        /// SetSinkConnectorPinMap
        /// </summary>
        public async Task<OcaStatus> TrySetSinkConnectorPinMap(OcaUint16 ConnectorID, Dictionary<OcaUint16, List<OcaPortID>> ChannelPinMap)
        {
            // Each channel maps to a list of port IDs of any length, so no fixed per-entry size
            // fits; EncodedLengthMultiMap measures the map with the same key and value length
            // functions that the encoder uses.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ConnectorID) + OCP1.EncodedLengthMultiMap<OcaUint16,OcaPortID>(ChannelPinMap, OCP1.EncodedLengthUInt16, OcaPortID.OCP1EncodedLength)];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ConnectorID);
            // EncodeMultiMap writes the map right after the connector ID, using the same encoders
            // whose lengths sized the buffer.
            OCP1NetLocalDataIndex = OCP1.EncodeMultiMap<OcaUint16, OcaPortID>(data, OCP1NetLocalDataIndex, ChannelPinMap, OCP1.EncodeUInt16, OcaPortID.OCP1Encoder);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 19),
p);
            return r.status;
        }
        public async Task SetSinkConnectorPinMap(OcaUint16 ConnectorID, Dictionary<OcaUint16, List<OcaPortID>> ChannelPinMap)
        {
            OcaStatus r = await TrySetSinkConnectorPinMap(ConnectorID, ChannelPinMap);
            if (r != OcaStatus.OK) throw new CommandError(r);
        }

        /// <summary>
        /// SetConnectorConnection
        /// </summary>
        public async Task<OcaStatus> TrySetConnectorConnection(OcaUint16 ConnectorID, OcaMediaConnection Connection)
        {
            // The buffer holds the connector ID followed by the connection, sized by the
            // connection's own encoded length.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ConnectorID) + Connection.OCP1EncodedLength()];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ConnectorID);
            OCP1NetLocalDataIndex = Connection.OCP1Encode(data, OCP1NetLocalDataIndex);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 20),
p);
            return r.status;
        }
        public async Task SetConnectorConnection(OcaUint16 ConnectorID, OcaMediaConnection Connection)
        {
            OcaStatus r = await TrySetConnectorConnection(ConnectorID, Connection);
            if (r != OcaStatus.OK) throw new CommandError(r);
        }

        /// <summary>
        /// SetConnectorCoding
        /// </summary>
        public async Task<OcaStatus> TrySetConnectorCoding(OcaUint16 ConnectorID, OcaMediaCoding Coding)
        {
            // Same layout as SetConnectorConnection, with the coding in place of the connection,
            // sent to method 3.21.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ConnectorID) + Coding.OCP1EncodedLength()];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ConnectorID);
            OCP1NetLocalDataIndex = Coding.OCP1Encode(data, OCP1NetLocalDataIndex);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 21),
p);
            return r.status;
        }
        public async Task SetConnectorCoding(OcaUint16 ConnectorID, OcaMediaCoding Coding)
        {
            OcaStatus r = await TrySetConnectorCoding(ConnectorID, Coding);
            if (r != OcaStatus.OK) throw new CommandError(r);
        }

        /// <summary>
        /// SetConnectorAlignmentLevel
        /// </summary>
        public async Task<OcaStatus> TrySetConnectorAlignmentLevel(OcaUint16 ConnectorID, OcaFloat32 Level)
        {
            // The trailing 4 bytes hold the 32-bit float level written by EncodeSingle.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ConnectorID) + 4];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ConnectorID);
            OCP1NetLocalDataIndex = OCP1.EncodeSingle(data, OCP1NetLocalDataIndex, Level);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 22),
p);
            return r.status;
        }
        public async Task SetConnectorAlignmentLevel(OcaUint16 ConnectorID, OcaFloat32 Level)
        {
            OcaStatus r = await TrySetConnectorAlignmentLevel(ConnectorID, Level);
            if (r != OcaStatus.OK) throw new CommandError(r);
        }

        /// <summary>
        /// SetConnectorAlignmentGain
        /// </summary>
        public async Task<OcaStatus> TrySetConnectorAlignmentGain(OcaUint16 ConnectorID, OcaFloat32 Gain)
        {
            // Identical layout to the level setter; only the method index, 3.23, differs.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ConnectorID) + 4];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ConnectorID);
            OCP1NetLocalDataIndex = OCP1.EncodeSingle(data, OCP1NetLocalDataIndex, Gain);
            Parameters p = new Parameters(0x0002, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 23),
p);
            return r.status;
        }
        public async Task SetConnectorAlignmentGain(OcaUint16 ConnectorID, OcaFloat32 Gain)
        {
            OcaStatus r = await TrySetConnectorAlignmentGain(ConnectorID, Gain);
            if (r != OcaStatus.OK) throw new CommandError(r);
        }

        /// <summary>
        /// DeleteConnector
        /// </summary>
        public async Task<OcaStatus> TryDeleteConnector(OcaUint16 ID)
        {
            // The ID is the single argument, so the parameter count is 1.
            byte[] data = new byte[0 + OCP1.EncodedLengthUInt16(ID)];
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OCP1NetLocalDataIndex = OCP1.EncodeUInt16(data, OCP1NetLocalDataIndex, ID);
            Parameters p = new Parameters(0x0001, data);
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 24),
p);
            return r.status;
        }
        public async Task DeleteConnector(OcaUint16 ID)
        {
            OcaStatus r = await TryDeleteConnector(ID);
            if (r != OcaStatus.OK) throw new CommandError(r);
        }

        /// <summary>
        /// GetAlignmentLevel
        /// </summary>
        public async Task<object> TryGetAlignmentLevel() // ( out OcaFloat32 Level, out OcaFloat32 MinLevel, out OcaFloat32 MaxLevel)
        {
            // Unlike the other getters, the Parameters object is kept in a variable because it is
            // reused below for the response.
            Parameters p = new Parameters();
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 25),
p);
            if (r.status != OcaStatus.OK) return r.status;
            // From here p holds the response parameters, so its count reflects how many values the
            // device returned.
            p = r.parameters;
            OcaUint32 OCP1NetLocalDataIndex = 0;
            // The returned value count decides how many floats are decoded; values not returned
            // keep their default.
            OcaByte OCP1NetLocalLength = p.count;
            OcaFloat32 OCP1NetLocalLevel = default(OcaFloat32);
            OcaFloat32 OCP1NetLocalMinLevel = default(OcaFloat32);
            OcaFloat32 OCP1NetLocalMaxLevel = default(OcaFloat32);
            // Counts above 3 are clamped to 3 because only three values are decoded.
            if (OCP1NetLocalLength > 3) OCP1NetLocalLength = 3;
            // Each decode starts at the index the previous one returned. Example: a count of 2
            // decodes Level and MinLevel, skips the third line, and MaxLevel stays at its default.
            if (OCP1NetLocalLength >= 1) OCP1NetLocalDataIndex = OCP1.DecodeSingle(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalLevel);
            if (OCP1NetLocalLength >= 2) OCP1NetLocalDataIndex = OCP1.DecodeSingle(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalMinLevel);
            if (OCP1NetLocalLength >= 3) OCP1NetLocalDataIndex = OCP1.DecodeSingle(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalMaxLevel);
            // The clamped count is stored with the values so a caller can tell which of the three
            // were actually received.
            return new Arguments<OcaFloat32, OcaFloat32, OcaFloat32>(OCP1NetLocalLength, OCP1NetLocalLevel, OCP1NetLocalMinLevel, OCP1NetLocalMaxLevel);
        }
        public async Task<Arguments<OcaFloat32, OcaFloat32, OcaFloat32>> GetAlignmentLevel()
        {
            object r = await TryGetAlignmentLevel();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (Arguments<OcaFloat32, OcaFloat32, OcaFloat32>)r;
        }

        /// <summary>
        /// GetAlignmentGain
        /// </summary>
        public async Task<object> TryGetAlignmentGain() // ( out OcaFloat32 Gain, out OcaFloat32 MinGain, out OcaFloat32 MaxGain)
        {
            // Same partial-decode scheme as TryGetAlignmentLevel, for method 3.26 and gain values.
            Parameters p = new Parameters();
            Response r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 26),
p);
            if (r.status != OcaStatus.OK) return r.status;
            p = r.parameters;
            OcaUint32 OCP1NetLocalDataIndex = 0;
            OcaByte OCP1NetLocalLength = p.count;
            OcaFloat32 OCP1NetLocalGain = default(OcaFloat32);
            OcaFloat32 OCP1NetLocalMinGain = default(OcaFloat32);
            OcaFloat32 OCP1NetLocalMaxGain = default(OcaFloat32);
            // Clamps the count to 3, as in the level getter; a count of 0 leaves all three gains
            // at their defaults.
            if (OCP1NetLocalLength > 3) OCP1NetLocalLength = 3;
            if (OCP1NetLocalLength >= 1) OCP1NetLocalDataIndex = OCP1.DecodeSingle(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalGain);
            if (OCP1NetLocalLength >= 2) OCP1NetLocalDataIndex = OCP1.DecodeSingle(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalMinGain);
            if (OCP1NetLocalLength >= 3) OCP1NetLocalDataIndex = OCP1.DecodeSingle(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalMaxGain);
            return new Arguments<OcaFloat32, OcaFloat32, OcaFloat32>(OCP1NetLocalLength, OCP1NetLocalGain, OCP1NetLocalMinGain, OCP1NetLocalMaxGain);
        }
        public async Task<Arguments<OcaFloat32, OcaFloat32, OcaFloat32>> GetAlignmentGain()
        {
            object r = await TryGetAlignmentGain();
            if (r is OcaStatus && (OcaStatus)r != OcaStatus.OK) throw new CommandError((OcaStatus)r);
            return (Arguments<OcaFloat32, OcaFloat32, OcaFloat32>)r;
        }


        /// <summary>
        /// Private backing field holding the subscribers; the add and remove accessors of
        /// SourceConnectorChanged decide from its null state whether a device subscription is
        /// needed.
        /// </summary>
        event
          EventHandler<
            Tuple<
              OcaMediaSourceConnector
              ,OcaPropertyChangeType
              ,OcaMediaConnectorElement
            >
          > _SourceConnectorChanged;
        /// <summary>
        /// Registered with the device as the callback for event 3.1; it decodes the event payload
        /// and forwards it to the subscribers.
        /// </summary>
        void _SourceConnectorChangedHandler(object sender, Parameters p)
        {
          // The delegate is copied to a local first, so a handler removed concurrently cannot turn
          // it null between the check and the call.
          var item = _SourceConnectorChanged;
          if(item == null) return;
          OcaUint32 OCP1NetLocalDataIndex = 0;
          OcaMediaSourceConnector OCP1NetLocalArgItem0;
          // The payload is decoded in order, each call returning the index where the next starts:
          // the connector, then the change type, then a 16-bit set of changed elements.
          OCP1NetLocalDataIndex = OcaMediaSourceConnector.OCP1Decode(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalArgItem0);
          OcaPropertyChangeType OCP1NetLocalArgItem1;
          OCP1NetLocalDataIndex = EncodersOcaPropertyChangeType.OCP1Decode(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalArgItem1);
          OcaMediaConnectorElement OCP1NetLocalArgItem2;
          OCP1NetLocalDataIndex = OCP1.DecodeBitSet16(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalArgItem2);
          item(this, new
            Tuple<
              OcaMediaSourceConnector
              ,OcaPropertyChangeType
              ,OcaMediaConnectorElement
            >(OCP1NetLocalArgItem0, OCP1NetLocalArgItem1, OCP1NetLocalArgItem2));
        }
        /// <summary>
        /// Custom accessors tie local subscribers to a single device-level subscription per event.
        /// </summary>
        public event
          EventHandler<
            Tuple<
              OcaMediaSourceConnector
              ,OcaPropertyChangeType
              ,OcaMediaConnectorElement
            >
          > SourceConnectorChanged
        {
          add
          {
            // EventLock serialises the null check and the update of the backing field, so two
            // concurrent adds cannot both subscribe.
            lock(EventLock)
            {
              // Only the first handler subscribes with the device; later handlers are just added
              // to the delegate.
              if(_SourceConnectorChanged == null)
              {
                // Subscribe's result is passed to HandleAsyncError rather than awaited, so the
                // accessor returns without waiting for the device.
                HandleAsyncError(device.Subscribe(new OcaEvent(ObjectNumber, new OcaEventID(0x0003, 1)), _SourceConnectorChangedHandler));
              }
              _SourceConnectorChanged += value;
            }
          }
          remove
          {
            lock(EventLock)
            {
              // The handler is removed before the null check, so the device unsubscribe happens
              // once the last handler is gone.
              _SourceConnectorChanged -= value;
              if(_SourceConnectorChanged == null)
              {
                // Unsubscribes the same event ID and callback pair that was registered on the
                // first add.
                HandleAsyncError(device.Unsubscribe(new OcaEvent(ObjectNumber, new OcaEventID(0x0003, 1)), _SourceConnectorChangedHandler));
              }
            }
          }
        }

        /// <summary>
        /// Backing field for SinkConnectorChanged, managed in the same way as the source version.
        /// </summary>
        event
          EventHandler<
            Tuple<
              OcaMediaSinkConnector
              ,OcaPropertyChangeType
              ,OcaMediaConnectorElement
            >
          > _SinkConnectorChanged;
        /// <summary>
        /// Callback for event 3.2; identical decoding, but the first item is a sink connector.
        /// </summary>
        void _SinkConnectorChangedHandler(object sender, Parameters p)
        {
          // A local copy guards against concurrent removal, as in the source handler.
          var item = _SinkConnectorChanged;
          if(item == null) return;
          OcaUint32 OCP1NetLocalDataIndex = 0;
          OcaMediaSinkConnector OCP1NetLocalArgItem0;
          OCP1NetLocalDataIndex = OcaMediaSinkConnector.OCP1Decode(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalArgItem0);
          OcaPropertyChangeType OCP1NetLocalArgItem1;
          OCP1NetLocalDataIndex = EncodersOcaPropertyChangeType.OCP1Decode(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalArgItem1);
          OcaMediaConnectorElement OCP1NetLocalArgItem2;
          OCP1NetLocalDataIndex = OCP1.DecodeBitSet16(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalArgItem2);
          item(this, new
            Tuple<
              OcaMediaSinkConnector
              ,OcaPropertyChangeType
              ,OcaMediaConnectorElement
            >(OCP1NetLocalArgItem0, OCP1NetLocalArgItem1, OCP1NetLocalArgItem2));
        }
        public event
          EventHandler<
            Tuple<
              OcaMediaSinkConnector
              ,OcaPropertyChangeType
              ,OcaMediaConnectorElement
            >
          > SinkConnectorChanged
        {
          add
          {
            lock(EventLock)
            {
              // The first subscriber subscribes to event 3.2 with the device.
              if(_SinkConnectorChanged == null)
              {
                HandleAsyncError(device.Subscribe(new OcaEvent(ObjectNumber, new OcaEventID(0x0003, 2)), _SinkConnectorChangedHandler));
              }
              _SinkConnectorChanged += value;
            }
          }
          remove
          {
            lock(EventLock)
            {
              // Removing the last handler leaves the field null, which triggers the device
              // unsubscribe below.
              _SinkConnectorChanged -= value;
              if(_SinkConnectorChanged == null)
              {
                HandleAsyncError(device.Unsubscribe(new OcaEvent(ObjectNumber, new OcaEventID(0x0003, 2)), _SinkConnectorChangedHandler));
              }
            }
          }
        }

        /// <summary>
        /// Backing field for ConnectorStatusChanged; its arguments are a one-element tuple.
        /// </summary>
        event
          EventHandler<
            Tuple<
              OcaMediaConnectorStatus
            >
          > _ConnectorStatusChanged;
        /// <summary>
        /// Callback for event 3.3; the payload is a single connector status decoded from offset 0.
        /// </summary>
        void _ConnectorStatusChangedHandler(object sender, Parameters p)
        {
          var item = _ConnectorStatusChanged;
          if(item == null) return;
          OcaUint32 OCP1NetLocalDataIndex = 0;
          OcaMediaConnectorStatus OCP1NetLocalArgItem0;
          OCP1NetLocalDataIndex = OcaMediaConnectorStatus.OCP1Decode(p.data, OCP1NetLocalDataIndex, out OCP1NetLocalArgItem0);
          item(this, new
            Tuple<
              OcaMediaConnectorStatus
            >(OCP1NetLocalArgItem0));
        }
        public event
          EventHandler<
            Tuple<
              OcaMediaConnectorStatus
            >
          > ConnectorStatusChanged
        {
          add
          {
            lock(EventLock)
            {
              // The device subscription to event 3.3 is made only when the first handler arrives.
              if(_ConnectorStatusChanged == null)
              {
                HandleAsyncError(device.Subscribe(new OcaEvent(ObjectNumber, new OcaEventID(0x0003, 3)), _ConnectorStatusChangedHandler));
              }
              _ConnectorStatusChanged += value;
            }
          }
          remove
          {
            lock(EventLock)
            {
              // After removal, a null field means no handlers remain and the device subscription
              // is dropped.
              _ConnectorStatusChanged -= value;
              if(_ConnectorStatusChanged == null)
              {
                HandleAsyncError(device.Unsubscribe(new OcaEvent(ObjectNumber, new OcaEventID(0x0003, 3)), _ConnectorStatusChangedHandler));
              }
            }
          }
        }

    /// <summary>
    /// Starts from the base class names and appends this class's eight level-3 names in index
    /// order; `new` hides the base static method of the same name.
    /// </summary>
    public static new List<string> OcaPropertyNames()
    {
      List<string> names = OcaApplicationNetworkBase.OcaPropertyNames();
      names.Add("Protocol");
      names.Add("Ports");
      names.Add("MaxSourceConnectors");
      names.Add("MaxSinkConnectors");
      names.Add("MaxPinsPerConnector");
      names.Add("MaxPortsPerPin");
      names.Add("AlignmentLevel");
      names.Add("AlignmentGain");
      return names;
    }

    /// <summary>
    /// DefLevel routes the lookup: levels below 3 go to the base class, levels above 3 are unknown
    /// here and yield null.
    /// </summary>
    public override string GetOcaPropertyName(OcaPropertyID id)
    {
      if(id.DefLevel > 3) return null;
      if(id.DefLevel < 3) return base.GetOcaPropertyName(id);
      // Property indices 1 to 8 map to names in the order of the static list; any other index at
      // level 3 gives null.
      if(id.PropertyIndex == 1) { return "Protocol"; }
      if(id.PropertyIndex == 2) { return "Ports"; }
      if(id.PropertyIndex == 3) { return "MaxSourceConnectors"; }
      if(id.PropertyIndex == 4) { return "MaxSinkConnectors"; }
      if(id.PropertyIndex == 5) { return "MaxPinsPerConnector"; }
      if(id.PropertyIndex == 6) { return "MaxPortsPerPin"; }
      if(id.PropertyIndex == 7) { return "AlignmentLevel"; }
      if(id.PropertyIndex == 8) { return "AlignmentGain"; }
      return null;
    }

    /// <summary>
    /// The reverse of GetOcaPropertyName: known names give level 3 with their index, and any other
    /// name is passed to the base class.
    /// </summary>
    public override OcaPropertyID? GetOcaPropertyID(string name)
    {
      switch(name)
      {
        case "Protocol": return new OcaPropertyID(3, 1);
        case "Ports": return new OcaPropertyID(3, 2);
        case "MaxSourceConnectors": return new OcaPropertyID(3, 3);
        case "MaxSinkConnectors": return new OcaPropertyID(3, 4);
        case "MaxPinsPerConnector": return new OcaPropertyID(3, 5);
        case "MaxPortsPerPin": return new OcaPropertyID(3, 6);
        case "AlignmentLevel": return new OcaPropertyID(3, 7);
        case "AlignmentGain": return new OcaPropertyID(3, 8);
        default: return base.GetOcaPropertyID(name);
      }
    }

    /// <summary>
    /// Returns this class's static list, so an instance reports the base names and the eight
    /// level-3 names.
    /// </summary>
    public override List<string> GetAllOcaPropertyNames()
    {
      return OcaPropertyNames();
    }

    /// <summary>
    /// Existence is tested by calling the property's getter on the device rather than from a local
    /// table.
    /// </summary>
    public override async Task<bool> PropertyExists(OcaPropertyID id)
    {
      if(id.DefLevel > 3) return false;
      if(id.DefLevel < 3) return await base.PropertyExists(id);
      Response r;
      Parameters p = new Parameters();
      // Property indices map to getter method indices: 1→3.1, 2→3.2, 3→3.5, 4→3.6, 5→3.7, 6→3.8,
      // 7→3.25, 8→3.26; no request is sent for any other index.
      if(id.PropertyIndex == 1) { r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), p); }
      else if(id.PropertyIndex == 2) { r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), p); }
      else if(id.PropertyIndex == 3) { r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), p); }
      else if(id.PropertyIndex == 4) { r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), p); }
      else if(id.PropertyIndex == 5) { r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), p); }
      else if(id.PropertyIndex == 6) { r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), p); }
      else if(id.PropertyIndex == 7) { r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 25), p); }
      else if(id.PropertyIndex == 8) { r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 26), p); }
      else return false;
      // OK means the getter ran; NotImplemented means the device lacks the property; any other
      // status is raised as a CommandError rather than read as absence.
      if(r.status == OcaStatus.OK) return true;
      if(r.status == OcaStatus.NotImplemented) return false;
      throw new CommandError(r.status);
    }
    }
}
