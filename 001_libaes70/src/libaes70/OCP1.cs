using System;
using System.Linq;

namespace ZalvaLix.AES70
{
    public struct OcaDBr : OCP1.IDataType
    {
        public float Value;
        public float Ref;

        public OcaDBr(float Value, float Ref)
        {
            this.Value = Value;
            this.Ref = Ref;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaDBr v)
        {
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpValue);
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpRef);
            v = new OcaDBr(tmpValue, tmpRef);
            return pos;
        }

        public uint OCP1EncodedLength() { return 8; }

        public static uint OCP1EncodedLength(OcaDBr v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeSingle(buffer, pos, this.Value);
            pos = OCP1.EncodeSingle(buffer, pos, this.Ref);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaDBr v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaDBr)o;
            return
                this.Value.Equals(other.Value) &&
                this.Ref.Equals(other.Ref);
        }

        public override int GetHashCode()
        {
            return
                this.Value.GetHashCode() ^
                this.Ref.GetHashCode();
        }

        public static implicit operator float(OcaDBr v)
        {
            return v.Value;
        }
    }

    public struct OcaImpedance : OCP1.IDataType
    {
        public float Magnitude;
        public float Phase;

        public OcaImpedance(float Magnitude, float Phase)
        {
            this.Magnitude = Magnitude;
            this.Phase = Phase;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaImpedance v)
        {
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpMagnitude);
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpPhase);
            v = new OcaImpedance(tmpMagnitude, tmpPhase);
            return pos;
        }

        public uint OCP1EncodedLength() { return 8; }

        public static uint OCP1EncodedLength(OcaImpedance v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeSingle(buffer, pos, this.Magnitude);
            pos = OCP1.EncodeSingle(buffer, pos, this.Phase);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaImpedance v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaImpedance)o;
            return
                this.Magnitude.Equals(other.Magnitude) &&
                this.Phase.Equals(other.Phase);
        }

        public override int GetHashCode()
        {
            return
                this.Magnitude.GetHashCode() ^
                this.Phase.GetHashCode();
        }
    }

    public static class EncodersOcaMuteState
    {
        public static uint OCP1EncodedLength(OcaMuteState v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaMuteState v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 1 && tmp <= 2)
                v = (OcaMuteState)tmp;
            else
                v = OcaMuteState._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaMuteState v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaPolarityState
    {
        public static uint OCP1EncodedLength(OcaPolarityState v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPolarityState v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 1 && tmp <= 2)
                v = (OcaPolarityState)tmp;
            else
                v = OcaPolarityState._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaPolarityState v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaDelayUnit
    {
        public static uint OCP1EncodedLength(OcaDelayUnit v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaDelayUnit v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 1 && tmp <= 8)
                v = (OcaDelayUnit)tmp;
            else
                v = OcaDelayUnit._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaDelayUnit v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }

    public struct OcaDelayValue : OCP1.IDataType
    {
        /// <summary>
        /// Delay Value in specified units
        /// </summary>
        public float DelayValue;
        public OcaDelayUnit DelayUnit;

        public OcaDelayValue(float DelayValue, OcaDelayUnit DelayUnit)
        {
            this.DelayValue = DelayValue;
            this.DelayUnit = DelayUnit;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaDelayValue v)
        {
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpDelayValue);
            pos = EncodersOcaDelayUnit.OCP1Decode(buffer, pos, out OcaDelayUnit tmpDelayUnit);
            v = new OcaDelayValue(tmpDelayValue, tmpDelayUnit);
            return pos;
        }

        public uint OCP1EncodedLength() { return 5; }

        public static uint OCP1EncodedLength(OcaDelayValue v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeSingle(buffer, pos, this.DelayValue);
            pos = EncodersOcaDelayUnit.OCP1Encode(buffer, pos, this.DelayUnit);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaDelayValue v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaDelayValue)o;
            return
                this.DelayValue.Equals(other.DelayValue) &&
                this.DelayUnit.Equals(other.DelayUnit);
        }

        public override int GetHashCode()
        {
            return
                this.DelayValue.GetHashCode() ^
                this.DelayUnit.GetHashCode();
        }
    }

    public class OcaTransferFunction : OCP1.IDataType
    {
        /// <summary>
        /// Array of frequency data points in Hz
        /// </summary>
        public float[] Frequency;
        /// <summary>
        /// Corresponding amplitude levels for the frequencies listed in Frequency
        /// </summary>
        public float[] Amplitude;
        /// <summary>
        /// Corresponding phase shifts for the frequencies listed in Frequency
        /// </summary>
        public float[] Phase;

        public OcaTransferFunction() { }

        public OcaTransferFunction(float[] Frequency, float[] Amplitude, float[] Phase)
        {
            this.Frequency = Frequency;
            this.Amplitude = Amplitude;
            this.Phase = Phase;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaTransferFunction v)
        {
            pos = OCP1.DecodeArray(buffer, pos, out float[] tmpFrequency, OCP1.DecodeSingle);
            pos = OCP1.DecodeArray(buffer, pos, out float[] tmpAmplitude, OCP1.DecodeSingle);
            pos = OCP1.DecodeArray(buffer, pos, out float[] tmpPhase, OCP1.DecodeSingle);
            v = new OcaTransferFunction(tmpFrequency, tmpAmplitude, tmpPhase);
            return pos;
        }

        public uint OCP1EncodedLength()
        {
            int length = 0
            + 2 + this.Frequency.Length * 4
            + 2 + this.Amplitude.Length * 4
            + 2 + this.Phase.Length * 4;
            return (uint)length;
        }

        public static uint OCP1EncodedLength(OcaTransferFunction v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeArray(buffer, pos, this.Frequency, OCP1.EncodeSingle);
            pos = OCP1.EncodeArray(buffer, pos, this.Amplitude, OCP1.EncodeSingle);
            pos = OCP1.EncodeArray(buffer, pos, this.Phase, OCP1.EncodeSingle);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaTransferFunction v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType() ))
                return false;

            var other = (OcaTransferFunction)o;
            return
                this.Frequency.Equals(other.Frequency) &&
                this.Amplitude.Equals(other.Amplitude) &&
                this.Phase.Equals(other.Phase);
        }

        public override int GetHashCode()
        {
            return
                this.Frequency.GetHashCode() ^
                this.Amplitude.GetHashCode() ^
                this.Phase.GetHashCode(); ;
        }
    }

    public static class EncodersOcaClassicalFilterShape
    {
        public static uint OCP1EncodedLength(OcaClassicalFilterShape v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaClassicalFilterShape v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 1 && tmp <= 4)
                v = (OcaClassicalFilterShape)tmp;
            else
                v = OcaClassicalFilterShape._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaClassicalFilterShape v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaFilterPassband
    {
        public static uint OCP1EncodedLength(OcaFilterPassband v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaFilterPassband v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 1 && tmp <= 5)
                v = (OcaFilterPassband)tmp;
            else
                v = OcaFilterPassband._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaFilterPassband v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaParametricEQShape
    {
        public static uint OCP1EncodedLength(OcaParametricEQShape v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaParametricEQShape v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 0 && tmp <= 12)
                v = (OcaParametricEQShape)tmp;
            else
                v = OcaParametricEQShape._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaParametricEQShape v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaDynamicsFunction
    {
        public static uint OCP1EncodedLength(OcaDynamicsFunction v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaDynamicsFunction v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 0 && tmp <= 4)
                v = (OcaDynamicsFunction)tmp;
            else
                v = OcaDynamicsFunction._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaDynamicsFunction v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }

    public class OcaPilotToneDetectorSpec : OCP1.IDataType
    {
        public OcaDBr Threshold;

        /// <summary>
        /// Hz
        /// </summary>
        public float Frequency;

        /// <summary>
        /// ms
        /// </summary>
        public uint PollInterval;

        public OcaPilotToneDetectorSpec() { }

        public OcaPilotToneDetectorSpec(OcaDBr Threshold, float Frequency, uint PollInterval)
        {
            this.Threshold = Threshold;
            this.Frequency = Frequency;
            this.PollInterval = PollInterval;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPilotToneDetectorSpec v)
        {
            pos = OcaDBr.OCP1Decode(buffer, pos, out OcaDBr tmpThreshold);
            pos = OCP1.DecodeSingle(buffer, pos, out float tmpFrequency);
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpPollInterval);
            v = new OcaPilotToneDetectorSpec(tmpThreshold, tmpFrequency, tmpPollInterval);
            return pos;
        }

        public uint OCP1EncodedLength() { return (uint)(0 + 8 + 4 + 4); }

        public static uint OCP1EncodedLength(OcaPilotToneDetectorSpec v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = this.Threshold.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeSingle(buffer, pos, this.Frequency);
            pos = OCP1.EncodeUInt32(buffer, pos, this.PollInterval);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaPilotToneDetectorSpec v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaPilotToneDetectorSpec)o;
            return
                this.Threshold.Equals(other.Threshold) &&
                this.Frequency.Equals(other.Frequency) &&
                this.PollInterval.Equals(other.PollInterval);
        }

        public override int GetHashCode()
        {
            return
                this.Threshold.GetHashCode() ^
                this.Frequency.GetHashCode() ^
                this.PollInterval.GetHashCode();
        }
    }

    public static class EncodersOcaWaveformType
    {
        public static uint OCP1EncodedLength(OcaWaveformType v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaWaveformType v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 0 && tmp <= 7)
                v = (OcaWaveformType)tmp;
            else
                v = OcaWaveformType._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaWaveformType v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaSweepType
    {
        public static uint OCP1EncodedLength(OcaSweepType v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaSweepType v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 0 && tmp <= 2)
                v = (OcaSweepType)tmp;
            else
                v = OcaSweepType._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaSweepType v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaUnitOfMeasure
    {
        public static uint OCP1EncodedLength(OcaUnitOfMeasure v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaUnitOfMeasure v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 0 && tmp <= 5)
                v = (OcaUnitOfMeasure)tmp;
            else
                v = OcaUnitOfMeasure._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaUnitOfMeasure v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaPresentationUnit
    {
        public static uint OCP1EncodedLength(OcaPresentationUnit v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPresentationUnit v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 0 && tmp <= 2)
                v = (OcaPresentationUnit)tmp;
            else
                v = OcaPresentationUnit._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaPresentationUnit v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaLevelDetectionLaw
    {
        public static uint OCP1EncodedLength(OcaLevelDetectionLaw v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLevelDetectionLaw v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 0 && tmp <= 2)
                v = (OcaLevelDetectionLaw)tmp;
            else
                v = OcaLevelDetectionLaw._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaLevelDetectionLaw v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaSensorReadingState
    {
        public static uint OCP1EncodedLength(OcaSensorReadingState v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaSensorReadingState v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 0 && tmp <= 4)
                v = (OcaSensorReadingState)tmp;
            else
                v = OcaSensorReadingState._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaSensorReadingState v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }
    public static class EncodersOcaLevelMeterLaw
    {
        public static uint OCP1EncodedLength(OcaLevelMeterLaw v) { return 1; }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaLevelMeterLaw v)
        {
            byte tmp;
            pos = OCP1.DecodeUInt8(buffer, pos, out tmp);
            if (tmp >= 1 && tmp <= 128)
                v = (OcaLevelMeterLaw)tmp;
            else
                v = OcaLevelMeterLaw._Invalid;
            return pos;
        }

        public static uint OCP1Encode(byte[] buffer, uint pos, OcaLevelMeterLaw v)
        { return OCP1.EncodeUInt8(buffer, pos, (byte)v); }
    }

    public class OcaBlockMember : OCP1.IDataType
    {

        /// <summary>
        /// Class identification and object number of the member object
        /// </summary>
        public OcaObjectIdentification MemberObjectIdentification;

        /// <summary>
        /// Object number of the object containing the member object (for nested blocks); 1 if the block is unnested
        /// </summary>
        public uint ContainerObjectNumber;

        public OcaBlockMember() { }

        public OcaBlockMember(OcaObjectIdentification MemberObjectIdentification, uint ContainerObjectNumber)
        {
            this.MemberObjectIdentification = MemberObjectIdentification;
            this.ContainerObjectNumber = ContainerObjectNumber;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaBlockMember v)
        {
            pos = OcaObjectIdentification.OCP1Decode(buffer, pos, out OcaObjectIdentification tmpMemberObjectIdentification);
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpContainerObjectNumber);
            v = new OcaBlockMember(tmpMemberObjectIdentification, tmpContainerObjectNumber);
            return pos;
        }

        public uint OCP1EncodedLength()
        {
            uint length = 0
            + this.MemberObjectIdentification.OCP1EncodedLength()
            + 4;
            return (uint)length;
        }

        public static uint OCP1EncodedLength(OcaBlockMember v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = this.MemberObjectIdentification.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeUInt32(buffer, pos, this.ContainerObjectNumber);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaBlockMember v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaBlockMember)o;
            return
                this.MemberObjectIdentification.Equals(other.MemberObjectIdentification) &&
                this.ContainerObjectNumber.Equals(other.ContainerObjectNumber);
        }

        public override int GetHashCode()
        {
            return
                this.MemberObjectIdentification.GetHashCode() ^
                this.ContainerObjectNumber.GetHashCode();
        }
    }

    public class OcaPort : OCP1.IDataType
    {
        /// <summary>
        /// Object number of the object to which the port belongs
        /// </summary>
        public uint Owner;

        /// <summary>
        /// Mode and index of the port
        /// </summary>
        public OcaPortID ID;

        /// <summary>
        /// Name of the port
        /// </summary>
        public string Name;

        public OcaPort()
        {
        }

        public OcaPort(uint Owner, OcaPortID ID, string Name)
        {
            this.Owner = Owner;
            this.ID = ID;
            this.Name = Name;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaPort v)
        {
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpOwner);
            pos = OcaPortID.OCP1Decode(buffer, pos, out OcaPortID tmpID);
            pos = OCP1.DecodeString(buffer, pos, out string tmpName);
            v = new OcaPort(tmpOwner, tmpID, tmpName);
            return pos;
        }

        public uint OCP1EncodedLength()
        {
            uint length = 0
            + 4
            + 3
            + OCP1.EncodedLengthString(this.Name);
            return (uint)length;
        }

        public static uint OCP1EncodedLength(OcaPort v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, this.Owner);
            pos = this.ID.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeString(buffer, pos, this.Name);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaPort v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaPort)o;
            return
                this.Owner.Equals(other.Owner) &&
                this.ID.Equals(other.ID) &&
                this.Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return
                this.Owner.GetHashCode() ^
                this.ID.GetHashCode() ^
                this.Name.GetHashCode();
        }
    }

    public class OcaSignalPath : OCP1.IDataType
    {
        /// <summary>
        /// Identification of the source port of the signal path
        /// </summary>
        public OcaPort SourcePort;

        /// <summary>
        /// Identification of the sink port of the signal path
        /// </summary>
        public OcaPort SinkPort;

        public OcaSignalPath() { }

        public OcaSignalPath(OcaPort SourcePort, OcaPort SinkPort)
        {
            this.SourcePort = SourcePort;
            this.SinkPort = SinkPort;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaSignalPath v)
        {
            pos = OcaPort.OCP1Decode(buffer, pos, out OcaPort tmpSourcePort);
            pos = OcaPort.OCP1Decode(buffer, pos, out OcaPort tmpSinkPort);
            v = new OcaSignalPath(tmpSourcePort, tmpSinkPort);
            return pos;
        }

        public uint OCP1EncodedLength() { return 0 + this.SourcePort.OCP1EncodedLength() + this.SinkPort.OCP1EncodedLength(); }

        public static uint OCP1EncodedLength(OcaSignalPath v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = this.SourcePort.OCP1Encode(buffer, pos);
            pos = this.SinkPort.OCP1Encode(buffer, pos);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaSignalPath v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaSignalPath)o;
            return
                this.SourcePort.Equals(other.SourcePort) &&
                this.SinkPort.Equals(other.SinkPort);
        }

        public override int GetHashCode()
        {
            return
                this.SourcePort.GetHashCode() ^
                this.SinkPort.GetHashCode();
        }
    }

    public class OcaProtoObjectIdentification : OCP1.IDataType
    {
        public uint POno;

        /// <summary>
        /// The Class identification of objects of the prototype
        /// </summary>
        public OcaClassIdentification ClassIdentification;

        public OcaProtoObjectIdentification() { }

        public OcaProtoObjectIdentification(uint POno, OcaClassIdentification ClassIdentification)
        {
            this.POno = POno;
            this.ClassIdentification = ClassIdentification;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaProtoObjectIdentification v)
        {
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpPOno);
            pos = OcaClassIdentification.OCP1Decode(buffer, pos, out OcaClassIdentification tmpClassIdentification);
            v = new OcaProtoObjectIdentification(tmpPOno, tmpClassIdentification);
            return pos;
        }

        public uint OCP1EncodedLength() { return 0 + 4 + this.ClassIdentification.OCP1EncodedLength(); }

        public static uint OCP1EncodedLength(OcaProtoObjectIdentification v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, this.POno);
            pos = this.ClassIdentification.OCP1Encode(buffer, pos);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaProtoObjectIdentification v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaProtoObjectIdentification)o;
            return
                this.POno.Equals(other.POno) &&
                this.ClassIdentification.Equals(other.ClassIdentification);
        }

        public override int GetHashCode()
        {
            return
                this.POno.GetHashCode() ^
                this.ClassIdentification.GetHashCode();
        }
    }

    public struct OcaProtoPortID : OCP1.IDataType
    {
        /// <summary>
        /// The mode of the port defined by the prototype.
        /// </summary>
        public OcaPortMode Mode;

        /// <summary>
        /// The index of the port defined by the prototype.
        /// </summary>
        public ushort Index;

        public OcaProtoPortID(OcaPortMode Mode, ushort Index)
        {
            this.Mode = Mode;
            this.Index = Index;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaProtoPortID v)
        {
            pos = EncodersOcaPortMode.OCP1Decode(buffer, pos, out OcaPortMode tmpMode);
            pos = OCP1.DecodeUInt16(buffer, pos, out ushort tmpIndex);
            v = new OcaProtoPortID(tmpMode, tmpIndex);
            return pos;
        }

        public uint OCP1EncodedLength() { return 3; }

        public static uint OCP1EncodedLength(OcaProtoPortID v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = EncodersOcaPortMode.OCP1Encode(buffer, pos, this.Mode);
            pos = OCP1.EncodeUInt16(buffer, pos, this.Index);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaProtoPortID v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaProtoPortID)o;
            return
                this.Mode.Equals(other.Mode) &&
                this.Index.Equals(other.Index);
        }

        public override int GetHashCode()
        {
            return
                this.Mode.GetHashCode() ^
                this.Index.GetHashCode();
        }
    }

    public class OcaProtoPort : OCP1.IDataType
    {
        /// <summary>
        /// Object number of the Prototype object to which the port belongs
        /// </summary>
        public uint Owner;

        /// <summary>
        /// Mode and index of the port
        /// </summary>
        public OcaProtoPortID ProtoID;

        /// <summary>
        /// Name of the port
        /// </summary>
        public string Name;

        public OcaProtoPort()
        {
        }

        public OcaProtoPort(uint Owner, OcaProtoPortID ProtoID, string Name)
        {
            this.Owner = Owner;
            this.ProtoID = ProtoID;
            this.Name = Name;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaProtoPort v)
        {
            pos = OCP1.DecodeUInt32(buffer, pos, out uint tmpOwner);
            pos = OcaProtoPortID.OCP1Decode(buffer, pos, out OcaProtoPortID tmpProtoID);
            pos = OCP1.DecodeString(buffer, pos, out string tmpName);
            v = new OcaProtoPort(tmpOwner, tmpProtoID, tmpName);
            return pos;
        }

        public uint OCP1EncodedLength()
        {
            uint length = 0
            + 4
            + 3
            + OCP1.EncodedLengthString(this.Name);
            return (uint)length;
        }

        public static uint OCP1EncodedLength(OcaProtoPort v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, this.Owner);
            pos = this.ProtoID.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeString(buffer, pos, this.Name);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaProtoPort v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaProtoPort)o;
            return
                this.Owner.Equals(other.Owner) &&
                this.ProtoID.Equals(other.ProtoID) &&
                this.Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return
                this.Owner.GetHashCode() ^
                this.ProtoID.GetHashCode() ^
                this.Name.GetHashCode();
        }
    }

    public class OcaProtoSignalPath : OCP1.IDataType
    {
        /// <summary>
        /// Identification of the source Prototype port of the signal path
        /// </summary>
        public OcaProtoPort SourceProtoPort;

        /// <summary>
        /// Identification of the sink Prototype port of the signal path
        /// </summary>
        public OcaProtoPort SinkProtoPort;

        public OcaProtoSignalPath() { }

        public OcaProtoSignalPath(OcaProtoPort SourceProtoPort, OcaProtoPort SinkProtoPort)
        {
            this.SourceProtoPort = SourceProtoPort;
            this.SinkProtoPort = SinkProtoPort;
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaProtoSignalPath v)
        {
            pos = OcaProtoPort.OCP1Decode(buffer, pos, out OcaProtoPort tmpSourceProtoPort);
            pos = OcaProtoPort.OCP1Decode(buffer, pos, out OcaProtoPort tmpSinkProtoPort);
            v = new OcaProtoSignalPath(tmpSourceProtoPort, tmpSinkProtoPort);
            return pos;
        }

        public uint OCP1EncodedLength() { return 0 + this.SourceProtoPort.OCP1EncodedLength() + this.SinkProtoPort.OCP1EncodedLength(); }

        public static uint OCP1EncodedLength(OcaProtoSignalPath v)
        {
            return v.OCP1EncodedLength();
        }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = this.SourceProtoPort.OCP1Encode(buffer, pos);
            pos = this.SinkProtoPort.OCP1Encode(buffer, pos);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaProtoSignalPath v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if ((o == null) || (GetType() != o.GetType()))
                return false;

            var other = (OcaProtoSignalPath)o;
            return
                this.SourceProtoPort.Equals(other.SourceProtoPort) &&
                this.SinkProtoPort.Equals(other.SinkProtoPort);
        }

        public override int GetHashCode()
        {
            return
                this.SourceProtoPort.GetHashCode() ^
                this.SinkProtoPort.GetHashCode();
        }
    }
}
