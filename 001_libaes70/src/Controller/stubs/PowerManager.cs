/*
 * Connects a power manager object on a device to its typed property snapshot. CreateProperties
 * wraps this proxy, and FetchProperties awaits all synchronization tasks of a new snapshot. The
 * explicit IRemoteObject members forward to these two methods and return the same objects typed as
 * base classes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalvaLix.AES70;

namespace ZalvaLix.AES70.Controller
{
    public class OcaPowerManager : OcaPowerManagerBase, IRemoteObject
    {
        public OcaPowerManagerProperties CreateProperties()
        {
            return new OcaPowerManagerProperties(this);
        }

        public OcaPowerManager(Device device, UInt32 ObjectNumber)
            : base(device, ObjectNumber)
        {
        }
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }
        /// <summary>
        /// Builds a new snapshot on every call and passes the blacklist through to
        /// SynchronizeAllProperties.
        /// </summary>
        public async Task<OcaPowerManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaPowerManagerProperties properties = CreateProperties();
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }

    }
}
