/*
 * Connects a subscription manager object on a device to its typed property snapshot.
 * CreateProperties wraps this proxy, and FetchProperties awaits all synchronization tasks of a new
 * snapshot. The explicit IRemoteObject members forward to these two methods so that generic
 * callers receive base-typed results.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalvaLix.AES70;

namespace ZalvaLix.AES70.Controller
{
    public class OcaSubscriptionManager : OcaSubscriptionManagerBase, IRemoteObject
    {
        public OcaSubscriptionManagerProperties CreateProperties()
        {
            return new OcaSubscriptionManagerProperties(this);
        }

        public OcaSubscriptionManager(Device device, UInt32 ObjectNumber)
            : base(device, ObjectNumber)
        {
        }
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }
        /// <summary>
        /// Creates a new snapshot each time and hands the blacklist to SynchronizeAllProperties
        /// unchanged.
        /// </summary>
        public async Task<OcaSubscriptionManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaSubscriptionManagerProperties properties = CreateProperties();
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }

    }
}
