/*
 * Wraps a remote security-manager object. Each command encodes its arguments with OCP1 and is sent
 * through the owning device to this object's number; none of these methods decodes a reply value,
 * so only a status comes back. Each action has a Try form that returns the OcaStatus and a plain
 * form that throws CommandError when that status is not OK. The one level-3 property it can name,
 * "secureControlData", is missing from its property-name list, and PropertyExists never asks the
 * device about level-3 properties. The derived class adds the IRemoteObject properties snapshot.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Security Manager Base class
    /// </summary>
    public class OcaSecurityManagerBase : OcaManagerBase
    {
        /// <summary>
        /// Hides the base class's static ClassID; which value is read depends on the type named.
        /// </summary>
        public new static readonly UInt16[] ClassID = { 1, 3, 2 };
        public new static readonly UInt16 ClassVersion = 2;
        public OcaSecurityManagerBase(Device device, UInt32 ObjectNumber)
                    : base(device, ObjectNumber)
            {
            }
        /// <summary>
        /// Encodes identity as a string followed by key as a variable-length blob, in one buffer
        /// sized to both encoded lengths, with a parameter count of 2. The device receives the
        /// values in this encoding order.
        /// </summary>
        public async Task<OcaStatus> TryAddPreSharedKey(string identity, byte[] key)
            {
                Parameters parameters;
                {
                    byte[] blob = new byte[0 + OCP1.EncodedLengthString(identity) + OCP1.EncodedLengthBlob(key)];
                    UInt32 bloboffset = 0;
                    bloboffset = OCP1.EncodeString(blob, bloboffset, identity);
                    // The key is written at the offset EncodeString returned, directly after the
                    // identity.
                    bloboffset = OCP1.EncodeBlob(blob, bloboffset, key);
                    parameters = new Parameters(2, blob);
                }
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 4), parameters);
                return res.status;
            }
            public async Task AddPreSharedKey(string identity, byte[] key)
            {
                OcaStatus ret = await TryAddPreSharedKey(identity, key);
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        /// <summary>
        /// Same layout as TryAddPreSharedKey (identity, then newKey), sent with method index 3.
        /// </summary>
        public async Task<OcaStatus> TryChangePreSharedKey(string identity, byte[] newKey)
            {
                Parameters parameters;
                {
                    byte[] blob = new byte[0 + OCP1.EncodedLengthString(identity) + OCP1.EncodedLengthBlob(newKey)];
                    UInt32 bloboffset = 0;
                    bloboffset = OCP1.EncodeString(blob, bloboffset, identity);
                    bloboffset = OCP1.EncodeBlob(blob, bloboffset, newKey);
                    parameters = new Parameters(2, blob);
                }
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 3), parameters);
                return res.status;
            }
            public async Task ChangePreSharedKey(string identity, byte[] newKey)
            {
                OcaStatus ret = await TryChangePreSharedKey(identity, newKey);
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        /// <summary>
        /// Only the identity is sent, as a single parameter.
        /// </summary>
        public async Task<OcaStatus> TryDeletePreSharedKey(string identity)
            {
                Parameters parameters;
                {
                    byte[] blob = new byte[0 + OCP1.EncodedLengthString(identity)];
                    UInt32 bloboffset = 0;
                    bloboffset = OCP1.EncodeString(blob, bloboffset, identity);
                    parameters = new Parameters(1, blob);
                }
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 5), parameters);
                return res.status;
            }
            public async Task DeletePreSharedKey(string identity)
            {
                OcaStatus ret = await TryDeletePreSharedKey(identity);
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        /// <summary>
        /// Takes no arguments: an empty Parameters is sent, and only the status is returned.
        /// </summary>
        public async Task<OcaStatus> TryDisableControlSecurity()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 2), new Parameters());
                return res.status;
            }
            public async Task DisableControlSecurity()
            {
                OcaStatus ret = await TryDisableControlSecurity();
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        public async Task<OcaStatus> TryEnableControlSecurity()
            {
                Response res = await device.SendCommandRrq(base.ObjectNumber, new OcaMethodID(3, 1), new Parameters());
                return res.status;
            }
            public async Task EnableControlSecurity()
            {
                OcaStatus ret = await TryEnableControlSecurity();
                if(ret != OcaStatus.OK) throw new CommandError(ret);
            }
        /// <summary>
        /// Adds no names of its own, so the list matches the base class's and does not include
        /// "secureControlData".
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            return OcaManagerBase.OcaPropertyNames();
        }
        /// <summary>
        /// At level 3 only property index 1 has a name; other level-3 indices and any level above 3
        /// give null, and lower levels go to the base class.
        /// </summary>
        public override string? GetOcaPropertyName(OcaPropertyID id)
        {
            if(id.DefLevel > 3)
            {
                return null;
            }
            if(id.DefLevel < 3)
            {
                return base.GetOcaPropertyName(id);
            }
            if(id.PropertyIndex == 1)
            {
                return "secureControlData";
            }
            return null;
        }
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch(name)
            {
                case "secureControlData":
                    return new OcaPropertyID(3, 1);
                default:
                    return base.GetOcaPropertyID(name);
            }
        }
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }
        /// <summary>
        /// At level 3 it returns false without sending a command, even for index 1, which
        /// GetOcaPropertyName does name. Only levels below 3 reach the base class's check.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            if(id.DefLevel > 3)
            {
                return false;
            }
            else if(id.DefLevel < 3)
            {
                return await base.PropertyExists(id);
            }
            return false;
        }
    }

    /// <summary>
    /// Security Manager class
    /// </summary>
    public class OcaSecurityManager : OcaSecurityManagerBase, IRemoteObject
    {
        /// <summary>
        /// Only constructs the properties object around this manager; synchronising happens in
        /// FetchProperties.
        /// </summary>
        public OcaSecurityManagerProperties CreateProperties()
        {
            return new OcaSecurityManagerProperties(this);
        }
        public OcaSecurityManager(Device device, UInt32 ObjectNumber)
                    : base(device, ObjectNumber)
            {
            }
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }
        /// <summary>
        /// Same flow as OcaDeviceManager.FetchProperties: create the object, await all its
        /// synchronisation tasks together with the blacklist passed through, then return it.
        /// </summary>
        public async Task<OcaSecurityManagerProperties> FetchProperties(HashSet<string>? blacklist = null)
        {
            OcaSecurityManagerProperties prop = CreateProperties();
            await Task.WhenAll(prop.SynchronizeAllProperties(blacklist));
            return prop;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string>? blacklist)
        {
            return await FetchProperties(blacklist);
        }
    }
}
