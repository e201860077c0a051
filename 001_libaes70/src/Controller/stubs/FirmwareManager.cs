/*
 * Connects a firmware manager object on a device to its typed property snapshot. CreateProperties
 * wraps this proxy, and FetchProperties fills a new snapshot by awaiting every synchronization
 * task it produces. The explicit IRemoteObject members forward to these two methods, so generic
 * callers get the same objects typed as ObjectPropertiesBase.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalvaLix.AES70;

namespace ZalvaLix.AES70.Controller
{
    public class OcaFirmwareManager : OcaFirmwareManagerBase, IRemoteObject
    {
        public OcaFirmwareManagerProperties CreateProperties()
        {
            return new OcaFirmwareManagerProperties(this);
        }

        public OcaFirmwareManager(Device device, UInt32 ObjectNumber)
            : base(device, ObjectNumber)
        {
        }
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }
        /// <summary>
        /// Each call builds and returns a new snapshot, and nothing is stored on this proxy. The
        /// blacklist is passed unchanged to SynchronizeAllProperties.
        /// </summary>
        public async Task<OcaFirmwareManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaFirmwareManagerProperties properties = CreateProperties();
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }

    }
}
