namespace ZalvaLix.AES70
{
    public static class PDU
    {
        public const byte CMD = 0;
        public const byte CMD_RRQ = 1;
        public const byte NTF = 2;
        public const byte RSP = 3;
        public const byte KEEPALIVE = 4;
    }

    public interface PDUType
    {
        public byte GetPDUType();

        public uint OCP1EncodedLength();
        public uint OCP1Encode(byte[] buffer, uint pos);
    }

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
