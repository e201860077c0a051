/*
 * Gives the controller a proxy for a remote audio processing manager object. The base class fixes
 * the class identity and adds no properties or methods beyond the manager base. The concrete class
 * plugs the proxy into the IRemoteObject contract, so a generic caller can build and fill a
 * property set for it.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using OcaDevice = ZalvaLix.AES70.Controller.Device;

namespace ZalvaLix.AES70.Controller
{
    // Audio Processing Managerfor OCP.1 control PDUs (SAs)
    //
    public class OcaAudioProcessingManagerBase : OcaManagerBase
    {
        /// <summary>
        /// The three-element class path puts members defined at this class's own level at
        /// definition level 3; none are added here.
        /// </summary>
        public static readonly ushort[] ClassID = { 1, 3, 9 };
        public static readonly ushort ClassVersion = 2;

        public OcaAudioProcessingManagerBase(OcaDevice device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // PROPERTY HANDLER

        public static new List<string> OcaPropertyNames()
        {
            // Nothing is added at this level, so the list is exactly the manager base list.
            return OcaManagerBase.OcaPropertyNames();
        }

    }

    // Concrete implementation OcaAudioProcessingManager of OcaAudioProcessingManagerBase
    //
    public class OcaAudioProcessingManager : OcaAudioProcessingManagerBase, IRemoteObject ///< IRemoteObject is a Controller-specific concept
    {
        public OcaAudioProcessingManagerProperties CreateProperties()
        { ///< as ObjectPropertiesBase does not know the class-specific class OcaAudioProcessingManagerProperties
            return new OcaAudioProcessingManagerProperties(this);
        }

        public OcaAudioProcessingManager(OcaDevice device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // IRemoteObject
        ObjectPropertiesBase IRemoteObject.CreateProperties() ///< find the class-specific implementation
        {
            return CreateProperties();
        }
        public async Task<OcaAudioProcessingManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            // A fresh property set bound to this proxy is created on every call. The call then
            // waits until all of its properties have been synchronised from the device. The
            // blacklist, null by default, is passed on unchanged.
            OcaAudioProcessingManagerProperties properties = CreateProperties();
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }
    }
}
