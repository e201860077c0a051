namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using OCA = ZalvaLix.AES70.Controller;

    /// <summary>
    /// Base class providing all members for OcaMatrix. Do not explicitly instantiate this class.
    /// </summary>
    public class OcaMatrixBase : OcaWorkerBase
    {
        /// <summary>
        /// The three-element ID places this class at level 3, which matches the (3, n) method and
        /// property IDs below.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] { 1,1,5 };
        public static readonly ushort ClassVersion = 2;

        public OcaMatrixBase(Device device, uint ObjectNumber) : base(device, ObjectNumber) { }
        
        /// <summary>
        /// Method to get the current point 
        /// </summary>
        public async Task<Object> TryGetCurrentXY()
        {
            Parameters args = default(Parameters);
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), args);
            if (response.status != OcaStatus.OK)
                return response.status;

            args = response.parameters;
            uint decodeIdx = 0;
            // The reply may carry fewer or more values than expected. Values beyond two are
            // ignored, and absent ones stay zero.
            byte Count = args.count;
            if (Count > 2)
                Count = 2; // According to spec, trim excess parameters.
            ushort x = 0;
            ushort y = 0;
            // Values are read in order, so y is decoded only after x. For example, a count of 1
            // yields x from the data and y = 0.
            if (Count > 0)
            {
                decodeIdx = OCP1.DecodeUInt16(args.data, decodeIdx, out x);
                if (Count > 1)
                    decodeIdx = OCP1.DecodeUInt16(args.data, decodeIdx, out y);
            }
                        

            // The trimmed count is passed on, never above 2, so callers can tell which fields the
            // device actually sent.
            return new Arguments<ushort, ushort>(Count, x, y);


        }
        /// <summary>
        /// Method to get the current point 
        /// </summary>
        public async Task<Arguments<ushort, ushort>> GetCurrentXY()
        {
            // The Try method returns an OcaStatus only when it is not OK, so this branch always
            // throws. The cast below therefore only sees decoded arguments.
            Object retVal = await TryGetCurrentXY();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (Arguments<ushort, ushort>)retVal;
        }
        /// <summary>
        /// Method to set the current point. The point must be within the size defined.
        /// </summary>
        public async Task<OcaStatus> TrySetCurrentXY(ushort x, ushort y)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            

            // Two UInt16 values at two bytes each give a four-byte buffer, with x first and then
            // y.
            encodedlen += 2;

            encodedlen += 2;

            paramdata = new byte[encodedlen];

            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, x);
            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, y);
            args = new Parameters(2, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), args)).status;

        }
        /// <summary>
        /// Method to set the current point. The point must be within the size defined.
        /// </summary>
        public async Task SetCurrentXY(ushort x, ushort y)
        {
            OcaStatus retVal = await TrySetCurrentXY(x, y);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method to get the matrix size.
        /// </summary>
        public async Task<Object> TryGetSize()
        {
            Parameters args = default(Parameters);
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), args);
            if (response.status != OcaStatus.OK)
                return response.status;

            args = response.parameters;
            uint decodeIdx = 0;
            // Up to six values are read in the order xMin, xMax, yMin, yMax, xSize, ySize. Any
            // extra values are ignored.
            byte Count = args.count;
            if (Count > 6)
                Count = 6; // According to spec, trim excess parameters.
            ushort xMin = 0;
            ushort xMax = 0;
            ushort yMin = 0;
            ushort yMax = 0;
            ushort xSize = 0;
            ushort ySize = 0;
            // Each nested level needs the value before it. For example, a count of 4 decodes both
            // x bounds and both y bounds, leaving xSize and ySize at 0.
            if (Count > 0)
            {
                decodeIdx = OCP1.DecodeUInt16(args.data, decodeIdx, out xMin);
                if (Count > 1)
                {
                    decodeIdx = OCP1.DecodeUInt16(args.data, decodeIdx, out xMax);
                    if (Count > 2)
                    {
                        decodeIdx = OCP1.DecodeUInt16(args.data, decodeIdx, out yMin);
                        if (Count > 3)
                        {
                            decodeIdx = OCP1.DecodeUInt16(args.data, decodeIdx, out yMax);
                            if (Count > 4)
                            {
                                decodeIdx = OCP1.DecodeUInt16(args.data, decodeIdx, out xSize);
                                if (Count > 5)
                                    decodeIdx = OCP1.DecodeUInt16(args.data, decodeIdx, out ySize);
                            }
                        }
                    }
                }
            }
                        

            // Count tells the caller how many of the six fields came from the device; the rest are
            // zero, not real values.
            return new Arguments<ushort, ushort, ushort, ushort, ushort, ushort>(Count, xMin, xMax, yMin, yMax, xSize, ySize);


        }
        /// <summary>
        /// Method to get the matrix size.
        /// </summary>
        public async Task<Arguments<ushort, ushort, ushort, ushort, ushort, ushort>> GetSize()
        {
            Object retVal = await TryGetSize();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (Arguments<ushort, ushort, ushort, ushort, ushort, ushort>)retVal;
        }
        /// <summary>
        /// Method to set the matrix size. The matrix sizes excluding the boundary members.
        /// Changes to the size will invalidate the current point (set it to the origin member).
        /// ParameterError
        /// BadSize
        /// </summary>
        public async Task<OcaStatus> TrySetSize(ushort xSize, ushort ySize)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            

            encodedlen += 2;

            encodedlen += 2;

            // Two UInt16 sizes take four bytes in all, with xSize first.
            paramdata = new byte[encodedlen];

            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, xSize);
            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, ySize);
            args = new Parameters(2, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), args)).status;

        }
        /// <summary>
        /// Method to set the matrix size. The matrix sizes excluding the boundary members.
        /// Changes to the size will invalidate the current point (set it to the origin member).
        /// ParameterError
        /// BadSize
        /// </summary>
        public async Task SetSize(ushort xSize, ushort ySize)
        {
            OcaStatus retVal = await TrySetSize(xSize, ySize);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method to get the matrix members as a two-dimensional array of ONo values.
        /// xMax*yMax index values range from 0 upward.
        /// The indicies for the X and Y values vary dependent upon the matrixtype attribute setting.
        /// For MultipointControlPoint matrix types the lower X and Y index is the origin and
        /// the high X and Y indicies are the size. Index values outside that range are automatically 
        /// moved to within that range. The lowest left point is the origin.
        /// </summary>
        public async Task<Object> TryGetMembers()
        {
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5));
            if (response.status != OcaStatus.OK)
                return response.status;


            uint[,] retVal;
            // Each element is decoded as a UInt32 object number.
            OCP1.DecodeMatrix<uint>(response.parameters.data, 0, out retVal, OCP1.DecodeUInt32);
            return retVal;


        }
        /// <summary>
        /// Method to get the matrix members as a two-dimensional array of ONo values.
        /// xMax*yMax index values range from 0 upward.
        /// The indicies for the X and Y values vary dependent upon the matrixtype attribute setting.
        /// For MultipointControlPoint matrix types the lower X and Y index is the origin and
        /// the high X and Y indicies are the size. Index values outside that range are automatically 
        /// moved to within that range. The lowest left point is the origin.
        /// </summary>
        public async Task<uint[,]> GetMembers()
        {
            Object retVal = await TryGetMembers();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (uint[,])retVal;
        }
        /// <summary>
        /// Method to set the matrix members as a two-dimensional array of ONo values.
        /// </summary>
        public async Task<OcaStatus> TrySetMembers(uint[,] members)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            
            // The whole matrix length is summed per element with EncodedLengthUInt32 before
            // allocation, and EncodeMatrix must fill exactly that many bytes.
            encodedlen += OCP1.EncodedLengthMatrix<uint>(members, OCP1.EncodedLengthUInt32);

            paramdata = new byte[encodedlen];

            encodeIndex =  OCP1.EncodeMatrix<uint>(paramdata, encodeIndex, members, OCP1.EncodeUInt32);
            // The whole matrix travels as a single parameter, hence a count of 1.
            args = new Parameters(1, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), args)).status;

        }
        /// <summary>
        /// Method to set the matrix members as a two-dimensional array of ONo values.
        /// </summary>
        public async Task SetMembers(uint[,] members)
        {
            OcaStatus retVal = await TrySetMembers(members);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method to try to get the member ONo at the given X and Y indicies.
        /// </summary>
        public async Task<Object> TryGetMember(ushort x, ushort y)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            

            encodedlen += 2;

            encodedlen += 2;

            paramdata = new byte[encodedlen];

            // The indices go in x, y order, four bytes in all, matching SetCurrentXY.
            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, x);
            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, y);
            args = new Parameters(2, paramdata);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), args);
            if (response.status != OcaStatus.OK)
                return response.status;


            uint retVal;
            OCP1.DecodeUInt32(response.parameters.data, 0, out retVal );
            return retVal;


        }
        /// <summary>
        /// Method to try to get the member ONo at the given X and Y indicies.
        /// </summary>
        public async Task<uint> GetMember(ushort x, ushort y)
        {
            Object retVal = await TryGetMember(x, y);

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (uint)retVal;
        }
        /// <summary>
        /// Method to set the matrix member ONo at a given X and Y index.
        /// </summary>
        public async Task<OcaStatus> TrySetMember(ushort x, ushort y, uint memberONo)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            

            encodedlen += 2;

            encodedlen += 2;

            // 2 + 2 + 4 gives an eight-byte buffer holding x, y and then the member number, in
            // that order.
            encodedlen += 4;

            paramdata = new byte[encodedlen];

            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, x);
            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, y);
            encodeIndex = OCP1.EncodeUInt32(paramdata, encodeIndex, memberONo);
            // Three values are encoded, so the count is 3.
            args = new Parameters(3, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), args)).status;

        }
        /// <summary>
        /// Method to set the matrix member ONo at a given X and Y index.
        /// </summary>
        public async Task SetMember(ushort x, ushort y, uint memberONo)
        {
            OcaStatus retVal = await TrySetMember(x, y, memberONo);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method to get the proxy override
        /// When more than one item is in a cell, the Proxy can be set to redirect commands to another ONo for control purposes.
        /// Setting proxy to zero will remove the override.
        /// </summary>
        public async Task<Object> TryGetProxy()
        {
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9));
            if (response.status != OcaStatus.OK)
                return response.status;


            uint retVal;
            // A value of zero means no proxy override is set.
            OCP1.DecodeUInt32(response.parameters.data, 0, out retVal );
            return retVal;


        }
        /// <summary>
        /// Method to get the proxy override
        /// When more than one item is in a cell, the Proxy can be set to redirect commands to another ONo for control purposes.
        /// Setting proxy to zero will remove the override.
        /// </summary>
        public async Task<uint> GetProxy()
        {
            Object retVal = await TryGetProxy();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (uint)retVal;
        }
        /// <summary>
        /// Method to override the Proxy. Setting ONo to zero will remove the override.
        /// </summary>
        public async Task<OcaStatus> TrySetProxy(uint ONo)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            
            encodedlen += 4;

            paramdata = new byte[encodedlen];

            // Zero is a valid argument here and removes the override.
            encodeIndex = OCP1.EncodeUInt32(paramdata, encodeIndex, ONo);
            args = new Parameters(1, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), args)).status;

        }
        /// <summary>
        /// Method to override the Proxy. Setting ONo to zero will remove the override.
        /// </summary>
        public async Task SetProxy(uint ONo)
        {
            OcaStatus retVal = await TrySetProxy(ONo);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method to get the number of Ports per row that the matrix needs to present.
        /// </summary>
        public async Task<Object> TryGetPortsPerRow()
        {
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11));
            if (response.status != OcaStatus.OK)
                return response.status;


            byte retVal;
            // The value is a single byte, so the range is 0 to 255 ports.
            OCP1.DecodeUInt8(response.parameters.data, 0, out retVal );
            return retVal;


        }
        /// <summary>
        /// Method to get the number of Ports per row that the matrix needs to present.
        /// </summary>
        public async Task<byte> GetPortsPerRow()
        {
            Object retVal = await TryGetPortsPerRow();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (byte)retVal;
        }
        /// <summary>
        /// Method to set the number of ports that the matrix needs to present.
        /// </summary>
        public async Task<OcaStatus> TrySetPortsPerRow(byte Ports)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            
            // Port counts are one byte wide, so only 0 to 255 can be sent.
            encodedlen += 1;

            paramdata = new byte[encodedlen];

            encodeIndex = OCP1.EncodeUInt8(paramdata, encodeIndex, Ports);
            args = new Parameters(1, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12), args)).status;

        }
        /// <summary>
        /// Method to set the number of ports that the matrix needs to present.
        /// </summary>
        public async Task SetPortsPerRow(byte Ports)
        {
            OcaStatus retVal = await TrySetPortsPerRow(Ports);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method to get the number of Ports per column that the matrix needs to present.
        /// </summary>
        public async Task<Object> TryGetPortsPerColumn()
        {
            
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13));
            if (response.status != OcaStatus.OK)
                return response.status;


            byte retVal;
            OCP1.DecodeUInt8(response.parameters.data, 0, out retVal );
            return retVal;


        }
        /// <summary>
        /// Method to get the number of Ports per column that the matrix needs to present.
        /// </summary>
        public async Task<byte> GetPortsPerColumn()
        {
            Object retVal = await TryGetPortsPerColumn();

            if (retVal is OcaStatus)
            {
                var status = (OcaStatus)retVal;
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (byte)retVal;
        }
        /// <summary>
        /// Method to set the number of ports that the matrix needs to present.
        /// </summary>
        public async Task<OcaStatus> TrySetPortsPerColumn(byte Ports)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            
            encodedlen += 1;

            paramdata = new byte[encodedlen];

            encodeIndex = OCP1.EncodeUInt8(paramdata, encodeIndex, Ports);
            args = new Parameters(1, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 14), args)).status;

        }
        /// <summary>
        /// Method to set the number of ports that the matrix needs to present.
        /// </summary>
        public async Task SetPortsPerColumn(byte Ports)
        {
            OcaStatus retVal = await TrySetPortsPerColumn(Ports);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method to request a current X and Y and lock
        /// the access to this matrix until an unlock is processed or the
        /// system decides to timeout due to inactivity.
        /// </summary>
        public async Task<OcaStatus> TrySetCurrentXYLock(ushort x, ushort y)
        {
            Parameters args;
            byte[] paramdata;
            uint encodedlen = 0;
            uint encodeIndex = 0;
            

            encodedlen += 2;

            encodedlen += 2;

            paramdata = new byte[encodedlen];

            // This uses the same layout as SetCurrentXY; only the method ID differs, and this call
            // also takes the lock.
            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, x);
            encodeIndex = OCP1.EncodeUInt16(paramdata, encodeIndex, y);
            args = new Parameters(2, paramdata);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 15), args)).status;

        }
        /// <summary>
        /// Method to request a current X and Y and lock
        /// the access to this matrix until an unlock is processed or the
        /// system decides to timeout due to inactivity.
        /// </summary>
        public async Task SetCurrentXYLock(ushort x, ushort y)
        {
            OcaStatus retVal = await TrySetCurrentXYLock(x, y);

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Method remove a lock set by SetCurrentXYLock
        /// </summary>
        public async Task<OcaStatus> TryUnlockCurrent()
        {
            // The request is sent with default(Parameters), that is, without arguments.
            Parameters args = default(Parameters);

            return (await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 16), args)).status;

        }
        /// <summary>
        /// Method remove a lock set by SetCurrentXYLock
        /// </summary>
        public async Task UnlockCurrent()
        {
            // Any status other than OK is thrown as a CommandError.
            OcaStatus retVal = await TryUnlockCurrent();

            if (retVal != OcaStatus.OK)
                throw new CommandError(retVal);

        }
        /// <summary>
        /// Only the names for indices 5 to 8 are listed. The names for indices 1 to 4 can be
        /// resolved by ID and by name but are not enumerated here.
        /// </summary>
        public new static List<string> OcaPropertyNames()
        {
            var OcaProperties = OcaWorkerBase.OcaPropertyNames();

            OcaProperties.Add("Members");
            OcaProperties.Add("Proxy");
            OcaProperties.Add("PortsPerRow");
            OcaProperties.Add("PortsPerColumn");
        
            return OcaProperties;
        }

        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if(id.DefLevel > 3)
                return null;

            if(id.DefLevel < 3)
                return base.GetOcaPropertyName(id);

            
            // Indices 1 to 8 must stay aligned with GetOcaPropertyID. Any other index at this
            // level yields null.
            switch(id.PropertyIndex)
            {
                case 1:
                    return "X";
                case 2:
                    return "Y";
                case 3:
                    return "xSize";
                case 4:
                    return "ySize";
                case 5:
                    return "Members";
                case 6:
                    return "Proxy";
                case 7:
                    return "PortsPerRow";
                case 8:
                    return "PortsPerColumn";
            }
            
            return null;
        }

        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch(name)
            {
                case "X":
                    return new OcaPropertyID(3, 1);
                case "Y":
                    return new OcaPropertyID(3, 2);
                case "xSize":
                    return new OcaPropertyID(3, 3);
                case "ySize":
                    return new OcaPropertyID(3, 4);
                case "Members":
                    return new OcaPropertyID(3, 5);
                case "Proxy":
                    return new OcaPropertyID(3, 6);
                case "PortsPerRow":
                    return new OcaPropertyID(3, 7);
                case "PortsPerColumn":
                    return new OcaPropertyID(3, 8);
            }
                
            return base.GetOcaPropertyID(name);
        }
        
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

        public override async Task<Boolean> PropertyExists(OcaPropertyID id)
        {
            if(id.DefLevel > 3)
                return false;

            if(id.DefLevel < 3)
                return await base.PropertyExists(id);

            Response response;
            Parameters args = default(Parameters);

            
            // Only indices 5 to 8 have a getter probe: 5 to 3.5, 6 to 3.9, 7 to 3.11 and 8 to
            // 3.13. Indices 1 to 4 and unknown ones report false without sending a request.
            switch(id.PropertyIndex)
            {
                case 5:
                    response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), args);
                    break;
                case 6:
                    response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), args);
                    break;
                case 7:
                    response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), args);
                    break;
                case 8:
                    response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13), args);
                    break;
                default:
                    return false;
            }

            // OK means present and NotImplemented means absent. Any other status is thrown rather
            // than treated as absent.
            if (response.status == OcaStatus.OK)
                return true;
            else if(response.status == OcaStatus.NotImplemented)
                return false;

            throw new CommandError(response.status);
        }
    }
}
