/*
 * Presents a remote object of this class through IRemoteObject and returns a populated properties
 * object when asked. FetchProperties makes the properties object for this instance, awaits every
 * synchronization task it yields, and returns the object. The explicit interface members forward
 * to the typed methods and widen the result to ObjectPropertiesBase.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// [OcaSignalOutput] Signal Output
    /// ClassId: 1.1.1.19; Version: 2
    /// </summary>
    public class OcaSignalOutput : OcaSignalOutputBase, IRemoteObject
    {
        #region Constructors

        public OcaSignalOutputProperties CreateProperties() => new OcaSignalOutputProperties(this);
        public OcaSignalOutput(Device device, uint ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        public async System.Threading.Tasks.Task<OcaSignalOutputProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaSignalOutputProperties properties = CreateProperties();
            // Nothing returns until all synchronization tasks are finished; the optional blacklist
            // goes to SynchronizeAllProperties as it is, and any task failure surfaces from this
            // await.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }

        async System.Threading.Tasks.Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
            => await FetchProperties(blacklist);

        #endregion
    }
}
