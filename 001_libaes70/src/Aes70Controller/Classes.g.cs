using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Base class for the client representation of device objects with class identifier (1,1,2,1,4) and later.
	/// </summary>
	/// <remarks>
	/// It provides access to remote methods and lets you bind events.
	/// </remarks>
	/// <seealso cref="OcaInt32Sensor"/>
	public partial class OcaInt32SensorBase : OcaBasicSensorBase
	{
		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaInt32SensorBase(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

	    /// <summary>The AES70 class identifier of this class.</summary>
		public static readonly ushort[] ClassID = new ushort[] {1,1,2,1,4};

		/// <summary>The OCA class version of this class.</summary>
		public static readonly ushort ClassVersion = 2;
		public static readonly ushort DefLevel = 5;

		/// <summary>
		/// Attempts Get the Sensor's Reading, returning either the result or the returned status.
		/// </summary>
		/// <returns>
		/// The method's result value is either
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Int32,Int32,Int32}"/>,</description>
		///   </item>
		///   <item>
		///     <description>or an <see cref="OcaStatus"/> indicating invocation failure.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="GetReading"/>
		public new async Task<object> TryGetReading()
		{
			Parameters parms = new Parameters();

			var response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(DefLevel, 1), parms);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}

			parms = response.parameters;

			UInt32 pos = 0;
			byte parmCount = parms.count;

			Int32 Value = new Int32();
			Int32 MinValue = new Int32();
			Int32 MaxValue = new Int32();

			if(parmCount > 3)
			{
				parmCount = 3;
			}

			if(parmCount >= 1)
			{
				pos = OCP1.DecodeInt32(parms.data, pos, out Value);
			}
			if(parmCount >= 2)
			{
				pos = OCP1.DecodeInt32(parms.data, pos, out MinValue);
			}
			if(parmCount >= 3)
			{
				pos = OCP1.DecodeInt32(parms.data, pos, out MaxValue);
			}

			return new Arguments<Int32,Int32,Int32>(parmCount, Value, MinValue, MaxValue);
		}
		
		/// <summary>
		/// Get the Sensor's Reading.
		/// </summary>
		/// <returns>
		/// The method's return value(s) consists of
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Int32,Int32,Int32}"/>.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <exception cref="CommandError">Thrown when the device returns a status other than OK.</exception>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="TryGetReading"/>
		public new async Task<Arguments<Int32,Int32,Int32>> GetReading()
		{
			object result = await TryGetReading();

			if(result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if(status != OcaStatus.OK)
				{
					throw new CommandError(status);
				}
			}

			return (Arguments<Int32,Int32,Int32>)result;
		}

		/// <summary>
		/// Returns the names of all properties of this class, including those inherited from its superclasses.
		/// </summary>
		/// <returns>The names of the class's properties.</returns>
		public static new List<string> OcaPropertyNames()
		{
			var names = OcaBasicSensorBase.OcaPropertyNames();
    
    		names.Add("Reading");
    
    		return names;
		}

		/// <summary>
		/// Returns the name of the property with the specified OCA property identifier, otherwise <c>null</c>.
		/// </summary>
		/// <param name="id">The OCA identifier of the property to query.</param>
		/// <returns>The name of the identified property, or <c>null</c> if the identifier is unknown.</returns>
		/// <remarks>
		/// Identifiers of inherited properties are resolved by the superclass.
		/// </remarks>
		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return null;

			if(id.DefLevel < DefLevel)
				return base.GetOcaPropertyName(id);

			switch(id.PropertyIndex)
			{
				case 1:
					return "Reading";
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the identifier of the property with the specified name, otherwise <c>null</c>.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <returns>The identifier of the named property, or <c>null</c> if the name is unknown.</returns>
		/// <remarks>
		/// Names of inherited properties are resolved by the superclass.
		/// </remarks>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch(name)
			{
				case "Reading":
					return new OcaPropertyID(DefLevel,1);
			}
			return base.GetOcaPropertyID(name);
		}

		/// <inheritdoc cref="OcaBasicSensorBase.GetAllOcaPropertyNames"/>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		/// <summary>
		/// Checks if the specified property exists on the remote object.
		/// </summary>
		/// <param name="id">The property identifier.</param>
		/// <returns><c>true</c> if this object has the specified property, otherwise <c>false</c>.</returns>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return false;

			if(id.DefLevel < DefLevel)
				return await base.PropertyExists(id);

			Response response;
			switch(id.PropertyIndex)
			{
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(DefLevel, 1), new Parameters());
					break;
				default: return false;
			}

			if(response.status == OcaStatus.OK)
			{
				return true;
			}

			if(response.status == OcaStatus.NotImplemented)
			{
				return false;
			}

			throw new CommandError(response.status);
		}
	}

	/// <summary>
	/// OCA Int32Sensor class, client side.
	/// </summary>
	/// <seealso cref="OcaInt32SensorBase"/>
	public partial class OcaInt32Sensor : OcaInt32SensorBase
	, IRemoteObject
	{


		/// <summary>
		/// Create a properties fetcher with which to retrieve an unknown number of object properties.
		/// </summary>
		/// <returns>The properties fetcher.</returns>
		public OcaInt32SensorProperties CreateProperties()
		{
			return new OcaInt32SensorProperties(this);
		}

		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaInt32Sensor(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

		#nullable enable
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return this.CreateProperties();
		}

		/// <summary>
		/// Retrieves all class property values from the related object that are not black-listed.
		/// </summary>
		/// <param name="blacklist">An optional set of property names to skip.</param>
		/// <returns>The properties.</returns>
		public async Task<OcaInt32SensorProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var properties = CreateProperties();

			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));

			return properties;
		}

		async Task<ObjectPropertiesBase>  IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await this.FetchProperties(blacklist);
		}
		#nullable disable

	}
	/// <summary>
	/// Base class for the client representation of device objects with class identifier (1,1,2,1,5) and later.
	/// </summary>
	/// <remarks>
	/// It provides access to remote methods and lets you bind events.
	/// </remarks>
	/// <seealso cref="OcaInt64Sensor"/>
	public partial class OcaInt64SensorBase : OcaBasicSensorBase
	{
		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaInt64SensorBase(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

	    /// <summary>The AES70 class identifier of this class.</summary>
		public static readonly ushort[] ClassID = new ushort[] {1,1,2,1,5};

		/// <summary>The OCA class version of this class.</summary>
		public static readonly ushort ClassVersion = 2;
		public static readonly ushort DefLevel = 5;

		/// <summary>
		/// Attempts Get the Sensor's Reading, returning either the result or the returned status.
		/// </summary>
		/// <returns>
		/// The method's result value is either
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Int64,Int64,Int64}"/>,</description>
		///   </item>
		///   <item>
		///     <description>or an <see cref="OcaStatus"/> indicating invocation failure.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="GetReading"/>
		public new async Task<object> TryGetReading()
		{
			Parameters parms = new Parameters();

			var response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(DefLevel, 1), parms);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}

			parms = response.parameters;

			UInt32 pos = 0;
			byte parmCount = parms.count;

			Int64 Value = new Int64();
			Int64 MinValue = new Int64();
			Int64 MaxValue = new Int64();

			if(parmCount > 3)
			{
				parmCount = 3;
			}

			if(parmCount >= 1)
			{
				pos = OCP1.DecodeInt64(parms.data, pos, out Value);
			}
			if(parmCount >= 2)
			{
				pos = OCP1.DecodeInt64(parms.data, pos, out MinValue);
			}
			if(parmCount >= 3)
			{
				pos = OCP1.DecodeInt64(parms.data, pos, out MaxValue);
			}

			return new Arguments<Int64,Int64,Int64>(parmCount, Value, MinValue, MaxValue);
		}
		
		/// <summary>
		/// Get the Sensor's Reading.
		/// </summary>
		/// <returns>
		/// The method's return value(s) consists of
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Int64,Int64,Int64}"/>.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <exception cref="CommandError">Thrown when the device returns a status other than OK.</exception>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="TryGetReading"/>
		public new async Task<Arguments<Int64,Int64,Int64>> GetReading()
		{
			object result = await TryGetReading();

			if(result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if(status != OcaStatus.OK)
				{
					throw new CommandError(status);
				}
			}

			return (Arguments<Int64,Int64,Int64>)result;
		}

		/// <summary>
		/// Returns the names of all properties of this class, including those inherited from its superclasses.
		/// </summary>
		/// <returns>The names of the class's properties.</returns>
		public static new List<string> OcaPropertyNames()
		{
			var names = OcaBasicSensorBase.OcaPropertyNames();
    
    		names.Add("Reading");
    
    		return names;
		}

		/// <summary>
		/// Returns the name of the property with the specified OCA property identifier, otherwise <c>null</c>.
		/// </summary>
		/// <param name="id">The OCA identifier of the property to query.</param>
		/// <returns>The name of the identified property, or <c>null</c> if the identifier is unknown.</returns>
		/// <remarks>
		/// Identifiers of inherited properties are resolved by the superclass.
		/// </remarks>
		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return null;

			if(id.DefLevel < DefLevel)
				return base.GetOcaPropertyName(id);

			switch(id.PropertyIndex)
			{
				case 1:
					return "Reading";
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the identifier of the property with the specified name, otherwise <c>null</c>.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <returns>The identifier of the named property, or <c>null</c> if the name is unknown.</returns>
		/// <remarks>
		/// Names of inherited properties are resolved by the superclass.
		/// </remarks>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch(name)
			{
				case "Reading":
					return new OcaPropertyID(DefLevel,1);
			}
			return base.GetOcaPropertyID(name);
		}

		/// <inheritdoc cref="OcaBasicSensorBase.GetAllOcaPropertyNames"/>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		/// <summary>
		/// Checks if the specified property exists on the remote object.
		/// </summary>
		/// <param name="id">The property identifier.</param>
		/// <returns><c>true</c> if this object has the specified property, otherwise <c>false</c>.</returns>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return false;

			if(id.DefLevel < DefLevel)
				return await base.PropertyExists(id);

			Response response;
			switch(id.PropertyIndex)
			{
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(DefLevel, 1), new Parameters());
					break;
				default: return false;
			}

			if(response.status == OcaStatus.OK)
			{
				return true;
			}

			if(response.status == OcaStatus.NotImplemented)
			{
				return false;
			}

			throw new CommandError(response.status);
		}
	}

	/// <summary>
	/// OCA Int64Sensor class, client side.
	/// </summary>
	/// <seealso cref="OcaInt64SensorBase"/>
	public partial class OcaInt64Sensor : OcaInt64SensorBase
	, IRemoteObject
	{


		/// <summary>
		/// Create a properties fetcher with which to retrieve an unknown number of object properties.
		/// </summary>
		/// <returns>The properties fetcher.</returns>
		public OcaInt64SensorProperties CreateProperties()
		{
			return new OcaInt64SensorProperties(this);
		}

		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaInt64Sensor(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

		#nullable enable
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return this.CreateProperties();
		}

		/// <summary>
		/// Retrieves all class property values from the related object that are not black-listed.
		/// </summary>
		/// <param name="blacklist">An optional set of property names to skip.</param>
		/// <returns>The properties.</returns>
		public async Task<OcaInt64SensorProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var properties = CreateProperties();

			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));

			return properties;
		}

		async Task<ObjectPropertiesBase>  IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await this.FetchProperties(blacklist);
		}
		#nullable disable

	}
	/// <summary>
	/// Base class for the client representation of device objects with class identifier (1,1,2,1,6) and later.
	/// </summary>
	/// <remarks>
	/// It provides access to remote methods and lets you bind events.
	/// </remarks>
	/// <seealso cref="OcaUint8Sensor"/>
	public partial class OcaUint8SensorBase : OcaBasicSensorBase
	{
		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaUint8SensorBase(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

	    /// <summary>The AES70 class identifier of this class.</summary>
		public static readonly ushort[] ClassID = new ushort[] {1,1,2,1,6};

		/// <summary>The OCA class version of this class.</summary>
		public static readonly ushort ClassVersion = 2;
		public static readonly ushort DefLevel = 5;

		/// <summary>
		/// Attempts Get the Sensor's Reading, returning either the result or the returned status.
		/// </summary>
		/// <returns>
		/// The method's result value is either
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Byte,Byte,Byte}"/>,</description>
		///   </item>
		///   <item>
		///     <description>or an <see cref="OcaStatus"/> indicating invocation failure.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="GetReading"/>
		public new async Task<object> TryGetReading()
		{
			Parameters parms = new Parameters();

			var response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(DefLevel, 1), parms);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}

			parms = response.parameters;

			UInt32 pos = 0;
			byte parmCount = parms.count;

			Byte Value = new Byte();
			Byte MinValue = new Byte();
			Byte MaxValue = new Byte();

			if(parmCount > 3)
			{
				parmCount = 3;
			}

			if(parmCount >= 1)
			{
				pos = OCP1.DecodeUInt8(parms.data, pos, out Value);
			}
			if(parmCount >= 2)
			{
				pos = OCP1.DecodeUInt8(parms.data, pos, out MinValue);
			}
			if(parmCount >= 3)
			{
				pos = OCP1.DecodeUInt8(parms.data, pos, out MaxValue);
			}

			return new Arguments<Byte,Byte,Byte>(parmCount, Value, MinValue, MaxValue);
		}
		
		/// <summary>
		/// Get the Sensor's Reading.
		/// </summary>
		/// <returns>
		/// The method's return value(s) consists of
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Byte,Byte,Byte}"/>.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <exception cref="CommandError">Thrown when the device returns a status other than OK.</exception>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="TryGetReading"/>
		public new async Task<Arguments<Byte,Byte,Byte>> GetReading()
		{
			object result = await TryGetReading();

			if(result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if(status != OcaStatus.OK)
				{
					throw new CommandError(status);
				}
			}

			return (Arguments<Byte,Byte,Byte>)result;
		}

		/// <summary>
		/// Returns the names of all properties of this class, including those inherited from its superclasses.
		/// </summary>
		/// <returns>The names of the class's properties.</returns>
		public static new List<string> OcaPropertyNames()
		{
			var names = OcaBasicSensorBase.OcaPropertyNames();
    
    		names.Add("Reading");
    
    		return names;
		}

		/// <summary>
		/// Returns the name of the property with the specified OCA property identifier, otherwise <c>null</c>.
		/// </summary>
		/// <param name="id">The OCA identifier of the property to query.</param>
		/// <returns>The name of the identified property, or <c>null</c> if the identifier is unknown.</returns>
		/// <remarks>
		/// Identifiers of inherited properties are resolved by the superclass.
		/// </remarks>
		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return null;

			if(id.DefLevel < DefLevel)
				return base.GetOcaPropertyName(id);

			switch(id.PropertyIndex)
			{
				case 1:
					return "Reading";
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the identifier of the property with the specified name, otherwise <c>null</c>.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <returns>The identifier of the named property, or <c>null</c> if the name is unknown.</returns>
		/// <remarks>
		/// Names of inherited properties are resolved by the superclass.
		/// </remarks>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch(name)
			{
				case "Reading":
					return new OcaPropertyID(DefLevel,1);
			}
			return base.GetOcaPropertyID(name);
		}

		/// <inheritdoc cref="OcaBasicSensorBase.GetAllOcaPropertyNames"/>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		/// <summary>
		/// Checks if the specified property exists on the remote object.
		/// </summary>
		/// <param name="id">The property identifier.</param>
		/// <returns><c>true</c> if this object has the specified property, otherwise <c>false</c>.</returns>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return false;

			if(id.DefLevel < DefLevel)
				return await base.PropertyExists(id);

			Response response;
			switch(id.PropertyIndex)
			{
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(DefLevel, 1), new Parameters());
					break;
				default: return false;
			}

			if(response.status == OcaStatus.OK)
			{
				return true;
			}

			if(response.status == OcaStatus.NotImplemented)
			{
				return false;
			}

			throw new CommandError(response.status);
		}
	}

	/// <summary>
	/// OCA Uint8Sensor class, client side.
	/// </summary>
	/// <seealso cref="OcaUint8SensorBase"/>
	public partial class OcaUint8Sensor : OcaUint8SensorBase
	, IRemoteObject
	{


		/// <summary>
		/// Create a properties fetcher with which to retrieve an unknown number of object properties.
		/// </summary>
		/// <returns>The properties fetcher.</returns>
		public OcaUint8SensorProperties CreateProperties()
		{
			return new OcaUint8SensorProperties(this);
		}

		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaUint8Sensor(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

		#nullable enable
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return this.CreateProperties();
		}

		/// <summary>
		/// Retrieves all class property values from the related object that are not black-listed.
		/// </summary>
		/// <param name="blacklist">An optional set of property names to skip.</param>
		/// <returns>The properties.</returns>
		public async Task<OcaUint8SensorProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var properties = CreateProperties();

			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));

			return properties;
		}

		async Task<ObjectPropertiesBase>  IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await this.FetchProperties(blacklist);
		}
		#nullable disable

	}
	/// <summary>
	/// Base class for the client representation of device objects with class identifier (1,1,2,1,7) and later.
	/// </summary>
	/// <remarks>
	/// It provides access to remote methods and lets you bind events.
	/// </remarks>
	/// <seealso cref="OcaUint16Sensor"/>
	public partial class OcaUint16SensorBase : OcaBasicSensorBase
	{
		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaUint16SensorBase(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

	    /// <summary>The AES70 class identifier of this class.</summary>
		public static readonly ushort[] ClassID = new ushort[] {1,1,2,1,7};

		/// <summary>The OCA class version of this class.</summary>
		public static readonly ushort ClassVersion = 2;
		public static readonly ushort DefLevel = 5;

		/// <summary>
		/// Attempts Get the Sensor's Reading, returning either the result or the returned status.
		/// </summary>
		/// <returns>
		/// The method's result value is either
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{UInt16,UInt16,UInt16}"/>,</description>
		///   </item>
		///   <item>
		///     <description>or an <see cref="OcaStatus"/> indicating invocation failure.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="GetReading"/>
		public new async Task<object> TryGetReading()
		{
			Parameters parms = new Parameters();

			var response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(DefLevel, 1), parms);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}

			parms = response.parameters;

			UInt32 pos = 0;
			byte parmCount = parms.count;

			UInt16 Value = new UInt16();
			UInt16 MinValue = new UInt16();
			UInt16 MaxValue = new UInt16();

			if(parmCount > 3)
			{
				parmCount = 3;
			}

			if(parmCount >= 1)
			{
				pos = OCP1.DecodeUInt16(parms.data, pos, out Value);
			}
			if(parmCount >= 2)
			{
				pos = OCP1.DecodeUInt16(parms.data, pos, out MinValue);
			}
			if(parmCount >= 3)
			{
				pos = OCP1.DecodeUInt16(parms.data, pos, out MaxValue);
			}

			return new Arguments<UInt16,UInt16,UInt16>(parmCount, Value, MinValue, MaxValue);
		}
		
		/// <summary>
		/// Get the Sensor's Reading.
		/// </summary>
		/// <returns>
		/// The method's return value(s) consists of
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{UInt16,UInt16,UInt16}"/>.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <exception cref="CommandError">Thrown when the device returns a status other than OK.</exception>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="TryGetReading"/>
		public new async Task<Arguments<UInt16,UInt16,UInt16>> GetReading()
		{
			object result = await TryGetReading();

			if(result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if(status != OcaStatus.OK)
				{
					throw new CommandError(status);
				}
			}

			return (Arguments<UInt16,UInt16,UInt16>)result;
		}

		/// <summary>
		/// Returns the names of all properties of this class, including those inherited from its superclasses.
		/// </summary>
		/// <returns>The names of the class's properties.</returns>
		public static new List<string> OcaPropertyNames()
		{
			var names = OcaBasicSensorBase.OcaPropertyNames();
    
    		names.Add("Reading");
    
    		return names;
		}

		/// <summary>
		/// Returns the name of the property with the specified OCA property identifier, otherwise <c>null</c>.
		/// </summary>
		/// <param name="id">The OCA identifier of the property to query.</param>
		/// <returns>The name of the identified property, or <c>null</c> if the identifier is unknown.</returns>
		/// <remarks>
		/// Identifiers of inherited properties are resolved by the superclass.
		/// </remarks>
		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return null;

			if(id.DefLevel < DefLevel)
				return base.GetOcaPropertyName(id);

			switch(id.PropertyIndex)
			{
				case 1:
					return "Reading";
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the identifier of the property with the specified name, otherwise <c>null</c>.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <returns>The identifier of the named property, or <c>null</c> if the name is unknown.</returns>
		/// <remarks>
		/// Names of inherited properties are resolved by the superclass.
		/// </remarks>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch(name)
			{
				case "Reading":
					return new OcaPropertyID(DefLevel,1);
			}
			return base.GetOcaPropertyID(name);
		}

		/// <inheritdoc cref="OcaBasicSensorBase.GetAllOcaPropertyNames"/>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		/// <summary>
		/// Checks if the specified property exists on the remote object.
		/// </summary>
		/// <param name="id">The property identifier.</param>
		/// <returns><c>true</c> if this object has the specified property, otherwise <c>false</c>.</returns>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return false;

			if(id.DefLevel < DefLevel)
				return await base.PropertyExists(id);

			Response response;
			switch(id.PropertyIndex)
			{
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(DefLevel, 1), new Parameters());
					break;
				default: return false;
			}

			if(response.status == OcaStatus.OK)
			{
				return true;
			}

			if(response.status == OcaStatus.NotImplemented)
			{
				return false;
			}

			throw new CommandError(response.status);
		}
	}

	/// <summary>
	/// OCA Uint16Sensor class, client side.
	/// </summary>
	/// <seealso cref="OcaUint16SensorBase"/>
	public partial class OcaUint16Sensor : OcaUint16SensorBase
	, IRemoteObject
	{


		/// <summary>
		/// Create a properties fetcher with which to retrieve an unknown number of object properties.
		/// </summary>
		/// <returns>The properties fetcher.</returns>
		public OcaUint16SensorProperties CreateProperties()
		{
			return new OcaUint16SensorProperties(this);
		}

		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaUint16Sensor(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

		#nullable enable
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return this.CreateProperties();
		}

		/// <summary>
		/// Retrieves all class property values from the related object that are not black-listed.
		/// </summary>
		/// <param name="blacklist">An optional set of property names to skip.</param>
		/// <returns>The properties.</returns>
		public async Task<OcaUint16SensorProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var properties = CreateProperties();

			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));

			return properties;
		}

		async Task<ObjectPropertiesBase>  IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await this.FetchProperties(blacklist);
		}
		#nullable disable

	}
	/// <summary>
	/// Base class for the client representation of device objects with class identifier (1,1,2,1,8) and later.
	/// </summary>
	/// <remarks>
	/// It provides access to remote methods and lets you bind events.
	/// </remarks>
	/// <seealso cref="OcaUint32Sensor"/>
	public partial class OcaUint32SensorBase : OcaBasicSensorBase
	{
		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaUint32SensorBase(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

	    /// <summary>The AES70 class identifier of this class.</summary>
		public static readonly ushort[] ClassID = new ushort[] {1,1,2,1,8};

		/// <summary>The OCA class version of this class.</summary>
		public static readonly ushort ClassVersion = 2;
		public static readonly ushort DefLevel = 5;

		/// <summary>
		/// Attempts Get the Sensor's Reading, returning either the result or the returned status.
		/// </summary>
		/// <returns>
		/// The method's result value is either
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{UInt32,UInt32,UInt32}"/>,</description>
		///   </item>
		///   <item>
		///     <description>or an <see cref="OcaStatus"/> indicating invocation failure.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="GetReading"/>
		public new async Task<object> TryGetReading()
		{
			Parameters parms = new Parameters();

			var response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(DefLevel, 1), parms);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}

			parms = response.parameters;

			UInt32 pos = 0;
			byte parmCount = parms.count;

			UInt32 Value = new UInt32();
			UInt32 MinValue = new UInt32();
			UInt32 MaxValue = new UInt32();

			if(parmCount > 3)
			{
				parmCount = 3;
			}

			if(parmCount >= 1)
			{
				pos = OCP1.DecodeUInt32(parms.data, pos, out Value);
			}
			if(parmCount >= 2)
			{
				pos = OCP1.DecodeUInt32(parms.data, pos, out MinValue);
			}
			if(parmCount >= 3)
			{
				pos = OCP1.DecodeUInt32(parms.data, pos, out MaxValue);
			}

			return new Arguments<UInt32,UInt32,UInt32>(parmCount, Value, MinValue, MaxValue);
		}
		
		/// <summary>
		/// Get the Sensor's Reading.
		/// </summary>
		/// <returns>
		/// The method's return value(s) consists of
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{UInt32,UInt32,UInt32}"/>.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <exception cref="CommandError">Thrown when the device returns a status other than OK.</exception>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="TryGetReading"/>
		public new async Task<Arguments<UInt32,UInt32,UInt32>> GetReading()
		{
			object result = await TryGetReading();

			if(result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if(status != OcaStatus.OK)
				{
					throw new CommandError(status);
				}
			}

			return (Arguments<UInt32,UInt32,UInt32>)result;
		}

		/// <summary>
		/// Returns the names of all properties of this class, including those inherited from its superclasses.
		/// </summary>
		/// <returns>The names of the class's properties.</returns>
		public static new List<string> OcaPropertyNames()
		{
			var names = OcaBasicSensorBase.OcaPropertyNames();
    
    		names.Add("Reading");
    
    		return names;
		}

		/// <summary>
		/// Returns the name of the property with the specified OCA property identifier, otherwise <c>null</c>.
		/// </summary>
		/// <param name="id">The OCA identifier of the property to query.</param>
		/// <returns>The name of the identified property, or <c>null</c> if the identifier is unknown.</returns>
		/// <remarks>
		/// Identifiers of inherited properties are resolved by the superclass.
		/// </remarks>
		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return null;

			if(id.DefLevel < DefLevel)
				return base.GetOcaPropertyName(id);

			switch(id.PropertyIndex)
			{
				case 1:
					return "Reading";
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the identifier of the property with the specified name, otherwise <c>null</c>.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <returns>The identifier of the named property, or <c>null</c> if the name is unknown.</returns>
		/// <remarks>
		/// Names of inherited properties are resolved by the superclass.
		/// </remarks>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch(name)
			{
				case "Reading":
					return new OcaPropertyID(DefLevel,1);
			}
			return base.GetOcaPropertyID(name);
		}

		/// <inheritdoc cref="OcaBasicSensorBase.GetAllOcaPropertyNames"/>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		/// <summary>
		/// Checks if the specified property exists on the remote object.
		/// </summary>
		/// <param name="id">The property identifier.</param>
		/// <returns><c>true</c> if this object has the specified property, otherwise <c>false</c>.</returns>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return false;

			if(id.DefLevel < DefLevel)
				return await base.PropertyExists(id);

			Response response;
			switch(id.PropertyIndex)
			{
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(DefLevel, 1), new Parameters());
					break;
				default: return false;
			}

			if(response.status == OcaStatus.OK)
			{
				return true;
			}

			if(response.status == OcaStatus.NotImplemented)
			{
				return false;
			}

			throw new CommandError(response.status);
		}
	}

	/// <summary>
	/// OCA Uint32Sensor class, client side.
	/// </summary>
	/// <seealso cref="OcaUint32SensorBase"/>
	public partial class OcaUint32Sensor : OcaUint32SensorBase
	, IRemoteObject
	{


		/// <summary>
		/// Create a properties fetcher with which to retrieve an unknown number of object properties.
		/// </summary>
		/// <returns>The properties fetcher.</returns>
		public OcaUint32SensorProperties CreateProperties()
		{
			return new OcaUint32SensorProperties(this);
		}

		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaUint32Sensor(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

		#nullable enable
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return this.CreateProperties();
		}

		/// <summary>
		/// Retrieves all class property values from the related object that are not black-listed.
		/// </summary>
		/// <param name="blacklist">An optional set of property names to skip.</param>
		/// <returns>The properties.</returns>
		public async Task<OcaUint32SensorProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var properties = CreateProperties();

			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));

			return properties;
		}

		async Task<ObjectPropertiesBase>  IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await this.FetchProperties(blacklist);
		}
		#nullable disable

	}
	/// <summary>
	/// Base class for the client representation of device objects with class identifier (1,1,2,1,10) and later.
	/// </summary>
	/// <remarks>
	/// It provides access to remote methods and lets you bind events.
	/// </remarks>
	/// <seealso cref="OcaFloat32Sensor"/>
	public partial class OcaFloat32SensorBase : OcaBasicSensorBase
	{
		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaFloat32SensorBase(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

	    /// <summary>The AES70 class identifier of this class.</summary>
		public static readonly ushort[] ClassID = new ushort[] {1,1,2,1,10};

		/// <summary>The OCA class version of this class.</summary>
		public static readonly ushort ClassVersion = 2;
		public static readonly ushort DefLevel = 5;

		/// <summary>
		/// Attempts Get the Sensor's Reading, returning either the result or the returned status.
		/// </summary>
		/// <returns>
		/// The method's result value is either
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Single,Single,Single}"/>,</description>
		///   </item>
		///   <item>
		///     <description>or an <see cref="OcaStatus"/> indicating invocation failure.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="GetReading"/>
		public new async Task<object> TryGetReading()
		{
			Parameters parms = new Parameters();

			var response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(DefLevel, 1), parms);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}

			parms = response.parameters;

			UInt32 pos = 0;
			byte parmCount = parms.count;

			Single Value = new Single();
			Single MinValue = new Single();
			Single MaxValue = new Single();

			if(parmCount > 3)
			{
				parmCount = 3;
			}

			if(parmCount >= 1)
			{
				pos = OCP1.DecodeSingle(parms.data, pos, out Value);
			}
			if(parmCount >= 2)
			{
				pos = OCP1.DecodeSingle(parms.data, pos, out MinValue);
			}
			if(parmCount >= 3)
			{
				pos = OCP1.DecodeSingle(parms.data, pos, out MaxValue);
			}

			return new Arguments<Single,Single,Single>(parmCount, Value, MinValue, MaxValue);
		}
		
		/// <summary>
		/// Get the Sensor's Reading.
		/// </summary>
		/// <returns>
		/// The method's return value(s) consists of
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Single,Single,Single}"/>.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <exception cref="CommandError">Thrown when the device returns a status other than OK.</exception>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="TryGetReading"/>
		public new async Task<Arguments<Single,Single,Single>> GetReading()
		{
			object result = await TryGetReading();

			if(result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if(status != OcaStatus.OK)
				{
					throw new CommandError(status);
				}
			}

			return (Arguments<Single,Single,Single>)result;
		}

		/// <summary>
		/// Returns the names of all properties of this class, including those inherited from its superclasses.
		/// </summary>
		/// <returns>The names of the class's properties.</returns>
		public static new List<string> OcaPropertyNames()
		{
			var names = OcaBasicSensorBase.OcaPropertyNames();
    
    		names.Add("Reading");
    
    		return names;
		}

		/// <summary>
		/// Returns the name of the property with the specified OCA property identifier, otherwise <c>null</c>.
		/// </summary>
		/// <param name="id">The OCA identifier of the property to query.</param>
		/// <returns>The name of the identified property, or <c>null</c> if the identifier is unknown.</returns>
		/// <remarks>
		/// Identifiers of inherited properties are resolved by the superclass.
		/// </remarks>
		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return null;

			if(id.DefLevel < DefLevel)
				return base.GetOcaPropertyName(id);

			switch(id.PropertyIndex)
			{
				case 1:
					return "Reading";
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the identifier of the property with the specified name, otherwise <c>null</c>.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <returns>The identifier of the named property, or <c>null</c> if the name is unknown.</returns>
		/// <remarks>
		/// Names of inherited properties are resolved by the superclass.
		/// </remarks>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch(name)
			{
				case "Reading":
					return new OcaPropertyID(DefLevel,1);
			}
			return base.GetOcaPropertyID(name);
		}

		/// <inheritdoc cref="OcaBasicSensorBase.GetAllOcaPropertyNames"/>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		/// <summary>
		/// Checks if the specified property exists on the remote object.
		/// </summary>
		/// <param name="id">The property identifier.</param>
		/// <returns><c>true</c> if this object has the specified property, otherwise <c>false</c>.</returns>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return false;

			if(id.DefLevel < DefLevel)
				return await base.PropertyExists(id);

			Response response;
			switch(id.PropertyIndex)
			{
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(DefLevel, 1), new Parameters());
					break;
				default: return false;
			}

			if(response.status == OcaStatus.OK)
			{
				return true;
			}

			if(response.status == OcaStatus.NotImplemented)
			{
				return false;
			}

			throw new CommandError(response.status);
		}
	}

	/// <summary>
	/// OCA Float32Sensor class, client side.
	/// </summary>
	/// <seealso cref="OcaFloat32SensorBase"/>
	public partial class OcaFloat32Sensor : OcaFloat32SensorBase
	, IRemoteObject
	{


		/// <summary>
		/// Create a properties fetcher with which to retrieve an unknown number of object properties.
		/// </summary>
		/// <returns>The properties fetcher.</returns>
		public OcaFloat32SensorProperties CreateProperties()
		{
			return new OcaFloat32SensorProperties(this);
		}

		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaFloat32Sensor(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

		#nullable enable
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return this.CreateProperties();
		}

		/// <summary>
		/// Retrieves all class property values from the related object that are not black-listed.
		/// </summary>
		/// <param name="blacklist">An optional set of property names to skip.</param>
		/// <returns>The properties.</returns>
		public async Task<OcaFloat32SensorProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var properties = CreateProperties();

			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));

			return properties;
		}

		async Task<ObjectPropertiesBase>  IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await this.FetchProperties(blacklist);
		}
		#nullable disable

	}
	/// <summary>
	/// Base class for the client representation of device objects with class identifier (1,1,2,1,11) and later.
	/// </summary>
	/// <remarks>
	/// It provides access to remote methods and lets you bind events.
	/// </remarks>
	/// <seealso cref="OcaFloat64Sensor"/>
	public partial class OcaFloat64SensorBase : OcaBasicSensorBase
	{
		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaFloat64SensorBase(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

	    /// <summary>The AES70 class identifier of this class.</summary>
		public static readonly ushort[] ClassID = new ushort[] {1,1,2,1,11};

		/// <summary>The OCA class version of this class.</summary>
		public static readonly ushort ClassVersion = 2;
		public static readonly ushort DefLevel = 5;

		/// <summary>
		/// Attempts Get the Sensor's Reading, returning either the result or the returned status.
		/// </summary>
		/// <returns>
		/// The method's result value is either
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Double,Double,Double}"/>,</description>
		///   </item>
		///   <item>
		///     <description>or an <see cref="OcaStatus"/> indicating invocation failure.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="GetReading"/>
		public new async Task<object> TryGetReading()
		{
			Parameters parms = new Parameters();

			var response = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(DefLevel, 1), parms);

			if(response.status != OcaStatus.OK)
			{
				return response.status;
			}

			parms = response.parameters;

			UInt32 pos = 0;
			byte parmCount = parms.count;

			Double Value = new Double();
			Double MinValue = new Double();
			Double MaxValue = new Double();

			if(parmCount > 3)
			{
				parmCount = 3;
			}

			if(parmCount >= 1)
			{
				pos = OCP1.DecodeDouble(parms.data, pos, out Value);
			}
			if(parmCount >= 2)
			{
				pos = OCP1.DecodeDouble(parms.data, pos, out MinValue);
			}
			if(parmCount >= 3)
			{
				pos = OCP1.DecodeDouble(parms.data, pos, out MaxValue);
			}

			return new Arguments<Double,Double,Double>(parmCount, Value, MinValue, MaxValue);
		}
		
		/// <summary>
		/// Get the Sensor's Reading.
		/// </summary>
		/// <returns>
		/// The method's return value(s) consists of
		/// <list type="bullet">
		///   <item>
		///     <description>the result value of type <see cref="Arguments{Double,Double,Double}"/>.</description>
		///   </item>
		/// </list>
		/// </returns>
		/// <exception cref="CommandError">Thrown when the device returns a status other than OK.</exception>
		/// <remarks>This method is defined for you by the standard.</remarks>
		/// <seealso cref="TryGetReading"/>
		public new async Task<Arguments<Double,Double,Double>> GetReading()
		{
			object result = await TryGetReading();

			if(result is OcaStatus)
			{
				OcaStatus status = (OcaStatus)result;
				if(status != OcaStatus.OK)
				{
					throw new CommandError(status);
				}
			}

			return (Arguments<Double,Double,Double>)result;
		}

		/// <summary>
		/// Returns the names of all properties of this class, including those inherited from its superclasses.
		/// </summary>
		/// <returns>The names of the class's properties.</returns>
		public static new List<string> OcaPropertyNames()
		{
			var names = OcaBasicSensorBase.OcaPropertyNames();
    
    		names.Add("Reading");
    
    		return names;
		}

		/// <summary>
		/// Returns the name of the property with the specified OCA property identifier, otherwise <c>null</c>.
		/// </summary>
		/// <param name="id">The OCA identifier of the property to query.</param>
		/// <returns>The name of the identified property, or <c>null</c> if the identifier is unknown.</returns>
		/// <remarks>
		/// Identifiers of inherited properties are resolved by the superclass.
		/// </remarks>
		public override string GetOcaPropertyName(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return null;

			if(id.DefLevel < DefLevel)
				return base.GetOcaPropertyName(id);

			switch(id.PropertyIndex)
			{
				case 1:
					return "Reading";
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the identifier of the property with the specified name, otherwise <c>null</c>.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <returns>The identifier of the named property, or <c>null</c> if the name is unknown.</returns>
		/// <remarks>
		/// Names of inherited properties are resolved by the superclass.
		/// </remarks>
		public override OcaPropertyID? GetOcaPropertyID(string name)
		{
			switch(name)
			{
				case "Reading":
					return new OcaPropertyID(DefLevel,1);
			}
			return base.GetOcaPropertyID(name);
		}

		/// <inheritdoc cref="OcaBasicSensorBase.GetAllOcaPropertyNames"/>
		public override List<string> GetAllOcaPropertyNames()
		{
			return OcaPropertyNames();
		}

		/// <summary>
		/// Checks if the specified property exists on the remote object.
		/// </summary>
		/// <param name="id">The property identifier.</param>
		/// <returns><c>true</c> if this object has the specified property, otherwise <c>false</c>.</returns>
		public override async Task<bool> PropertyExists(OcaPropertyID id)
		{
			if(id.DefLevel > DefLevel)
				return false;

			if(id.DefLevel < DefLevel)
				return await base.PropertyExists(id);

			Response response;
			switch(id.PropertyIndex)
			{
				case 1:
					response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(DefLevel, 1), new Parameters());
					break;
				default: return false;
			}

			if(response.status == OcaStatus.OK)
			{
				return true;
			}

			if(response.status == OcaStatus.NotImplemented)
			{
				return false;
			}

			throw new CommandError(response.status);
		}
	}

	/// <summary>
	/// OCA Float64Sensor class, client side.
	/// </summary>
	/// <seealso cref="OcaFloat64SensorBase"/>
	public partial class OcaFloat64Sensor : OcaFloat64SensorBase
	, IRemoteObject
	{


		/// <summary>
		/// Create a properties fetcher with which to retrieve an unknown number of object properties.
		/// </summary>
		/// <returns>The properties fetcher.</returns>
		public OcaFloat64SensorProperties CreateProperties()
		{
			return new OcaFloat64SensorProperties(this);
		}

		/// <summary>
		/// Create an instance of this class.
		/// </summary>
		/// <param name="device">The remote OCA device that holds the object.</param>
		/// <param name="ObjectNumber">The object's object number.</param>
		public OcaFloat64Sensor(Device device, uint ObjectNumber) : base(device,ObjectNumber)
		{
		}

		#nullable enable
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return this.CreateProperties();
		}

		/// <summary>
		/// Retrieves all class property values from the related object that are not black-listed.
		/// </summary>
		/// <param name="blacklist">An optional set of property names to skip.</param>
		/// <returns>The properties.</returns>
		public async Task<OcaFloat64SensorProperties> FetchProperties(HashSet<string>? blacklist = null)
		{
			var properties = CreateProperties();

			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));

			return properties;
		}

		async Task<ObjectPropertiesBase>  IRemoteObject.FetchProperties(HashSet<string>? blacklist)
		{
			return await this.FetchProperties(blacklist);
		}
		#nullable disable

	}
}
