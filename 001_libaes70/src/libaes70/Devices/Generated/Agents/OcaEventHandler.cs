using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller {
		/// <summary>
	/// OcaEventHandler
	/// <para />
	/// This class is the event handler class.
	/// </summary>
	public class OcaEventHandler : OcaEventHandlerBase, IRemoteObject {
		public OcaEventHandlerProperties CreateProperties() {
			return new OcaEventHandlerProperties(this);
		}

		public OcaEventHandler(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber) { }

		ObjectPropertiesBase IRemoteObject.CreateProperties() { return CreateProperties(); }

		/// <summary>
		/// Fetches all the properties as an asynchronous operation
		/// </summary>
		/// <param name="blacklist">Optional set of properties to NOT retrieve</param>
		public async Task<OcaEventHandlerProperties> FetchProperties(HashSet<string> blacklist = null) {
			// Each call builds a new properties object, so a fetch never updates the results of an
			// earlier one.
			var props = CreateProperties();
			// The blacklist is passed through unchanged. The object is returned only after every
			// synchronization task has completed.
			await Task.WhenAll(props.SynchronizeAllProperties(blacklist));

			return props;
		}

		async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) {
			return await FetchProperties(blacklist);
		}
	}
}
