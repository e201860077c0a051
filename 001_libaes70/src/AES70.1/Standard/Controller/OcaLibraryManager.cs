/*
 * Wraps the library manager's level-3 methods as asynchronous remote calls. Libraries can be
 * added, deleted, counted and listed by volume type, and the current patch can be read and
 * applied. Every operation has a Try form, which returns either the non-OK status or the decoded
 * reply as an object, and a plain form, which throws CommandError on failure. The property handler
 * names two level-3 indices, but only the CurrentPatch getter is probed when checking existence.
 * The concrete subclass hands out a typed property set through IRemoteObject.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using OcaDevice = ZalvaLix.AES70.Controller.Device;

namespace ZalvaLix.AES70.Controller
{
    // Library Managerfor OCP.1 control PDUs (SAs)
    //
    public class OcaLibraryManagerBase : OcaManagerBase
    {
        /// <summary>
        /// The three-element class path places this class's methods and properties at definition
        /// level 3.
        /// </summary>
        public static readonly ushort[] ClassID = { 1, 3, 8 };
        public static readonly ushort ClassVersion = 2;

        public OcaLibraryManagerBase(OcaDevice device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // Add a library to the library database.
        //
        // Method returns:
        //      object new_object_identifier (OcaStatus|OcaLibraryIdentifier)
        //
        public async Task<object> TryAddLibrary(OcaLibVolType Type)
        {
            byte[] data;
            uint index = 0;
            // The buffer size comes from the volume type itself, so it matches however many bytes
            // OCP1EncodedLength reports.
            data = new byte[0 + Type.OCP1EncodedLength()];
            Type.OCP1Encode(data, index);
            Parameters cmdParams = new Parameters(1, data);

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 1),
                cmdParams);

            // A non-OK status is returned in place of the identifier, so callers must check the
            // object's type.
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            OcaLibraryIdentifier Library;
            // index is still 0 because it was passed by value to OCP1Encode, so the returned
            // identifier is decoded from the start of the reply.
            OcaLibraryIdentifier.OCP1Decode(rsp.parameters.data, index, out Library);

            return Library;
        }

        public async Task<OcaLibraryIdentifier> AddLibrary(OcaLibVolType Type)
        {
            object result = await TryAddLibrary(Type);

            // A status comes back from TryAddLibrary only when it is not OK, so this branch always
            // throws.
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            // Reached only on success, where the boxed value is the decoded OcaLibraryIdentifier.
            return (OcaLibraryIdentifier)result;
        }


        // Delete a library from the library database.
        //
        // Method returns: OcaStatus status.
        //
        public async Task<OcaStatus> TryDeleteLibrary(UInt32 ID)
        {
            byte[] data;
            uint index = 0;
            // 4 bytes for the single UInt32 library ID.
            data = new byte[0 + 4];
            OCP1.EncodeUInt32(data, index, ID);
            Parameters cmdParams = new Parameters(1, data);

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 2),
                cmdParams);

            // Only the status is returned; the reply carries nothing else that is decoded.
            return rsp.status;
        }

        public async Task DeleteLibrary(UInt32 ID)
        {
            OcaStatus status = await TryDeleteLibrary(ID);
            // Returns normally only when the device answers OK.
            if (status != OcaStatus.OK) throw new CommandError(status);
        }


        // Get the number of entries for the specified library type.
        //
        // Method returns:
        //      object Count (OcaStatus|OcaUint16)
        //
        public async Task<object> TryGetLibraryCount(OcaLibVolType Type)
        {
            byte[] data;
            uint index = 0;
            data = new byte[0 + Type.OCP1EncodedLength()];
            Type.OCP1Encode(data, index);
            Parameters cmdParams = new Parameters(1, data);

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 3),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            UInt16 Count;
            // Reads a single 16-bit count, again from offset 0 because the encoder did not advance
            // index.
            OCP1.DecodeUInt16(rsp.parameters.data, index, out Count);

            return Count;
        }

        public async Task<UInt16> GetLibraryCount(OcaLibVolType Type)
        {
            object result = await TryGetLibraryCount(Type);

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            // Unboxes the UInt16 count; reached only when the Try call succeeded.
            return (UInt16)result;
        }


        // Get a list of libraries according to the provided type.
        //
        // Method returns:
        //      object ObjectIDs (OcaStatus|OcaLibraryIdentifierList)
        //
        public async Task<object> TryGetLibraryList(OcaLibVolType Type)
        {
            byte[] data;
            uint index = 0;
            data = new byte[0 + Type.OCP1EncodedLength()];
            Type.OCP1Encode(data, index);
            Parameters cmdParams = new Parameters(1, data);

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 4),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            OcaLibraryIdentifier[] ObjectIDs;
            // Each element of the returned list is decoded with OcaLibraryIdentifier.OCP1Decode,
            // starting at offset 0.
            OCP1.DecodeArray<OcaLibraryIdentifier>(rsp.parameters.data, index, out ObjectIDs, OcaLibraryIdentifier.OCP1Decode);

            return ObjectIDs;
        }

        public async Task<OcaLibraryIdentifier[]> GetLibraryList(OcaLibVolType Type)
        {
            object result = await TryGetLibraryList(Type);

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            // On success the object is the decoded identifier array.
            return (OcaLibraryIdentifier[])result;
        }


        // Method returns: object currentPatch (OcaStatus|OcaLibVolIdentifier)
        //
        public async Task<object> TryGetCurrentPatch()
        {
            // No arguments are needed to read the current patch, so the parameter set is empty.
            Parameters cmdParams = new Parameters();

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 5),
                cmdParams);

            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }

            OcaLibVolIdentifier currentPatch;
            uint index = 0;

            // The reply holds one volume identifier, decoded by the struct's own decoder.
            OcaLibVolIdentifier.OCP1Decode(rsp.parameters.data, index, out currentPatch);

            return currentPatch;
        }

        public async Task<OcaLibVolIdentifier> GetCurrentPatch()
        {
            object result = await TryGetCurrentPatch();

            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK) throw new CommandError(status);
            }

            // Unboxes the identifier after any failing status has been thrown.
            return (OcaLibVolIdentifier)result;
        }


        // Method returns: OcaStatus status.
        //
        public async Task<OcaStatus> TryApplyPatch(OcaLibVolIdentifier ID)
        {
            byte[] data;
            uint index = 0;
            // The identifier is written into a fixed 8-byte buffer from offset 0.
            data = new byte[0 + 8];
            ID.OCP1Encode(data, index);
            Parameters cmdParams = new Parameters(1, data);

            Response rsp = await device.SendCommandRrq(
                ObjectNumber,
                new OcaMethodID(3, 6),
                cmdParams);

            // The caller receives the raw status and decides how to react.
            return rsp.status;
        }

        public async Task ApplyPatch(OcaLibVolIdentifier ID)
        {
            OcaStatus status = await TryApplyPatch(ID);
            // Any non-OK status from the device is raised as a CommandError.
            if (status != OcaStatus.OK) throw new CommandError(status);
        }

        // PROPERTY HANDLER

        public static new List<string> OcaPropertyNames()
        {
            // Only CurrentPatch is appended to the base names here.
            List<string> list = OcaManagerBase.OcaPropertyNames();
            list.Add("CurrentPatch");
            return list;
        }

        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Levels above 3 get no name; levels below 3 are answered by the base classes.
            if (id.DefLevel > 3) {
                return null;
            }
            else if (id.DefLevel < 3) {
                return base.GetOcaPropertyName(id);
            }
            else // id.DefLevel = 3
            { 
                switch (id.PropertyIndex)
                {
                    // At level 3, index 1 maps to Libraries and index 2 to CurrentPatch; any other
                    // index has no name.
                    case 1: return "Libraries";
                    case 2: return "CurrentPatch";
                    default: return null;
                }
            }
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch (name)
            {
                // Inverse of the mapping above; unknown names are passed to the base lookup.
                case "Libraries": return new OcaPropertyID(3, 1);
                case "CurrentPatch": return new OcaPropertyID(3, 2);
                default: return base.GetOcaPropertyID(name);
            }
        }

        public override List<string> GetAllOcaPropertyNames()
        {
            // Returns the static list of this class, hiding the base version with new.
            return OcaPropertyNames();
        }

        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            if (id.DefLevel > 3)
            {
                return false;
            }
            else if (id.DefLevel < 3)
            {
                return await base.PropertyExists(id);
            }
            else // id.DefLevel = 3
            {
                Response rsp;
                Parameters cmdParams = new Parameters();
                // Only index 2 is probed, through the current patch getter (3, 5); every other
                // level-3 index, index 1 included, returns false without a device call.
                if (id.PropertyIndex == 2)
                {
                    rsp = await device.SendCommandRrq(
                        ObjectNumber,
                        new OcaMethodID(3, 5),
                        cmdParams);
                }
                else
                {
                    return false;
                }

                // OK means present and NotImplemented means absent. Any other status is thrown as
                // a CommandError rather than being read as absence.
                if (rsp.status == OcaStatus.OK)
                {
                    return true;
                }
                else if (rsp.status == OcaStatus.NotImplemented)
                {
                    return false;
                }
                else
                {
                    throw new CommandError(rsp.status);
                }
            }
        }
    }

    // Concrete implementation OcaLibraryManager of OcaLibraryManagerBase
    //
    public class OcaLibraryManager : OcaLibraryManagerBase, IRemoteObject ///< IRemoteObject is a Controller-specific concept
    {
        public OcaLibraryManagerProperties CreateProperties()
        { ///< as ObjectPropertiesBase does not know the class-specific class OcaLibraryManagerProperties
            // Builds a new property set bound to this proxy each time.
            return new OcaLibraryManagerProperties(this);
        }

        public OcaLibraryManager(OcaDevice device, uint ObjectNumber) : base(device, ObjectNumber)
        {
        }

        // IRemoteObject
        ObjectPropertiesBase IRemoteObject.CreateProperties() ///< find the class-specific implementation
        {
            // Forwards the interface member to the typed method so both return the same kind of
            // object.
            return CreateProperties();
        }
        public async Task<OcaLibraryManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            OcaLibraryManagerProperties properties = CreateProperties();
            // Completes only after every property synchronisation has finished; a faulted task
            // rethrows here.
            await Task.WhenAll(properties.SynchronizeAllProperties(blacklist));
            return properties;
        }
        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            // The typed result is returned upcast to ObjectPropertiesBase.
            return await FetchProperties(blacklist);
        }
    }
}
