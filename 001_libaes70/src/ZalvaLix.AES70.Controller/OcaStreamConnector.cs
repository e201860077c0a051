using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Filling of the role of source or sink in connections between the control network and the media transport network.
	/// </summary>
	public class OcaStreamConnectorBase : OcaAgentBase
	{
		public static readonly ushort[] ClassID = new ushort[] { 1, 2, 11 };
		public static readonly ushort ClassVersion = 2;

		public OcaStreamConnectorBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }

		/// <summary>
		/// Stream object specifies the media stream to be passed between control and media transport networks. This method asks a connector on the control network to connect to a defined stream and return the corresponding ephemeral stream identification to the caller.
		/// </summary>
		/// <param name="Stream">The stream to be connected</param>
		/// <returns>Ephemeral stream identification</returns>
		public async Task<object> TryConnectStream(OcaStream Stream)
		{
			// The buffer is sized from the stream's own encoded length. A successful reply carries
			// the stream ID as a UInt16 at offset 0.
			var data = new byte[Stream.OCP1EncodedLength()];
			var offset = 0u;
			offset = Stream.OCP1Encode(data, offset);
			var parameters = new Parameters(1, data);
			// Method (3, 7) is ConnectStream at DefLevel 3. The Try methods return a failing
			// OcaStatus as the object instead of throwing, so callers must type-check the result.
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 7),
				parameters
			);
			if (response.status != OcaStatus.OK)
				return response.status;
			ushort X_result; OCP1.DecodeUInt16(response.parameters.data, 0, out X_result);
			return X_result;
		}

		/// <summary>
		/// Stream object specifies the media stream to be passed between control and media transport networks. This method asks a connector on the control network to connect to a defined stream and return the corresponding ephemeral stream identification to the caller.
		/// </summary>
		/// <param name="Stream">The stream to be connected</param>
		/// <returns>Ephemeral stream identification</returns>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task<ushort> ConnectStream(OcaStream Stream)
		{
			// The status test can only fire for a non-OK status, because that is the only status
			// the Try method returns.
			var response = await TryConnectStream(Stream);
			if (response is OcaStatus status && status != OcaStatus.OK)
				throw new CommandError(status);
			// The unboxing cast needs the boxed value to be exactly a ushort. That holds because
			// TryConnectStream returns either a non-OK status or the decoded UInt16.
			return (ushort)response;
		}
		/// <summary>
		/// Stream object specifies the media stream which was previously connected using ConnectStream(). The value of the argument StreamdID, which is specific to this particular call of ConnectStream(), allows the receiver to retrieve the corresponding configuration information from its memory and execute the connection.
		/// </summary>
		/// <param name="StreamID">Ephemeral stream identification to be disconnected</param>
		/// <returns>Status response to the command</returns>
		public async Task<OcaStatus> TryDisconnectStream(ushort StreamID)
		{
			// Two bytes hold the UInt16 stream ID encoded below.
			var data = new byte[2];
			var offset = 0u;
			offset = OCP1.EncodeUInt16(data, offset, StreamID);
			var parameters = new Parameters(1, data);
			// Method (3, 8) disconnects. StreamID is meant to be the ID returned by an earlier
			// ConnectStream call.
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 8),
				parameters
			);
			return response.status;
		}

		/// <summary>
		/// Stream object specifies the media stream which was previously connected using ConnectStream(). The value of the argument StreamdID, which is specific to this particular call of ConnectStream(), allows the receiver to retrieve the corresponding configuration information from its memory and execute the connection.
		/// </summary>
		/// <param name="StreamID">Ephemeral stream identification to be disconnected</param>
		/// <returns>Status response to the command</returns>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task DisconnectStream(ushort StreamID)
		{
			var response = await TryDisconnectStream(StreamID);
			if (response != OcaStatus.OK)
				throw new CommandError(response);
		}

		/// <summary>
		/// Property IDAdvertised: This property specifies the module identifier to be advertised at discovery when the Connector is connected to a bridged network. This value is used by the bridge to populate the Owner field of its own module header.
		/// </summary>
		public async Task<object> TryGetIDAdvertised()
		{
			// Getter method IDs do not equal property indexes. IDAdvertised is property 2, but it
			// is read with method (3, 3) and written with (3, 4).
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 3),
				default(Parameters)
			);
			if (response.status != OcaStatus.OK)
				return response.status;
			byte[] X_result; OCP1.DecodeBlob(response.parameters.data, 0, out X_result);
			return X_result;
		}

		/// <summary>
		/// Property IDAdvertised: This property specifies the module identifier to be advertised at discovery when the Connector is connected to a bridged network. This value is used by the bridge to populate the Owner field of its own module header.
		/// </summary>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task<byte[]> GetIDAdvertised()
		{
			var response = await TryGetIDAdvertised();
			if (response is OcaStatus status && status != OcaStatus.OK)
				throw new CommandError(status);
			return (byte[])response;
		}
		/// <summary>
		/// Property IDOwner: An identifier to be advertised at discovery and matched against the Owner field of a Manager module identifier before completing a bind procedure. Communication with the OCA Device is allowed only when the identifier match succeeds. If the value type is NetworkAddress, the last digit (i.e. the last pair of hex characters) is not taken into account for identifier matching. For example, the following identifiers will match: 222408 77808600, ff2408 77808600, 382408 77808600 and efa408 77808600. If the Connector is connected to a bridged network, this value serves to identify and it is used by the bridge to populate the Owner field of its own module header.
		/// </summary>
		public async Task<object> TryGetOwnerNetwork()
		{
			// OwnerNetwork is property 1, read with method (3, 1) and written with (3, 2).
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 1),
				default(Parameters)
			);
			if (response.status != OcaStatus.OK)
				return response.status;
			uint X_result; OCP1.DecodeUInt32(response.parameters.data, 0, out X_result);
			return X_result;
		}

		/// <summary>
		/// Property IDOwner: An identifier to be advertised at discovery and matched against the Owner field of a Manager module identifier before completing a bind procedure. Communication with the OCA Device is allowed only when the identifier match succeeds. If the value type is NetworkAddress, the last digit (i.e. the last pair of hex characters) is not taken into account for identifier matching. For example, the following identifiers will match: 222408 77808600, ff2408 77808600, 382408 77808600 and efa408 77808600. If the Connector is connected to a bridged network, this value serves to identify and it is used by the bridge to populate the Owner field of its own module header.
		/// </summary>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task<uint> GetOwnerNetwork()
		{
			var response = await TryGetOwnerNetwork();
			if (response is OcaStatus status && status != OcaStatus.OK)
				throw new CommandError(status);
			return (uint)response;
		}
		/// <summary>
		/// Property Pins: This property is a map between pin number and pin flags (connected/​state, in/​out, partner address, partner network address) for each of the pins of the stream connector.
		/// </summary>
		public async Task<object> TryGetPins()
		{
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 10),
				default(Parameters)
			);
			if (response.status != OcaStatus.OK)
				return response.status;
			Dictionary<ushort, uint> X_result;
			// Keys decode as UInt16 pin numbers and values as UInt32 pin flags.
			OCP1.DecodeMap<ushort, uint>(response.parameters.data, 0, out X_result, OCP1.DecodeUInt16, OCP1.DecodeUInt32);
			return X_result;
		}

		/// <summary>
		/// Property Pins: This property is a map between pin number and pin flags (connected/​state, in/​out, partner address, partner network address) for each of the pins of the stream connector.
		/// </summary>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task<Dictionary<ushort, uint>> GetPins()
		{
			var response = await TryGetPins();
			if (response is OcaStatus status && status != OcaStatus.OK)
				throw new CommandError(status);
			return (Dictionary<ushort, uint>)response;
		}
		/// <summary>
		/// Property SourceOrSink: This property specifies whether the agent presents a source or a sink to the control network.
		/// </summary>
		public async Task<object> TryGetSourceOrSink()
		{
			// SourceOrSink is property 3, read with method (3, 5) and written with (3, 6).
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 5),
				default(Parameters)
			);
			if (response.status != OcaStatus.OK)
				return response.status;
			OcaNetworkMediaSourceOrSink X_result; EncodersOcaNetworkMediaSourceOrSink.OCP1Decode(response.parameters.data, 0, out X_result);
			return X_result;
		}

		/// <summary>
		/// Property SourceOrSink: This property specifies whether the agent presents a source or a sink to the control network.
		/// </summary>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task<OcaNetworkMediaSourceOrSink> GetSourceOrSink()
		{
			var response = await TryGetSourceOrSink();
			if (response is OcaStatus status && status != OcaStatus.OK)
				throw new CommandError(status);
			return (OcaNetworkMediaSourceOrSink)response;
		}
		/// <summary>
		/// Property Status: This property describes if the Connector is connected to a control network or a bridged network and shows statistics for both. For the control network case, it shows the number of received announce messages and the number of receive stream connect/​disconnect messages and the number of subscribe/​unsubscribe messages. For the bridged network case, it shows the number of advertised announce messages and the number of sent stream connect/​disconnect messages and the number of subscribe/​unsubscribe messages. For both cases, it shows the number of sent AvdEcp probe messages and the number of responses received from other modules.
		/// </summary>
		public async Task<object> TryGetStatus()
		{
			// Status is property 6 and is read with method (3, 11); this class has no setter for
			// it.
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 11),
				default(Parameters)
			);
			if (response.status != OcaStatus.OK)
				return response.status;
			OcaStreamConnectorStatus X_result; EncodersOcaStreamConnectorStatus.OCP1Decode(response.parameters.data, 0, out X_result);
			return X_result;
		}

		/// <summary>
		/// Property Status: This property describes if the Connector is connected to a control network or a bridged network and shows statistics for both. For the control network case, it shows the number of received announce messages and the number of receive stream connect/​disconnect messages and the number of subscribe/​unsubscribe messages. For the bridged network case, it shows the number of advertised announce messages and the number of sent stream connect/​disconnect messages and the number of subscribe/​unsubscribe messages. For both cases, it shows the number of sent AvdEcp probe messages and the number of responses received from other modules.
		/// </summary>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task<OcaStreamConnectorStatus> GetStatus()
		{
			var response = await TryGetStatus();
			if (response is OcaStatus status && status != OcaStatus.OK)
				throw new CommandError(status);
			return (OcaStreamConnectorStatus)response;
		}
		/// <summary>
		/// Property Streams: This property is a map between pin number and stream parameters (number of channels, encoding) on this pin. If no stream has been connected for a pin, its stream definition will have zero channels.
		/// </summary>
		public async Task<object> TryGetStreams()
		{
			// Streams is property 4, read with method (3, 9); Pins is property 5, read with (3,
			// 10).
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 9),
				default(Parameters)
			);
			if (response.status != OcaStatus.OK)
				return response.status;
			Dictionary<ushort, OcaStream> X_result;
			OCP1.DecodeMap<ushort, OcaStream>(response.parameters.data, 0, out X_result, OCP1.DecodeUInt16, OcaStream.OCP1Decode);
			return X_result;
		}

		/// <summary>
		/// Property Streams: This property is a map between pin number and stream parameters (number of channels, encoding) on this pin. If no stream has been connected for a pin, its stream definition will have zero channels.
		/// </summary>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task<Dictionary<ushort, OcaStream>> GetStreams()
		{
			var response = await TryGetStreams();
			if (response is OcaStatus status && status != OcaStatus.OK)
				throw new CommandError(status);
			return (Dictionary<ushort, OcaStream>)response;
		}
		/// <summary>
		/// Property IDAdvertised: This property specifies the module identifier to be advertised at discovery when the Connector is connected to a bridged network. This value is used by the bridge to populate the Owner field of its own module header.
		/// </summary>
		public async Task<OcaStatus> TrySetIDAdvertised(byte[] IDAdvertised)
		{
			// The buffer is sized by EncodedLengthBlob so that it matches exactly what EncodeBlob
			// writes.
			var data = new byte[OCP1.EncodedLengthBlob(IDAdvertised)];
			var offset = 0u;
			offset = OCP1.EncodeBlob(data, offset, IDAdvertised);
			var parameters = new Parameters(1, data);
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 4),
				parameters
			);
			return response.status;
		}

		/// <summary>
		/// Property IDAdvertised: This property specifies the module identifier to be advertised at discovery when the Connector is connected to a bridged network. This value is used by the bridge to populate the Owner field of its own module header.
		/// </summary>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task SetIDAdvertised(byte[] IDAdvertised)
		{
			var response = await TrySetIDAdvertised(IDAdvertised);
			if (response != OcaStatus.OK)
				throw new CommandError(response);
		}
		/// <summary>
		/// Property IDOwner: An identifier to be advertised at discovery and matched against the Owner field of a Manager module identifier before completing a bind procedure. Communication with the OCA Device is allowed only when the identifier match succeeds. If the value type is NetworkAddress, the last digit (i.e. the last pair of hex characters) is not taken into account for identifier matching. For example, the following identifiers will match: 222408 77808600, ff2408 77808600, 382408 77808600 and efa408 77808600. If the Connector is connected to a bridged network, this value serves to identify and it is used by the bridge to populate the Owner field of its own module header.
		/// </summary>
		public async Task<OcaStatus> TrySetOwnerNetwork(uint Network)
		{
			// Four bytes hold the UInt32 encoded below.
			var data = new byte[4];
			var offset = 0u;
			offset = OCP1.EncodeUInt32(data, offset, Network);
			var parameters = new Parameters(1, data);
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 2),
				parameters
			);
			return response.status;
		}

		/// <summary>
		/// Property IDOwner: An identifier to be advertised at discovery and matched against the Owner field of a Manager module identifier before completing a bind procedure. Communication with the OCA Device is allowed only when the identifier match succeeds. If the value type is NetworkAddress, the last digit (i.e. the last pair of hex characters) is not taken into account for identifier matching. For example, the following identifiers will match: 222408 77808600, ff2408 77808600, 382408 77808600 and efa408 77808600. If the Connector is connected to a bridged network, this value serves to identify and it is used by the bridge to populate the Owner field of its own module header.
		/// </summary>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task SetOwnerNetwork(uint Network)
		{
			var response = await TrySetOwnerNetwork(Network);
			if (response != OcaStatus.OK)
				throw new CommandError(response);
		}
		/// <summary>
		/// Property SourceOrSink: This property specifies whether the agent presents a source or a sink to the control network.
		/// </summary>
		public async Task<OcaStatus> TrySetSourceOrSink(OcaNetworkMediaSourceOrSink SourceOrSink)
		{
			// The buffer holds one byte, so the enum encoder must write no more than that.
			var data = new byte[1];
			var offset = 0u;
			offset = EncodersOcaNetworkMediaSourceOrSink.OCP1Encode(data, offset, SourceOrSink);
			var parameters = new Parameters(1, data);
			var response = await device.SendCommandRrq(
				ObjectNumber,
				new OcaMethodID(3, 6),
				parameters
			);
			return response.status;
		}

		/// <summary>
		/// Property SourceOrSink: This property specifies whether the agent presents a source or a sink to the control network.
		/// </summary>
		/// <exception cref="CommandError">Thrown when using the device returned a non-OK response</exception>
		public async Task SetSourceOrSink(OcaNetworkMediaSourceOrSink SourceOrSink)
		{
			var response = await TrySetSourceOrSink(SourceOrSink);
			if (response != OcaStatus.OK)
				throw new CommandError(response);
		}
		#region Property name mappings

		public static new List<string> OcaPropertyNames()
		{
			// Inherited names come first, then this class's names in alphabetical order, which is
			// not their property-index order.
			var names = OcaAgentBase.OcaPropertyNames();
			names.Add("IDAdvertised");
			names.Add("OwnerNetwork");
			names.Add("Pins");
			names.Add("SourceOrSink");
			names.Add("Status");
			names.Add("Streams");
			return names;
		}

		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			// DefLevel 3 is this class's level. Higher levels belong to subclasses and yield null;
			// lower ones are resolved by the base classes.
			if (id.DefLevel > 3)
				return null;
			if (id.DefLevel < 3)
				return base.GetOcaPropertyName(id);
			// OcaStreamConnector level properties
			switch (id.PropertyIndex)
			{
				// These indexes must agree with GetOcaPropertyID below and with the PropertyExists
				// switch.
				case 2: return "IDAdvertised";
				case 1: return "OwnerNetwork";
				case 5: return "Pins";
				case 3: return "SourceOrSink";
				case 6: return "Status";
				case 4: return "Streams";
				default: return null;
			}
		}

		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch (name)
			{
				// Names not found here fall through to the base classes, which resolve inherited
				// properties.
				case "IDAdvertised": return new OcaPropertyID(3, 2);
				case "OwnerNetwork": return new OcaPropertyID(3, 1);
				case "Pins": return new OcaPropertyID(3, 5);
				case "SourceOrSink": return new OcaPropertyID(3, 3);
				case "Status": return new OcaPropertyID(3, 6);
				case "Streams": return new OcaPropertyID(3, 4);
				default: return base.GetOcaPropertyID(name);
			}
		}

		// Returns all OCA property names, including inherited ones
		public override List<string> GetAllOcaPropertyNames() => OcaPropertyNames();

		#endregion
		#region Property getter

		/// <summary>
		/// Checks if an OCA property exists on this object by id. WARNING: This requests the property from the remote object, so this approach is not recommended if you have a list of all property names.
		/// </summary>
		/// <param name="id">ID of the property</param>
		/// <returns>Whether the property exists on the remote object</returns>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			// PropertyIDs below a certain PropertyDef are unsupported
			if (id.DefLevel > 3)
				return false;
			// Properties with a PropertyDef from another class are inherited
			if (id.DefLevel < 3)
				return await base.PropertyExists(id);

			// This requests the property and returns 'true' unless the response status is 'NotImplemented'
			Response response;
			// Every probe is a plain getter call, so no parameters are sent.
			var parameters = default(Parameters);
			// Class OcaStreamConnector properties
			switch (id.PropertyIndex)
			{
				// Each case must send the same getter as the matching Try method: index 2 uses (3,
				// 3), 1 uses (3, 1), 5 uses (3, 10), 3 uses (3, 5), 6 uses (3, 11) and 4 uses (3,
				// 9).
				case 2:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters);
					break;
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parameters);
					break;
				case 5:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), parameters);
					break;
				case 3:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parameters);
					break;
				case 6:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), parameters);
					break;
				case 4:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), parameters);
					break;
				// An unknown index at this level returns false without contacting the device.
				default: return false;
			}

			// OK means the property exists and NotImplemented means it does not. Any other status
			// throws, so a device error is never reported as absence.
			if (response.status == OcaStatus.OK)
				return true;
			if (response.status == OcaStatus.NotImplemented)
				return false;
			throw new CommandError(response.status);
		}

		#endregion
	}

	/// <summary>
	/// Filling of the role of source or sink in connections between the control network and the media transport network.
	/// </summary>
	public class OcaStreamConnector : OcaStreamConnectorBase, IRemoteObject
	{
		#region Standard class methods

		// Public type-specific version of CreateProperties (covariant override from the virtual properties)
		public OcaStreamConnectorProperties CreateProperties() => new OcaStreamConnectorProperties(this);

		public OcaStreamConnector(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }

		#endregion
		#region IRemoteObject implementation (used by DeviceProperties)

		// Private IRemoteObject version of CreateProperties (interface implementation)
		ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

		// Generalized convenience wrapper for PropertiesExtended.SynchronizeAllProperties()
		public async Task<OcaStreamConnectorProperties> FetchProperties(HashSet<string> blacklist = null)
		{
			// A new properties object is created on each call, so results are never shared between
			// calls.
			var properties = CreateProperties();
			// Awaiting Task.WhenAll rethrows if any fetch fails, but only after all of them have
			// finished. The blacklist lets callers skip properties that are known to fail.
			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
			return properties;
		}

		// Private IRemoteObject version of FetchProperties (interface implementation)
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
			=> await this.FetchProperties(blacklist);

		#endregion
	}
}
