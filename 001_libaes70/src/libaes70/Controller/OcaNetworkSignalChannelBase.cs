using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Controller-side proxy for a remote object of class 1.1.6. Each method sends one OCP.1
    /// command to the object identified by ObjectNumber and waits for the reply. Try methods report
    /// errors as OcaStatus, while the other methods throw CommandError.
    /// </summary>
    public class OcaNetworkSignalChannelBase: OcaWorkerBase
    {
		public OcaNetworkSignalChannelBase(Device device, UInt32 ObjectNumber)
			: base(device, ObjectNumber)
		{
		}

        /// <summary>
        /// Calls the method 'TryAddToConnector'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <param name="Connector">ID (identifier) of the media connector to add to.</param>
        /// <param name="Index">Index of the media object to add to the media connector.</param>
		public async Task<OcaStatus> TryAddToConnector(UInt32 Connector, UInt16 Index)
		{
			// Sized for the encoded arguments: 4 bytes for the UInt32 connector plus 2 for the
			// UInt16 index, 6 in all.
			byte[] buf = new byte[0 + 4 + 2];
			uint offset = 0;
			offset = OCP1.EncodeUInt32(buf, offset, Connector);
			// Index is written after Connector, at offset 4. The encoding order must match the
			// method's parameter order.
			offset = OCP1.EncodeUInt16(buf, offset, Index);
			// The count 2 must equal the number of values encoded into buf.
			var parameters = new Parameters(2, buf);
			// Method 6 at definition level 3, the same level used for every method and property of
			// this class.
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), parameters);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			// A successful reply carries no result, so its body is not read.
			return OcaStatus.OK;
		}

        /// <summary>
        /// Calls the method 'AddToConnector'
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		/// <param name="Connector">ID (identifier) of the media connector to add to.</param>
        /// <param name="Index">Index of the media object to add to the media connector.</param>
		public async Task AddToConnector(UInt32 Connector, UInt16 Index)
		{			var status = await TryAddToConnector(Connector, Index);

			// Any non-OK status, including NotImplemented, becomes a CommandError.
			if(status != OcaStatus.OK)
			{
				throw new CommandError(status);
			}
		}

        /// <summary>
        /// Calls the method 'TryGetConnectorPins'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetConnectorPins()
		{
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5));

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			Dictionary<UInt32, UInt16> Pins;
            // The reply is a map from UInt32 keys to UInt16 values, read from the start of the
            // parameter data.
            OCP1.DecodeMap(response.parameters.data, 0, out Pins, 
                            OCP1.DecodeUInt32, OCP1.DecodeUInt16);
			return Pins;
		}

        /// <summary>
        /// Calls the method 'GetConnectorPins' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<Dictionary<UInt32, UInt16>> GetConnectorPins()
		{
			var ret = await TryGetConnectorPins();
			// Try methods return an OcaStatus only for a non-OK reply, so an OcaStatus here always
			// means failure. Any other object is the decoded value.
			if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
			{
				throw new CommandError((OcaStatus)ret);
			}
            // This cast succeeds only because TryGetConnectorPins returns a Dictionary<UInt32,
            // UInt16> on every OK reply.
            return (Dictionary<UInt32, UInt16>)ret;
		}

        /// <summary>
        /// Calls the method 'TryGetIDAdvertised'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetIDAdvertised()
		{
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1));

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			byte[] IDAdvertised;
            // The blob is read from offset 0 because the getter's reply carries only this value.
            OCP1.DecodeBlob(response.parameters.data, 0, out IDAdvertised);
			return IDAdvertised;
		}

        /// <summary>
        /// Calls the method 'GetIDAdvertised' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<byte[]> GetIDAdvertised()
		{
			var ret = await TryGetIDAdvertised();
			if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
			{
				throw new CommandError((OcaStatus)ret);
			}
            return (byte[])ret;
		}

        /// <summary>
        /// Calls the method 'TryGetNetwork'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetNetwork()
		{
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3));

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			UInt32 Network;
            OCP1.DecodeUInt32(response.parameters.data, 0, out Network);
			return Network;
		}

        /// <summary>
        /// Calls the method 'GetNetwork' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<UInt32> GetNetwork()
		{
			var ret = await TryGetNetwork();
			if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
			{
				throw new CommandError((OcaStatus)ret);
			}
            // Unboxing needs the exact type. That holds because TryGetNetwork boxes a UInt32 on
            // success.
            return (UInt32)ret;
		}

        /// <summary>
        /// Calls the method 'TryGetRemoteChannelID'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetRemoteChannelID()
		{
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8));

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			byte[] ChannelID;
            OCP1.DecodeBlob(response.parameters.data, 0, out ChannelID);
			return ChannelID;
		}

        /// <summary>
        /// Calls the method 'GetRemoteChannelID' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<byte[]> GetRemoteChannelID()
		{
			var ret = await TryGetRemoteChannelID();
			if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
			{
				throw new CommandError((OcaStatus)ret);
			}
            return (byte[])ret;
		}

        /// <summary>
        /// Calls the method 'TryGetSourceOrSink'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetSourceOrSink()
		{
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10));

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			OcaNetworkMediaSourceOrSink sourceOrSink;
            EncodersOcaNetworkMediaSourceOrSink.OCP1Decode(response.parameters.data, 0, out sourceOrSink);
			return sourceOrSink;
		}

        /// <summary>
        /// Calls the method 'GetSourceOrSink' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<OcaNetworkMediaSourceOrSink> GetSourceOrSink()
		{
			var ret = await TryGetSourceOrSink();
			if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
			{
				throw new CommandError((OcaStatus)ret);
			}
            return (OcaNetworkMediaSourceOrSink)ret;
		}

        /// <summary>
        /// Calls the method 'TryGetStatus'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetStatus()
		{
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11));

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			OcaNetworkSignalChannelStatus status;
            EncodersOcaNetworkSignalChannelStatus.OCP1Decode(response.parameters.data, 0, out status);
			return status;
		}

        /// <summary>
        /// Calls the method 'GetStatus' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<OcaNetworkSignalChannelStatus> GetStatus()
		{
			var ret = await TryGetStatus();
			if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
			{
				throw new CommandError((OcaStatus)ret);
			}
            return (OcaNetworkSignalChannelStatus)ret;
		}

        /// <summary>
        /// Calls the method 'TryRemoveFromConnector'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <param name="Connector">ID (identifier) of the media connector to remove from.</param>
		public async Task<OcaStatus> TryRemoveFromConnector(UInt32 Connector)
		{
			// 4 bytes for the single UInt32 argument.
			byte[] buf = new byte[0 + 4];
			uint offset = 0;
			offset = OCP1.EncodeUInt32(buf, offset, Connector);
			var parameters = new Parameters(1, buf);
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parameters);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			return OcaStatus.OK;
		}

        /// <summary>
        /// Calls the method 'RemoveFromConnector'
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		/// <param name="Connector">ID (identifier) of the media connector to remove from.</param>
		public async Task RemoveFromConnector(UInt32 Connector)
		{			var status = await TryRemoveFromConnector(Connector);

			if(status != OcaStatus.OK)
			{
				throw new CommandError(status);
			}
		}

        /// <summary>
        /// Calls the method 'TrySetIDAdvertised'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <param name="IDAdvertised">New 'IDAdvertised' value.</param>
		public async Task<OcaStatus> TrySetIDAdvertised(byte[] IDAdvertised)
		{
			// The buffer length comes from EncodedLengthBlob, so it matches exactly what
			// EncodeBlob writes for this value.
			byte[] buf = new byte[0 + OCP1.EncodedLengthBlob(IDAdvertised)];
			uint offset = 0;
			offset = OCP1.EncodeBlob(buf, offset, IDAdvertised);
			var parameters = new Parameters(1, buf);
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), parameters);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			return OcaStatus.OK;
		}

        /// <summary>
        /// Calls the method 'SetIDAdvertised'
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		/// <param name="IDAdvertised">New 'IDAdvertised' value.</param>
		public async Task SetIDAdvertised(byte[] IDAdvertised)
		{			var status = await TrySetIDAdvertised(IDAdvertised);

			if(status != OcaStatus.OK)
			{
				throw new CommandError(status);
			}
		}

        /// <summary>
        /// Calls the method 'TrySetNetwork'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <param name="Network">New 'Network' value.</param>
		public async Task<OcaStatus> TrySetNetwork(UInt32 Network)
		{
			byte[] buf = new byte[0 + 4];
			uint offset = 0;
			offset = OCP1.EncodeUInt32(buf, offset, Network);
			var parameters = new Parameters(1, buf);
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), parameters);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			return OcaStatus.OK;
		}

        /// <summary>
        /// Calls the method 'SetNetwork'
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		/// <param name="Network">New 'Network' value.</param>
		public async Task SetNetwork(UInt32 Network)
		{			var status = await TrySetNetwork(Network);

			if(status != OcaStatus.OK)
			{
				throw new CommandError(status);
			}
		}

        /// <summary>
        /// Calls the method 'TrySetRemoteChannelID'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <param name="RemoteChannelID">New 'ChannelID' value.</param>
		public async Task<OcaStatus> TrySetRemoteChannelID(byte[] RemoteChannelID)
		{
			// Sized by EncodedLengthBlob for the same reason as in TrySetIDAdvertised.
			byte[] buf = new byte[0 + OCP1.EncodedLengthBlob(RemoteChannelID)];
			uint offset = 0;
			offset = OCP1.EncodeBlob(buf, offset, RemoteChannelID);
			var parameters = new Parameters(1, buf);
			var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), parameters);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}
			return OcaStatus.OK;
		}

        /// <summary>
        /// Calls the method 'SetRemoteChannelID'
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		/// <param name="RemoteChannelID">New 'ChannelID' value.</param>
		public async Task SetRemoteChannelID(byte[] RemoteChannelID)
		{			var status = await TrySetRemoteChannelID(RemoteChannelID);

			if(status != OcaStatus.OK)
			{
				throw new CommandError(status);
			}
		}

		/// <summary>
		/// Returns a list with the names of all OCA properties in this class.
		/// </summary>
		public new static List<string> OcaPropertyNames()
		{
			// Base class names come first, followed by this class's own properties.
			List<string> names = OcaWorkerBase.OcaPropertyNames();
			names.Add("ConnectorPins");
			names.Add("IDAdvertised");
			names.Add("Network");
			names.Add("RemoteChannelID");
			names.Add("SourceOrSink");
			names.Add("Status");
			return names;
		}

		/// <summary>
		/// Returns the name of the OCA property with the given id
		/// or null if the name is unknown or if the property
		/// is part of a base class and the object is a descendant.
		/// </summary>
		/// <param name="id">ID of the property whose name should be returned</param>
		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			// Levels above 3 are descendant properties and yield null here; levels below 3 are
			// resolved by the base class.
			if(id.DefLevel > 3)
				return null;
			if(id.DefLevel < 3)
				return base.GetOcaPropertyName(id);

			// Only level 3 reaches this switch. The indices must stay consistent with those
			// returned by GetOcaPropertyID.
			switch(id.PropertyIndex)
			{
				case 3:
					return "ConnectorPins";
				case 1:
					return "IDAdvertised";
				case 2:
					return "Network";
				case 4:
					return "RemoteChannelID";
				case 5:
					return "SourceOrSink";
				case 6:
					return "Status";
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the ID of OCA property with given name or null if the name is unknown.
		/// </summary>
		/// <param name="name">Name of the property whose ID should be returned</param>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			// Names not declared at this level are resolved by the base class, so base properties
			// can still be found by name.
			switch(name)
			{
				case "ConnectorPins":
					return new OcaPropertyID(3, 3);
				case "IDAdvertised":
					return new OcaPropertyID(3, 1);
				case "Network":
					return new OcaPropertyID(3, 2);
				case "RemoteChannelID":
					return new OcaPropertyID(3, 4);
				case "SourceOrSink":
					return new OcaPropertyID(3, 5);
				case "Status":
					return new OcaPropertyID(3, 6);
				default:
					return base.GetOcaPropertyID(name);
			}
		}

		/// <summary>
		/// Returns a list with the names of all OCA properties in this instance (identical to OcaPropertyNames for most classes).
		/// </summary>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		/// <summary>
		/// Checks if the property with the given id exists in this instance.
		/// </summary>
		/// <param name="id">Id of the property whose existence should be checked</param>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			// Levels above 3 belong to descendant classes, so they are reported as absent here;
			// levels below 3 are checked by the base class.
			if(id.DefLevel > 3)
				return false;
			if(id.DefLevel < 3)
				return await base.PropertyExists(id);

			Response response;
			// Getters take no arguments, so the same empty parameter set is sent for every probe.
			var parameters = new Parameters();

			switch(id.PropertyIndex)
			{
				// Each property index maps to its getter's method index, e.g. property 3
				// (ConnectorPins) to method 5. Keep these pairs in step with the Try getters and
				// with GetOcaPropertyID.
				case 3:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parameters);
					break;
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parameters);
					break;
				case 2:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters);
					break;
				case 4:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), parameters);
					break;
				case 5:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), parameters);
					break;
				case 6:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), parameters);
					break;
				default:
					return false;
			}

			// Existence is probed by calling the property's getter. OK means present and
			// NotImplemented means absent. Any other status is thrown as CommandError rather than
			// being read as absence.
			if(response.status == OcaStatus.OK)
				return true;
			else if(response.status == OcaStatus.NotImplemented)
				return false;
			else
				throw new CommandError(response.status);
		}

		/// <summary>
		/// Identifies the class.
		/// </summary>
		/// 
		/// <note>Requires minimum OCP.1 protocol version: v1.</note>
		public static readonly ushort[] ClassID = new ushort[] { 1, 1, 6 };

		/// <summary>
		/// Indicates the version of the class.
		/// </summary>
		public static readonly ushort ClassVersion = 2;
    }

    /// <summary>
    /// Adds creation and fetching of property objects on top of the remote method calls.
    /// </summary>
    public class OcaNetworkSignalChannel : OcaNetworkSignalChannelBase, IRemoteObject
    {
		/// <summary>
		/// Each call creates a new properties object bound to this channel.
		/// </summary>
		public OcaNetworkSignalChannelProperties CreateProperties()
		{
			return new OcaNetworkSignalChannelProperties(this);
		}
		public OcaNetworkSignalChannel(Device device, UInt32 ObjectNumber)
			: base(device, ObjectNumber)
		{
		}
		/// <summary>
		/// Explicit interface member that hands back the typed properties object through its base
		/// type.
		/// </summary>
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return CreateProperties();
		}
		public async Task<OcaNetworkSignalChannelProperties> FetchProperties(HashSet<string> blacklist = null)
		{
			var properties = CreateProperties();
			// Waits for every property synchronisation to finish. If any of them fails, the
			// exception surfaces here and no properties object is returned.
			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
			return properties;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
		{
			return await FetchProperties(blacklist);
		}
	}
}
