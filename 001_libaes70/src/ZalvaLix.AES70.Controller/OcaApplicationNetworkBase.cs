using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using static ZalvaLix.AES70.Controller.Device;
using static ZalvaLix.AES70.OCP1;

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Client proxy for a remote OcaApplicationNetwork object. Its own properties and methods use
	/// definition level 2, and each Try call returns either the decoded value or a failing
	/// OcaStatus as an object.
	/// </summary>
	public class OcaApplicationNetworkBase : OcaRootBase
	{
		#region Constructors

		/// <summary>
		/// Constructor for class OcaApplicationNetworkBase.
		/// </summary>
		public OcaApplicationNetworkBase(Device device, uint ObjectNumber) : base(device, ObjectNumber)
		{
		}

		#endregion

		#region Properties and OCA methods

		#region Label

		/// <summary>
		/// Asynchronously gets property Label.
		/// </summary>
		public async Task<object>	TryGetLabel()
		{
			// Send command to get property.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 1));		// OcaApplicationNetwork.GetLabel

			// Get the status code from response.
			OcaStatus status = response.status;
			// A failing status is returned in place of the value, so callers must test the
			// object's type before casting it.
			if (status != OcaStatus.OK)
				return status;

			// Decode parameters from response.
			uint index = 0;
			// Decoding starts at offset 0 and the returned index is ignored because the response
			// carries only this one value.
			OCP1.DecodeString(response.parameters.data, index, out string Value);

			// Return parameters.
			return Value;
		}

		/// <summary>
		/// Gets property Label; throws CommandError if fails.
		/// </summary>
		public async Task<string>	GetLabel()
		{
			// Send command to get property.
			object response = await this.TryGetLabel();

			// Get the status code from response.
			if (response is OcaStatus)
			{
				// TryGetLabel returns an OcaStatus only from its failure branch, so a status seen
				// here leads to the throw.
				OcaStatus status = (OcaStatus)response;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}

			// Get the property value if it was received.
			return (string)response;
		}


		/// <summary>
		/// Asynchronously sets property Label.
		/// </summary>
		public async Task<OcaStatus>	TrySetLabel(string Label)
		{
			// Size of each value that will be encoded, and total number of bytes comprising property value.
			int encodedLength = 0 + (int)OCP1.EncodedLengthString(Label);

			// Encode value arguments into octet array.
			byte[] parameters = new byte[encodedLength];
			// The buffer is sized from EncodedLengthString, which must agree with what
			// EncodeString writes or encoding overruns or leaves unused bytes.
			uint index = 0;
			index = OCP1.EncodeString(parameters, index, Label);

			// Value type to use for method call.
			var arguments = new Parameters(1, parameters);

			// Send command to set property.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 2), arguments);		// OcaApplicationNetwork.SetLabel

			// The status is returned without throwing, so the caller decides how to treat a
			// failure.
			return response.status;
		}

		/// <summary>
		/// Sets property Label; throws CommandError if fails.
		/// </summary>
		public async Task			SetLabel(string Label)
		{
			// Send command to set property.
			OcaStatus status = await TrySetLabel(Label);

			// Throw exception if set command failed.
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}
		#endregion // Label
		#region Owner

		/// <summary>
		/// Asynchronously gets property Owner.
		/// </summary>
		public async Task<object>	TryGetOwner()
		{
			// Send command to get property.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 3));		// OcaApplicationNetwork.GetOwner

			// Get the status code from response.
			OcaStatus status = response.status;
			if (status != OcaStatus.OK)
				return status;

			// Decode parameters from response.
			uint index = 0;
			// Owner is read as a single unsigned 32-bit value at offset 0.
			OCP1.DecodeUInt32(response.parameters.data, index, out uint Value);

			// Return parameters.
			return Value;
		}

		/// <summary>
		/// Gets property Owner; throws CommandError if fails.
		/// </summary>
		public async Task<uint>	GetOwner()
		{
			// Send command to get property.
			object response = await this.TryGetOwner();

			// Get the status code from response.
			if (response is OcaStatus)
			{
				// The unboxing cast below needs the boxed value to be exactly a uint, which is
				// what TryGetOwner puts in the object.
				OcaStatus status = (OcaStatus)response;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}

			// Get the property value if it was received.
			return (uint)response;
		}

		#endregion // Owner
		#region ServiceID

		/// <summary>
		/// Asynchronously gets property ServiceID.
		/// </summary>
		public async Task<object>	TryGetServiceID()
		{
			// Send command to get property.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 4));		// OcaApplicationNetwork.GetServiceID

			// Get the status code from response.
			OcaStatus status = response.status;
			if (status != OcaStatus.OK)
				return status;

			// Decode parameters from response.
			uint index = 0;
			// The decoder's out value is nullable, and a null passes through GetServiceID because
			// a null object is not an OcaStatus.
			OCP1.DecodeBlob(response.parameters.data, index, out byte[]? Value);

			// Return parameters.
			return Value;
		}

		/// <summary>
		/// Gets property ServiceID; throws CommandError if fails.
		/// </summary>
		public async Task<byte[]?>	GetServiceID()
		{
			// Send command to get property.
			object response = await this.TryGetServiceID();

			// Get the status code from response.
			if (response is OcaStatus)
			{
				OcaStatus status = (OcaStatus)response;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}

			// Get the property value if it was received.
			return (byte[]?)response;
		}


		/// <summary>
		/// Asynchronously sets property ServiceID.
		/// </summary>
		public async Task<OcaStatus>	TrySetServiceID(byte[]? Name)
		{
			// Size of each value that will be encoded, and total number of bytes comprising property value.
			int encodedLength = 0 + (int)OCP1.EncodedLengthBlob(Name);

			// Encode value arguments into octet array.
			byte[] parameters = new byte[encodedLength];
			uint index = 0;
			// Name may be null, because both the length and encode helpers take a nullable blob.
			index = OCP1.EncodeBlob(parameters, index, Name);

			// Value type to use for method call.
			var arguments = new Parameters(1, parameters);

			// Send command to set property.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 5), arguments);		// OcaApplicationNetwork.SetServiceID

			return response.status;
		}

		/// <summary>
		/// Sets property ServiceID; throws CommandError if fails.
		/// </summary>
		public async Task			SetServiceID(byte[]? Name)
		{
			// Send command to set property.
			OcaStatus status = await TrySetServiceID(Name);

			// Throw exception if set command failed.
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}
		#endregion // ServiceID
		#region SystemInterfaces

		/// <summary>
		/// Asynchronously gets property SystemInterfaces.
		/// </summary>
		public async Task<object>	TryGetSystemInterfaces()
		{
			// Send command to get property.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 6));		// OcaApplicationNetwork.GetSystemInterfaces

			// Get the status code from response.
			OcaStatus status = response.status;
			if (status != OcaStatus.OK)
				return status;

			// Decode parameters from response.
			uint index = 0;
			// Each array element is decoded by the descriptor's own OCP1Decode delegate.
			OCP1.DecodeArray<OcaNetworkSystemInterfaceDescriptor>(response.parameters.data, index, out OcaNetworkSystemInterfaceDescriptor[] Value, OcaNetworkSystemInterfaceDescriptor.OCP1Decode);

			// Return parameters.
			return Value;
		}

		/// <summary>
		/// Gets property SystemInterfaces; throws CommandError if fails.
		/// </summary>
		public async Task<OcaNetworkSystemInterfaceDescriptor[]>	GetSystemInterfaces()
		{
			// Send command to get property.
			object response = await this.TryGetSystemInterfaces();

			// Get the status code from response.
			if (response is OcaStatus)
			{
				OcaStatus status = (OcaStatus)response;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}

			// Get the property value if it was received.
			return (OcaNetworkSystemInterfaceDescriptor[])response;
		}


		/// <summary>
		/// Asynchronously sets property SystemInterfaces.
		/// </summary>
		public async Task<OcaStatus>	TrySetSystemInterfaces(OcaNetworkSystemInterfaceDescriptor[] Descriptors)
		{
			// Size of each value that will be encoded, and total number of bytes comprising property value.
			int encodedLength = 0 + (int)OCP1.EncodedLengthArray(Descriptors, OcaNetworkSystemInterfaceDescriptor.OCP1EncodedLength);

			// Encode value arguments into octet array.
			byte[] parameters = new byte[encodedLength];
			uint index = 0;
			// The element encoder must write exactly as many bytes as OCP1EncodedLength reported
			// per descriptor, or the buffer size is wrong.
			index = OCP1.EncodeArray(parameters, index, Descriptors, OcaNetworkSystemInterfaceDescriptor.OCP1Encoder);

			// Value type to use for method call.
			var arguments = new Parameters(1, parameters);

			// Send command to set property.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 7), arguments);		// OcaApplicationNetwork.SetSystemInterfaces

			return response.status;
		}

		/// <summary>
		/// Sets property SystemInterfaces; throws CommandError if fails.
		/// </summary>
		public async Task			SetSystemInterfaces(OcaNetworkSystemInterfaceDescriptor[] Descriptors)
		{
			// Send command to set property.
			OcaStatus status = await TrySetSystemInterfaces(Descriptors);

			// Throw exception if set command failed.
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}
		#endregion // SystemInterfaces
		#region State

		/// <summary>
		/// Asynchronously gets property State.
		/// </summary>
		public async Task<object>	TryGetState()
		{
			// Send command to get property.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 8));		// OcaApplicationNetwork.GetState

			// Get the status code from response.
			OcaStatus status = response.status;
			if (status != OcaStatus.OK)
				return status;

			// Decode parameters from response.
			uint index = 0;
			// The state enum is decoded by its generated encoder helper rather than by an OCP1
			// primitive.
			EncodersOcaApplicationNetworkState.OCP1Decode(response.parameters.data, index, out OcaApplicationNetworkState Value);

			// Return parameters.
			return Value;
		}

		/// <summary>
		/// Gets property State; throws CommandError if fails.
		/// </summary>
		public async Task<OcaApplicationNetworkState>	GetState()
		{
			// Send command to get property.
			object response = await this.TryGetState();

			// Get the status code from response.
			if (response is OcaStatus)
			{
				OcaStatus status = (OcaStatus)response;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}

			// Get the property value if it was received.
			return (OcaApplicationNetworkState)response;
		}

		#endregion // State
		#region ErrorCode

		/// <summary>
		/// Asynchronously gets property ErrorCode.
		/// </summary>
		public async Task<object>	TryGetErrorCode()
		{
			// Send command to get property.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 9));		// OcaApplicationNetwork.GetErrorCode

			// Get the status code from response.
			OcaStatus status = response.status;
			if (status != OcaStatus.OK)
				return status;

			// Decode parameters from response.
			uint index = 0;
			OCP1.DecodeUInt16(response.parameters.data, index, out ushort Value);

			// Return parameters.
			return Value;
		}

		/// <summary>
		/// Gets property ErrorCode; throws CommandError if fails.
		/// </summary>
		public async Task<ushort>	GetErrorCode()
		{
			// Send command to get property.
			object response = await this.TryGetErrorCode();

			// Get the status code from response.
			if (response is OcaStatus)
			{
				// The cast after this block unboxes, so the boxed value must be exactly a ushort
				// as produced by TryGetErrorCode.
				OcaStatus status = (OcaStatus)response;
				if (status != OcaStatus.OK)
					throw new CommandError(status);
			}

			// Get the property value if it was received.
			return (ushort)response;
		}

		#endregion // ErrorCode
		#region OCA methods

		#region Control

		/// <summary>
		/// Asynchronously calls method Control.
		/// </summary>
		public async Task<OcaStatus>	TryControl(OcaApplicationNetworkCommand Command)
		{
			// Size of each value that will be encoded, and total number of bytes comprising property value.
			int encodedLength = 0 + 1;

			// Encode value arguments into octet array.
			byte[] parameters = new byte[encodedLength];
			// The buffer holds exactly one byte, the size given for the encoded command, so the
			// encoder must write no more than that.
			uint index = 0;
			index = EncodersOcaApplicationNetworkCommand.OCP1Encode(parameters, index, Command);

			// Value type to use for method call.
			var arguments = new Parameters(1, parameters);

			// Send command.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 10), arguments);		// OcaApplicationNetwork.Control
			return response.status;
		}

		/// <summary>
		/// Calls method Control.
		/// </summary>
		public async Task			Control(OcaApplicationNetworkCommand Command)
		{
			// Send command.
			OcaStatus status = await TryControl(Command);

			// Throw exception if command failed.
			if (status != OcaStatus.OK)
				throw new CommandError(status);
		}
		#endregion // Control


		#region GetPath

		/// <summary>
		/// Asynchronously calls method GetPath.
		/// </summary>
		public async Task<object>	TryGetPath()
		{
			// Value type to use for method call.
			var arguments = new Parameters();

			// Send command.
			Response response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 11), arguments);		// OcaApplicationNetwork.GetPath

			// Get the status code from response.
			OcaStatus status = response.status;
			// On failure no parameters are decoded and the status object is returned instead.
			if (status != OcaStatus.OK)
				return status;

			// Decode parameters from response.
			arguments = response.parameters;
			uint index = 0;
			// The device reports how many return values it sent, and this count decides which
			// arrays are decoded.
			byte returnValueCount = arguments.count;
			string[]? arrayNames = null;
			uint[]? ParentContainerChain = null;

			// Only two return values are known, so any extra ones are left undecoded.
			if (returnValueCount > 2)
				returnValueCount = 2;

			// If the device sends fewer than two values, the missing arrays stay null and the
			// returned count tells the caller which ones are set.
			if (returnValueCount > 0)
			{
				index = DecodeArray(arguments.data, index, out arrayNames, OCP1.DecodeString);

				if (returnValueCount > 1)
				{
					// The second array starts at the index returned by the first decode, so the
					// order of the two reads must match the response layout.
					index = DecodeArray(arguments.data, index, out ParentContainerChain, OCP1.DecodeUInt32);
				}
			}

			// Send response.
			return new Arguments<string[]?, uint[]?>(returnValueCount, arrayNames, ParentContainerChain);
		}

		/// <summary>
		/// Calls method GetPath; throws CommandError if fails.
		/// </summary>
		public async Task<Arguments<string[]?, uint[]?>>		GetPath()
		{
			object returnValue = await TryGetPath();

			if (returnValue is OcaStatus)
			{
				OcaStatus status = (OcaStatus)returnValue;
				if (status != OcaStatus.OK)
				{
					throw new CommandError(status);
				}
			}
			
			// Any object that is not an OcaStatus comes from TryGetPath's success branch and has
			// this exact type.
			return (Arguments<string[]?, uint[]?>)returnValue;
		}
		#endregion // GetPath
		#endregion
		#endregion

		#region Property and method names

		// <summary>
		/// Returns list of all OCA property names exposed by this class, which are both defined in standard and implemented by class.
		/// </summary>
		new public static List<string>	OcaPropertyNames()
		{
			// Inherited names come first, then this class's names in property-index order.
			List<string> Names = OcaRootBase.OcaPropertyNames();
			Names.Add("Label");
			Names.Add("Owner");
			Names.Add("ServiceID");
			Names.Add("SystemInterfaces");
			Names.Add("State");
			Names.Add("ErrorCode");
			return Names;
		}

		/// <summary>
		/// Gets the name of the OCA property with the given ID, or returns NULL if no such property exists in this class.
		/// </summary>
		public override string?			GetOcaPropertyName(OcaPropertyID id)
		{
			// Properties defined below this class do not exist here.
			if (id.DefLevel > 2)
				return null;

			// Properties defined outside this class are implemented by base root class.
			if (id.DefLevel < 2)
				return base.GetOcaPropertyName(id);

			// Indexes 1 to 6 must stay in step with GetOcaPropertyID and PropertyExists.
			var propertyIndex = id.PropertyIndex;

			if (propertyIndex == 1)
				return "Label";
			if (propertyIndex == 2)
				return "Owner";
			if (propertyIndex == 3)
				return "ServiceID";
			if (propertyIndex == 4)
				return "SystemInterfaces";
			if (propertyIndex == 5)
				return "State";
			if (propertyIndex == 6)
				return "ErrorCode";

			return null;
		}


		/// <summary>
		/// Gets the OCA property ID of the property with the given name, or NULL if no such property exists in this class.
		/// </summary>
		public override OcaPropertyID?		GetOcaPropertyID(string name)
		{
			// Names not defined at this level are looked up in the base class.
			switch (name)
			{
				case "Label":						return new OcaPropertyID(2, 1);
				case "Owner":						return new OcaPropertyID(2, 2);
				case "ServiceID":						return new OcaPropertyID(2, 3);
				case "SystemInterfaces":						return new OcaPropertyID(2, 4);
				case "State":						return new OcaPropertyID(2, 5);
				case "ErrorCode":						return new OcaPropertyID(2, 6);
				default:
					return base.GetOcaPropertyID(name);
			}
		}

		/// <summary>
		/// Returns list of all OCA property names exposed by this class, which are both defined in standard and implemented by class.
		/// </summary>
		public override List<string> 	GetAllOcaPropertyNames()
		{
			// The static list includes the base class's names.
			return OcaPropertyNames();
		}

		/// <summary>
		/// Returns TRUE if the property exists in the class, and FALSE if it does not.  Probing for property existence is not always possible simply by examining the status code returned by a command to get the property.  For example, command failure or a true/false flag might indicate absence of the property in the class; or might merely indicate that, at runtime, the property is unavailable for reasons other than its absence from the class.
		/// </summary>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			// Test if property exists in this class.
			if (id.DefLevel > 2)
				return false;

			// For properties defined outside this class, we return test results from base class.
			if (id.DefLevel < 2)
				return await base.PropertyExists(id);


			// Property indexes do not equal method indexes, because the setters sit between the
			// getters. The mapping is 1→1, 2→3, 3→4, 4→6, 5→8 and 6→9.
			Response response;
			Parameters arguments = new Parameters();

			if (id.PropertyIndex == 1)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 1), arguments);						// OcaApplicationNetwork.GetLabel
			else if (id.PropertyIndex == 2)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 3), arguments);						// OcaApplicationNetwork.GetOwner
			else if (id.PropertyIndex == 3)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 4), arguments);						// OcaApplicationNetwork.GetServiceID
			else if (id.PropertyIndex == 4)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 6), arguments);						// OcaApplicationNetwork.GetSystemInterfaces
			else if (id.PropertyIndex == 5)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 8), arguments);						// OcaApplicationNetwork.GetState
			else if (id.PropertyIndex == 6)
				response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(2, 9), arguments);						// OcaApplicationNetwork.GetErrorCode
			else
				return false;

			// Interpret status codes and return result.
			if (response.status == OcaStatus.OK)
				return true;

			// NotImplemented is taken to mean the property is absent. Any other failure throws
			// because it may not mean absence.
			if (response.status == OcaStatus.NotImplemented)
				return false;

			throw new CommandError(response.status);
		}
		#endregion

		#region Class identification

		/// <summary>
		/// The two entries match definition level 2, which is used for this class's property and
		/// method IDs.
		/// </summary>
		public static readonly ushort[] ClassID = new ushort[] { 1, 4 };
		public static readonly ushort ClassVersion = 1;

		#endregion
	}
}
