/*
 * The common base for the manager classes, with class ID { 1, 3 } and version 2. It adds no
 * methods or properties of its own, so everything passes through to OcaRootBase. OcaManager is the
 * concrete form, implementing IRemoteObject so that a property snapshot can be created and filled
 * from the device.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    public class OcaManagerBase : OcaRootBase
    {
        /// <summary>
        /// The derived manager classes append a third element to this path, which puts their
        /// members at definition level 3.
        /// </summary>
        static public readonly ushort[] ClassID = new ushort[] { 1, 3 };
        static public readonly ushort ClassVersion = 2;

        public OcaManagerBase(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber)
        {
        }

    #region Property Expansion
        /// <summary>
        /// This just returns OcaRootBase's names, because this level defines no properties.
        /// </summary>
        new public static List<string> OcaPropertyNames()
        {
            return OcaRootBase.OcaPropertyNames();
        }

    #endregion
    }

    public class OcaManager : OcaManagerBase, IRemoteObject
    {
        public OcaManagerProperties CreateProperties()
        {
            return new OcaManagerProperties(this);
        }

        public OcaManager(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber)
        {
        }

    #region Interface implementation
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }

        /// <summary>
        /// A new snapshot is created on each call and returned once every property synchronisation
        /// task has completed.
        /// </summary>
        public async Task<OcaManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var props = CreateProperties();
            await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
            return props;
        }

        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }
    #endregion
    }
}
