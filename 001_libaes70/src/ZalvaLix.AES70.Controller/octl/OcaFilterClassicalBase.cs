namespace ZalvaLix.AES70.Controller
{
    using System;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    using ZalvaLix.AES70;

    /// <summary>
    ///  <para>OcaFilterClassical defines a classical filter, the response
    ///  of which is defined by values of frequency, passband, shape and
    ///  order.</para>
    ///  <para> OcaFilterClassicalBase provides implementation details that are
    ///  common to the remote controller and the local object.  Method
    ///  OcaFilterClassicalBase.OcaPropertyNames provides the set of OCA
    ///  Property names supported and is common to both implementations.
    ///  Method OcaFilterClassicalBase.GetOcaPropertyName returns the ONo
    ///  Property name and method OcaFilterClassicalBase.GetOcaPropertyID
    ///  returns the OCA Property ID.</para>
    ///  <para>The OCA class ID of OcaFilterClassical is 1.1.1.9.  The OCA
    ///  class version of OcaFilterClassical at the time this class definition
    ///  was generated was 2.</para>      
    /// <para> See AES70-1 Section 14.12.4 for a description of the class
    /// OcaFilterClassical.</para>
    /// 
    /// </summary>
    public class OcaFilterClassicalBase : OcaActuatorBase
    {
        /// <summary>
        /// Class identification for OcaFilterClassical.
        /// </summary>
        public static readonly ushort[] ClassID = { 1 , 1 , 1 , 9 };

        /// <summary>
        /// Class version for OcaFilterClassical.
        /// </summary>
        public static new readonly ushort ClassVersion = 2;

        /// <summary> 
        /// Constructor for OcaFilterClassicalBase
        /// </summary>
        /// <param name="Device">
        ///  The device on which the OcaFilterClassical object resides.
        /// </param>
        /// <param name="ObjectNumber">
        ///  The object number of the OcaFilterClassical object.
        /// </param>
        public OcaFilterClassicalBase(Device device, UInt32 ObjectNumber)
        : base(device, ObjectNumber)
        { 
        }

        /// <summary>
        /// GetFrequency to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.1 
        /// for a description of how to use OcaFilterClassical.GetFrequency.
        /// </summary>
        public async Task<Object> TryGetFrequency()
        {
            Parameters parameters = new Parameters();

            // GetFrequency is method 4.1. Level 4 matches the four-part ClassID {1,1,1,9}.
            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 1),
                parameters: parameters
            );

            // On failure the bare status is returned in place of Arguments, and GetFrequency tells
            // the two apart by type.
            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            parameters = response.parameters;

            UInt32 index = 0;
            Byte parameterCount = parameters.count;

            // These defaults of 0 are what callers see for any value the reply did not carry.
            float Frequency = new float();
            float MinFrequency = new float();
            float MaxFrequency = new float();

            // limit parameter decode to max parameters
            // (at time of method design)
            if (parameterCount > 3)
            {
                parameterCount = 3;
            }

            // Frequency, MinFrequency and MaxFrequency are decoded in sequence, each from the
            // index the previous decode returned. A reply with two parameters leaves MaxFrequency
            // at 0.
            if (parameterCount >= 1)
            {
                index = OCP1.DecodeSingle(parameters!.data !, index, out Frequency);

                if (parameterCount >= 2)
                {
                    index = OCP1.DecodeSingle(parameters.data !, index, out MinFrequency);

                if (parameterCount >= 3)
                {
                    index = OCP1.DecodeSingle(parameters.data !, index, out MaxFrequency);

                }
                }
            }

            // The clamped count tells callers how many of the three floats were really decoded.
            return new Arguments<float, float, float>(
                parameterCount,
                Frequency,
                MinFrequency,
                MaxFrequency
            );
        }

        /// <summary>
        /// GetFrequency, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.4.2.1
        /// for a description of how to use OcaFilterClassical.GetFrequency.
        /// </summary>
        public async Task <Arguments<float, float, float>> GetFrequency()
        {
            var result = await this.TryGetFrequency();
            // A status arrives here only when it is not OK, so this branch always throws.
            // Otherwise the cast to Arguments holds.
            if (result is OcaStatus status) 
            {
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }

            return (Arguments<float, float, float>)result;
        }

        /// <summary>
        /// SetFrequency to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.2 
        /// for a description of how to use OcaFilterClassical.SetFrequency.
        /// </summary> 
        public async Task<OcaStatus> TrySetFrequency(
            float frequency
        )
        {
            Parameters parameters;

            // Four bytes, the size of one single-precision float.
            Byte[] bytes = new Byte[0 
                + 4];
            UInt32 index = 0;

            index = OCP1.EncodeSingle(bytes, index, frequency);

            // The count must match the single value encoded above.
            parameters = new Parameters(
                count: 1,  
                bytes
            );

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 2),
                parameters: parameters
            );

            // The reply's parameters are ignored, and only the status is reported.
            return response.status;
        }

        /// <summary>
        /// SetFrequency, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.4.2.2
        /// for a description of how to use OcaFilterClassical.SetFrequency.
        /// </summary>
        public async Task SetFrequency(
            float frequency
        )
        {
            var result = await this.TrySetFrequency(frequency);
                // Any non-OK status becomes a CommandError.
                if (result != OcaStatus.OK)
                {
                    throw new CommandError(result);
                }
        }

        /// <summary>
        /// GetPassband to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.3 
        /// for a description of how to use OcaFilterClassical.GetPassband.
        /// </summary>
        public async Task<Object> TryGetPassband()
        {
            Parameters parameters = new Parameters();

            // GetPassband is method 4.3, even though Passband is property 4.2. Getters and setters
            // alternate through the method indexes.
            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 3),
                parameters: parameters
            );

            // Failure returns the status itself, and GetPassband checks for it by type.
            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            // Passband is decoded as one value from offset 0, with no check of the reply's
            // parameter count.
            EncodersOcaFilterPassband.OCP1Decode(response.parameters!.data !, 0, out OcaFilterPassband result);
            return result;
        }

        /// <summary>
        /// GetPassband to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.3 
        /// for a description of how to use OcaFilterClassical.GetPassband.
        /// </summary>
        public async Task <OcaFilterPassband> GetPassband()
        {
            var result = await this.TryGetPassband();
            // Reaching a status here means it was not OK, so this always throws. Otherwise the
            // result is the decoded passband.
            if (result is OcaStatus status) 
            {
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }

            return (OcaFilterPassband)result;
        }

        /// <summary>
        /// SetPassband to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.4 
        /// for a description of how to use OcaFilterClassical.SetPassband.
        /// </summary> 
        public async Task<OcaStatus> TrySetPassband(
            OcaFilterPassband Passband
        )
        {
            Parameters parameters;

            // One byte for the encoded OcaFilterPassband.
            Byte[] bytes = new Byte[0 
                + 1];
            UInt32 index = 0;

            index = EncodersOcaFilterPassband.OCP1Encode(bytes, index, Passband);

            parameters = new Parameters(
                count: 1,  
                bytes
            );

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 4),
                parameters: parameters
            );

            return response.status;
        }

        /// <summary>
        /// SetPassband, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.4.2.4
        /// for a description of how to use OcaFilterClassical.SetPassband.
        /// </summary>
        public async Task SetPassband(
            OcaFilterPassband Passband
        )
        {
            var result = await this.TrySetPassband(Passband);
                // Any non-OK status becomes a CommandError.
                if (result != OcaStatus.OK)
                {
                    throw new CommandError(result);
                }
        }

        /// <summary>
        /// GetShape to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.5 
        /// for a description of how to use OcaFilterClassical.GetShape.
        /// </summary>
        public async Task<Object> TryGetShape()
        {
            Parameters parameters = new Parameters();

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 5),
                parameters: parameters
            );

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            // This uses the same single-value decode from offset 0 as GetPassband.
            EncodersOcaClassicalFilterShape.OCP1Decode(response.parameters!.data !, 0, out OcaClassicalFilterShape result);
            return result;
        }

        /// <summary>
        /// GetShape to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.5 
        /// for a description of how to use OcaFilterClassical.GetShape.
        /// </summary>
        public async Task <OcaClassicalFilterShape> GetShape()
        {
            var result = await this.TryGetShape();
            // A status here is never OK, so this always throws.
            if (result is OcaStatus status) 
            {
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }

            return (OcaClassicalFilterShape)result;
        }

        /// <summary>
        /// SetShape to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.6 
        /// for a description of how to use OcaFilterClassical.SetShape.
        /// </summary> 
        public async Task<OcaStatus> TrySetShape(
            OcaClassicalFilterShape Shape
        )
        {
            Parameters parameters;

            // One byte for the encoded OcaClassicalFilterShape.
            Byte[] bytes = new Byte[0 
                + 1];
            UInt32 index = 0;

            index = EncodersOcaClassicalFilterShape.OCP1Encode(bytes, index, Shape);

            parameters = new Parameters(
                count: 1,  
                bytes
            );

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 6),
                parameters: parameters
            );

            return response.status;
        }

        /// <summary>
        /// SetShape, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.4.2.6
        /// for a description of how to use OcaFilterClassical.SetShape.
        /// </summary>
        public async Task SetShape(
            OcaClassicalFilterShape Shape
        )
        {
            var result = await this.TrySetShape(Shape);
                if (result != OcaStatus.OK)
                {
                    throw new CommandError(result);
                }
        }

        /// <summary>
        /// GetOrder to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.7 
        /// for a description of how to use OcaFilterClassical.GetOrder.
        /// </summary>
        public async Task<Object> TryGetOrder()
        {
            Parameters parameters = new Parameters();

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 7),
                parameters: parameters
            );

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            parameters = response.parameters;

            UInt32 index = 0;
            Byte parameterCount = parameters.count;

            UInt16 Order = new UInt16();
            UInt16 MinOrder = new UInt16();
            UInt16 MaxOrder = new UInt16();

            // limit parameter decode to max parameters
            // (at time of method design)
            if (parameterCount > 3)
            {
                parameterCount = 3;
            }

            // Order, MinOrder and MaxOrder are decoded in turn from successive indexes. Any not
            // present in the reply stay 0.
            if (parameterCount >= 1)
            {
                index = OCP1.DecodeUInt16(parameters!.data !, index, out Order);

                if (parameterCount >= 2)
                {
                    index = OCP1.DecodeUInt16(parameters.data !, index, out MinOrder);

                if (parameterCount >= 3)
                {
                    index = OCP1.DecodeUInt16(parameters.data !, index, out MaxOrder);

                }
                }
            }

            // The clamped count marks how many of the three UInt16 values are real.
            return new Arguments<UInt16, UInt16, UInt16>(
                parameterCount,
                Order,
                MinOrder,
                MaxOrder
            );
        }

        /// <summary>
        /// GetOrder, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.4.2.7
        /// for a description of how to use OcaFilterClassical.GetOrder.
        /// </summary>
        public async Task <Arguments<UInt16, UInt16, UInt16>> GetOrder()
        {
            var result = await this.TryGetOrder();
            // A status here is never OK, so this always throws.
            if (result is OcaStatus status) 
            {
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }

            return (Arguments<UInt16, UInt16, UInt16>)result;
        }

        /// <summary>
        /// SetOrder to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.8 
        /// for a description of how to use OcaFilterClassical.SetOrder.
        /// </summary> 
        public async Task<OcaStatus> TrySetOrder(
            UInt16 Order
        )
        {
            Parameters parameters;

            // Two bytes for one UInt16.
            Byte[] bytes = new Byte[0 
                + 2];
            UInt32 index = 0;

            index = OCP1.EncodeUInt16(bytes, index, Order);

            parameters = new Parameters(
                count: 1,  
                bytes
            );

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 8),
                parameters: parameters
            );

            return response.status;
        }

        /// <summary>
        /// SetOrder, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.4.2.8
        /// for a description of how to use OcaFilterClassical.SetOrder.
        /// </summary>
        public async Task SetOrder(
            UInt16 Order
        )
        {
            var result = await this.TrySetOrder(Order);
                if (result != OcaStatus.OK)
                {
                    throw new CommandError(result);
                }
        }

        /// <summary>
        /// GetParameter to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.9 
        /// for a description of how to use OcaFilterClassical.GetParameter.
        /// </summary>
        public async Task<Object> TryGetParameter()
        {
            Parameters parameters = new Parameters();

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 9),
                parameters: parameters
            );

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            parameters = response.parameters;

            UInt32 index = 0;
            Byte parameterCount = parameters.count;

            float Parameter = new float();
            float MinParameter = new float();
            float MaxParameter = new float();

            // limit parameter decode to max parameters
            // (at time of method design)
            if (parameterCount > 3)
            {
                parameterCount = 3;
            }

            // The decode order is Parameter, MinParameter, MaxParameter. Missing ones keep their
            // default of 0.
            if (parameterCount >= 1)
            {
                index = OCP1.DecodeSingle(parameters!.data !, index, out Parameter);

                if (parameterCount >= 2)
                {
                    index = OCP1.DecodeSingle(parameters.data !, index, out MinParameter);

                if (parameterCount >= 3)
                {
                    index = OCP1.DecodeSingle(parameters.data !, index, out MaxParameter);

                }
                }
            }

            // The clamped count marks how many of the three floats were decoded.
            return new Arguments<float, float, float>(
                parameterCount,
                Parameter,
                MinParameter,
                MaxParameter
            );
        }

        /// <summary>
        /// GetParameter, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.4.2.9
        /// for a description of how to use OcaFilterClassical.GetParameter.
        /// </summary>
        public async Task <Arguments<float, float, float>> GetParameter()
        {
            var result = await this.TryGetParameter();
            // A status here is never OK, so this always throws.
            if (result is OcaStatus status) 
            {
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }

            return (Arguments<float, float, float>)result;
        }

        /// <summary>
        /// SetParameter to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.10 
        /// for a description of how to use OcaFilterClassical.SetParameter.
        /// </summary> 
        public async Task<OcaStatus> TrySetParameter(
            float Parameter
        )
        {
            Parameters parameters;

            // Four bytes for one float.
            Byte[] bytes = new Byte[0 
                + 4];
            UInt32 index = 0;

            index = OCP1.EncodeSingle(bytes, index, Parameter);

            parameters = new Parameters(
                count: 1,  
                bytes
            );

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 10),
                parameters: parameters
            );

            return response.status;
        }

        /// <summary>
        /// SetParameter, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.4.2.10
        /// for a description of how to use OcaFilterClassical.SetParameter.
        /// </summary>
        public async Task SetParameter(
            float Parameter
        )
        {
            var result = await this.TrySetParameter(Parameter);
                if (result != OcaStatus.OK)
                {
                    throw new CommandError(result);
                }
        }

        /// <summary>
        /// SetMultiple to try, async, to send an Oca Method 
        /// command to the remote device. See AES70-1 Section 14.12.4.2.11 
        /// for a description of how to use OcaFilterClassical.SetMultiple.
        /// </summary> 
        public async Task<OcaStatus> TrySetMultiple(
            OcaBitSet16 Mask,
            float Frequency,
            OcaFilterPassband Passband,
            OcaClassicalFilterShape Shape,
            UInt16 Order,
            float Parameter
        )
        {
            Parameters parameters;

            // 2 + 4 + 1 + 1 + 2 + 4 = 14 bytes, covering mask, frequency, passband, shape, order
            // and parameter in the order they are encoded below.
            Byte[] bytes = new Byte[0 
                + 2
                + 4
                + 1
                + 1
                + 2
                + 4];
            UInt32 index = 0;

            // The encode order is the wire order and must follow the parameter list of method
            // 4.11. Swapping these lines would put fields in the wrong slots while the total size
            // still fits.
            index = OCP1.EncodeBitSet16<OcaBitSet16>(bytes, index, Mask);
            index = OCP1.EncodeSingle(bytes, index, Frequency);
            index = EncodersOcaFilterPassband.OCP1Encode(bytes, index, Passband);
            index = EncodersOcaClassicalFilterShape.OCP1Encode(bytes, index, Shape);
            index = OCP1.EncodeUInt16(bytes, index, Order);
            index = OCP1.EncodeSingle(bytes, index, Parameter);

            // The count is 6, one for each field encoded above, including the mask.
            parameters = new Parameters(
                count: 6,  
                bytes
            );

            Response response = await this.device.SendCommandRrq(
                this.ObjectNumber,
                new OcaMethodID(4, 11),
                parameters: parameters
            );

            // Only the status comes back, and the reply's parameters are ignored.
            return response.status;
        }

        /// <summary>
        /// SetMultiple, async, to send an Oca Method
        /// command to the remote device. See AES70-1 Section 14.12.4.2.11
        /// for a description of how to use OcaFilterClassical.SetMultiple.
        /// </summary>
        public async Task SetMultiple(
            OcaBitSet16 Mask,
            float Frequency,
            OcaFilterPassband Passband,
            OcaClassicalFilterShape Shape,
            UInt16 Order,
            float Parameter
        )
        {
            var result = await this.TrySetMultiple(Mask, Frequency, Passband, Shape, Order, Parameter);
                // Any non-OK status becomes a CommandError.
                if (result != OcaStatus.OK)
                {
                    throw new CommandError(result);
                }
        }

        /// <summary>
        /// OcaPropertyNames returns the ONo names of the OCA Properties
        /// of this class without setting up a Manager OCA Property
        /// Descriptor for each.  This enables the other code and data in 
        /// memory used with each Descriptor to be omitted from the 
        /// controller where enumerating all Property Descriptors is not needed.
        /// </summary>
        public new static List<string> OcaPropertyNames()
        {
            // Inherited actuator names come first, and these five follow in property index order,
            // 4.1 to 4.5.
            List <string> names = OcaActuatorBase.OcaPropertyNames();
            names.Add("Frequency");
            names.Add("Passband");
            names.Add("Shape");
            names.Add("Order");
            names.Add("Parameter");
            return names;
        }

        /// <summary>
        /// OcaPropertyID returns the OCA Property ID corresponding
        /// to a property name of class OcaFilterClassical.  Where
        /// not found, the return value is null.
        /// </summary>
        /// <param name="name">
        /// The Property name.
        /// </param>'
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // Matching is exact and case-sensitive. Each name maps to property 4.n, and unknown
            // names fall through to the base chain.
            switch (name)
            {
            case "Frequency":
                return new OcaPropertyID(4, 1);
            case "Passband":
                return new OcaPropertyID(4, 2);
            case "Shape":
                return new OcaPropertyID(4, 3);
            case "Order":
                return new OcaPropertyID(4, 4);
            case "Parameter":
                return new OcaPropertyID(4, 5);
            default:
                return base.GetOcaPropertyID(name);
            }
        }

        /// <summary>
        /// GetOcaPropertyName returns the Property name of class OcaFilterClassical
        /// corresponding to its Property ID.  Where not found, the
        /// return value is null.</param>
        /// <param name="name">The Property ID.</param>
        public override string? GetOcaPropertyName(OcaPropertyID id)
        {
            // A level above 4 lies beyond this class chain and gives null. Levels below 4 are
            // resolved by the inherited classes.
            if (id.DefLevel > 4)
            {
                return null;
            }
            if (id.DefLevel < 4)
            {
                return base.GetOcaPropertyName(id);
            }

            // Indexes 1 to 5 map back to the names in GetOcaPropertyID. Anything else at level 4
            // is null.
            switch (id.PropertyIndex)
            {
            case 1:
                return "Frequency";
            case 2:
                return "Passband";
            case 3:
                return "Shape";
            case 4:
                return "Order";
            case 5:
                return "Parameter";
            default:
                return null;
            }
        }

        /// <summary>
        /// GetAllOcaPropertyNames for OcaFilterClassical.  Short form of OcaPropertyNames.
        /// </summary>
        /// <returns>
        /// GetAllOcaPropertyNames returns the ONo names of the OCA Properties
        /// of this class without setting up a Manager OCA Property
        /// Descriptor for each.  This enables the other code and data in 
        /// memory used with each Descriptor to be omitted from the 
        /// controller where enumerating all Property Descriptors is not needed.
        /// </returns>
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

       /// <summary>
       /// Determines if a certain property exists.
       /// </summary>
       /// <param name="id">Property ID to query</param>
        public async override Task<bool> PropertyExists(OcaPropertyID id)
        {
            // Out-of-range levels answer false without sending anything to the device.
            if (id.DefLevel > 4)
            {
                return false;
            }
            if (id.DefLevel < 4)
            {
                return await base.PropertyExists(id);
            }

            Response response;
            // Each property is probed by calling its getter. Property index n maps to getter
            // method 4.(2n − 1): Frequency 1 → 1, Passband 2 → 3, Shape 3 → 5, Order 4 → 7,
            // Parameter 5 → 9.
            switch (id.PropertyIndex)
            {
            case 1:
                response = await device.SendCommandRrq(
                    ObjectNumber,
                    new OcaMethodID(4, 1),
                    parameters: new Parameters()
                );
                break;
            case 2:
                response = await device.SendCommandRrq(
                    ObjectNumber,
                    new OcaMethodID(4, 3),
                    parameters: new Parameters()
                );
                break;
            case 3:
                response = await device.SendCommandRrq(
                    ObjectNumber,
                    new OcaMethodID(4, 5),
                    parameters: new Parameters()
                );
                break;
            case 4:
                response = await device.SendCommandRrq(
                    ObjectNumber,
                    new OcaMethodID(4, 7),
                    parameters: new Parameters()
                );
                break;
            case 5:
                response = await device.SendCommandRrq(
                    ObjectNumber,
                    new OcaMethodID(4, 9),
                    parameters: new Parameters()
                );
                break;
            default:
                return false;
            }

            // OK means present and NotImplemented means absent. Any other status is thrown rather
            // than read as absent.
            if (response.status == OcaStatus.OK)
            {
                return true;
            }
            
            if (response.status == OcaStatus.NotImplemented) {
                return false;
            }

            throw new CommandError(status: response.status);
        }

    }
}
