using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Client-side wrappers for an OCA network object. Each device method has a Try* form that
    /// returns the status on failure and a plain form that throws CommandError instead.
    /// </summary>
    public class OcaNetworkBase: OcaAgentBase
    {
		public OcaNetworkBase(Device device, UInt32 ObjectNumber)
			: base(device, ObjectNumber)
		{
		}

        /// <summary>
        /// Calls the method 'TryGetLinkType'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetLinkType()
        {
            // Method (3, 1) is index 1 at definition level 3. The reply carries a single value, so
            // it is decoded from offset 0.
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1));

            // On failure the status itself is returned in place of the value, so callers must test
            // the result's type before casting it.
            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            OcaNetworkLinkType ltype;
            EncodersOcaNetworkLinkType.OCP1Decode(response.parameters.data, 0, out ltype);
            return ltype;
        }

        /// <summary>
        /// Calls the method 'GetLinkType' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<OcaNetworkLinkType> GetLinkType()
        {
            var ret = await TryGetLinkType();
            // Only a non-OK status counts as failure; any other result is the value decoded by
            // TryGetLinkType, so the cast below matches it.
            if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
            {
                // The exception carries the device's status code for the caller to inspect.
                throw new CommandError((OcaStatus)ret);
            }
            return (OcaNetworkLinkType)ret;
        }

        /// <summary>
        /// Calls the method 'TryGetIDAdvertised'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetIDAdvertised()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            byte[] Name;
            OCP1.DecodeBlob(response.parameters.data, 0, out Name);
            return Name;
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
        /// Calls the method 'TrySetIDAdvertised'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <param name="Name">New 'IDAdvertised' value.</param>
		public async Task<OcaStatus> TrySetIDAdvertised(byte[] Name)
        {
            // The buffer is sized exactly for the single encoded blob. The leading 0 is the
            // fixed-size part of the arguments, which is empty because there is no other argument.
            byte[] buf = new byte[0 + OCP1.EncodedLengthBlob(Name)];
            uint offset = 0;
            offset = OCP1.EncodeBlob(buf, offset, Name);
            // The count 1 tells the device that one encoded parameter follows in the buffer.
            var parameters = new Parameters(1, buf);
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters);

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
		/// <param name="Name">New 'IDAdvertised' value.</param>
		public async Task SetIDAdvertised(byte[] Name)
        {
            // Only OK passes; every other status from the device becomes a CommandError.
            var status = await TrySetIDAdvertised(Name);

            if(status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Calls the method 'TryGetControlProtocol'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetControlProtocol()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            OcaNetworkControlProtocol prot;
            EncodersOcaNetworkControlProtocol.OCP1Decode(response.parameters.data, 0, out prot);
            return prot;
        }

        /// <summary>
        /// Calls the method 'GetControlProtocol' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<OcaNetworkControlProtocol> GetControlProtocol()
        {
            var ret = await TryGetControlProtocol();
            if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
            {
                throw new CommandError((OcaStatus)ret);
            }
            return (OcaNetworkControlProtocol)ret;
        }

        /// <summary>
        /// Calls the method 'TryGetMediaProtocol'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetMediaProtocol()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            OcaNetworkMediaProtocol prot;
            EncodersOcaNetworkMediaProtocol.OCP1Decode(response.parameters.data, 0, out prot);
            return prot;
        }

        /// <summary>
        /// Calls the method 'GetMediaProtocol' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<OcaNetworkMediaProtocol> GetMediaProtocol()
        {
            var ret = await TryGetMediaProtocol();
            if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
            {
                throw new CommandError((OcaStatus)ret);
            }
            return (OcaNetworkMediaProtocol)ret;
        }

        /// <summary>
        /// Calls the method 'TryGetStatus'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetStatus()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            OcaNetworkStatus status;
            EncodersOcaNetworkStatus.OCP1Decode(response.parameters.data, 0, out status);
            return status;
        }

        /// <summary>
        /// Calls the method 'GetStatus' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<OcaNetworkStatus> GetStatus()
        {
            var ret = await TryGetStatus();
            if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
            {
                throw new CommandError((OcaStatus)ret);
            }
            return (OcaNetworkStatus)ret;
        }

        /// <summary>
        /// Calls the method 'TryGetStatistics'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetStatistics()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            OcaNetworkStatistics statistics;
            // Statistics are decoded through the type's own OCP1Decode, not through a separate
            // Encoders class like the enum values above.
            OcaNetworkStatistics.OCP1Decode(response.parameters.data, 0, out statistics);
            return statistics;
        }

        /// <summary>
        /// Calls the method 'GetStatistics' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<OcaNetworkStatistics> GetStatistics()
        {
            var ret = await TryGetStatistics();
            if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
            {
                throw new CommandError((OcaStatus)ret);
            }
            return (OcaNetworkStatistics)ret;
        }

        /// <summary>
        /// Calls the method 'TryResetStatistics'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<OcaStatus> TryResetStatistics()
        {
            // This method carries no reply payload, so only the status is examined. Startup and
            // Shutdown below follow the same pattern.
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            return OcaStatus.OK;
        }

        /// <summary>
        /// Calls the method 'ResetStatistics'
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task ResetStatistics()
        {
            var status = await TryResetStatistics();

            if(status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Calls the method 'TryGetSystemInterfaces'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetSystemInterfaces()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            OcaNetworkSystemInterfaceID[] si;
            // Each element is decoded by the element type's own decoder passed in here.
            OCP1.DecodeArray(response.parameters.data, 0, out si,
                            OcaNetworkSystemInterfaceID.OCP1Decode);
            return si;
        }

        /// <summary>
        /// Calls the method 'GetSystemInterfaces' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<OcaNetworkSystemInterfaceID[]> GetSystemInterfaces()
        {
            var ret = await TryGetSystemInterfaces();
            if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
            {
                throw new CommandError((OcaStatus)ret);
            }
            return (OcaNetworkSystemInterfaceID[])ret;
        }

        /// <summary>
        /// Calls the method 'TrySetSystemInterfaces'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <param name="Interfaces">New 'Interfaces' value.</param>
		public async Task<OcaStatus> TrySetSystemInterfaces(OcaNetworkSystemInterfaceID[] Interfaces)
        {
            // The buffer length is computed with the same element type's encoded length, so it
            // matches exactly what EncodeArray writes below.
            byte[] buf = new byte[0 + OCP1.EncodedLengthArray(Interfaces, OcaNetworkSystemInterfaceID.OCP1EncodedLength)];
            uint offset = 0;
            offset = OCP1.EncodeArray(buf, offset, Interfaces, 
                                            OcaNetworkSystemInterfaceID.OCP1Encoder);
            var parameters = new Parameters(1, buf);
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), parameters);

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            return OcaStatus.OK;
        }

        /// <summary>
        /// Calls the method 'SetSystemInterfaces'
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		/// <param name="Interfaces">New 'Interfaces' value.</param>
		public async Task SetSystemInterfaces(OcaNetworkSystemInterfaceID[] Interfaces)
        {
            var status = await TrySetSystemInterfaces(Interfaces);

            if(status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Calls the method 'TryGetMediaPorts'
        /// and returns the value on success or OcaStatus on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<object> TryGetMediaPorts()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            UInt32[] mediaPorts;
            // The reply is an array of UInt32 values, each decoded with the plain 32-bit decoder.
            OCP1.DecodeArray(response.parameters.data, 0, out mediaPorts, OCP1.DecodeUInt32);
            return mediaPorts;
        }

        /// <summary>
        /// Calls the method 'GetMediaPorts' and returns the value,
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task<UInt32[]> GetMediaPorts()
        {
            var ret = await TryGetMediaPorts();
            if(ret is OcaStatus && (OcaStatus)ret != OcaStatus.OK)
            {
                throw new CommandError((OcaStatus)ret);
            }
            return (UInt32[])ret;
        }

        /// <summary>
        /// Calls the method 'TryStartup'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<OcaStatus> TryStartup()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            return OcaStatus.OK;
        }

        /// <summary>
        /// Calls the method 'Startup'
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task Startup()
        {
            var status = await TryStartup();

            if(status != OcaStatus.OK)
            {
                throw new CommandError(status);
            }
        }

        /// <summary>
        /// Calls the method 'TryShutdown'.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		public async Task<OcaStatus> TryShutdown()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13));

            if(response.status != OcaStatus.OK)
            {
                return response.status;
            }
            return OcaStatus.OK;
        }

        /// <summary>
        /// Calls the method 'Shutdown'
        /// and throws a CommandError exception on error.
        /// </summary>
		/// <remarks>Available in OCP.1 protocol version(s): v1.</remarks>
		/// <exception cref="CommandError">OCP.1 error reply. Property value not available. The exception's Status property identifies the OCP.1 error code.</exception>
		public async Task Shutdown()
        {
            var status = await TryShutdown();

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
			// Base class names come first, then this level's names are appended in property index
			// order, 1 to 8.
			List<string> names = OcaAgentBase.OcaPropertyNames();
			names.Add("LinkType");
			names.Add("IDAdvertised");
			names.Add("ControlProtocol");
			names.Add("MediaProtocol");
			names.Add("Status");
			names.Add("SystemInterfaces");
			names.Add("MediaPorts");
			names.Add("Statistics");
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
			// Same level rule as PropertyExists: level 3 is answered here, levels above it return
			// null, and lower levels are resolved by the base class.
			if(id.DefLevel > 3)
				return null;
			if(id.DefLevel < 3)
				return base.GetOcaPropertyName(id);

			// These indices must stay equal to the ones produced by GetOcaPropertyID below, e.g.
			// "Statistics" is (3, 8) in both directions.
			switch(id.PropertyIndex)
			{
				case 1:
					return "LinkType";
				case 2:
					return "IDAdvertised";
				case 3:
					return "ControlProtocol";
				case 4:
					return "MediaProtocol";
				case 5:
					return "Status";
				case 6:
					return "SystemInterfaces";
				case 7:
					return "MediaPorts";
				case 8:
					return "Statistics";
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
			// Names not defined at this level fall through to the base, so inherited properties
			// still resolve by name.
			switch(name)
			{
				case "LinkType":
					return new OcaPropertyID(3, 1);
				case "IDAdvertised":
					return new OcaPropertyID(3, 2);
				case "ControlProtocol":
					return new OcaPropertyID(3, 3);
				case "MediaProtocol":
					return new OcaPropertyID(3, 4);
				case "Status":
					return new OcaPropertyID(3, 5);
				case "SystemInterfaces":
					return new OcaPropertyID(3, 6);
				case "MediaPorts":
					return new OcaPropertyID(3, 7);
				case "Statistics":
					return new OcaPropertyID(3, 8);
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
			// Properties of this class live at definition level 3, matching the three-element
			// ClassID. Higher levels belong to subclasses and never exist on this object, and
			// lower levels are checked by the base class.
			if(id.DefLevel > 3)
				return false;
			if(id.DefLevel < 3)
				return await base.PropertyExists(id);

			Response response;
			// The getters take no arguments, so an empty parameter set is sent for every probe.
			var parameters = new Parameters();

			// Property indices and getter method indices differ because setters take method slots
			// between getters. Property 3 (ControlProtocol) is read with method 4, property 6
			// (SystemInterfaces) with method 9, and property 8 (Statistics) with method 7. Keep
			// this mapping in step with the Try* getters above when methods are added or moved.
			switch(id.PropertyIndex)
			{
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parameters);
					break;
				case 2:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), parameters);
					break;
				case 3:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), parameters);
					break;
				case 4:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parameters);
					break;
				case 5:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), parameters);
					break;
				case 6:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), parameters);
					break;
				case 7:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), parameters);
					break;
				case 8:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parameters);
					break;
				default:
					return false;
			}

			// A NotImplemented reply means the device lacks the property, so that case answers
			// false. Any other non-OK status is a real failure and surfaces as CommandError, not
			// as false.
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
		public static readonly ushort[] ClassID = new ushort[] { 1, 2, 1 };

		/// <summary>
		/// Indicates the version of the class.
		/// </summary>
		public static readonly ushort ClassVersion = 2;
    }

    /// <summary>
    /// Adds property fetching on top of the generated method wrappers in the base class.
    /// </summary>
    public class OcaNetwork: OcaNetworkBase, IRemoteObject
    {
		/// <summary>
		/// Each call creates a new properties object bound to this remote object; nothing is cached
		/// here.
		/// </summary>
		public OcaNetworkProperties CreateProperties()
		{
			return new OcaNetworkProperties(this);
		}
		public OcaNetwork(Device device, UInt32 ObjectNumber)
			: base(device, ObjectNumber)
		{
		}
		/// <summary>
		/// The explicit interface members forward to the typed versions, so both paths return the
		/// same kind of object.
		/// </summary>
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return CreateProperties();
		}
		public async Task<OcaNetworkProperties> FetchProperties(HashSet<string> blacklist = null)
		{
			var properties = CreateProperties();
			// All property reads run together. If any of them fails, the await rethrows and no
			// properties object is returned. The blacklist is passed through unchanged.
			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
			return properties;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
		{
			return await FetchProperties(blacklist);
		}
	}
}
