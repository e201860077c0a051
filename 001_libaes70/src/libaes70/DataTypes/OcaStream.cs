/*
 * Describes one stream in eleven fields and converts it to and from OCP1 bytes. The wire order is
 * the order in which the fields are declared, not the numbers in their comments. OCP1Decode,
 * OCP1Encode and OCP1EncodedLength all follow that declared order and must be kept in step. The
 * integers, the flag and the two enums have fixed sizes, while the label, the two byte arrays and
 * the nested connector identification vary in size. The enum fields go through
 * EncodersOcaStreamStatus and EncodersOcaStreamType, and the connector identification goes through
 * its own OCP1Decode and OCP1Encode.
 */
using System.Linq;

using System;


namespace ZalvaLix.AES70
{
    /// <summary>
    /// 10.6.10 OcaStream
    /// 
    /// Structure for Stream descriptors
    /// </summary>
    public class OcaStream : OCP1.IDataType
    {
        public ushort ErrorNumber; //00.06
        public byte[] IDAdvertised; //00.04
        public ushort Index; //00.08
        public string Label; //00.02 Only for Source Media Connectors (OcaStreamType.Source).
        public uint LocalConnectorONo; //00.01 Object Number of Receiving (sink) or Sending (source) Media Connector.
        public ushort Priority; //00.09 Only for Source Media Connectors (OcaStreamType.Source).
        public OcaStreamConnectorIdentification RemoteConnectorIdentification; //00.07 Device identification for discovery service of web interface. (For information only)
        public bool Secure; //00.03 (For information only)
        public OcaStreamStatus Status; //00.05 (For information only)
        public byte[] StreamParameters; //00.10 Only for Source Media Connectors (OcaStreamType.Source).
        public OcaStreamType StreamType; //00.11 ‘Source’ designates a stream with media connectors and connection managers for locating other Connection Managers. It may also have a Media Clock (See OcaMediaClockType). ‘Destination’ designates a Media Connector for accessing a stream on another device.
        public OcaStream() { }

        public OcaStream(ushort ErrorNumber, byte[] IDAdvertised, ushort Index, string Label, uint LocalConnectorONo, ushort Priority, OcaStreamConnectorIdentification RemoteConnectorIdentification, bool Secure, OcaStreamStatus Status, byte[] StreamParameters, OcaStreamType StreamType)
        {
            this.ErrorNumber = ErrorNumber;
            this.IDAdvertised = IDAdvertised;
            this.Index = Index;
            this.Label = Label;
            this.LocalConnectorONo = LocalConnectorONo;
            this.Priority = Priority;
            this.RemoteConnectorIdentification = RemoteConnectorIdentification;
            this.Secure = Secure;
            this.Status = Status;
            this.StreamParameters = StreamParameters;
            this.StreamType = StreamType;
        }

        /// <summary>
        /// Each step reads from the position returned by the step before it, so moving one line
        /// shifts every field after it.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, out OcaStream v)
        {
            ushort ErrorNumber;
            pos = OCP1.DecodeUInt16(buffer, pos, out ErrorNumber);
            byte[] IDAdvertised;
            pos = OCP1.DecodeBlob(buffer, pos, out IDAdvertised);
            ushort Index;
            pos = OCP1.DecodeUInt16(buffer, pos, out Index);
            string Label;
            pos = OCP1.DecodeString(buffer, pos, out Label);
            uint LocalConnectorONo;
            pos = OCP1.DecodeUInt32(buffer, pos, out LocalConnectorONo);
            ushort Priority;
            pos = OCP1.DecodeUInt16(buffer, pos, out Priority);
            OcaStreamConnectorIdentification RemoteConnectorIdentification;
            // The nested identification decodes its own four blobs and hands back the position
            // after them.
            pos = OcaStreamConnectorIdentification.OCP1Decode(buffer, pos, out RemoteConnectorIdentification);
            bool Secure;
            pos = OCP1.DecodeBoolean(buffer, pos, out Secure);
            OcaStreamStatus Status;
            pos = EncodersOcaStreamStatus.OCP1Decode(buffer, pos, out Status);
            byte[] StreamParameters;
            pos = OCP1.DecodeBlob(buffer, pos, out StreamParameters);
            OcaStreamType StreamType;
            pos = EncodersOcaStreamType.OCP1Decode(buffer, pos, out StreamType);
            v = new OcaStream(ErrorNumber, IDAdvertised, Index, Label, LocalConnectorONo, Priority, RemoteConnectorIdentification, Secure, Status, StreamParameters, StreamType);
            return pos;
        }

        /// <summary>
        /// The fixed parts add up to 13 bytes: 2, 2, 4 and 2 for the integers, 1 for Secure, and 1
        /// each for Status and StreamType. The remainder depends on the label, the two arrays and
        /// the nested identification.
        /// </summary>
        public uint OCP1EncodedLength()
        {
            uint _len = 0;
            _len += 2;
            _len += OCP1.EncodedLengthBlob(IDAdvertised);
            _len += 2;
            _len += OCP1.EncodedLengthString(Label);
            _len += 4;
            _len += 2;
            _len += RemoteConnectorIdentification.OCP1EncodedLength();
            _len += 1;
            // The constant 1 matches what EncodersOcaStreamStatus.OCP1EncodedLength returns, so
            // the two must change together.
            _len += 1; // hard coded usage of: OCP1.EncodedLength(Status);
            _len += OCP1.EncodedLengthBlob(StreamParameters);
            _len += 1; // hard coded usage of: OCP1.EncodedLength(StreamType);
            return _len;
        }

        public static uint OCP1EncodedLength(OcaStream v)
        {
            return v.OCP1EncodedLength();
        }

        /// <summary>
        /// Writes the fields in the same order OCP1Decode reads them. The buffer needs
        /// OCP1EncodedLength() free bytes starting at pos.
        /// </summary>
        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt16(buffer, pos, ErrorNumber);
            pos = OCP1.EncodeBlob(buffer, pos, IDAdvertised);
            pos = OCP1.EncodeUInt16(buffer, pos, Index);
            pos = OCP1.EncodeString(buffer, pos, Label);
            pos = OCP1.EncodeUInt32(buffer, pos, LocalConnectorONo);
            pos = OCP1.EncodeUInt16(buffer, pos, Priority);
            pos = RemoteConnectorIdentification.OCP1Encode(buffer, pos);
            pos = OCP1.EncodeBoolean(buffer, pos, Secure);
            pos = EncodersOcaStreamStatus.OCP1Encode(buffer, pos, Status);
            pos = OCP1.EncodeBlob(buffer, pos, StreamParameters);
            pos = EncodersOcaStreamType.OCP1Encode(buffer, pos, StreamType);
            return pos;
        }

        public static uint OCP1Encoder(byte[] buffer, uint pos, OcaStream v)
        {
            return v.OCP1Encode(buffer, pos);
        }

        public override bool Equals(object o)
        {
            if (o == null || GetType() != o.GetType())
            {
                return false;
            }
            OcaStream my = (OcaStream)o;
            // object.Equals deals with a null on either side and otherwise calls the
            // identification's own Equals, which compares its four arrays by content. The two byte
            // arrays here are also compared by content, and Label with ordinal string equality.
            return this.ErrorNumber.Equals(my.ErrorNumber)
                && System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(this.IDAdvertised, my.IDAdvertised)
                && this.Index.Equals(my.Index)
                && string.Equals(this.Label, my.Label)
                && this.LocalConnectorONo.Equals(my.LocalConnectorONo)
                && this.Priority.Equals(my.Priority)
                && object.Equals(this.RemoteConnectorIdentification, my.RemoteConnectorIdentification)
                && this.Secure.Equals(my.Secure)
                && this.Status.Equals(my.Status)
                && System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(this.StreamParameters, my.StreamParameters)
                && this.StreamType.Equals(my.StreamType);
        }

        public override int GetHashCode()
        {
            // The byte arrays contribute only their lengths. The hash stays consistent with Equals
            // because equal contents have equal lengths, but arrays such as {1,2} and {3,4} add
            // the same value.
            return this.ErrorNumber.GetHashCode()
                ^ (this.IDAdvertised == null ? 0 : this.IDAdvertised.Length)
                ^ this.Index.GetHashCode()
                ^ this.Label.GetHashCode()
                ^ this.LocalConnectorONo.GetHashCode()
                ^ this.Priority.GetHashCode()
                ^ this.RemoteConnectorIdentification.GetHashCode()
                ^ this.Secure.GetHashCode()
                ^ this.Status.GetHashCode()
                ^ (this.StreamParameters == null ? 0 : this.StreamParameters.Length)
                ^ this.StreamType.GetHashCode();
        }
    }
}
