/*
 * Gives the matrix the same property-snapshot support. CreateProperties returns an unsynchronized
 * OcaMatrixProperties bound to this matrix. FetchProperties awaits its SynchronizeAllProperties,
 * passing the optional blacklist through. The IRemoteObject members forward here, returning the
 * typed results as ObjectPropertiesBase.
 */
namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using OCA = ZalvaLix.AES70.Controller;

    public class OcaMatrix :OcaMatrixBase, IRemoteObject
    {
        
        public OcaMatrixProperties CreateProperties()
        {
            return new OcaMatrixProperties(this);
        }
        
        public async Task<OcaMatrixProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var properties = CreateProperties();
            // The returned object is filled in only after this await completes.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
    
        public OcaMatrix(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
        
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }
        
        /// <summary>
        /// Callers through the interface must pass a blacklist, which may be null.
        /// </summary>
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }
    }
}
