/*
 * Provides a controller-side proxy for a remote arbitrary-curve filter object. Each accessor sends
 * one request/response command at definition level 4 with a fixed method index and decodes the
 * reply. Try* methods return the device's status instead of throwing, so their result is an
 * object: either an OcaStatus or the decoded value. The matching non-Try methods cast that result
 * or throw CommandError. The name/ID tables and PropertyExists handle level-4 properties here and
 * pass lower levels to OcaActuatorBase.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;


namespace ZalvaLix.AES70.Controller
{
    public class OcaFilterArbitraryCurveBase : OcaActuatorBase
    {
        public static readonly ushort[] ClassID = { 1, 1, 1, 13 };
        public static readonly ushort ClassVersion = 2;

        public OcaFilterArbitraryCurveBase(Device device, UInt32 ObjectNumber)
            : base(device, ObjectNumber)
        {
        }

        /// <summary>
        /// The response data is decoded from offset 0 as a single transfer function. The offset
        /// that OCP1Decode reports is not needed, because only one value is read.
        /// </summary>
        public async System.Threading.Tasks.Task<object> TryGetTransferFunction()
        {
            // Get the value of the TransferFunction property
            Response rsp;
            rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                /* defLevel = */ 4,
                /* methodIndex = */ 1
            ), default(Parameters));

            if (rsp.status != OcaStatus.OK)
                return rsp.status;

            OcaTransferFunction res;
            OcaTransferFunction.OCP1Decode(rsp.parameters.data, 0, out res);
            return res;
        }

        public async System.Threading.Tasks.Task<OcaTransferFunction> GetTransferFunction()
        {
            object res = await TryGetTransferFunction();
            // TryGetTransferFunction returns a status only when it is not OK, so entering this
            // branch always throws. The cast below is reached only with a decoded
            // OcaTransferFunction.
            if(res is OcaStatus status)
            {
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (OcaTransferFunction) res;
        }

        public async System.Threading.Tasks.Task<OcaStatus> TrySetTransferFunction(OcaTransferFunction TransferFunction)
        {
            // Set the value of the TransferFunction property
            Parameters _pa;
            // The buffer is sized to exactly the encoded length of the transfer function, and
            // encoding starts at offset 0.
            byte[] _paramData = new byte [0 + TransferFunction.OCP1EncodedLength()];
            UInt32 _paramDataOffset = 0;

            _paramDataOffset = TransferFunction.OCP1Encode(_paramData, _paramDataOffset);

            // The count of 1 tells the device that the buffer holds one parameter.
            _pa = new Parameters(/*paramCount*/ 1, _paramData);

            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                /* defLevel = */ 4,
                /* methodIndex = */ 2
            ), _pa);

            // For setters, only the status matters; any parameters in the response are ignored.
            return rsp.status;

        }

        public async System.Threading.Tasks.Task SetTransferFunction(OcaTransferFunction TransferFunction)
        {
            OcaStatus status = await TrySetTransferFunction(TransferFunction);
            if (status != OcaStatus.OK)
                throw new CommandError(status);
        }

        public async System.Threading.Tasks.Task<object> TryGetSampleRate()
        {
            // Get the value of the SampleRate property
            Response rsp;
            rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                /* defLevel = */ 4,
                /* methodIndex = */ 3
            ), default(Parameters));

            if (rsp.status != OcaStatus.OK)
                return rsp.status;

            // The device may return fewer than three values. The response's parameter count
            // decides how many are decoded, and any value not sent stays 0.
            byte _retCount = rsp.parameters.count;
            Single _ret_SampleRate;
            Single _ret_LowestSampleRate;
            Single _ret_HighestSampleRate;
            UInt32 _outOffset = 0;

            // Parameters beyond the third are ignored, so the count passed on never exceeds 3.
            if (_retCount > 3) _retCount = 3;

            _ret_SampleRate = _ret_LowestSampleRate = _ret_HighestSampleRate = 0;

            if (_retCount > 0)
            {
                // Each decode starts at the offset returned by the previous one, so the values are
                // read in order. For example, a count of 2 yields SampleRate and LowestSampleRate,
                // HighestSampleRate stays 0, and Arguments receives a count of 2.
                _outOffset = OCP1.DecodeSingle(rsp.parameters.data, _outOffset, out _ret_SampleRate);
                if (_retCount > 1)
                {
                    _outOffset = OCP1.DecodeSingle(rsp.parameters.data, _outOffset, out _ret_LowestSampleRate);
                    if (_retCount > 2)
                    {
                        _outOffset = OCP1.DecodeSingle(rsp.parameters.data, _outOffset, out _ret_HighestSampleRate);
                    }
                }
            }

            return new Arguments<Single, Single, Single>(_retCount, _ret_SampleRate, _ret_LowestSampleRate, _ret_HighestSampleRate);
        }

        public async System.Threading.Tasks.Task<Arguments<Single,Single,Single>> GetSampleRate()
        {
            object res = await TryGetSampleRate();
            if (res is OcaStatus status)
            {
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            // The result is cast only after a non-OK status has thrown; a successful reply is
            // always an Arguments instance.
            return (Arguments<Single,Single,Single>)res;
        }

        public async System.Threading.Tasks.Task<OcaStatus> TrySetSampleRate(Single Rate)
        {
            // Set the value of the SampleRate property
            Parameters _pa;
            // The rate is sent as one Single, so the buffer holds sizeof(Single), which is 4
            // bytes.
            byte[] _paramData = new byte [0 + sizeof(Single)];
            UInt32 _paramDataOffset = 0;

            _paramDataOffset = OCP1.EncodeSingle(_paramData, _paramDataOffset, Rate);

            _pa = new Parameters(/*paramCount*/ 1, _paramData);

            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                /* defLevel = */ 4,
                /* methodIndex = */ 4
            ), _pa);

            return rsp.status;

        }

        public async System.Threading.Tasks.Task SetSampleRate(Single Rate)
        {
            OcaStatus status = await TrySetSampleRate(Rate);
            if (status != OcaStatus.OK)
                throw new CommandError(status);
        }

        public async System.Threading.Tasks.Task<object> TryGetTFMinLength()
        {
            // Get the value of the TFMinLength property
            Response rsp;
            rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                /* defLevel = */ 4,
                /* methodIndex = */ 5
            ), default(Parameters));

            if (rsp.status != OcaStatus.OK)
                return rsp.status;

            UInt16 res;
            // The single UInt16 is read from the start of the response data.
            OCP1.DecodeUInt16(rsp.parameters.data, 0, out res);
            return res;
        }

        public async System.Threading.Tasks.Task<UInt16> GetTFMinLength()
        {
            object res = await TryGetTFMinLength();
            if(res is OcaStatus status)
            {
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            // This unboxes the UInt16 that TryGetTFMinLength boxed. It is reached only after a
            // successful reply.
            return (UInt16) res;
        }

        public async System.Threading.Tasks.Task<object> TryGetTFMaxLength()
        {
            // Get the value of the TFMaxLength property
            Response rsp;
            rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                /* defLevel = */ 4,
                /* methodIndex = */ 6
            ), default(Parameters));

            if (rsp.status != OcaStatus.OK)
                return rsp.status;

            UInt16 res;
            OCP1.DecodeUInt16(rsp.parameters.data, 0, out res);
            return res;
        }

        public async System.Threading.Tasks.Task<UInt16> GetTFMaxLength()
        {
            object res = await TryGetTFMaxLength();
            if(res is OcaStatus status)
            {
                if (status != OcaStatus.OK)
                    throw new CommandError(status);
            }

            return (UInt16) res;
        }

        /// <summary>
        /// This hides the base class's static method. The base names come first, and then this
        /// level's four names are appended in property-index order 1 to 4.
        /// </summary>
        public new static List<string> OcaPropertyNames()
        {
            List<string> props = OcaActuatorBase.OcaPropertyNames();
            props.Add("TransferFunction");
            props.Add("SampleRate");
            props.Add("TFMinLength");
            props.Add("TFMaxLength");
            return props;
        }

        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Levels above 4 have no property here (null), and lower levels are resolved by the
            // base. For example, (4, 2) gives "SampleRate", while (4, 5) falls to the default and
            // gives null.
            if (id.DefLevel > 4) return null;
            else if (id.DefLevel < 4) return base.GetOcaPropertyName(id);

            switch (id.PropertyIndex)
            {
                case 1:
                    return "TransferFunction";
                case 2:
                    return "SampleRate";
                case 3:
                    return "TFMinLength";
                case 4:
                    return "TFMaxLength";
                default:
                    return null;
            }
        }

        /// <summary>
        /// This level's names are checked first; any other name is resolved by the base, which may
        /// return null.
        /// </summary>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch (name)
            {
                case "TransferFunction": return new OcaPropertyID(4, 1);
                case "SampleRate": return new OcaPropertyID(4, 2);
                case "TFMinLength": return new OcaPropertyID(4, 3);
                case "TFMaxLength": return new OcaPropertyID(4, 4);
                default:
                    return base.GetOcaPropertyID(name);
            }
        }

        /// <summary>
        /// The instance override lets code holding a base-typed reference get the full list for
        /// this class, including the inherited names.
        /// </summary>
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

        /// <summary>
        /// Existence is tested by calling the property's getter and reading the status. Property
        /// index i maps to getter method index 2·i−1, so TFMinLength (4, 3) is probed with method
        /// 5.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> PropertyExists(OcaPropertyID id)
        {
            if (id.DefLevel > 4) return false;
            else if (id.DefLevel < 4) return await base.PropertyExists(id);
            Response rsp;
            Parameters _pa;
            // All probed getters take no arguments, so empty parameters are sent.
            _pa = default(Parameters);

            switch (id.PropertyIndex)
            {
                case 1:  // TransferFunction
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                        /* defLevel = */ 4,
                        /* methodIndex = */ 1
                    ), _pa);
                    break;
                case 2:  // SampleRate
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                        /* defLevel = */ 4,
                        /* methodIndex = */ 3
                    ), _pa);
                    break;
                case 3:  // TFMinLength
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                        /* defLevel = */ 4,
                        /* methodIndex = */ 5
                    ), _pa);
                    break;
                case 4:  // TFMaxLength
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(
                        /* defLevel = */ 4,
                        /* methodIndex = */ 6
                    ), _pa);
                    break;
                default:
                    // An unknown index at level 4 returns false without contacting the device.
                    return false;
            }
            // NotImplemented means the device lacks the property, so false is returned. Any other
            // non-OK status throws CommandError instead of reporting absence.
            if (rsp.status == OcaStatus.OK) return true;
            else if (rsp.status == OcaStatus.NotImplemented) return false;
            else throw new CommandError(rsp.status);
        }
    }
}
