/*
 * Client-side access to a remote coding-manager object, which reports the encoding and decoding
 * schemes it offers. Each Try method sends a request with a method ID of definition level 3
 * through device.SendCommandRrq. It returns either the failing OcaStatus or the decoded map. The
 * matching plain method turns a failing status into a CommandError. The property section maps the
 * two property names to and from level-3 property IDs and passes lower levels to OcaManagerBase.
 * OcaCodingManager adds the IRemoteObject plumbing that builds and fills an
 * OcaCodingManagerProperties snapshot.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    public class OcaCodingManagerBase : OcaManagerBase
    {
        /// <summary>
        /// The class path extends OcaManagerBase's { 1, 3 } by one element. Its own methods,
        /// properties and IDs therefore all use definition level 3.
        /// </summary>
        static public readonly ushort[] ClassID = new ushort[] { 1, 3, 12 };
        static public readonly ushort ClassVersion = 1;

        public OcaCodingManagerBase(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber)
        {
        }

    #region Method Wrappers
        /// <summary>
        /// The return type is Object so that one call can carry either outcome. An OcaStatus value
        /// means the device answered with something other than OK. A Dictionary means success. The
        /// request carries no arguments, hence the empty Parameters.
        /// </summary>
        public async Task<Object> TryGetAvailableEncodingSchemes()
        {
            var Parameters = new Parameters();
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), Parameters);
            if(Result.status != OcaStatus.OK)
                return Result.status;
            Dictionary<UInt16, string> _Result;
            // Decoding starts at offset 0 of the reply payload, which holds a map of UInt16 keys
            // to string values. The offset that DecodeMap returns after the map is not used.
            OCP1.DecodeMap<UInt16, string>(Result.parameters.data, 0, out _Result, OCP1.DecodeUInt16, OCP1.DecodeString);
            return _Result;
        }

        /// <summary>
        /// If the Try call returned a status, it can only be a non-OK one, which is thrown as
        /// CommandError. Otherwise the object is the dictionary and the cast succeeds.
        /// </summary>
        public async Task<Dictionary<UInt16, string>> GetAvailableEncodingSchemes()
        {
            var status = await TryGetAvailableEncodingSchemes();
            if(status is OcaStatus && (OcaStatus)status != OcaStatus.OK)
                throw new CommandError((OcaStatus)status);
            return (Dictionary<UInt16, string>)status;
        }

        /// <summary>
        /// This mirrors TryGetAvailableEncodingSchemes, except that it sends method (3, 2) and
        /// reads the decoding-scheme map.
        /// </summary>
        public async Task<Object> TryGetAvailableDecodingSchemes()
        {
            var Parameters = new Parameters();
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), Parameters);
            if(Result.status != OcaStatus.OK)
                return Result.status;
            Dictionary<UInt16, string> _Result;
            OCP1.DecodeMap<UInt16, string>(Result.parameters.data, 0, out _Result, OCP1.DecodeUInt16, OCP1.DecodeString);
            return _Result;
        }

        public async Task<Dictionary<UInt16, string>> GetAvailableDecodingSchemes()
        {
            var status = await TryGetAvailableDecodingSchemes();
            if(status is OcaStatus && (OcaStatus)status != OcaStatus.OK)
                throw new CommandError((OcaStatus)status);
            return (Dictionary<UInt16, string>)status;
        }

    #endregion
    #region Property Expansion
        /// <summary>
        /// The static `new` hides the base list builder. It takes the base names first, then
        /// appends this level's two properties in property-index order.
        /// </summary>
        new public static List<string> OcaPropertyNames()
        {
            var names = OcaManagerBase.OcaPropertyNames();
            names.Add("AvailableEncodingSchemes");
            names.Add("AvailableDecodingSchemes");
            return names;
        }

        /// <summary>
        /// IDs above level 3 belong to deeper classes and give null here, while lower levels are
        /// resolved by the base chain. For example, (3, 2) gives "AvailableDecodingSchemes", and
        /// (3, 5) gives null.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if(id.DefLevel > 3) return null;
            if(id.DefLevel < 3) return base.GetOcaPropertyName(id);
            if(id.PropertyIndex == 1) return "AvailableEncodingSchemes";
            if(id.PropertyIndex == 2) return "AvailableDecodingSchemes";
            return null;
        }

        /// <summary>
        /// Names not handled at this level fall through to the base classes, which may also return
        /// null.
        /// </summary>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch(name)
            {
            case "AvailableEncodingSchemes":
                return new OcaPropertyID(3, 1);
            case "AvailableDecodingSchemes":
                return new OcaPropertyID(3, 2);
            default:
                return base.GetOcaPropertyID(name);
            }
        }

        /// <summary>
        /// This instance override exposes the static list, so a caller holding a base reference
        /// still gets this class's full set of names.
        /// </summary>
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

        /// <summary>
        /// Existence is tested by calling the property's getter on the device, which costs one
        /// round trip. OK means present, NotImplemented means absent, and any other status is
        /// thrown as CommandError.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            if(id.DefLevel > 3) return false;
            if(id.DefLevel < 3) return await base.PropertyExists(id);
            Response r;
            Parameters p = new Parameters();
            if(id.PropertyIndex == 1)
                r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), p);
            else if(id.PropertyIndex == 2)
                r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), p);
            else
                return false;
            if(r.status == OcaStatus.OK)
                return true;
            if(r.status == OcaStatus.NotImplemented)
                return false;
            throw new CommandError(r.status);
        }
    #endregion
    }

    public class OcaCodingManager : OcaCodingManagerBase, IRemoteObject
    {
        public OcaCodingManagerProperties CreateProperties()
        {
            return new OcaCodingManagerProperties(this);
        }

        public OcaCodingManager(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber)
        {
        }

    #region Interface implementation
        /// <summary>
        /// This is an explicit interface implementation. The interface gets the base type, while
        /// the public CreateProperties keeps its specific return type.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }

        /// <summary>
        /// A new properties object is created on each call. Its synchronisation tasks are awaited
        /// together, with the blacklist passed through unchanged, before the object is returned.
        /// </summary>
        public async Task<OcaCodingManagerProperties> FetchProperties(HashSet<string> blacklist = null)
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
