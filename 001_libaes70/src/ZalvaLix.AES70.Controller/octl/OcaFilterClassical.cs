namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    using ZalvaLix.AES70;

    /// <summary>
    ///  <para>OcaFilterClassical defines a classical filter, the response
    ///  of which is defined by values of frequency, passband, shape and
    ///  order.</para>
    ///  <para> OcaFilterClassical provides the AES70 Oca Controller's remote object,
    ///  which connects with the Oca Device's Agent object associated
    ///  with the object number provided to its constructor.</para>
    ///  <para>The OCA class ID of OcaFilterClassical is 1.1.1.9.  The OCA
    ///  class version of OcaFilterClassical at the time this class definition
    ///  was generated was 2.</para>
    /// <para> See AES70-1 Section 14.12.4 for a description of the class
    /// OcaFilterClassical.</para>
    /// 
    /// </summary>
    public class OcaFilterClassical : OcaFilterClassicalBase, IRemoteObject
    {
        /// <summary>
        /// Creates property dictionary for OcaFilterClassical.
        /// </summary>
        public OcaFilterClassicalProperties CreateProperties()
        {
            // A new properties object is built on every call, so fetched values are never shared
            // between calls.
            return new OcaFilterClassicalProperties(this);
        }

       /// <summary>
       /// Constructor for OcaFilterClassical controller object.
       /// </summary>
       /// <param name="device">
       ///  Device object with which to associate this controller.
       /// </param>
       /// <param name="ObjectNumber">
       ///  Object number to associate with this controller.
       /// </param>
        public OcaFilterClassical(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber)
        { 
        }

        /// <summary>
        /// Explicit interface member, so code holding only an IRemoteObject still gets the
        /// OcaFilterClassical properties type.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return this.CreateProperties();
        }

       /// <summary>
       /// Gets all valid properties in this object.
       /// </summary>
       /// <param name="blacklist">Properties to ignore</param>
        public async Task<OcaFilterClassicalProperties> FetchProperties(HashSet<string>? blacklist = null)
        {
            OcaFilterClassicalProperties p = this.CreateProperties();
            // All properties are synchronised concurrently. One failing task makes WhenAll
            // rethrow, and no properties object is returned.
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
