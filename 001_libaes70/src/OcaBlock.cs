using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// Controller-side base class of an OCA block object.
    /// </summary>
    public class OcaBlockBase : OcaWorkerBase
    {
        /// <summary>
        /// Unique class identifier of OcaBlock
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1, 1, 3 };
        /// <summary>
        /// Class version of OcaBlock
        /// </summary>
        public static readonly ushort ClassVersion = 2;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="device">Device controller object</param>
        /// <param name="ObjectNumber">OCA Object Number</param>
        public OcaBlockBase(Device device, uint ObjectNumber) :
                base(device, ObjectNumber)
        { }

        /// <summary>
        /// Get the Type of this block and return the OCA status on error - [M] GetType (3.1).
        /// </summary>
        /// <returns>OCA status or (uint)OcaBlockObjectType</returns>
        public async Task<object> TryGetBlockType()
        {
            // An empty Parameters object is sent because this getter takes no arguments.
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), new Parameters());

            // The reply data is decoded only on OK. On failure the status itself is returned as
            // the object result, so callers must test its type before using it.
            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            uint Type;
            // Decoding starts at offset 0 and the returned position is not used, so bytes after
            // the first uint32 are ignored.
            OCP1.DecodeUInt32(result.parameters.data, pos, out Type);
            return Type;
        }

        /// <summary>
        /// A convenience function for TryGetBlockType(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value (uint)OcaBlockObjectType</returns>
        public async Task<uint> GetBlockType()
        {
            object result = await TryGetBlockType();
            // The Try variant returns an OcaStatus only for failures and otherwise the boxed
            // decoded value. The unboxing cast needs the boxed type to be exactly uint; changing
            // the decoded type in TryGetBlockType makes this throw InvalidCastException.
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (uint)result;
        }

        /// <summary>
        /// Construct a member using the indicated factory and return the OCA status on error - [M] ConstructMemberUsingFactory (3.3).
        /// </summary>
        /// <param name="FactoryONo">ONo of the factory to use</param>
        /// <returns>OCA status or (uint)AddedMemberONo</returns>
        public async Task<object> TryConstructMemberUsingFactory(uint FactoryONo)
            {
            Parameters parms;
            byte[] data = new byte[4];
            uint pos = 0;
            // Exactly 4 bytes for one uint32 ONo. The returned pos (4) is not needed further
            // because the buffer is then full.
            pos = OCP1.EncodeUInt32(data, pos, FactoryONo);
            // The count 1 matches the single ONo encoded into data.
            parms = new Parameters(1, data);

            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parms);

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint readPos = 0;
            uint AddedMemberONo;
            // The added member's ONo is the first uint32 of the reply, read from offset 0.
            OCP1.DecodeUInt32(result.parameters.data, readPos, out AddedMemberONo);
            return AddedMemberONo;
        }

        /// <summary>
        /// A convenience function for TryConstructMemberUsingFactory(uint FactoryONo). Throws an exception on error and returns value only.
        /// </summary>
        /// <param name="FactoryONo">ONo of the factory to use</param>
        /// <returns>value (uint)AddedMemberONo</returns>
        public async Task<uint> ConstructMemberUsingFactory(uint FactoryONo)
        {
            object result = await TryConstructMemberUsingFactory(FactoryONo);
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (uint)result;
        }

        /// <summary>
        /// Delete the indicated member from the block and return the OCA status - [M] DeleteMember (3.4).
        /// </summary>
        /// <param name="ObjectNumber">ONo of the member to delete</param>
        /// <returns>OCA status on error or OcaStatus.OK if successful</returns>
        public async Task<OcaStatus> TryDeleteMember(uint ObjectNumber)
            {
            Parameters parms;
            byte[] data = new byte[4];
            uint pos = 0;
            // 4 bytes hold the member's uint32 ONo, the only value in the payload.
            pos = OCP1.EncodeUInt32(data, pos, ObjectNumber);
            parms = new Parameters(1, data);

            // The command goes to this.ObjectNumber, the block itself. The parameter of the same
            // name is the member to delete and travels only in the payload, so dropping "this."
            // would address the command to the member instead of the block.
            var result = await device.SendCommandRrq(this.ObjectNumber, new OcaMethodID(3, 4), parms);

        return result.status;
        }

        /// <summary>
        /// A convenience function for TryDeleteMember(uint ObjectNumber). Throws an exception on error.
        /// </summary>
        /// <param name="ObjectNumber">ONo of the member to delete</param>
        public async Task DeleteMember(uint ObjectNumber)
        {
            // TryDeleteMember returns only a status, so every non-OK value throws and success
            // returns nothing.
            OcaStatus result = await TryDeleteMember(ObjectNumber);
            if (result != OcaStatus.OK)
                throw new CommandError(result);
        }

        /// <summary>
        /// Get the member objects in this block and return the OCA status on error - [M] GetMembers (3.5).
        /// </summary>
        /// <returns>OCA status or (OcaObjectIdentification[])Members</returns>
        public async Task<object> TryGetMembers()
        {
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), new Parameters());

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            OcaObjectIdentification[] Members;
            // Members decode as OcaObjectIdentification, the type GetChildren passes to
            // device.CreateObject.
            OCP1.DecodeArray<OcaObjectIdentification>(result.parameters.data, pos, out Members, OcaObjectIdentification.OCP1Decode);
            return Members;
        }

        /// <summary>
        /// A convenience function for TryGetMembers(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value (OcaObjectIdentification[])Members</returns>
        public async Task<OcaObjectIdentification[]> GetMembers()
        {
            object result = await TryGetMembers();
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaObjectIdentification[])result;
        }

        /// <summary>
        /// Get the member objects in this block recursively and return the OCA status on error - [M] GetMembersRecursive (3.6).
        /// </summary>
        /// <returns>OCA status or (OcaBlockMember[])MemberList</returns>
        public async Task<object> TryGetMembersRecursive()
        {
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), new Parameters());

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            OcaBlockMember[] MemberList;
            // The recursive list decodes as OcaBlockMember rather than OcaObjectIdentification, so
            // its result type differs from GetMembers.
            OCP1.DecodeArray<OcaBlockMember>(result.parameters.data, pos, out MemberList, OcaBlockMember.OCP1Decode);
            return MemberList;
        }

        /// <summary>
        /// A convenience function for TryGetMembersRecursive(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value (OcaBlockMember[])MemberList</returns>
        public async Task<OcaBlockMember[]> GetMembersRecursive()
        {
            object result = await TryGetMembersRecursive();
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaBlockMember[])result;
        }

        /// <summary>
        /// Add a signal path to this block and return the OCA status on error - [M] AddSignalPath (3.7).
        /// </summary>
        /// <param name="Path">signal path</param>
        /// <returns>OCA status or (ushort)Index</returns>
        public async Task<object> TryAddSignalPath(OcaSignalPath Path)
            {
            Parameters parms;
            // The buffer size comes from Path itself, so OcaSignalPath.OCP1EncodedLength must
            // agree with what OCP1Encode writes.
            byte[] data = new byte[Path.OCP1EncodedLength()];
            uint pos = 0;
            pos = Path.OCP1Encode(data, pos);
            parms = new Parameters(1, data);

            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parms);

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint readPos = 0;
            ushort Index;
            // The reply carries the new path's uint16 index, read from offset 0.
            OCP1.DecodeUInt16(result.parameters.data, readPos, out Index);
            return Index;
        }

        /// <summary>
        /// A convenience function for TryAddSignalPath(OcaSignalPath Path). Throws an exception on error and returns value only.
        /// </summary>
        /// <param name="Path">signal path</param>
        /// <returns>value (ushort)Index</returns>
        public async Task<ushort> AddSignalPath(OcaSignalPath Path)
        {
            object result = await TryAddSignalPath(Path);
            // The unboxing cast requires the boxed value to be exactly ushort, matching
            // DecodeUInt16 in TryAddSignalPath.
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (ushort)result;
        }

        /// <summary>
        /// Delete a signal path from this block and return the OCA status - [M] DeleteSignalPath (3.8).
        /// </summary>
        /// <param name="Index">index of the signal path to be deleted</param>
        /// <returns>OCA status on error or OcaStatus.OK if successful</returns>
        public async Task<OcaStatus> TryDeleteSignalPath(ushort Index)
            {
            Parameters parms;
            byte[] data = new byte[2];
            uint pos = 0;
            // 2 bytes hold the single uint16 index; pos ends at 2.
            pos = OCP1.EncodeUInt16(data, pos, Index);
            parms = new Parameters(1, data);

            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), parms);

        return result.status;
        }

        /// <summary>
        /// A convenience function for TryDeleteSignalPath(ushort Index). Throws an exception on error.
        /// </summary>
        /// <param name="Index">index of the signal path to be deleted</param>
        public async Task DeleteSignalPath(ushort Index)
        {
            OcaStatus result = await TryDeleteSignalPath(Index);
            if (result != OcaStatus.OK)
                throw new CommandError(result);
        }

        /// <summary>
        /// Get signal paths from this block and return the OCA status on error - [M] GetSignalPaths (3.9).
        /// </summary>
        /// <returns>OCA status or (Dictionary&lt;ushort, OcaSignalPath&gt;)SignalPaths</returns>
        public async Task<object> TryGetSignalPaths()
        {
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), new Parameters());

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            Dictionary<ushort, OcaSignalPath> SignalPaths;
            // The map is keyed by uint16 values, with OcaSignalPath.OCP1Decode used for each
            // value.
            OCP1.DecodeMap<ushort, OcaSignalPath>(result.parameters.data, pos, out SignalPaths, OCP1.DecodeUInt16, OcaSignalPath.OCP1Decode);
            return SignalPaths;
        }

        /// <summary>
        /// A convenience function for TryGetSignalPaths(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value (Dictionary&lt;ushort, OcaSignalPath&gt;)SignalPaths</returns>
        public async Task<Dictionary<ushort, OcaSignalPath>> GetSignalPaths()
        {
            object result = await TryGetSignalPaths();
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (Dictionary<ushort, OcaSignalPath>)result;
        }

        /// <summary>
        /// Get signal paths from this block recursively and return the OCA status on error - [M] GetSignalPathsRecursive (3.10).
        /// </summary>
        /// <returns>OCA status or (Dictionary&lt;ushort, OcaSignalPath&gt;)SignalPaths</returns>
        public async Task<object> TryGetSignalPathsRecursive()
        {
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), new Parameters());

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            Dictionary<ushort, OcaSignalPath> SignalPaths;
            // Decoded like GetSignalPaths; this request differs only in method index 10.
            OCP1.DecodeMap<ushort, OcaSignalPath>(result.parameters.data, pos, out SignalPaths, OCP1.DecodeUInt16, OcaSignalPath.OCP1Decode);
            return SignalPaths;
        }

        /// <summary>
        /// A convenience function for TryGetSignalPathsRecursive(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value (Dictionary&lt;ushort, OcaSignalPath&gt;)SignalPaths</returns>
        public async Task<Dictionary<ushort, OcaSignalPath>> GetSignalPathsRecursive()
        {
            object result = await TryGetSignalPathsRecursive();
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (Dictionary<ushort, OcaSignalPath>)result;
        }

        /// <summary>
        /// Get the identifier of the most recently used parameter set from this block and return the OCA status on error - [M] GetMostRecentParamSetIdentifier (3.11).
        /// </summary>
        /// <returns>OCA status or (OcaLibVolIdentifier)Identifier</returns>
        public async Task<object> TryGetMostRecentParamSetIdentifier()
        {
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), new Parameters());

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            OcaLibVolIdentifier Identifier;
            // The identifier is decoded by its own OCP1Decode rather than an array or map helper,
            // starting at offset 0.
            OcaLibVolIdentifier.OCP1Decode(result.parameters.data, pos, out Identifier);
            return Identifier;
        }

        /// <summary>
        /// A convenience function for TryGetMostRecentParamSetIdentifier(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value (OcaLibVolIdentifier)Identifier</returns>
        public async Task<OcaLibVolIdentifier> GetMostRecentParamSetIdentifier()
        {
            object result = await TryGetMostRecentParamSetIdentifier();
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaLibVolIdentifier)result;
        }

        /// <summary>
        /// Apply a parameter set to this block and return the OCA status on error - [M] ApplyParamSet (3.12).
        /// </summary>
        /// <returns>OCA status or (OcaLibVolIdentifier)Identifier</returns>
        public async Task<object> TryApplyParamSet()
        {
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12), new Parameters());

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            OcaLibVolIdentifier Identifier;
            // The reply is read as an OcaLibVolIdentifier, the same type
            // GetMostRecentParamSetIdentifier returns.
            OcaLibVolIdentifier.OCP1Decode(result.parameters.data, pos, out Identifier);
            return Identifier;
        }

        /// <summary>
        /// A convenience function for TryApplyParamSet(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value (OcaLibVolIdentifier)Identifier</returns>
        public async Task<OcaLibVolIdentifier> ApplyParamSet()
        {
            object result = await TryApplyParamSet();
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaLibVolIdentifier)result;
        }

        /// <summary>
        /// Get the current parameter data from this block and return the OCA status on error - [M] GetCurrentParamSetData (3.13).
        /// </summary>
        /// <returns>OCA status or OcaLibVolData_ParamSet</returns>
        public async Task<object> TryGetCurrentParamSetData()
        {
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13), new Parameters());

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            OcaLibVolData_ParamSet ParamSetData;
            // The whole reply is decoded as one OcaLibVolData_ParamSet starting at offset 0.
            OcaLibVolData_ParamSet.OCP1Decode(result.parameters.data, pos, out ParamSetData);
            return ParamSetData;
        }

        /// <summary>
        /// A convenience function for TryGetCurrentParamSetData(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value OcaLibVolData_ParamSet</returns>
        public async Task<OcaLibVolData_ParamSet> GetCurrentParamSetData()
        {
            object result = await TryGetCurrentParamSetData();
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaLibVolData_ParamSet)result;
        }

        /// <summary>
        /// Store the current parameter data to the indicated parameter set 
        /// and return the OCA status - [M] StoreCurrentParamSetData (3.14).
        /// </summary>
        /// <param name="LibVolIdentifier">The identifier for the param set the current data will be saved to</param>
        /// <returns>OCA status on error or OcaStatus.OK if successful</returns>
        public async Task<OcaStatus> TryStoreCurrentParamSetData(OcaLibVolIdentifier LibVolIdentifier)
            {
            Parameters parms;
            // Fixed 8-byte buffer: the encoded identifier must fit in 8 bytes, or OCP1Encode
            // writes past the end.
            byte[] data = new byte[8];
            uint pos = 0;
            pos = LibVolIdentifier.OCP1Encode(data, pos);
            // The count 1 matches the single identifier encoded into data.
            parms = new Parameters(1, data);

            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 14), parms);

        return result.status;
        }

        /// <summary>
        /// A convenience function for TryStoreCurrentParamSetData(OcaLibVolIdentifier LibVolIdentifier). Throws an exception on error.
        /// </summary>
        /// <param name="LibVolIdentifier">The identifier for the param set the current data will be saved to</param>
        public async Task StoreCurrentParamSetData(OcaLibVolIdentifier LibVolIdentifier)
        {
            OcaStatus result = await TryStoreCurrentParamSetData(LibVolIdentifier);
            if (result != OcaStatus.OK)
                throw new CommandError(result);
        }

        /// <summary>
        /// Get the blocks Global Type and return the OCA status on error - [M] GetGlobalType (3.15).
        /// </summary>
        /// <returns>OCA status or (OcaGlobalTypeIdentifier)Type</returns>
        public async Task<object> TryGetGlobalType()
        {
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 15), new Parameters());

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            OcaGlobalTypeIdentifier Type;
            // GlobalType decodes through OcaGlobalTypeIdentifier.OCP1Decode from offset 0.
            OcaGlobalTypeIdentifier.OCP1Decode(result.parameters.data, pos, out Type);
            return Type;
        }

        /// <summary>
        /// A convenience function for TryGetGlobalType(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value (OcaGlobalTypeIdentifier)Type</returns>
        public async Task<OcaGlobalTypeIdentifier> GetGlobalType()
        {
            object result = await TryGetGlobalType();
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaGlobalTypeIdentifier)result;
        }

        /// <summary>
        /// Get a map of Object numbers of objects in this block and return the OCA status on error - [M] GetONoMap (3.16).
        /// </summary>
        /// <returns>OCA status or (Dictionary&lt;uint, uint&gt;)ONoMap</returns>
        public async Task<object> TryGetONoMap()
        {
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 16), new Parameters());

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint pos = 0;
            Dictionary<uint, uint> ONoMap;
            // Both keys and values are decoded as uint32.
            OCP1.DecodeMap<uint, uint>(result.parameters.data, pos, out ONoMap, OCP1.DecodeUInt32, OCP1.DecodeUInt32);
            return ONoMap;
        }

        /// <summary>
        /// A convenience function for TryGetONoMap(). Throws an exception on error and returns value only.
        /// </summary>
        /// <returns>value (Dictionary&lt;uint, uint&gt;)ONoMap</returns>
        public async Task<Dictionary<uint, uint>> GetONoMap()
        {
            object result = await TryGetONoMap();
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (Dictionary<uint, uint>)result;
        }

        /// <summary>
        /// Search objects contained in this block and return the OCA status on error - [M] FindObjectsByRole (3.17).
        /// </summary>
        /// <param name="SearchName">search pattern</param>
        /// <param name="NameComparisonType">string comparison type</param>
        /// <param name="SearchClassID">classes to find. Empty array = search all classes.</param>
        /// <param name="ResultFlags">whether results include the object's ORno in addition to OcaONo</param>
        /// <returns>OCA status or (OcaObjectSearchResult[])Results</returns>
        public async Task<object> TryFindObjectsByRole(string SearchName, OcaStringComparisonType NameComparisonType, ushort[] SearchClassID, OcaObjectSearchResultFlags ResultFlags)
            {
            Parameters parms;
            // The 1u reserves one byte for the comparison type, so
            // EncodersOcaStringComparisonType.OCP1Encode must write exactly one byte. The buffer
            // is the exact sum of the four encodings; a length function that disagrees with its
            // encoder overruns the buffer or leaves unwritten trailing bytes. Fields go in the
            // order name, comparison type, class ID filter, result flags.
            byte[] data = new byte[OCP1.EncodedLengthString(SearchName) + 1u + OCP1.EncodedLengthArray(SearchClassID, OCP1.EncodedLengthUInt16) + OCP1.EncodedLengthBitSet16(ResultFlags)];
            uint pos = 0;
            pos = OCP1.EncodeString(data, pos, SearchName);
            pos = EncodersOcaStringComparisonType.OCP1Encode(data, pos, NameComparisonType);
            pos = OCP1.EncodeArray(data, pos, SearchClassID, OCP1.EncodeUInt16);
            pos = OCP1.EncodeBitSet16(data, pos, ResultFlags);
            // The count 4 matches the number of values encoded into data.
            parms = new Parameters(4, data);

            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 17), parms);

            if (result.status != OcaStatus.OK) 
            return result.status;

            // The reply is read from offset 0 with its own position variable; the encode position
            // is not reused.
            uint readPos = 0;
            OcaObjectSearchResult[] Results;
            OCP1.DecodeArray<OcaObjectSearchResult>(result.parameters.data, readPos, out Results, OcaObjectSearchResult.OCP1Decode);
            return Results;
        }

        /// <summary>
        /// A convenience function for TryFindObjectsByRole(string SearchName, OcaStringComparisonType NameComparisonType, ushort[] SearchClassID, OcaObjectSearchResultFlags ResultFlags). Throws an exception on error and returns value only.
        /// </summary>
        /// <param name="SearchName">search pattern</param>
        /// <param name="NameComparisonType">string comparison type</param>
        /// <param name="SearchClassID">classes to find. Empty array = search all classes.</param>
        /// <param name="ResultFlags">whether results include the object's ORno in addition to OcaONo</param>
        /// <returns>value (OcaObjectSearchResult[])Results</returns>
        public async Task<OcaObjectSearchResult[]> FindObjectsByRole(string SearchName, OcaStringComparisonType NameComparisonType, ushort[] SearchClassID, OcaObjectSearchResultFlags ResultFlags)
        {
            object result = await TryFindObjectsByRole(SearchName, NameComparisonType, SearchClassID, ResultFlags);
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaObjectSearchResult[])result;
        }

        /// <summary>
        /// Search objects contained in this block and its nested blocks recursively and return the OCA status on error - [M] FindObjectsByRoleRecursive (3.18).
        /// </summary>
        /// <param name="SearchName">search pattern</param>
        /// <param name="NameComparisonType">string comparison type</param>
        /// <param name="SearchClassID">classes to find. Empty array = search all classes.</param>
        /// <param name="ResultFlags">whether results include the object's ORno in addition to OcaONo</param>
        /// <returns>OCA status or (OcaObjectSearchResult[])Results</returns>
        public async Task<object> TryFindObjectsByRoleRecursive(string SearchName, OcaStringComparisonType NameComparisonType, ushort[] SearchClassID, OcaObjectSearchResultFlags ResultFlags)
            {
            Parameters parms;
            // Same layout, buffer sizing and count as TryFindObjectsByRole; only the method index
            // differs.
            byte[] data = new byte[OCP1.EncodedLengthString(SearchName) + 1u + OCP1.EncodedLengthArray(SearchClassID, OCP1.EncodedLengthUInt16) + OCP1.EncodedLengthBitSet16(ResultFlags)];
            uint pos = 0;
            pos = OCP1.EncodeString(data, pos, SearchName);
            pos = EncodersOcaStringComparisonType.OCP1Encode(data, pos, NameComparisonType);
            pos = OCP1.EncodeArray(data, pos, SearchClassID, OCP1.EncodeUInt16);
            pos = OCP1.EncodeBitSet16(data, pos, ResultFlags);
            parms = new Parameters(4, data);

            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 18), parms);

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint readPos = 0;
            OcaObjectSearchResult[] Results;
            OCP1.DecodeArray<OcaObjectSearchResult>(result.parameters.data, readPos, out Results, OcaObjectSearchResult.OCP1Decode);
            return Results;
        }

        /// <summary>
        /// A convenience function for TryFindObjectsByRoleRecursive(string SearchName, OcaStringComparisonType NameComparisonType, ushort[] SearchClassID, OcaObjectSearchResultFlags ResultFlags). Throws an exception on error and returns value only.
        /// </summary>
        /// <param name="SearchName">search pattern</param>
        /// <param name="NameComparisonType">string comparison type</param>
        /// <param name="SearchClassID">classes to find. Empty array = search all classes.</param>
        /// <param name="ResultFlags">whether results include the object's ORno in addition to OcaONo</param>
        /// <returns>value (OcaObjectSearchResult[])Results</returns>
        public async Task<OcaObjectSearchResult[]> FindObjectsByRoleRecursive(string SearchName, OcaStringComparisonType NameComparisonType, ushort[] SearchClassID, OcaObjectSearchResultFlags ResultFlags)
        {
            object result = await TryFindObjectsByRoleRecursive(SearchName, NameComparisonType, SearchClassID, ResultFlags);
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaObjectSearchResult[])result;
        }

        /// <summary>
        /// Search a path of roles in this block for objects and return the OCA status on error - [M] FindObjectsByPath (3.20).
        /// </summary>
        /// <param name="SearchPath">search path</param>
        /// <param name="ResultFlags">whether results include the object's ORno in addition to OcaONo</param>
        /// <returns>OCA status or (OcaObjectSearchResult[])Results</returns>
        public async Task<object> TryFindObjectsByPath(string[] SearchPath, OcaObjectSearchResultFlags ResultFlags)
            {
            Parameters parms;
            // The buffer is the exact sum of the string array encoding and the 16-bit flag set
            // encoding. Each string's length comes from EncodedLengthString, so the size tracks
            // the content of SearchPath.
            byte[] data = new byte[OCP1.EncodedLengthArray(SearchPath, OCP1.EncodedLengthString) + OCP1.EncodedLengthBitSet16(ResultFlags)];
            uint pos = 0;
            pos = OCP1.EncodeArray(data, pos, SearchPath, OCP1.EncodeString);
            pos = OCP1.EncodeBitSet16(data, pos, ResultFlags);
            // The count 2 matches the two values encoded: the path array and the flags.
            parms = new Parameters(2, data);

            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 20), parms);

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint readPos = 0;
            OcaObjectSearchResult[] Results;
            OCP1.DecodeArray<OcaObjectSearchResult>(result.parameters.data, readPos, out Results, OcaObjectSearchResult.OCP1Decode);
            return Results;
        }

        /// <summary>
        /// A convenience function for TryFindObjectsByPath(string[] SearchPath, OcaObjectSearchResultFlags ResultFlags). Throws an exception on error and returns value only.
        /// </summary>
        /// <param name="SearchPath">search path</param>
        /// <param name="ResultFlags">whether results include the object's ORno in addition to OcaONo</param>
        /// <returns>value (OcaObjectSearchResult[])Results</returns>
        public async Task<OcaObjectSearchResult[]> FindObjectsByPath(string[] SearchPath, OcaObjectSearchResultFlags ResultFlags)
        {
            object result = await TryFindObjectsByPath(SearchPath, ResultFlags);
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaObjectSearchResult[])result;
        }

        /// <summary>
        /// Search objects in this block for objects including nested blocks recursively based on their labels and return the OCA status on error - [M] FindObjectsByLabelRecursive (3.19).
        /// </summary>
        /// <param name="SearchName">search pattern</param>
        /// <param name="NameComparisonType">string comparison type</param>
        /// <param name="SearchClassID">classes to find. Empty array = search all classes.</param>
        /// <param name="ResultFlags">whether results include the object's ORno in addition to OcaONo</param>
        /// <returns>OCA status or (OcaObjectSearchResult[])Results</returns>
        public async Task<object> TryFindObjectsByLabelRecursive(string SearchName, OcaStringComparisonType NameComparisonType, ushort[] SearchClassID, OcaObjectSearchResultFlags ResultFlags)
            {
            Parameters parms;
            // Same layout, buffer sizing and count as TryFindObjectsByRole, including the one byte
            // reserved for the comparison type.
            byte[] data = new byte[OCP1.EncodedLengthString(SearchName) + 1u + OCP1.EncodedLengthArray(SearchClassID, OCP1.EncodedLengthUInt16) + OCP1.EncodedLengthBitSet16(ResultFlags)];
            uint pos = 0;
            pos = OCP1.EncodeString(data, pos, SearchName);
            pos = EncodersOcaStringComparisonType.OCP1Encode(data, pos, NameComparisonType);
            pos = OCP1.EncodeArray(data, pos, SearchClassID, OCP1.EncodeUInt16);
            pos = OCP1.EncodeBitSet16(data, pos, ResultFlags);
            parms = new Parameters(4, data);

            // Label search uses method index 19, while TryFindObjectsByPath above uses 20. The
            // index, not the order of methods in this file, selects the remote method.
            var result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 19), parms);

            if (result.status != OcaStatus.OK) 
            return result.status;

            uint readPos = 0;
            OcaObjectSearchResult[] Results;
            OCP1.DecodeArray<OcaObjectSearchResult>(result.parameters.data, readPos, out Results, OcaObjectSearchResult.OCP1Decode);
            return Results;
        }

        /// <summary>
        /// A convenience function for TryFindObjectsByLabelRecursive(string SearchName, OcaStringComparisonType NameComparisonType, ushort[] SearchClassID, OcaObjectSearchResultFlags ResultFlags). Throws an exception on error and returns value only.
        /// </summary>
        /// <param name="SearchName">search pattern</param>
        /// <param name="NameComparisonType">string comparison type</param>
        /// <param name="SearchClassID">classes to find. Empty array = search all classes.</param>
        /// <param name="ResultFlags">whether results include the object's ORno in addition to OcaONo</param>
        /// <returns>value (OcaObjectSearchResult[])Results</returns>
        public async Task<OcaObjectSearchResult[]> FindObjectsByLabelRecursive(string SearchName, OcaStringComparisonType NameComparisonType, ushort[] SearchClassID, OcaObjectSearchResultFlags ResultFlags)
        {
            object result = await TryFindObjectsByLabelRecursive(SearchName, NameComparisonType, SearchClassID, ResultFlags);
            if (result is OcaStatus status && status != OcaStatus.OK)
                throw new CommandError(status);
            else
                return (OcaObjectSearchResult[])result;
        }

        /// <summary>
        /// Get property names that this object HAS including ones from inherited classes
        /// </summary>
        /// <returns>List of property names</returns>
        public static new List<string> OcaPropertyNames()
        {
            // "new" hides the static base method. The base list is fetched first, and this class's
            // names are appended in property index order 1 to 6.
            List<string> props = OcaWorkerBase.OcaPropertyNames();
            props.Add("Type");
            props.Add("Members");
            props.Add("SignalPaths");
            props.Add("MostRecentParamSetIdentifier");
            props.Add("GlobalType");
            props.Add("ONoMap");
            return props;
        }

        /// <summary>
        /// Get property name from the ID
        /// </summary>
        /// <param name="id">Property ID</param>
        /// <returns>Property name if found. NULL if not.</returns>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Above level 3 returns null. Lower levels are delegated, so inherited property names
            // resolve through the base classes.
            if (id.DefLevel > 3) return null;
            if (id.DefLevel < 3) return base.GetOcaPropertyName(id);
            // Indices 1 to 6 must agree with GetOcaPropertyID and the probe mapping in
            // PropertyExists; any other index at level 3 yields null.
            if (id.PropertyIndex == 1) return "Type";
            if (id.PropertyIndex == 2) return "Members";
            if (id.PropertyIndex == 3) return "SignalPaths";
            if (id.PropertyIndex == 4) return "MostRecentParamSetIdentifier";
            if (id.PropertyIndex == 5) return "GlobalType";
            if (id.PropertyIndex == 6) return "ONoMap";
            return null;
        }

        /// <summary>
        /// Get property ID from name
        /// </summary>
        /// <param name="name">Property name</param>
        /// <returns>Property id if found. NULL if not.</returns>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // Names not listed fall through to the base class, which resolves inherited names. A
            // name added here must also be added to OcaPropertyNames and GetOcaPropertyName.
            switch (name)
            {
                case "Type": return new OcaPropertyID(3, 1);
                case "Members": return new OcaPropertyID(3, 2);
                case "SignalPaths": return new OcaPropertyID(3, 3);
                case "MostRecentParamSetIdentifier": return new OcaPropertyID(3, 4);
                case "GlobalType": return new OcaPropertyID(3, 5);
                case "ONoMap": return new OcaPropertyID(3, 6);
                default: break;
            }
            return base.GetOcaPropertyID(name);
        }

        /// <summary>
        /// Get all possible property names which may not exist on remote device
        /// </summary>
        /// <returns>Property name list</returns>
        public override List<string> GetAllOcaPropertyNames()
        {
            // Returns the static list, inherited names included, without contacting the device;
            // whether a property exists remotely is checked by PropertyExists.
            return OcaPropertyNames();
        }

        /// <summary>
        /// Check whether the property exists on remote device
        /// </summary>
        /// <param name="id">OCA Property ID</param>
        /// <returns>Boolean value. True if exists.</returns>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            // Level 3 is this class's own level. A higher level cannot belong to this object, so
            // no request is sent; lower levels are checked through the base class chain.
            if (id.DefLevel > 3) return false;
            if (id.DefLevel < 3) return await base.PropertyExists(id);

            Response result;
            Parameters parms = new Parameters();
            // Each property is probed by calling its getter: Type via 3.1, Members via 3.5,
            // SignalPaths via 3.9, MostRecentParamSetIdentifier via 3.11, GlobalType via 3.15 and
            // ONoMap via 3.16. This mapping must follow any change to GetOcaPropertyName and
            // GetOcaPropertyID. An index outside 1 to 6 returns false without contacting the
            // device.
            if ( id.PropertyIndex == 1 ) result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parms);
            else if ( id.PropertyIndex == 2 ) result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parms);
            else if ( id.PropertyIndex == 3 ) result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), parms);
            else if ( id.PropertyIndex == 4 ) result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), parms);
            else if ( id.PropertyIndex == 5 ) result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 15), parms);
            else if ( id.PropertyIndex == 6 ) result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 16), parms);
            else return false;

            // Only NotImplemented counts as absence. Any other non-OK status throws CommandError,
            // so a failed probe is not reported as a missing property.
            if ( OcaStatus.OK == result.status ) return true;
            else if ( OcaStatus.NotImplemented == result.status ) return false;
            else throw new CommandError(result.status);
        }

        /// <summary>
        /// Get RemoteObject list of children
        /// </summary>
        /// <returns>IRemoteObject list</returns>
        public async Task<IRemoteObject[]> GetChildren()
        {
            // GetMembers throws CommandError on failure, so no children are created in that case.
            // An empty block yields an empty array, and children keep the order of Members.
            var Members = await GetMembers();
            IRemoteObject[] children = new IRemoteObject[Members.Length];
            for ( int i = 0; i < Members.Length; i++ )
                children[i] = device.CreateObject(Members[i]);
            return children;
        }
    }

    /// <summary>
    /// Concrete block object exposed through IRemoteObject; the commands come from OcaBlockBase,
    /// and this class adds property object creation and fetching.
    /// </summary>
    public class OcaBlock : OcaBlockBase, IRemoteObject
    {
        /// <summary>
        /// Create property object
        /// </summary>
        /// <returns>OcaBlockProperties</returns>
        public OcaBlockProperties CreateProperties()
        {
            return new OcaBlockProperties(this);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="device">Device controller object</param>
        /// <param name="ObjectNumber">OCA Object Number</param>
        public OcaBlock(Device device, uint ObjectNumber) :
                base(device, ObjectNumber)
        { }

        /// <summary>
        /// Explicit interface implementation: IRemoteObject callers get an ObjectPropertiesBase,
        /// while direct callers of the public method get OcaBlockProperties.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }
        
        /// <summary>
        /// Get all properties of this object from remote
        /// </summary>
        /// <param name="blacklist">List of property names to be exempted</param>
        /// <returns>OcaBlockProperties object for this device</returns>
        public async Task<OcaBlockProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaBlockProperties props = CreateProperties();
            // The blacklist may be null, its default, and is passed on unchanged. The properties
            // object is returned only after the synchronization completes; a failing task raises
            // its exception here through await.
            await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
            return props;
        }

        /// <summary>
        /// Forwards to the typed overload so interface callers and direct callers share the same
        /// fetch.
        /// </summary>
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }
    }
}
