using System.Threading.Tasks;
using System.Collections.Generic;
using static ZalvaLix.AES70.Controller.Device;

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// Binds the OcaApplicationNetwork proxy to its properties type and exposes it to Device
	/// through IRemoteObject.
	/// </summary>
	public class OcaApplicationNetwork : OcaApplicationNetworkBase, IRemoteObject
	{
		/// <summary>
		/// Returns new OcaApplicationNetworkProperties object for this class instance.
		/// </summary>
		public new 		OcaApplicationNetworkProperties			CreateProperties()
		{
			return new OcaApplicationNetworkProperties(this);
		}

		/// <summary>
		/// Constructor for class OcaApplicationNetwork.
		/// </summary>
		public OcaApplicationNetwork(Device device, uint ObjectNumber) : base(device, ObjectNumber)
		{
		}

		/// <summary>
		/// Returns new OcaApplicationNetworkProperties object for this class instance.  Cast of overridden CreateProperties() to base class ObjectPropertiesBase for consumption by class Device.
		/// </summary>
		ObjectPropertiesBase IRemoteObject.						CreateProperties()
		{
			// The explicit interface member returns the same object typed as ObjectPropertiesBase
			// for Device.
			return this.CreateProperties();
		}

		/// <summary>
		/// Asynchronously gets the values of the class properties.
		/// </summary>
		/// <param name="blacklist">Properties whose values will not be returned.</param>
		public async Task<OcaApplicationNetworkProperties>	FetchProperties(HashSet<string> blacklist = null)
		{
			OcaApplicationNetworkProperties properties = CreateProperties();
			// Waits for all property fetches together. A null blacklist is passed on unchanged.
			await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
			return properties;
		}

		/// <summary>
		/// Asynchronously gets the values of the class properties.  Cast of overridden FetchProperties() to base ObjectPropertiesBase for consumption by class Device.
		/// </summary>
		/// <param name="blacklist">Properties whose values will not be returned.</param>
		async Task<ObjectPropertiesBase>		IRemoteObject.	FetchProperties(HashSet<string> blacklist)
		{
			// The task is awaited so the concrete result can be returned as the base type.
			return await this.FetchProperties(blacklist);
		}
	}
}
