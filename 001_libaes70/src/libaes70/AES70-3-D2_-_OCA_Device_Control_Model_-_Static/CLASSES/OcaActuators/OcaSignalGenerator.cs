/*
 * Exposes a remote object of this class through IRemoteObject and loads its property values on
 * demand. FetchProperties creates a properties object tied to this generator, awaits all the
 * synchronization tasks it starts, and returns the filled object. The explicit interface members
 * delegate to the typed versions so that generic callers receive ObjectPropertiesBase.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// [OcaSignalGenerator] Signal Generator
    /// ClassId: 1.1.1.17; Version: 2
    /// </summary>
    public class OcaSignalGenerator : OcaSignalGeneratorBase, IRemoteObject
    {
        #region Constructors

        public OcaSignalGeneratorProperties CreateProperties() => new OcaSignalGeneratorProperties(this);
        public OcaSignalGenerator(Device device, uint ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        public async System.Threading.Tasks.Task<OcaSignalGeneratorProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaSignalGeneratorProperties properties = CreateProperties();
            // The blacklist goes straight to SynchronizeAllProperties, and the await ends only
            // when all of its tasks are done; a fault in any one of them propagates from here.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }

        async System.Threading.Tasks.Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
            => await FetchProperties(blacklist);

        #endregion
    }
}
