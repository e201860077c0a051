/*
 * Wraps a remote object of this class so it can be used through IRemoteObject, and fetches a
 * snapshot of its properties. FetchProperties builds a fresh properties object bound to this
 * actuator, waits until every synchronization task that object returns has finished, and then
 * hands the object back. The explicit interface members forward the untyped IRemoteObject calls to
 * the typed public ones.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// [OcaIdentificationActuator] Identification Actuator
    /// ClassId: 1.1.1.21; Version: 2
    /// </summary>
    public class OcaIdentificationActuator : OcaIdentificationActuatorBase, IRemoteObject
    {
        #region Constructors

        public OcaIdentificationActuatorProperties CreateProperties() => new OcaIdentificationActuatorProperties(this);
        public OcaIdentificationActuator(Device device, uint ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        public async System.Threading.Tasks.Task<OcaIdentificationActuatorProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaIdentificationActuatorProperties properties = CreateProperties();
            // Task.WhenAll completes only after every synchronization task has finished, and it
            // rethrows if any task faulted. The blacklist, null by default, is passed unchanged to
            // SynchronizeAllProperties.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }

        /// <summary>
        /// Lets IRemoteObject callers get the same typed result, returned as ObjectPropertiesBase.
        /// </summary>
        async System.Threading.Tasks.Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
            => await FetchProperties(blacklist);

        #endregion
    }
}
