/*
 * Acts as a controller-side proxy for one remote dynamics processor. Each accessor encodes its
 * arguments into an OCP1 byte buffer, sends a command that expects a response to the device for
 * this object number with a level-4 method ID, and decodes the reply. Commands come in pairs: a
 * Try method returns the device status, or for getters either that status or the decoded value
 * boxed as object. A plain method awaits the Try method and turns any non-OK status into a
 * CommandError. Getters for ranged values also return optional lower and upper limits, depending
 * on how many parameters the device sent. The name, ID and existence lookups cover the fourteen
 * level-4 properties and pass lower levels to OcaActuatorBase.
 */
#nullable enable
using ZalvaLix.AES70;
using ZalvaLix.AES70.Controller;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller
{
    public class OcaDynamicsBase : OcaActuatorBase
    {
        /// <summary>
        /// The four-element ClassID matches definition level 4, which every OcaMethodID and
        /// OcaPropertyID built in this class uses.
        /// </summary>
        public static readonly ushort[] ClassID = new ushort[] {1, 1, 1, 14};
        public static readonly ushort ClassVersion = 2;

        /// <summary>
        /// Keeps nothing of its own. Every command below is sent through the base's device using
        /// the base's ObjectNumber.
        /// </summary>
        public OcaDynamicsBase(Device device, uint ObjectNumber):base(device, ObjectNumber) {
        }

        // Method GetTriggered 4.1
        public async Task<object> TryGetTriggered()
        {
            // default(Parameters) sends the getter with no arguments. The status in the reply
            // decides whether a value follows.
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), default(Parameters));
            // On a non-OK status no payload is decoded. The status itself is returned instead, so
            // callers tell failure from success by the runtime type of the object.
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            bool Result;
            // The reply carries a single boolean at offset 0. The offset returned by the decoder
            // is not needed, because nothing follows it.
            OCP1.DecodeBoolean(rsp.parameters.data, 0, out Result);
            return Result;
        }

        /// <summary>
        /// Awaits the Try variant and, when it returned an OcaStatus that is not OK, throws
        /// CommandError with that status. Otherwise it unboxes the result to the property's type.
        /// Every other throwing getter and setter in this class repeats this pattern.
        /// </summary>
        public async Task<bool> GetTriggered()
        {
            var result = await TryGetTriggered();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            // Only a decoded bool reaches this cast on the failure-free path, because any non-OK
            // status was thrown above.
            return (bool)result;
        }

        // Method GetDynamicGain 4.2
        public async Task<object> TryGetDynamicGain()
        {
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 2), default(Parameters));
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            float Result;
            // One float at offset 0 is the whole payload. Unlike the ranged getters, no limits are
            // read here.
            OCP1.DecodeSingle(rsp.parameters.data, 0, out Result);
            return Result;
        }

        public async Task<float> GetDynamicGain()
        {
            var result = await TryGetDynamicGain();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (float)result;
        }

        // Method GetFunction 4.3
        public async Task<object> TryGetFunction()
        {
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 3), default(Parameters));
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            OcaDynamicsFunction Result;
            // The enum is decoded by its encoder helper, which reads from offset 0 of the payload.
            EncodersOcaDynamicsFunction.OCP1Decode(rsp.parameters.data, 0, out Result);
            return Result;
        }

        public async Task<OcaDynamicsFunction> GetFunction()
        {
            var result = await TryGetFunction();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (OcaDynamicsFunction)result;
        }

        // Method SetFunction 4.4
        public async Task<OcaStatus> TrySetFunction(OcaDynamicsFunction Func)
        {
            Parameters prms;
            uint At = 0;
            // The buffer is sized to the encoded width of the argument: one byte for this enum.
            // The same sizing rule gives 4 bytes for a float and 8 for an OcaDBr in the setters
            // below.
            byte[] buffer = new byte[0 + 1];
            At = EncodersOcaDynamicsFunction.OCP1Encode(buffer, At, Func);
            // The first argument to Parameters is the argument count the device will read. It is 1
            // here because a single value is sent.
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 4), prms);
            return rsp.status;
        }

        /// <summary>
        /// Throwing form: a status other than OK becomes a CommandError, and success returns
        /// nothing.
        /// </summary>
        public async Task SetFunction(OcaDynamicsFunction Func)
        {
            var result = await TrySetFunction(Func);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetRatio 4.5
        public async Task<object> TryGetRatio()
        {
            Parameters prms;
            // This getter also sends no arguments. prms is reused afterwards to hold the reply's
            // parameters.
            prms = default(Parameters);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 5), prms);
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            // Ranged getters read up to three values in order: the current value, then the lower
            // limit, then the upper limit. They read only as many as the reply's parameter count
            // says were sent.
            prms = rsp.parameters;
            uint At = 0;
            var ParamCount = prms.count;
            float Ratio = 0;
            float Lower = 0;
            float Upper = 0;
            // Counts above 3 are clamped, so any extra parameters in the reply are ignored. For
            // example, a count of 5 decodes three floats and reports 3.
            if (ParamCount > 3) ParamCount = 3;
            // The nesting makes each read depend on the previous one. At advances by 4 after each
            // float, so Lower is read at offset 4 and Upper at offset 8. With a count of 1 only
            // Ratio is decoded, and Lower and Upper keep their initial 0.
            if (ParamCount >= 1)
            {
                At = OCP1.DecodeSingle(prms.data, At, out Ratio);
                if (ParamCount >= 2)
                {
                    At = OCP1.DecodeSingle(prms.data, At, out Lower);
                    if (ParamCount >= 3)
                    {
                        At = OCP1.DecodeSingle(prms.data, At, out Upper);
                    }
                }
            }
            // The clamped count goes into Arguments alongside the values. Callers can then tell a
            // limit of 0 that the device sent from one that was never sent.
            return new Arguments<float, float, float>(ParamCount, Ratio, Lower, Upper);
        }

        /// <summary>
        /// Returns the three-slot Arguments on success. Its count field, not the float values,
        /// shows which limits were present.
        /// </summary>
        public async Task<Arguments<float, float, float>> GetRatio()
        {
            var result = await TryGetRatio();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<float, float, float>)result;
        }

        // Method SetRatio 4.6
        public async Task<OcaStatus> TrySetRatio(float Ratio)
        {
            Parameters prms;
            uint At = 0;
            // A 4-byte buffer holds exactly one single-precision float.
            byte[] buffer = new byte[0 + 4];
            // Only the value is sent. The limits returned by the getter cannot be set through this
            // command.
            At = OCP1.EncodeSingle(buffer, At, Ratio);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 6), prms);
            return rsp.status;
        }

        public async Task SetRatio(float Ratio)
        {
            var result = await TrySetRatio(Ratio);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetThreshold 4.7
        public async Task<object> TryGetThreshold()
        {
            Parameters prms;
            prms = default(Parameters);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 7), prms);
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            prms = rsp.parameters;
            uint At = 0;
            var ParamCount = prms.count;
            // A default OcaDBr is used so that a reply with zero parameters still yields a value
            // for the Arguments slot.
            OcaDBr Threshold = new OcaDBr();
            float Lower = 0;
            float Upper = 0;
            if (ParamCount > 3) ParamCount = 3;
            if (ParamCount >= 1)
            {
                // The threshold is decoded by OcaDBr's own static decoder. The offset it returns
                // is where the float limits begin, so Lower and Upper depend on it being exact.
                At = OcaDBr.OCP1Decode(prms.data, At, out Threshold);
                if (ParamCount >= 2)
                {
                    At = OCP1.DecodeSingle(prms.data, At, out Lower);
                    if (ParamCount >= 3)
                    {
                        At = OCP1.DecodeSingle(prms.data, At, out Upper);
                    }
                }
            }
            // Mixed-type Arguments: the first slot is an OcaDBr, and the two limit slots are plain
            // floats.
            return new Arguments<OcaDBr, float, float>(ParamCount, Threshold, Lower, Upper);
        }

        public async Task<Arguments<OcaDBr, float, float>> GetThreshold()
        {
            var result = await TryGetThreshold();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<OcaDBr, float, float>)result;
        }

        // Method SetThreshold 4.8
        public async Task<OcaStatus> TrySetThreshold(OcaDBr threshold)
        {
            Parameters prms;
            uint At = 0;
            // Eight bytes are reserved for the encoded OcaDBr, which fills the whole buffer.
            byte[] buffer = new byte[0 + 8];
            // OcaDBr encodes itself through an instance method, unlike the enums and floats, which
            // use static helpers.
            At = threshold.OCP1Encode(buffer, At);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 8), prms);
            return rsp.status;
        }

        public async Task SetThreshold(OcaDBr threshold)
        {
            var result = await TrySetThreshold(threshold);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetThresholdPresentationUnits 4.9
        public async Task<object> TryGetThresholdPresentationUnits()
        {
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 9), default(Parameters));
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            OcaPresentationUnit Units;
            // The payload is a single presentation-unit enum at offset 0.
            EncodersOcaPresentationUnit.OCP1Decode(rsp.parameters.data, 0, out Units);
            return Units;
        }

        public async Task<OcaPresentationUnit> GetThresholdPresentationUnits()
        {
            var result = await TryGetThresholdPresentationUnits();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (OcaPresentationUnit)result;
        }

        // Method SetThresholdPresentationUnits 4.10
        public async Task<OcaStatus> TrySetThresholdPresentationUnits(OcaPresentationUnit Units)
        {
            Parameters prms;
            uint At = 0;
            byte[] buffer = new byte[0 + 1];
            // The enum argument fits the 1-byte buffer allocated above.
            At = EncodersOcaPresentationUnit.OCP1Encode(buffer, At, Units);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 10), prms);
            return rsp.status;
        }

        public async Task SetThresholdPresentationUnits(OcaPresentationUnit Units)
        {
            var result = await TrySetThresholdPresentationUnits(Units);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetDetectorLaw 4.11
        public async Task<object> TryGetDetectorLaw()
        {
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 11), default(Parameters));
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            OcaLevelDetectionLaw Law;
            // The payload is a single detection-law enum at offset 0.
            EncodersOcaLevelDetectionLaw.OCP1Decode(rsp.parameters.data, 0, out Law);
            return Law;
        }

        public async Task<OcaLevelDetectionLaw> GetDetectorLaw()
        {
            var result = await TryGetDetectorLaw();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (OcaLevelDetectionLaw)result;
        }

        // Method SetDetectorLaw 4.12
        public async Task<OcaStatus> TrySetDetectorLaw(OcaLevelDetectionLaw Law)
        {
            Parameters prms;
            uint At = 0;
            byte[] buffer = new byte[0 + 1];
            // The detection-law enum is written into a 1-byte buffer, following the same pattern
            // as the other enum setters.
            At = EncodersOcaLevelDetectionLaw.OCP1Encode(buffer, At, Law);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 12), prms);
            return rsp.status;
        }

        public async Task SetDetectorLaw(OcaLevelDetectionLaw Law)
        {
            var result = await TrySetDetectorLaw(Law);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetAttackTime 4.13
        public async Task<object> TryGetAttackTime()
        {
            Parameters prms;
            prms = default(Parameters);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 13), prms);
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            prms = rsp.parameters;
            uint At = 0;
            var ParamCount = prms.count;
            float Time = 0;
            float Lower = 0;
            float Upper = 0;
            if (ParamCount > 3) ParamCount = 3;
            if (ParamCount >= 1)
            {
                // The attack time is the first float, followed by optional lower and upper limits.
                // The decoding steps match the ratio getter.
                At = OCP1.DecodeSingle(prms.data, At, out Time);
                if (ParamCount >= 2)
                {
                    At = OCP1.DecodeSingle(prms.data, At, out Lower);
                    if (ParamCount >= 3)
                    {
                        At = OCP1.DecodeSingle(prms.data, At, out Upper);
                    }
                }
            }
            return new Arguments<float, float, float>(ParamCount, Time, Lower, Upper);
        }

        public async Task<Arguments<float, float, float>> GetAttackTime()
        {
            var result = await TryGetAttackTime();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<float, float, float>)result;
        }

        // Method SetAttackTime 4.14
        public async Task<OcaStatus> TrySetAttackTime(float Time)
        {
            Parameters prms;
            uint At = 0;
            byte[] buffer = new byte[0 + 4];
            // Only the attack time itself is encoded. No limits are sent.
            At = OCP1.EncodeSingle(buffer, At, Time);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 14), prms);
            return rsp.status;
        }

        public async Task SetAttackTime(float Time)
        {
            var result = await TrySetAttackTime(Time);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetReleaseTime 4.15
        public async Task<object> TryGetReleaseTime()
        {
            Parameters prms;
            prms = default(Parameters);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 15), prms);
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            prms = rsp.parameters;
            uint At = 0;
            var ParamCount = prms.count;
            float Time = 0;
            float Lower = 0;
            float Upper = 0;
            if (ParamCount > 3) ParamCount = 3;
            if (ParamCount >= 1)
            {
                // The release time is read the same way as the attack time, with the same defaults
                // of 0 for absent limits.
                At = OCP1.DecodeSingle(prms.data, At, out Time);
                if (ParamCount >= 2)
                {
                    At = OCP1.DecodeSingle(prms.data, At, out Lower);
                    if (ParamCount >= 3)
                    {
                        At = OCP1.DecodeSingle(prms.data, At, out Upper);
                    }
                }
            }
            return new Arguments<float, float, float>(ParamCount, Time, Lower, Upper);
        }

        public async Task<Arguments<float, float, float>> GetReleaseTime()
        {
            var result = await TryGetReleaseTime();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<float, float, float>)result;
        }

        // Method SetReleaseTime 4.16
        public async Task<OcaStatus> TrySetReleaseTime(float Time)
        {
            Parameters prms;
            uint At = 0;
            byte[] buffer = new byte[0 + 4];
            // The single float argument fills the 4-byte buffer exactly.
            At = OCP1.EncodeSingle(buffer, At, Time);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 16), prms);
            return rsp.status;
        }

        public async Task SetReleaseTime(float Time)
        {
            var result = await TrySetReleaseTime(Time);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetHoldTime 4.17
        public async Task<object> TryGetHoldTime()
        {
            Parameters prms;
            prms = default(Parameters);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 17), prms);
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            prms = rsp.parameters;
            uint At = 0;
            var ParamCount = prms.count;
            float Time = 0;
            float Lower = 0;
            float Upper = 0;
            if (ParamCount > 3) ParamCount = 3;
            if (ParamCount >= 1)
            {
                // The hold time follows the same three-value layout as the other time getters.
                At = OCP1.DecodeSingle(prms.data, At, out Time);
                if (ParamCount >= 2)
                {
                    At = OCP1.DecodeSingle(prms.data, At, out Lower);
                    if (ParamCount >= 3)
                    {
                        At = OCP1.DecodeSingle(prms.data, At, out Upper);
                    }
                }
            }
            return new Arguments<float, float, float>(ParamCount, Time, Lower, Upper);
        }

        public async Task<Arguments<float, float, float>> GetHoldTime()
        {
            var result = await TryGetHoldTime();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<float, float, float>)result;
        }

        // Method SetHoldTime 4.18
        public async Task<OcaStatus> TrySetHoldTime(float Time)
        {
            Parameters prms;
            uint At = 0;
            byte[] buffer = new byte[0 + 4];
            // One float argument, encoded at offset 0.
            At = OCP1.EncodeSingle(buffer, At, Time);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 18), prms);
            return rsp.status;
        }

        public async Task SetHoldTime(float Time)
        {
            var result = await TrySetHoldTime(Time);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetDynamicGainFloor 4.19
        public async Task<object> TryGetDynamicGainFloor()
        {
            Parameters prms;
            prms = default(Parameters);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 19), prms);
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            prms = rsp.parameters;
            uint At = 0;
            var ParamCount = prms.count;
            float Limit = 0;
            float Lower = 0;
            float Upper = 0;
            if (ParamCount > 3) ParamCount = 3;
            if (ParamCount >= 1)
            {
                // Floor limit, then its lower and upper bounds. This getter uses method index 19,
                // and PropertyExists probes property 12 with it.
                At = OCP1.DecodeSingle(prms.data, At, out Limit);
                if (ParamCount >= 2)
                {
                    At = OCP1.DecodeSingle(prms.data, At, out Lower);
                    if (ParamCount >= 3)
                    {
                        At = OCP1.DecodeSingle(prms.data, At, out Upper);
                    }
                }
            }
            return new Arguments<float, float, float>(ParamCount, Limit, Lower, Upper);
        }

        public async Task<Arguments<float, float, float>> GetDynamicGainFloor()
        {
            var result = await TryGetDynamicGainFloor();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<float, float, float>)result;
        }

        // Method SetDynamicGainFloor 4.20
        public async Task<OcaStatus> TrySetDynamicGainFloor(float Limit)
        {
            Parameters prms;
            uint At = 0;
            byte[] buffer = new byte[0 + 4];
            // Sets the floor through method index 20. Only the value is sent.
            At = OCP1.EncodeSingle(buffer, At, Limit);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 20), prms);
            return rsp.status;
        }

        public async Task SetDynamicGainFloor(float Limit)
        {
            var result = await TrySetDynamicGainFloor(Limit);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetDynamicGainCeiling 4.21
        public async Task<object> TryGetDynamicGainCeiling()
        {
            Parameters prms;
            prms = default(Parameters);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 21), prms);
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            prms = rsp.parameters;
            uint At = 0;
            var ParamCount = prms.count;
            float Limit = 0;
            float Lower = 0;
            float Upper = 0;
            if (ParamCount > 3) ParamCount = 3;
            if (ParamCount >= 1)
            {
                // Ceiling limit, then its bounds. This getter uses method index 21, and
                // PropertyExists probes property 11 with it.
                At = OCP1.DecodeSingle(prms.data, At, out Limit);
                if (ParamCount >= 2)
                {
                    At = OCP1.DecodeSingle(prms.data, At, out Lower);
                    if (ParamCount >= 3)
                    {
                        At = OCP1.DecodeSingle(prms.data, At, out Upper);
                    }
                }
            }
            return new Arguments<float, float, float>(ParamCount, Limit, Lower, Upper);
        }

        public async Task<Arguments<float, float, float>> GetDynamicGainCeiling()
        {
            var result = await TryGetDynamicGainCeiling();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<float, float, float>)result;
        }

        // Method SetDynamicGainCeiling 4.22
        public async Task<OcaStatus> TrySetDynamicGainCeiling(float Limit)
        {
            Parameters prms;
            uint At = 0;
            byte[] buffer = new byte[0 + 4];
            // Sets the ceiling through method index 22, with a single float.
            At = OCP1.EncodeSingle(buffer, At, Limit);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 22), prms);
            return rsp.status;
        }

        public async Task SetDynamicGainCeiling(float Limit)
        {
            var result = await TrySetDynamicGainCeiling(Limit);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetKneeParameter 4.23
        public async Task<object> TryGetKneeParameter()
        {
            Parameters prms;
            prms = default(Parameters);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 23), prms);
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            prms = rsp.parameters;
            uint At = 0;
            var ParamCount = prms.count;
            float Param = 0;
            float Lower = 0;
            float Upper = 0;
            if (ParamCount > 3) ParamCount = 3;
            if (ParamCount >= 1)
            {
                // Knee parameter, then its optional lower and upper bounds, all floats.
                At = OCP1.DecodeSingle(prms.data, At, out Param);
                if (ParamCount >= 2)
                {
                    At = OCP1.DecodeSingle(prms.data, At, out Lower);
                    if (ParamCount >= 3)
                    {
                        At = OCP1.DecodeSingle(prms.data, At, out Upper);
                    }
                }
            }
            return new Arguments<float, float, float>(ParamCount, Param, Lower, Upper);
        }

        public async Task<Arguments<float, float, float>> GetKneeParameter()
        {
            var result = await TryGetKneeParameter();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<float, float, float>)result;
        }

        // Method SetKneeParameter 4.24
        public async Task<OcaStatus> TrySetKneeParameter(float Parameter)
        {
            Parameters prms;
            uint At = 0;
            byte[] buffer = new byte[0 + 4];
            // One float encoded at offset 0.
            At = OCP1.EncodeSingle(buffer, At, Parameter);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 24), prms);
            return rsp.status;
        }

        public async Task SetKneeParameter(float Parameter)
        {
            var result = await TrySetKneeParameter(Parameter);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method GetSlope 4.25
        public async Task<object> TryGetSlope()
        {
            Parameters prms;
            prms = default(Parameters);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 25), prms);
            if (rsp.status != OcaStatus.OK)
            {
                return rsp.status;
            }
            prms = rsp.parameters;
            uint At = 0;
            var ParamCount = prms.count;
            float Slope = 0;
            float Lower = 0;
            float Upper = 0;
            if (ParamCount > 3) ParamCount = 3;
            if (ParamCount >= 1)
            {
                // Slope, then its optional lower and upper bounds. It has the same layout as the
                // other ranged getters.
                At = OCP1.DecodeSingle(prms.data, At, out Slope);
                if (ParamCount >= 2)
                {
                    At = OCP1.DecodeSingle(prms.data, At, out Lower);
                    if (ParamCount >= 3)
                    {
                        At = OCP1.DecodeSingle(prms.data, At, out Upper);
                    }
                }
            }
            return new Arguments<float, float, float>(ParamCount, Slope, Lower, Upper);
        }

        public async Task<Arguments<float, float, float>> GetSlope()
        {
            var result = await TryGetSlope();
            if (result is OcaStatus)
            {
                var status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (Arguments<float, float, float>)result;
        }

        // Method SetSlope 4.26
        public async Task<OcaStatus> TrySetSlope(float Slope)
        {
            Parameters prms;
            uint At = 0;
            byte[] buffer = new byte[0 + 4];
            // One float encoded at offset 0.
            At = OCP1.EncodeSingle(buffer, At, Slope);
            prms = new Parameters(1, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 26), prms);
            return rsp.status;
        }

        public async Task SetSlope(float Slope)
        {
            var result = await TrySetSlope(Slope);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        // Method SetMultiple 4.27
        public async Task<OcaStatus> TrySetMultiple(OcaBitSet16 Mask, OcaDynamicsFunction Function, OcaDBr Threshold, OcaPresentationUnit ThresholdPresentationUnits, OcaLevelDetectionLaw DetectorLaw, float AttackTime, float ReleaseTime, float HoldTime, float DynamicGainCeiling, float DynamicGainFloor, float Slope, float KneeParameter)
        {
            Parameters prms;
            uint At = 0;
            // The size is the sum of each field's encoded width in sending order: 2 (mask) + 1 + 8
            // + 1 + 1 + 7 × 4 floats = 41 bytes. If a field type or the field list changes, this
            // sum must change with it.
            byte[] buffer = new byte[0 + 2 + 1 + 8 + 1 + 1 + 4 + 4 + 4 + 4 + 4 + 4 + 4];
            // Each encode writes at At and returns the next free offset. The write order therefore
            // fixes the wire layout: mask first, then the fields in the order the device expects.
            At = OCP1.EncodeBitSet16<OcaBitSet16>(buffer, At, Mask);
            At = EncodersOcaDynamicsFunction.OCP1Encode(buffer, At, Function);
            // The threshold encodes itself, taking the 8 bytes from offset 3 to 10.
            At = Threshold.OCP1Encode(buffer, At);
            At = EncodersOcaPresentationUnit.OCP1Encode(buffer, At, ThresholdPresentationUnits);
            At = EncodersOcaLevelDetectionLaw.OCP1Encode(buffer, At, DetectorLaw);
            // The seven floats that follow fill offsets 13 through 40, ending exactly at the
            // 41-byte buffer size.
            At = OCP1.EncodeSingle(buffer, At, AttackTime);
            At = OCP1.EncodeSingle(buffer, At, ReleaseTime);
            At = OCP1.EncodeSingle(buffer, At, HoldTime);
            At = OCP1.EncodeSingle(buffer, At, DynamicGainCeiling);
            At = OCP1.EncodeSingle(buffer, At, DynamicGainFloor);
            At = OCP1.EncodeSingle(buffer, At, Slope);
            At = OCP1.EncodeSingle(buffer, At, KneeParameter);
            // The count is 12 because the mask and all eleven fields are sent, even for fields the
            // mask may not select.
            prms = new Parameters(12, buffer);
            var rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 27), prms);
            return rsp.status;
        }

        /// <summary>
        /// Throwing form of the combined setter. It passes every argument through unchanged and
        /// throws CommandError on any status other than OK.
        /// </summary>
        public async Task SetMultiple(OcaBitSet16 Mask, OcaDynamicsFunction Function, OcaDBr Threshold, OcaPresentationUnit ThresholdPresentationUnits, OcaLevelDetectionLaw DetectorLaw, float AttackTime, float ReleaseTime, float HoldTime, float DynamicGainCeiling, float DynamicGainFloor, float Slope, float KneeParameter)
        {
            var result = await TrySetMultiple(Mask, Function, Threshold, ThresholdPresentationUnits, DetectorLaw, AttackTime, ReleaseTime, HoldTime, DynamicGainCeiling, DynamicGainFloor, Slope, KneeParameter);
            if (result != OcaStatus.OK)
            {
                throw new CommandError(result);
            }
        }

        /// <summary>
        /// This static method hides the base one with new rather than overriding it. Calls made
        /// through the OcaDynamicsBase type get the extended list, and calls made through
        /// OcaActuatorBase get only the base names.
        /// </summary>
        public static new List<string> OcaPropertyNames()
        {
            // The base names come first. The fourteen level-4 names are then appended in
            // property-index order, so position in the added run matches PropertyIndex minus one.
            var names = OcaActuatorBase.OcaPropertyNames();
            names.Add("Triggered");
            names.Add("DynamicGain");
            names.Add("Function");
            names.Add("Ratio");
            names.Add("Threshold");
            names.Add("ThresholdPresentationUnits");
            names.Add("DetectorLaw");
            names.Add("AttackTime");
            names.Add("ReleaseTime");
            names.Add("HoldTime");
            names.Add("DynamicGainCeiling");
            names.Add("DynamicGainFloor");
            names.Add("KneeParameter");
            names.Add("Slope");
            return names;
        }

        /// <summary>
        /// Maps a property ID to its name by definition level.
        /// </summary>
        public override string? GetOcaPropertyName(OcaPropertyID id)
        {
            // Level 4 is this class's own level, so its indexes 1 through 14 are resolved here.
            if (id.DefLevel == 4)
            {
                if (id.PropertyIndex == 1)
                {
                    return "Triggered";
                }
                else if (id.PropertyIndex == 2)
                {
                    return "DynamicGain";
                }
                else if (id.PropertyIndex == 3)
                {
                    return "Function";
                }
                else if (id.PropertyIndex == 4)
                {
                    return "Ratio";
                }
                else if (id.PropertyIndex == 5)
                {
                    return "Threshold";
                }
                else if (id.PropertyIndex == 6)
                {
                    return "ThresholdPresentationUnits";
                }
                else if (id.PropertyIndex == 7)
                {
                    return "DetectorLaw";
                }
                else if (id.PropertyIndex == 8)
                {
                    return "AttackTime";
                }
                else if (id.PropertyIndex == 9)
                {
                    return "ReleaseTime";
                }
                else if (id.PropertyIndex == 10)
                {
                    return "HoldTime";
                }
                else if (id.PropertyIndex == 11)
                {
                    return "DynamicGainCeiling";
                }
                else if (id.PropertyIndex == 12)
                {
                    return "DynamicGainFloor";
                }
                else if (id.PropertyIndex == 13)
                {
                    return "KneeParameter";
                }
                else if (id.PropertyIndex == 14)
                {
                    return "Slope";
                }
                // An unknown index at this class's level has no name. The method returns null
                // without asking the base, because the base does not define level-4 properties.
                return null;
            }
            else if (id.DefLevel > 4)
            {
                // Levels above 4 belong to derived classes, so this class returns null for them.
                return null;
            }
            else
            {
                // Levels below 4 are handed to the base class, which resolves its own level or
                // defers further.
                return base.GetOcaPropertyName(id);
            }
        }

        /// <summary>
        /// The reverse of GetOcaPropertyName: each level-4 name maps to index 1 through 14 in the
        /// same order as the name list.
        /// </summary>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch (name)
            {
                case "Triggered":
                    return new OcaPropertyID(4, 1);
                case "DynamicGain":
                    return new OcaPropertyID(4, 2);
                case "Function":
                    return new OcaPropertyID(4, 3);
                case "Ratio":
                    return new OcaPropertyID(4, 4);
                case "Threshold":
                    return new OcaPropertyID(4, 5);
                case "ThresholdPresentationUnits":
                    return new OcaPropertyID(4, 6);
                case "DetectorLaw":
                    return new OcaPropertyID(4, 7);
                case "AttackTime":
                    return new OcaPropertyID(4, 8);
                case "ReleaseTime":
                    return new OcaPropertyID(4, 9);
                case "HoldTime":
                    return new OcaPropertyID(4, 10);
                case "DynamicGainCeiling":
                    return new OcaPropertyID(4, 11);
                case "DynamicGainFloor":
                    return new OcaPropertyID(4, 12);
                case "KneeParameter":
                    return new OcaPropertyID(4, 13);
                case "Slope":
                    return new OcaPropertyID(4, 14);
                default:
                    // Names not defined here, such as inherited ones, are resolved by the base. A
                    // name no class knows yields whatever the base returns for it.
                    return base.GetOcaPropertyID(name);
            }
        }

        /// <summary>
        /// Instance entry point to the hidden static list. Through this override, a reference typed
        /// as a base class still gets the dynamics names.
        /// </summary>
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

        /// <summary>
        /// Tests whether the device supports a property by sending that property's getter with no
        /// arguments and reading the status. OK means the property exists, NotImplemented means it
        /// does not, and any other status is thrown as CommandError.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            Response rsp;
            // Every getter probe takes no arguments, so one empty parameter set serves all
            // branches.
            Parameters prms = default(Parameters);
            if (id.DefLevel == 4)
            {
                if (id.PropertyIndex == 1)
                {
                    // Properties 1 to 3 are read-only values or simple enums, and their getters
                    // use method indexes 1 to 3.
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 1), prms);
                }
                else if (id.PropertyIndex == 2)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 2), prms);
                }
                else if (id.PropertyIndex == 3)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 3), prms);
                }
                else if (id.PropertyIndex == 4)
                {
                    // From property 4 onward each property has a getter and a setter, so its
                    // getter is method 2n − 3. For example, property 4 (Ratio) → method 5, and
                    // property 10 (HoldTime) → method 17.
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 5), prms);
                }
                else if (id.PropertyIndex == 5)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 7), prms);
                }
                else if (id.PropertyIndex == 6)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 9), prms);
                }
                else if (id.PropertyIndex == 7)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 11), prms);
                }
                else if (id.PropertyIndex == 8)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 13), prms);
                }
                else if (id.PropertyIndex == 9)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 15), prms);
                }
                else if (id.PropertyIndex == 10)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 17), prms);
                }
                else if (id.PropertyIndex == 11)
                {
                    // Property 11 is DynamicGainCeiling, whose getter is method 21, not the 19 the
                    // 2n − 3 rule would give.
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 21), prms);
                }
                else if (id.PropertyIndex == 12)
                {
                    // Property 12 is DynamicGainFloor, whose getter is method 19. This mirrors the
                    // swap above, because the floor and ceiling methods are numbered in the
                    // opposite order to their properties.
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 19), prms);
                }
                else if (id.PropertyIndex == 13)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 23), prms);
                }
                else if (id.PropertyIndex == 14)
                {
                    rsp = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(4, 25), prms);
                }
                else
                {
                    // An index outside 1 to 14 at this level returns false without sending
                    // anything to the device.
                    return false;
                }
                // The status alone decides the answer, and the payload of a successful getter is
                // ignored.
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
                    // Failures other than NotImplemented are not taken as absence. They surface as
                    // CommandError so callers do not mistake a transport or device error for a
                    // missing property.
                    throw new CommandError(rsp.status);
                }
            }
            else if (id.DefLevel > 4)
            {
                // Levels above 4 are not handled at this level, and false is returned without a
                // request.
                return false;
            }
            else
            {
                // Lower levels are probed by the base class's own PropertyExists, using its getter
                // mapping.
                return await base.PropertyExists(id);
            }
        }
    }
}
