using System;
using System.Threading.Tasks;
using static ZalvaLix.AES70.Controller.Device;
using static ZalvaLix.AES70.OCP1;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Binds the generated base proxy to its properties type and exposes it to Device through
	/// IRemoteObject.
	/// </summary>
	public class OcaMediaTransportNetwork : OcaMediaTransportNetworkBase, IRemoteObject
	{
		/// <summary>
		/// Returns new OcaMediatransportNetworkProperties object for this class instance.
		/// </summary>
		public new 		OcaMediaTransportNetworkProperties		CreateProperties()
		{
			return new OcaMediaTransportNetworkProperties(this);
		}

		/// <summary>
		/// Constructor for class OcaMediaTransportNetwork.
		/// </summary>
		public OcaMediaTransportNetwork(Device device, uint ObjectNumber) : base(device, ObjectNumber)
		{
		}

		/// <summary>
		/// Returns new OcaMediatransportNetworkProperties object for this class instance.  Cast of overridden CreateProperties() to base class ObjectPropertiesBase for consumption by class Device.
		/// </summary>
		ObjectPropertiesBase IRemoteObject.					CreateProperties()
		{
			// The explicit interface member lets Device receive the base properties type, while
			// the public method keeps the concrete return type.
			return this.CreateProperties();
		}

		/// <summary>
		/// Asynchronously gets the values of the class properties.
		/// </summary>
		/// <param name="blacklist">Properties whose values will not be returned.</param>
		public async Task<OcaMediaTransportNetworkProperties>	FetchProperties(HashSet<string> blacklist = null)
		{
			OcaMediaTransportNetworkProperties properties = CreateProperties();
			// Waits for every fetch that SynchronizeAllProperties starts. A fault in any of them
			// surfaces here only after all the fetches have finished.
			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
			return properties;
		}

		/// <summary>
		/// Asynchronously gets the values of the class properties.  Cast of overridden FetchProperties() to base ObjectPropertiesBase for consumption by class Device.
		/// </summary>
		/// <param name="blacklist">Properties whose values will not be returned.</param>
		async Task<ObjectPropertiesBase> 		IRemoteObject.	FetchProperties(HashSet<string> blacklist)
		{
			// The task is awaited so the concrete properties object can be returned as
			// ObjectPropertiesBase.
			return await this.FetchProperties(blacklist);
		}
	}
}
