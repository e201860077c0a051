/*
 * Wraps a remote object of this class for IRemoteObject use and fetches its current property
 * values. FetchProperties creates a properties object linked to this actuator, waits for all of
 * its synchronization tasks, and returns the result. The explicit interface members route generic
 * calls to the typed methods.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// [OcaTemperatureActuator] Temperature Actuator
    /// ClassId: 1.1.1.20; Version: 2
    /// </summary>
    public class OcaTemperatureActuator : OcaTemperatureActuatorBase, IRemoteObject
    {
        #region Constructors

        public OcaTemperatureActuatorProperties CreateProperties() => new OcaTemperatureActuatorProperties(this);
        public OcaTemperatureActuator(Device device, uint ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        ObjectPropertiesBase IRemoteObject.CreateProperties() => CreateProperties();

        public async System.Threading.Tasks.Task<OcaTemperatureActuatorProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaTemperatureActuatorProperties properties = CreateProperties();
            // Completes only after all synchronization tasks from SynchronizeAllProperties have
            // ended, and rethrows if any failed; the blacklist is passed through, including a null
            // one.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }

        async System.Threading.Tasks.Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
            => await FetchProperties(blacklist);

        #endregion
    }
}
