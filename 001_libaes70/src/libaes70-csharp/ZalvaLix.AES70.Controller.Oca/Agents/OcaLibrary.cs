using System;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller {
	/// <summary>
	/// Represents a remote OcaLibrary
	/// </summary>
	// ClassID: OcaLibraryClassID ( 1, 2, 6 ), Version: 2
	public class OcaLibrary : OcaLibraryBase, IRemoteObject {
	    // Create a new OcaLibraryProperties reflecting the OcaLibrary's current state
	    public OcaLibraryProperties CreateProperties() {
	       // Each call returns a new properties object bound to this proxy, so callers never share
	       // one instance.
	       return new OcaLibraryProperties(this);
	    }
	
	    /// <param name="device">The Device that contains the object</param>
	    /// <param name="ObjectNumber">The object number of the object</param>
	    public OcaLibrary(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber) {}
	
	    // IRemoteObject
	    ObjectPropertiesBase IRemoteObject.CreateProperties() {
	        // The explicit implementation lets the public CreateProperties keep its specific
	        // return type while still satisfying IRemoteObject.
	        return CreateProperties();
	    }
	
	    /// <summary>
	    /// Retrieves the values of all properties of the remote object
	    /// </summary>
	    /// <param name="blacklist">Optional set of property names that should not be fetched.
	    /// If <paramref name="blacklist"/> is null or contains "*", no properties will be fetched.
	    /// Otherwise, all properties except those in <paramref name="blacklist"/>
	    /// will be fetched.
	    /// </param>
	    /// <returns>An OcaLibraryProperties containing the retrieved property values, 
	    /// unless an exception occurred.
	    /// </returns>
	    public async System.Threading.Tasks.Task<OcaLibraryProperties> FetchProperties(HashSet<string> blacklist = null) {
	        OcaLibraryProperties p = CreateProperties();
	        // Waits for every property synchronization; if any of them fails, the await rethrows
	        // and no properties object is returned.
	        await System.Threading.Tasks.Task.WhenAll(p.SynchronizeAllProperties(blacklist));
	        
	        return p;
	    }
	
	    async System.Threading.Tasks.Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist) {
	        // Forwards to the typed overload so both entry points fetch the same way.
	        return await FetchProperties(blacklist);
	    }
	
	} // class OcaLibrary
} // namespace
