/*
 * Makes a remote object of this class available as an IRemoteObject and reads its properties into
 * a new properties object on request. FetchProperties creates that object for this instance, waits
 * for all its synchronization tasks, and returns it. The explicit interface methods simply call
 * the typed ones.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// [OcaSignalInput] Signal Input
    /// ClassId: 1.1.1.18; Version: 2
    /// </summary>
    public class OcaSignalInput : OcaSignalInputBase, IRemoteObject
    {
        #region Constructors

        public OcaSignalInputProperties CreateProperties() => new OcaSignalInputProperties(this);
        public OcaSignalInput(Device device, uint ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        public async System.Threading.Tasks.Task<OcaSignalInputProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaSignalInputProperties properties = CreateProperties();
            // The await lasts until every task from SynchronizeAllProperties completes; names in
            // the blacklist are handed over as given, and a faulted task rethrows here.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }

        async System.Threading.Tasks.Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
            => await FetchProperties(blacklist);

        #endregion
    }
}
