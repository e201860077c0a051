/*
 * Gives the block factory remote-object support for property snapshots. CreateProperties binds a
 * new OcaBlockFactoryProperties to this object, and FetchProperties fills that object through its
 * SynchronizeAllProperties call. The explicit IRemoteObject members forward to these two methods.
 */
namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using OCA = ZalvaLix.AES70.Controller;

    public class OcaBlockFactory :OcaBlockFactoryBase, IRemoteObject
    {
        
        public OcaBlockFactoryProperties CreateProperties()
        {
            return new OcaBlockFactoryProperties(this);
        }
        
        public async Task<OcaBlockFactoryProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var properties = CreateProperties();
            // The method awaits synchronization before returning, so callers only get the
            // properties once it finishes. A null blacklist is passed on unchanged.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
    
        public OcaBlockFactory(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
        
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }
        
        /// <summary>
        /// Unlike the public overload, this interface form has no default for blacklist.
        /// </summary>
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }
    }
}
