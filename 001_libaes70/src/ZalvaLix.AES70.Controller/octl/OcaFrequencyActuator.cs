namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    using ZalvaLix.AES70;

    /// <summary>
    ///  <para>OcaFrequencyActuator defines a Frequency actuator.  The
    ///  monitor object that is the associated member of the Actuator
    ///  is used to measure the actual frequency of the controlled source
    ///  that is the target of the Actuator.</para>
    ///  <para> OcaFrequencyActuator provides the AES70 Oca Controller's remote object,
    ///  which connects with the Oca Device's Agent object associated
    ///  with the object number provided to its constructor.</para>
    ///  <para>The OCA class ID of OcaFrequencyActuator is 1.1.1.8.  The OCA
    ///  class version of OcaFrequencyActuator at the time this class definition
    ///  was generated was 2.</para>
    /// <para> See AES70-1 Section 14.12.2 for a description of the class
    /// OcaFrequencyActuator.</para>
    /// 
    /// </summary>
    public class OcaFrequencyActuator : OcaFrequencyActuatorBase, IRemoteObject
    {
        /// <summary>
        /// Creates property dictionary for OcaFrequencyActuator.
        /// </summary>
        public OcaFrequencyActuatorProperties CreateProperties()
        {
            // A new properties object is built on every call, so fetched values are never shared
            // between calls.
            return new OcaFrequencyActuatorProperties(this);
        }

       /// <summary>
       /// Constructor for OcaFrequencyActuator controller object.
       /// </summary>
       /// <param name="device">
       ///  Device object with which to associate this controller.
       /// </param>
       /// <param name="ObjectNumber">
       ///  Object number to associate with this controller.
       /// </param>
        public OcaFrequencyActuator(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber)
        { 
        }

        /// <summary>
        /// Explicit interface member, so code holding only an IRemoteObject still gets the
        /// OcaFrequencyActuator properties type.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return this.CreateProperties();
        }

       /// <summary>
       /// Gets all valid properties in this object.
       /// </summary>
       /// <param name="blacklist">Properties to ignore</param>
        public async Task<OcaFrequencyActuatorProperties> FetchProperties(HashSet<string>? blacklist = null)
        {
            OcaFrequencyActuatorProperties p = this.CreateProperties();
            // Properties are synchronised concurrently. One failing task makes WhenAll rethrow,
            // and nothing is returned.
            await Task.WhenAll(p.SynchronizeAllProperties(blacklist));
            return p;
        }

        /// <summary>
        /// Forwards to the public overload, passing the blacklist on unchanged.
        /// </summary>
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
        {
            return await this.FetchProperties(blacklist);
        }
    }
}
