/*
 * Gives a grouper proxy property snapshots on top of OcaGrouperBase. CreateProperties binds a new
 * OcaGrouperProperties to this object. FetchProperties builds one, awaits its
 * SynchronizeAllProperties through Task.WhenAll, and returns it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    public class OcaGrouper : OcaGrouperBase, IRemoteObject
    {
        public OcaGrouperProperties CreateProperties()
        {
            return new OcaGrouperProperties(this);
        }

        // for the IRemoteObject interface:
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }

        public OcaGrouper(Device device, OcaONo ObjectNumber): base(device, ObjectNumber)
        {
        }

        public async Task<OcaGrouperProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var properties = CreateProperties();
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }

        // for the IRemoteObject interface:
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            // Both explicit interface members forward to the typed methods, so callers using
            // IRemoteObject get the same object, upcast.
            return await FetchProperties(blacklist);
        }
    }
}
