/*
 * Adds property-snapshot support to the remote filter proxy. FetchProperties builds a fresh
 * snapshot bound to this object, waits until all its properties are synchronized from the device
 * (skipping any names in the blacklist) and then returns it. The explicit IRemoteObject members
 * forward to the typed public methods, so generic callers get the same objects.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;


namespace ZalvaLix.AES70.Controller
{
    public class OcaFilterArbitraryCurve : OcaFilterArbitraryCurveBase, IRemoteObject
    {
        public OcaFilterArbitraryCurveProperties CreateProperties()
        {
            return new OcaFilterArbitraryCurveProperties(this);
        }

        public OcaFilterArbitraryCurve(Device device, UInt32 ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// Called through the interface, the typed snapshot is returned as its ObjectPropertiesBase
        /// base type.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }

        public async System.Threading.Tasks.Task<OcaFilterArbitraryCurveProperties> FetchProperties(
            HashSet<string> blacklist = null)
        {
            var result = CreateProperties();
            // The snapshot is returned only after every synchronization task has completed, so the
            // caller sees filled-in values. A null blacklist is passed through unchanged.
            await System.Threading.Tasks.Task.WhenAll(result.SynchronizeAllProperties(blacklist));
            return result;
        }

        async System.Threading.Tasks.Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(
            HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }
    }
}
