namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    using ZalvaLix.AES70;

    /// <summary>
    ///  <para>OcaDelayExtended extends OcaDelay by providing support for long
    ///  delays, there being no requirement for the number of bits to be
    ///  transmitted per sample to be equal to or greater than the number of
    ///  bits required to code the delay.</para>
    ///  <para> OcaDelayExtended provides the AES70 Oca Controller's remote object,
    ///  which connects with the Oca Device's Agent object associated
    ///  with the object number provided to its constructor.</para>
    ///  <para>The OCA class ID of OcaDelayExtended is 1.1.1.7.1.  The OCA
    ///  class version of OcaDelayExtended at the time this class definition
    ///  was generated was 2.</para>
    /// <para> See AES70-1 Section 14.2.6 for a description of the class
    /// OcaDelayExtended.</para>
    /// 
    /// </summary>
    public class OcaDelayExtended : OcaDelayExtendedBase, IRemoteObject
    {
        /// <summary>
        /// Creates property dictionary for OcaDelayExtended.
        /// </summary>
        public OcaDelayExtendedProperties CreateProperties()
        {
            // A new properties object is built on every call, so values fetched through one
            // instance are never shared with another.
            return new OcaDelayExtendedProperties(this);
        }

       /// <summary>
       /// Constructor for OcaDelayExtended controller object.
       /// </summary>
       /// <param name="device">
       ///  Device object with which to associate this controller.
       /// </param>
       /// <param name="ObjectNumber">
       ///  Object number to associate with this controller.
       /// </param>
        public OcaDelayExtended(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber)
        { 
        }

        /// <summary>
        /// Explicit interface member, so code holding only an IRemoteObject still gets the
        /// OcaDelayExtended properties type.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return this.CreateProperties();
        }

       /// <summary>
       /// Gets all valid properties in this object.
       /// </summary>
       /// <param name="blacklist">Properties to ignore</param>
        public async Task<OcaDelayExtendedProperties> FetchProperties(HashSet<string>? blacklist = null)
        {
            OcaDelayExtendedProperties p = this.CreateProperties();
            // All properties are synchronised concurrently. If any one task fails, WhenAll
            // rethrows and no properties object is returned.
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
