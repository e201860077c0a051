/*
 * Defines the OCP.1 protocol data units a controller sends and receives: commands with or without
 * a required response, responses, notifications and keepalives, plus the byte-sized OCA
 * enumerations they and other code use. Each unit reports its PDU type byte, the number of bytes
 * it encodes to, and writes itself into a caller-supplied buffer at a position, returning the
 * position just past what it wrote. So a caller sizes the buffer from OCP1EncodedLength before
 * calling OCP1Encode. The static OCP1Decode methods read a unit between pos and end, check the
 * declared size against both a minimum header length and end, and throw ProtocolError when it does
 * not fit. Parameters carries an already-encoded parameter blob with its count, so these classes
 * never look inside it.
 */
using ZalvaLix.AES70.Controller;

namespace ZalvaLix.AES70
{
    /// <summary>
    /// Type codes returned by GetPDUType on each unit class; Command uses 0, CommandRrq 1,
    /// Notification 2, Response 3 and Keepalive 4.
    /// </summary>
    public static class PDU
    {
        public const byte CMD = 0;
        public const byte CMD_RRQ = 1;
        public const byte NTF = 2;
        public const byte RSP = 3;
        public const byte KEEPALIVE = 4;
    }

    /// <summary>
    /// Contract shared by every unit: OCP1EncodedLength must equal the number of bytes OCP1Encode
    /// writes, and OCP1Encode returns pos advanced by exactly that amount.
    /// </summary>
    public interface PDUType
    {
        public byte GetPDUType();

        public uint OCP1EncodedLength();
        public uint OCP1Encode(byte[] buffer, uint pos);
    }

    public enum Sync : byte
    {
        OCP1 = 0x3B,
    }

    /// <summary>
    /// Thrown by the decoders in this file when a declared size is below the fixed header length,
    /// runs past end, or, for keepalives, has an unsupported body length.
    /// </summary>
    public class ProtocolError : Exception
    {
        public ProtocolError(string message) : base(message) { }
    }

    public class CommandError : Exception
    {
        public OcaStatus Status { get; }

        /// <summary>
        /// The message uses the enum's name for the status; because OK shares 0 with _Min, and
        /// other members share values with _Min or _Max, the name shown for such a status may be
        /// the alias.
        /// </summary>
        public CommandError(OcaStatus status) : base($"Command failed with status {status}.")
        {
            Status = status;
        }
    }

    /// <summary>
    /// A command that expects no response: size, handle, target ONo, method ID, parameter count and parameters.
    /// </summary>
    public class Command : PDUType
    {
        /// <summary>
        /// CommandRrq hides this with its own constant, so code reading Command.PDUTypeValue or
        /// CommandRrq.PDUTypeValue statically gets the value of the named type, while GetPDUType,
        /// being virtual, gives the right one through a Command reference.
        /// </summary>
        public const byte PDUTypeValue = PDU.CMD;
        /// <summary>
        /// The 17 header bytes are the size field, handle, target, method ID and count byte; the
        /// size written on the wire counts the size field itself.
        /// </summary>
        protected const uint HeaderLength = 17;

        public uint handle;
        public uint target;
        public OcaMethodID method;
        public Parameters parameters;

        public Command(uint handle, uint target, OcaMethodID method, Parameters parameters)
        {
            this.handle = handle;
            this.target = target;
            this.method = method;
            // A null argument becomes an empty Parameters, so OCP1EncodedLength and OCP1Encode can
            // read parameters.data without a null check.
            this.parameters = parameters ?? new Parameters();
        }

        public virtual byte GetPDUType() { return PDUTypeValue; }

        /// <summary>
        /// With 5 bytes of parameter data the result is 17 + 5 = 22, the same value OCP1Encode
        /// writes as the leading size.
        /// </summary>
        public uint OCP1EncodedLength() { return HeaderLength + (uint)parameters.data.Length; }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, OCP1EncodedLength());
            pos = OCP1.EncodeUInt32(buffer, pos, handle);
            pos = OCP1.EncodeUInt32(buffer, pos, target);
            pos = method.OCP1Encode(buffer, pos);
            // The count is written as stored and is not compared with the data; it only tells the
            // receiver how many parameters the blob holds.
            pos = OCP1.EncodeUInt8(buffer, pos, parameters.count);
            // The data goes out with no length prefix; a decoder recovers its length from the size
            // field instead.
            return OCP1.EncodeBlobFixedLen(buffer, pos, parameters.data, (uint)parameters.data.Length);
        }

        /// <summary>
        /// Shared by Command and CommandRrq because both have the same wire layout; only the PDU
        /// type, known to the caller, tells them apart.
        /// </summary>
        protected static uint DecodeFields(byte[] buffer, uint pos, uint end, out uint handle, out uint target, out OcaMethodID method, out Parameters parameters)
        {
            uint start = pos;
            pos = OCP1.DecodeUInt32(buffer, pos, out uint size);
            // Rejects a size too small to hold the header or one reaching past end. Example: start
            // 0, size 22, end 30 passes; size 12 or size 40 throws.
            if (size < HeaderLength || start + size > end)
                throw new ProtocolError("Bad command size.");
            pos = OCP1.DecodeUInt32(buffer, pos, out handle);
            pos = OCP1.DecodeUInt32(buffer, pos, out target);
            pos = OcaMethodID.OCP1Decode(buffer, pos, out method);
            pos = OCP1.DecodeUInt8(buffer, pos, out byte count);
            // The data length is whatever the declared size leaves after the header: for start 0
            // and size 22, pos is 17 here and 5 bytes are read.
            pos = OCP1.DecodeBlobFixedLen(buffer, pos, out byte[] data, start + size - pos);
            parameters = new Parameters(count, data);
            // The returned position is start + size, so a caller holding several PDUs in one
            // buffer can decode the next one from here.
            return pos;
        }

        /// <summary>
        /// Builds a plain Command; a CMD_RRQ unit must go through CommandRrq.OCP1Decode to keep its
        /// type.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, uint end, out Command value)
        {
            pos = DecodeFields(buffer, pos, end, out uint handle, out uint target, out OcaMethodID method, out Parameters parameters);
            value = new Command(handle, target, method, parameters);
            return pos;
        }
    }

    /// <summary>
    /// A command that expects a response with the same handle.
    /// </summary>
    public class CommandRrq : Command
    {
        public new const byte PDUTypeValue = PDU.CMD_RRQ;

        public CommandRrq(uint handle, uint target, OcaMethodID method, Parameters parameters) : base(handle, target, method, parameters) { }

        public override byte GetPDUType() { return PDUTypeValue; }

        public static uint OCP1Decode(byte[] buffer, uint pos, uint end, out CommandRrq value)
        {
            pos = DecodeFields(buffer, pos, end, out uint handle, out uint target, out OcaMethodID method, out Parameters parameters);
            value = new CommandRrq(handle, target, method, parameters);
            return pos;
        }
    }

    /// <summary>
    /// The response to a CommandRrq: size, handle, status, parameter count and parameters.
    /// </summary>
    public class Response : PDUType
    {
        public const byte PDUTypeValue = PDU.RSP;
        /// <summary>
        /// Ten header bytes: the size field, handle, one status byte and the count byte.
        /// </summary>
        private const uint HeaderLength = 10;

        public uint handle;
        public OcaStatus status;
        /// <summary>
        /// The initializer keeps parameters non-null when the parameterless constructor is used and
        /// fields are set later.
        /// </summary>
        public Parameters parameters = new Parameters();

        public Response() { }

        public Response(uint handle, OcaStatus status, Parameters parameters)
        {
            this.handle = handle;
            this.status = status;
            this.parameters = parameters ?? new Parameters();
        }

        public byte GetPDUType() { return PDUTypeValue; }

        public uint OCP1EncodedLength() { return HeaderLength + (uint)parameters.data.Length; }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, OCP1EncodedLength());
            pos = OCP1.EncodeUInt32(buffer, pos, handle);
            // The status travels as a single byte, matching the byte-based OcaStatus enum.
            pos = OCP1.EncodeUInt8(buffer, pos, (byte)status);
            pos = OCP1.EncodeUInt8(buffer, pos, parameters.count);
            return OCP1.EncodeBlobFixedLen(buffer, pos, parameters.data, (uint)parameters.data.Length);
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, uint end, out Response value)
        {
            uint start = pos;
            pos = OCP1.DecodeUInt32(buffer, pos, out uint size);
            if (size < HeaderLength || start + size > end)
                throw new ProtocolError("Bad response size.");
            pos = OCP1.DecodeUInt32(buffer, pos, out uint handle);
            pos = OCP1.DecodeUInt8(buffer, pos, out byte status);
            pos = OCP1.DecodeUInt8(buffer, pos, out byte count);
            pos = OCP1.DecodeBlobFixedLen(buffer, pos, out byte[] data, start + size - pos);
            // The status byte is cast without a range check, so a value with no OcaStatus name is
            // kept as its number.
            value = new Response(handle, (OcaStatus)status, new Parameters(count, data));
            return pos;
        }
    }

    /// <summary>
    /// An event notification: size, target ONo, method ID, parameter count (2), the context blob, the event and
    /// the event data. <c>parameters</c> holds the event data only.
    /// </summary>
    public class Notification : PDUType
    {
        public const byte PDUTypeValue = PDU.NTF;
        private const uint HeaderLength = 23;

        public uint target;
        public OcaMethodID method;
        /// <summary>
        /// The context is an opaque byte blob written with its own length, unlike the event data,
        /// which has none.
        /// </summary>
        public byte[] context;
        public OcaEvent Event;
        public Parameters parameters;

        public Notification(uint target, OcaMethodID method, byte[] context, OcaEvent Event, Parameters parameters)
        {
            this.target = target;
            this.method = method;
            // A null context becomes empty so OCP1EncodedLength and EncodeBlob can use
            // context.Length directly.
            this.context = context ?? Array.Empty<byte>();
            this.Event = Event;
            this.parameters = parameters ?? new Parameters();
        }

        public byte GetPDUType() { return PDUTypeValue; }

        /// <summary>
        /// The context length varies, so it is added to the fixed 23 bytes; with an empty context
        /// and 6 bytes of event data the size is 29.
        /// </summary>
        public uint OCP1EncodedLength() { return HeaderLength + (uint)context.Length + (uint)parameters.data.Length; }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            pos = OCP1.EncodeUInt32(buffer, pos, OCP1EncodedLength());
            pos = OCP1.EncodeUInt32(buffer, pos, target);
            pos = method.OCP1Encode(buffer, pos);
            // The count byte is fixed at 2 here; parameters.count is not written.
            pos = OCP1.EncodeUInt8(buffer, pos, 2);
            // EncodeBlob, unlike the fixed-length call below, carries the context's own length,
            // since the context sits in the middle of the unit and the decoder cannot infer its
            // size.
            pos = OCP1.EncodeBlob(buffer, pos, context);
            pos = Event.OCP1Encode(buffer, pos);
            return OCP1.EncodeBlobFixedLen(buffer, pos, parameters.data, (uint)parameters.data.Length);
        }

        public static uint OCP1Decode(byte[] buffer, uint pos, uint end, out Notification value)
        {
            uint start = pos;
            pos = OCP1.DecodeUInt32(buffer, pos, out uint size);
            if (size < HeaderLength || start + size > end)
                throw new ProtocolError("Bad notification size.");
            pos = OCP1.DecodeUInt32(buffer, pos, out uint target);
            pos = OcaMethodID.OCP1Decode(buffer, pos, out OcaMethodID method);
            pos = OCP1.DecodeUInt8(buffer, pos, out byte count);
            pos = OCP1.DecodeBlob(buffer, pos, out byte[] context);
            pos = OcaEvent.OCP1Decode(buffer, pos, out OcaEvent ev);
            // The context length comes from the stream, so it can push pos past the declared end;
            // without this check start + size - pos would wrap around as an unsigned value.
            if (pos > start + size)
                throw new ProtocolError("Bad notification size.");
            pos = OCP1.DecodeBlobFixedLen(buffer, pos, out byte[] data, start + size - pos);
            // The wire count includes the context, so one is taken off for the event data: a wire
            // count of 2 gives parameters.count 1. A count of 0 stays 0 rather than wrapping to
            // 255.
            value = new Notification(target, method, context, ev, new Parameters((byte)(count > 0 ? count - 1 : 0), data));
            return pos;
        }
    }

    /// <summary>
    /// A keepalive: the heartbeat time, as uint16 seconds or uint32 milliseconds.
    /// </summary>
    public class Keepalive : PDUType
    {
        public const byte PDUTypeValue = PDU.KEEPALIVE;

        /// <summary>
        /// The heartbeat time in the unit given by milliseconds: seconds when false, milliseconds
        /// when true.
        /// </summary>
        public uint heartbeat;
        public bool milliseconds;

        public Keepalive(uint heartbeat, bool milliseconds)
        {
            this.heartbeat = heartbeat;
            this.milliseconds = milliseconds;
        }

        /// <summary>The heartbeat time in milliseconds.</summary>
        public uint HeartbeatMs { get { return milliseconds ? heartbeat : heartbeat * 1000; } }

        public byte GetPDUType() { return PDUTypeValue; }

        /// <summary>
        /// A keepalive body has no size field of its own, so the length is the body alone: 2 bytes
        /// for seconds, 4 for milliseconds.
        /// </summary>
        public uint OCP1EncodedLength() { return milliseconds ? 4u : 2u; }

        public uint OCP1Encode(byte[] buffer, uint pos)
        {
            // In seconds mode the cast keeps only the low 16 bits, so a heartbeat above 65535 is
            // not written as given.
            return milliseconds ? OCP1.EncodeUInt32(buffer, pos, heartbeat) : OCP1.EncodeUInt16(buffer, pos, (ushort)heartbeat);
        }

        /// <summary>
        /// The form is chosen purely from the byte count between pos and end, so the caller must
        /// pass end as the exact end of the keepalive body.
        /// </summary>
        public static uint OCP1Decode(byte[] buffer, uint pos, uint end, out Keepalive value)
        {
            // Two bytes mean a 16-bit seconds value, decoded with milliseconds false.
            if (end - pos == 2)
            {
                pos = OCP1.DecodeUInt16(buffer, pos, out ushort seconds);
                value = new Keepalive(seconds, false);
            }
            else if (end - pos == 4)
            {
                pos = OCP1.DecodeUInt32(buffer, pos, out uint ms);
                value = new Keepalive(ms, true);
            }
            else
                throw new ProtocolError("Bad keepalive size.");
            return pos;
        }
    }

    /// <summary>
    /// Like every enum below, this stores its value in one byte; _Min and _Max name the lowest and
    /// highest defined values and share them with real members, while _Invalid, 255, lies outside
    /// that range.
    /// </summary>
    public enum OcaMediaConnectorCommand : byte
    {
        None = 0,
        Start = 1,
        Pause = 2,
        _Min = 0,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaMediaConnectorState : byte
    {
        Stopped = 0,
        SettingUp = 1,
        Running = 2,
        Paused = 3,
        Fault = 4,
        _Min = 0,
        _Max = 4,
        _Invalid = 255,
    }

    public enum OcaMediaStreamCastMode : byte
    {
        None = 0,
        Unicast = 1,
        Multicast = 2,
        _Min = 0,
        _Max = 2,
        _Invalid = 255,
    }

    /// <summary>
    /// Numbering starts at 1, so 0 has no name here; the same holds for the other enums whose _Min
    /// is 1.
    /// </summary>
    public enum OcaMuteState : byte
    {
        Muted = 1,
        Unmuted = 2,
        _Min = 1,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaNetworkControlProtocol : byte
    {
        None = 0,
        OCP01 = 1,
        OCP02 = 2,
        OCP03 = 3,
        _Min = 0,
        _Max = 3,
        _Invalid = 255,
    }

    public enum OcaNetworkLinkType : byte
    {
        None = 0,
        EthernetWired = 1,
        EthernetWireless = 2,
        USB = 3,
        SerialP2P = 4,
        _Min = 0,
        _Max = 4,
        _Invalid = 255,
    }

    public enum OcaNetworkMediaProtocol : byte
    {
        None = 0,
        AV3 = 1,
        AVBTP = 2,
        Dante = 3,
        Cobranet = 4,
        AES67 = 5,
        SMPTEAudio = 6,
        LiveWire = 7,
        /// <summary>
        /// Values 8 to 64 lie between _Min and _Max but have no name, so a check against _Min and
        /// _Max alone would accept them.
        /// </summary>
        ExtensionPoint = 65,
        _Min = 0,
        _Max = 65,
        _Invalid = 255,
    }

    public enum OcaNetworkMediaSourceOrSink : byte
    {
        None = 0,
        Source = 1,
        Sink = 2,
        _Min = 0,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaNetworkSignalChannelStatus : byte
    {
        NotConnected = 0,
        Connected = 1,
        Muted = 2,
        _Min = 0,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaNetworkStatus : byte
    {
        Unknown = 0,
        Ready = 1,
        StartingUp = 2,
        Stopped = 3,
        _Min = 0,
        _Max = 3,
        _Invalid = 255,
    }

    public enum OcaNotificationDeliveryMode : byte
    {
        Reliable = 1,
        Fast = 2,
        _Min = 1,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaObserverState : byte
    {
        NotTriggered = 0,
        Triggered = 1,
        _Min = 0,
        _Max = 1,
        _Invalid = 255,
    }

    public enum OcaParametricEQShape : byte
    {
        None = 0,
        PEQ = 1,
        LowShelv = 2,
        HighShelv = 3,
        LowPass = 4,
        HighPass = 5,
        BandPass = 6,
        AllPass = 7,
        Notch = 8,
        ToneControlLowFixed = 9,
        ToneControlLowSliding = 10,
        ToneControlHighFixed = 11,
        ToneControlHighSliding = 12,
        _Min = 0,
        _Max = 12,
        _Invalid = 255,
    }

    public enum OcaPolarityState : byte
    {
        NonInverted = 1,
        Inverted = 2,
        _Min = 1,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaPortMode : byte
    {
        Input = 1,
        Output = 2,
        _Min = 1,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaPositionCoordinateSystem : byte
    {
        Robotic = 1,
        ItuAudioObjectBasedPolar = 2,
        ItuAudioObjectBasedCartesian = 3,
        ItuAudioSceneBasedPolar = 4,
        ItuAudioSceneBasedCartesian = 5,
        NAV = 6,
        /// <summary>
        /// Values 7 to 127 lie between _Min and _Max without a name, as with ExtensionPoint above.
        /// </summary>
        ProprietaryBase = 128,
        _Min = 1,
        _Max = 128,
        _Invalid = 255,
    }

    public enum OcaPowerState : byte
    {
        None = 0,
        Working = 1,
        Standby = 2,
        Off = 3,
        _Min = 0,
        _Max = 3,
        _Invalid = 255,
    }

    public enum OcaPowerSupplyLocation : byte
    {
        Unspecified = 1,
        Internal = 2,
        External = 3,
        _Min = 1,
        _Max = 3,
        _Invalid = 255,
    }

    public enum OcaPowerSupplyState : byte
    {
        Off = 0,
        Unavailable = 1,
        Available = 2,
        Active = 3,
        _Min = 0,
        _Max = 3,
        _Invalid = 255,
    }

    public enum OcaPowerSupplyType : byte
    {
        None = 0,
        Mains = 1,
        Battery = 2,
        Phantom = 3,
        Solar = 4,
        _Min = 0,
        _Max = 4,
        _Invalid = 255,
    }

    public enum OcaPresentationUnit : byte
    {
        dBu = 0,
        dBV = 1,
        V = 2,
        _Min = 0,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaPropertyChangeType : byte
    {
        CurrentChanged = 1,
        MinChanged = 2,
        MaxChanged = 3,
        ItemAdded = 4,
        ItemChanged = 5,
        ItemDeleted = 6,
        _Min = 1,
        _Max = 6,
        _Invalid = 255,
    }

    public enum OcaRamperCommand : byte
    {
        Enable = 1,
        Start = 2,
        Halt = 3,
        _Min = 1,
        _Max = 3,
        _Invalid = 255,
    }

    public enum OcaRamperInterpolationLaw : byte
    {
        Linear = 1,
        ReverseLinear = 2,
        Sine = 3,
        Exponential = 4,
        _Min = 1,
        _Max = 4,
        _Invalid = 255,
    }

    public enum OcaRamperState : byte
    {
        NotInitialized = 1,
        Iniitialized = 2,
        Scheduled = 3,
        Enabled = 4,
        Ramping = 5,
        _Min = 1,
        _Max = 5,
        _Invalid = 255,
    }

    public enum OcaRelationalOperator : byte
    {
        None = 0,
        Equality = 1,
        Inequality = 2,
        GreaterThan = 3,
        GreaterThanOrEqual = 4,
        LessThan = 5,
        LessThanOrEqual = 6,
        _Min = 0,
        _Max = 6,
        _Invalid = 255,
    }

    public enum OcaResetCause : byte
    {
        PowerOn = 0,
        InternalError = 1,
        Upgrade = 2,
        ExternalRequest = 3,
        _Min = 0,
        _Max = 3,
        _Invalid = 255,
    }

    public enum OcaSensorReadingState : byte
    {
        Unknown = 0,
        Valid = 1,
        Underrange = 2,
        Overrange = 3,
        Error = 4,
        _Min = 0,
        _Max = 4,
        _Invalid = 255,
    }

    /// <summary>
    /// The status byte of every Response and the value carried by CommandError; OK is the only
    /// member with 0.
    /// </summary>
    public enum OcaStatus : byte
    {
        OK = 0,
        ProtocolVersionError = 1,
        DeviceError = 2,
        Locked = 3,
        BadFormat = 4,
        BadONo = 5,
        ParameterError = 6,
        ParameterOutOfRange = 7,
        NotImplemented = 8,
        InvalidRequest = 9,
        ProcessingFailed = 10,
        BadMethod = 11,
        PartiallySucceeded = 12,
        Timeout = 13,
        BufferOverflow = 14,
        _Min = 0,
        _Max = 14,
        _Invalid = 255,
    }

    public enum OcaStreamConnectorStatus : byte
    {
        NotAvailable = 0,
        Idle = 1,
        Connected = 2,
        Paused = 3,
        _Min = 0,
        _Max = 3,
        _Invalid = 255,
    }

    public enum OcaStreamStatus : byte
    {
        NotConnected = 0,
        Connected = 1,
        Paused = 2,
        _Min = 0,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaStreamType : byte
    {
        None = 0,
        Unicast = 1,
        Multicast = 2,
        _Min = 0,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaStringComparisonType : byte
    {
        Exact = 0,
        Substring = 1,
        Contains = 2,
        ExactCaseInsensitive = 3,
        SubstringCaseInsensitive = 4,
        ContainsCaseInsensitive = 5,
        _Min = 0,
        _Max = 5,
        _Invalid = 255,
    }

    public enum OcaSubscriptionManagerState : byte
    {
        Normal = 1,
        EventsDisabled = 2,
        _Min = 1,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaSweepType : byte
    {
        Linear = 1,
        Logarithmic = 2,
        /// <summary>
        /// None is declared after the other members but still has value 0, which is what _Min
        /// refers to; declaration order does not affect the values.
        /// </summary>
        None = 0,
        _Min = 0,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaTaskCommand : byte
    {
        None = 0,
        Prepare = 1,
        Enable = 2,
        Start = 3,
        Stop = 4,
        Abort = 5,
        Disable = 6,
        Clear = 7,
        _Min = 0,
        _Max = 7,
        _Invalid = 255,
    }

    public enum OcaTaskManagerState : byte
    {
        None = 0,
        Enabled = 1,
        Disabled = 2,
        _Min = 0,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaTaskState : byte
    {
        None = 0,
        NotPrepared = 1,
        Disabled = 2,
        Enabled = 3,
        Running = 4,
        Completed = 5,
        Failed = 6,
        Stopped = 7,
        Aborted = 8,
        _Min = 0,
        _Max = 8,
        _Invalid = 255,
    }

    public enum OcaTimeMode : byte
    {
        Absolute = 1,
        Relative = 2,
        _Min = 1,
        _Max = 2,
        _Invalid = 255,
    }

    public enum OcaTimeProtocol : byte
    {
        Undefined = 0,
        None = 1,
        Private = 2,
        NTP = 3,
        SNTP = 4,
        IEEE1588_2002 = 5,
        IEEE1588_2008 = 6,
        IEEE_AVB = 7,
        AES11 = 8,
        Genlock = 9,
        _Min = 0,
        _Max = 9,
        _Invalid = 255,
    }

    public enum OcaTimeReferenceType : byte
    {
        Undefined = 0,
        Local = 1,
        Private = 2,
        GPS = 3,
        Galileo = 4,
        GLONASS = 5,
        _Min = 0,
        _Max = 5,
        _Invalid = 255,
    }

    public enum OcaTimeSourceAvailability : byte
    {
        Unavailable = 0,
        Available = 1,
        _Min = 0,
        _Max = 1,
        _Invalid = 255,
    }

    public enum OcaTimeSourceSyncStatus : byte
    {
        Undefined = 0,
        Unsynchronized = 1,
        Synchronizing = 2,
        Synchronized = 3,
        _Min = 0,
        _Max = 3,
        _Invalid = 255,
    }

    public enum OcaUnitOfMeasure : byte
    {
        /// <summary>
        /// Members are declared out of numeric order; the explicit values, 0 for None up to 5 for
        /// Ohm, are what go on the wire.
        /// </summary>
        Ampere = 4,
        DegreeCelsius = 2,
        Hertz = 1,
        None = 0,
        Ohm = 5,
        Volt = 3,
        _Min = 0,
        _Max = 5,
        _Invalid = 255,
    }

    public enum OcaWaveformType : byte
    {
        None = 0,
        DC = 1,
        Sine = 2,
        Square = 3,
        Impulse = 4,
        NoisePink = 5,
        NoiseWhite = 6,
        PolarityTest = 7,
        _Min = 0,
        _Max = 7,
        _Invalid = 255,
    }
}

namespace ZalvaLix.AES70.Controller
{
    /// <summary>
    /// The parameters of a command, response or notification: their count and their encoded bytes.
    /// </summary>
    public class Parameters
    {
        /// <summary>
        /// The count is carried beside the bytes because the blob holds the parameters already
        /// encoded, and the PDU classes copy it through without parsing.
        /// </summary>
        public readonly byte count;
        /// <summary>
        /// The field is readonly but the array it points to is not, so its bytes can still be
        /// changed after construction.
        /// </summary>
        public readonly byte[] data;

        /// <summary>
        /// The empty form has count 0 and a zero-length array, which encodes to no parameter bytes
        /// and adds nothing to OCP1EncodedLength.
        /// </summary>
        public Parameters() : this(0, Array.Empty<byte>()) { }

        /// <summary>
        /// Nothing ties count to data; the decoders pass the wire count through, so a mismatch
        /// between the two is kept as received.
        /// </summary>
        public Parameters(byte count, byte[] data)
        {
            this.count = count;
            this.data = data;
        }
    }
}
