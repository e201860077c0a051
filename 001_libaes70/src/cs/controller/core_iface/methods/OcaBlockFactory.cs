namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using OCA = ZalvaLix.AES70.Controller;

    /// <summary>
    /// Base class providing all members for OcaBlockFactory. Do not explicitly instantiate this class.
    /// </summary>
    public class OcaBlockFactoryBase : OcaWorkerBase
    {
        /// <summary>
        /// The three-element class ID places this class at definition level 3, which is why every
        /// method and property ID below starts with 3.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1,1,4 };
        public static readonly ushort ClassVersion = 2;

        public OcaBlockFactoryBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
        
        /// <summary>
        /// Method to create a proto port.
        /// ParameterError
        /// FactoryBusy
        /// </summary>
        public async Task<Object> TryDefineProtoPort(string name, OcaPortMode portmode)
        {
            // Returns either the decoded OcaProtoPortID or, when the device answers with any
            // status other than OK, that OcaStatus, so callers must test the type. The buffer is
            // sized exactly before encoding, so the length terms and the encode calls must stay in
            // step.
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            
            encodedlen += OCP1.EncodedLengthString(name);
            
            // The port mode takes one byte on the wire.
            encodedlen += 1;

            paramdata = new byte[encodedlen];

            encodeIndex = OCP1.EncodeString(paramdata, encodeIndex, name);
            encodeIndex = EncodersOcaPortMode.OCP1Encode(paramdata, encodeIndex, portmode);
            // The count tells the device how many values follow and must equal the number of
            // encode calls, here the name and the mode.
            args = new Parameters(2, paramdata);

            // Method IDs are (level, index); level 3 is this class and index 1 is this method.
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), args);
            if (response.status != OcaStatus.OK)
                return response.status;


            OcaProtoPortID retVal;
            // The result is read from the start of the response data and returned boxed.
            OcaProtoPortID.OCP1Decode(response.parameters.data, 0, out retVal);
            return retVal;


        }
        /// <summary>
        /// Method to create a proto port.
        /// ParameterError
        /// FactoryBusy
        /// </summary>
        public async Task<OcaProtoPortID> DefineProtoPort(string name, OcaPortMode portmode)
        {
            // The Try method returns an OcaStatus only when it is not OK, so this branch always
            // throws. The cast below therefore only ever sees a decoded ID.
            Object retVal = await TryDefineProtoPort(name, portmode);

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (OcaProtoPortID)retVal;
        }
        /// <summary>
        /// Method to delete a port created with DefineProtoPort.
        /// The port cannot be used in a signal path after this. 
        /// The ProtoPort can no longer be set as current port
        /// ParameterError
        /// FactoryBusy.
        /// </summary>
        public async Task<OcaStatus> TryUndefineProtoPort(OcaProtoPortID ProtoPortID)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            
            // The buffer is fixed at three bytes, so it relies on OcaProtoPortID encoding to
            // exactly that size.
            encodedlen += 3;

            paramdata = new byte[encodedlen];

            encodeIndex = ProtoPortID.OCP1Encode(paramdata, encodeIndex);
            args = new Parameters(1, paramdata);

            // Only the status is returned, because a successful undefine carries no result value.
            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), args)).status;

        }
        /// <summary>
        /// Method to delete a port created with DefineProtoPort.
        /// The port cannot be used in a signal path after this. 
        /// The ProtoPort can no longer be set as current port
        /// ParameterError
        /// FactoryBusy.
        /// </summary>
        public async Task UndefineProtoPort(OcaProtoPortID ProtoPortID)
        {
            // Any status other than OK becomes a CommandError that carries it.
            OcaStatus retVal = await TryUndefineProtoPort(ProtoPortID);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method to get a list of proto ports characteristics.
        /// </summary>
        public async Task<Object> TryGetProtoPorts()
        {
            
            // This getter sends no arguments.
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3));
            if (response.status != OcaStatus.OK)
                return response.status;


            OcaProtoPort[] retVal;
            // The array is decoded element by element with OcaProtoPort.OCP1Decode, starting at
            // offset 0.
            OCP1.DecodeArray<OcaProtoPort>(response.parameters.data, 0, out retVal, OcaProtoPort.OCP1Decode);
            return retVal;


        }
        /// <summary>
        /// Method to get a list of proto ports characteristics.
        /// </summary>
        public async Task<OcaProtoPort[]> GetProtoPorts()
        {
            Object retVal = await TryGetProtoPorts();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (OcaProtoPort[])retVal;
        }
        /// <summary>
        /// Method to create a new ONo from a given Factory Class. Some Ports are defined in this way. 
        /// The ONo of the Port is returned. This ONo is only valid to define a Port.
        /// ParameterError
        /// FactoryBusy.
        /// </summary>
        public async Task<Object> TryDefineProtoMemberUsingFactory(uint FactoryONo)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            
            // An object number is always four bytes.
            encodedlen += 4;

            paramdata = new byte[encodedlen];

            encodeIndex = OCP1.EncodeUInt32(paramdata, encodeIndex, FactoryONo);
            args = new Parameters(1, paramdata);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), args);
            if (response.status != OcaStatus.OK)
                return response.status;


            uint retVal;
            OCP1.DecodeUInt32(response.parameters.data, 0, out retVal );
            return retVal;


        }
        /// <summary>
        /// Method to create a new ONo from a given Factory Class. Some Ports are defined in this way. 
        /// The ONo of the Port is returned. This ONo is only valid to define a Port.
        /// ParameterError
        /// FactoryBusy.
        /// </summary>
        public async Task<uint> DefineProtoMemberUsingFactory(uint FactoryONo)
        {
            Object retVal = await TryDefineProtoMemberUsingFactory(FactoryONo);

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (uint)retVal;
        }
        /// <summary>
        /// Method to delete a member created with ProtoMemberUsingFactory.
        /// The member cannot be used in a signal path after this. 
        /// The ProtoMember can no longer be set as current member
        /// ParameterError
        /// FactoryBusy.
        /// </summary>
        public async Task<OcaStatus> TryUndefineProtoMember(uint ProtoObjectNumber)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            
            // This uses the same four-byte object number layout as DefineProtoMemberUsingFactory.
            encodedlen += 4;

            paramdata = new byte[encodedlen];

            encodeIndex = OCP1.EncodeUInt32(paramdata, encodeIndex, ProtoObjectNumber);
            args = new Parameters(1, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), args)).status;

        }
        /// <summary>
        /// Method to delete a member created with ProtoMemberUsingFactory.
        /// The member cannot be used in a signal path after this. 
        /// The ProtoMember can no longer be set as current member
        /// ParameterError
        /// FactoryBusy.
        /// </summary>
        public async Task UndefineProtoMember(uint ProtoObjectNumber)
        {
            OcaStatus retVal = await TryUndefineProtoMember(ProtoObjectNumber);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method to get a List of proto members currently defined.
        /// </summary>
        public async Task<Object> TryGetProtoMembers()
        {
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7));
            if (response.status != OcaStatus.OK)
                return response.status;


            OcaProtoObjectIdentification[] retVal;
            OCP1.DecodeArray<OcaProtoObjectIdentification>(response.parameters.data, 0, out retVal, OcaProtoObjectIdentification.OCP1Decode);
            return retVal;


        }
        /// <summary>
        /// Method to get a List of proto members currently defined.
        /// </summary>
        public async Task<OcaProtoObjectIdentification[]> GetProtoMembers()
        {
            Object retVal = await TryGetProtoMembers();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (OcaProtoObjectIdentification[])retVal;
        }
        /// <summary>
        /// Method to create a proto signal path.
        /// Paths can be defined from outputside to outside , outside to inside,
        /// inside to outside and inside to inside.
        /// ParameterError
        /// FactoryBusy.
        /// </summary>
        public async Task<Object> TryDefineProtoSignalPath(OcaProtoSignalPath Path)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            

            // The length comes from the path itself, since its encoded size varies. It must be
            // taken before the buffer is allocated.
            encodedlen += Path.OCP1EncodedLength();
            paramdata = new byte[encodedlen];


            encodeIndex = Path.OCP1Encode(paramdata, encodeIndex);
            args = new Parameters(1, paramdata);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), args);
            if (response.status != OcaStatus.OK)
                return response.status;


            ushort retVal;
            // The result is a 16-bit value, the same key type as in the map that
            // GetProtoSignalPaths returns.
            OCP1.DecodeUInt16(response.parameters.data, 0, out retVal );
            return retVal;


        }
        /// <summary>
        /// Method to create a proto signal path.
        /// Paths can be defined from outputside to outside , outside to inside,
        /// inside to outside and inside to inside.
        /// ParameterError
        /// FactoryBusy.
        /// </summary>
        public async Task<ushort> DefineProtoSignalPath(OcaProtoSignalPath Path)
        {
            Object retVal = await TryDefineProtoSignalPath(Path);

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (ushort)retVal;
        }
        /// <summary>
        /// Method to delete a proto signal path.
        /// </summary>
        public async Task<Object> TryUndefineProtoSignalPath()
        {
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9));
            if (response.status != OcaStatus.OK)
                return response.status;


            ushort retVal;
            OCP1.DecodeUInt16(response.parameters.data, 0, out retVal );
            return retVal;


        }
        /// <summary>
        /// Method to delete a proto signal path.
        /// </summary>
        public async Task<ushort> UndefineProtoSignalPath()
        {
            Object retVal = await TryUndefineProtoSignalPath();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (ushort)retVal;
        }
        /// <summary>
        /// Method to get all configured proto signal paths.
        /// </summary>
        public async Task<Object> TryGetProtoSignalPaths()
        {
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10));
            if (response.status != OcaStatus.OK)
                return response.status;


            Dictionary<ushort, OcaProtoSignalPath> retVal;
            // Keys are decoded as UInt16 and values with OcaProtoSignalPath.OCP1Decode, one entry
            // at a time.
            OCP1.DecodeMap<ushort, OcaProtoSignalPath>(response.parameters.data, 0, out retVal, OCP1.DecodeUInt16, OcaProtoSignalPath.OCP1Decode);
            return retVal;


        }
        /// <summary>
        /// Method to get all configured proto signal paths.
        /// </summary>
        public async Task<Dictionary<ushort, OcaProtoSignalPath>> GetProtoSignalPaths()
        {
            Object retVal = await TryGetProtoSignalPaths();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (Dictionary<ushort, OcaProtoSignalPath>)retVal;
        }
        /// <summary>
        /// Method to get the current GlobalType for all objects;
        /// </summary>
        public async Task<Object> TryGetGlobalType()
        {
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11));
            if (response.status != OcaStatus.OK)
                return response.status;


            OcaGlobalTypeIdentifier retVal;
            OcaGlobalTypeIdentifier.OCP1Decode(response.parameters.data, 0, out retVal );
            return retVal;


        }
        /// <summary>
        /// Method to get the current GlobalType for all objects;
        /// </summary>
        public async Task<OcaGlobalTypeIdentifier> GetGlobalType()
        {
            Object retVal = await TryGetGlobalType();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (OcaGlobalTypeIdentifier)retVal;
        }
        /// <summary>
        /// Method to set a global class id to be used with the factory.
        /// </summary>
        public async Task<OcaStatus> TrySetGlobalType(OcaGlobalTypeIdentifier GlobalType)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            
            // The identifier's own length sets the buffer size, so its length and encode methods
            // must agree for the buffer to be filled exactly.
            encodedlen += GlobalType.OCP1EncodedLength();

            paramdata = new byte[encodedlen];

            encodeIndex = GlobalType.OCP1Encode(paramdata, encodeIndex);
            args = new Parameters(1, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12), args)).status;

        }
        /// <summary>
        /// Method to set a global class id to be used with the factory.
        /// </summary>
        public async Task SetGlobalType(OcaGlobalTypeIdentifier GlobalType)
        {
            OcaStatus retVal = await TrySetGlobalType(GlobalType);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// This hides the base static list rather than overriding it. It starts from the worker
        /// names and appends the four level-3 names in index order.
        /// </summary>
        public new static List<string> OcaPropertyNames()
        {
            var OcaProperties = OcaWorkerBase.OcaPropertyNames();

            OcaProperties.Add("ProtoPorts");
            OcaProperties.Add("ProtoMembers");
            OcaProperties.Add("ProtoSignalPaths");
            OcaProperties.Add("GlobalType");
        
            return OcaProperties;
        }

        /// <summary>
        /// Level 3 is this class's own level. Lower levels belong to base classes, and higher
        /// levels have no names here, so null is returned for them.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if(id.DefLevel > 3)
                return null;

            if(id.DefLevel < 3)
                return base.GetOcaPropertyName(id);

            
            // These indices must stay aligned with GetOcaPropertyID and PropertyExists. An unknown
            // index yields null.
            switch(id.PropertyIndex)
            {
                case 1:
                    return "ProtoPorts";
                case 2:
                    return "ProtoMembers";
                case 3:
                    return "ProtoSignalPaths";
                case 4:
                    return "GlobalType";
            }
            
            return null;
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // Names not matched here are passed on to the base class.
            switch(name)
            {
                case "ProtoPorts":
                    return new OcaPropertyID(3, 1);
                case "ProtoMembers":
                    return new OcaPropertyID(3, 2);
                case "ProtoSignalPaths":
                    return new OcaPropertyID(3, 3);
                case "GlobalType":
                    return new OcaPropertyID(3, 4);
            }
                
            return base.GetOcaPropertyID(name);
        }
        
        /// <summary>
        /// This returns the static list built by this class, so an instance reports the level-3
        /// names even when called through the base type.
        /// </summary>
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

        /// <summary>
        /// Existence is checked by actually calling the property's getter on the device, so each
        /// check costs a round trip.
        /// </summary>
        public override async Task<Boolean> PropertyExists(OcaPropertyID id)
        {
            if(id.DefLevel > 3)
                return false;

            if(id.DefLevel < 3)
                return await base.PropertyExists(id);

            Response response;
            Parameters args = default(Parameters);

            
            // Each index maps to its getter: 1 to 3.3, 2 to 3.7, 3 to 3.10 and 4 to 3.11. Unknown
            // indices report false without sending a request.
            switch(id.PropertyIndex)
            {
                case 1:
                    response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), args);
                    break;
                case 2:
                    response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), args);
                    break;
                case 3:
                    response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), args);
                    break;
                case 4:
                    response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), args);
                    break;
                default:
                    return false;
            }

            // OK means the property is present and NotImplemented means it is absent. Any other
            // status is thrown rather than read as absent.
            if (response.status == OcaStatus.OK)
                return true;
            else if(response.status == OcaStatus.NotImplemented)
                return false;

            throw new CommandError(response.status);
        }
    }
}
