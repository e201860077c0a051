/*
 * Wraps a device-side worker object so its properties can be fetched in one call: FetchProperties
 * creates an OcaWorkerProperties for this object and awaits all synchronizations it starts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ZalvaLix.AES70.Controller
{
	public class OcaWorker: OcaWorkerBase, IRemoteObject
	{
		public OcaWorkerProperties CreateProperties()
		{
			return new OcaWorkerProperties(this);
		}
		public OcaWorker(Device device, uint ObjectNumber): base(device, ObjectNumber)
		{
		}
		ObjectPropertiesBase IRemoteObject.CreateProperties()
		{
			return CreateProperties();
		}
		public async Task <OcaWorkerProperties> FetchProperties(HashSet<string> blacklist = null)
		{
			var propertyValues = CreateProperties();
			// The blacklist, null by default, reaches SynchronizeAllProperties as given.
			await Task.WhenAll(propertyValues.SynchronizeAllProperties(blacklist));
			return propertyValues;
		}
		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
		{
			return await FetchProperties(blacklist);
		}
	}
}
