/*
 * Byte-backed enumerations for AES70 protocol values, plus one UInt16-backed enum and a static
 * class of manager object numbers. Each enum carries _Min and _Max aliases that bound its named
 * range, and an _Invalid sentinel at the top of its underlying type. A value can therefore be
 * range-checked by comparing it against _Min and _Max. Device uses the manager numbers to build
 * its manager proxies and as the notification target when it subscribes to events.
 */
using System;

namespace ZalvaLix.AES70
{
	public enum OcaApplicationNetworkCommand : byte
	{
		None = 0,
		Prepare = 1,
		Start = 2,
		Pause = 3,
		Stop = 4,
		Reset = 5,
		/// <summary>
		/// _Min and _Max share values with real members, so ToString or Enum.GetName on 0 or 5 may
		/// return either name.
		/// </summary>
		_Min = 0,
		_Max = 5,
		/// <summary>
		/// 255 lies above _Max, so any _Min.._Max check rejects it.
		/// </summary>
		_Invalid = 255
	}

	public enum OcaApplicationNetworkState : byte
	{
		Unknown = 0,
		NotReady = 1,
		Readying = 2,
		Ready = 3,
		Running = 4,
		Paused = 5,
		Stopping = 6,
		Stopped = 7,
		Fault = 8,
		_Min = 0,
		_Max = 8,
		_Invalid = 255
	}

	public enum OcaBaseDataType : byte
	{
		None = 0,
		OcaBoolean = 1,
		OcaInt8 = 2,
		OcaInt16 = 3,
		OcaInt32 = 4,
		OcaInt64 = 5,
		OcaUint8 = 6,
		OcaUint16 = 7,
		OcaUint32 = 8,
		OcaUint64 = 9,
		OcaFloat32 = 10,
		OcaFloat64 = 11,
		OcaString = 12,
		OcaBitstring = 13,
		OcaBlob = 14,
		OcaBlobFixedLen = 15,
		OcaBit = 16,
		_Min = 0,
		_Max = 16,
		_Invalid = 255
	}

	public enum OcaClassicalFilterShape : byte
	{
		/// <summary>
		/// No member has the value 0, so default(OcaClassicalFilterShape) has no name and falls
		/// below _Min.
		/// </summary>
		Butterworth = 1,
		Bessel = 2,
		Chebyshev = 3,
		LinkwitzRiley = 4,
		_Min = 1,
		_Max = 4,
		_Invalid = 255
	}

	public enum OcaComponent : UInt16
	{
		BootLoader = 0,
		_Min = 0,
		_Max = 0,
		/// <summary>
		/// 0xffff is the top UInt16 value, the counterpart of 255 in the byte-backed enums.
		/// </summary>
		_Invalid = 0xffff
	}

	public enum OcaDelayUnit : byte
	{
		Time = 1,
		Distance = 2,
		Samples = 3,
		Microseconds = 4,
		Milliseconds = 5,
		Centimeters = 6,
		Inches = 7,
		Feet = 8,
		_Min = 1,
		_Max = 8,
		_Invalid = 255
	}

	public enum OcaDynamicsFunction : byte
	{
		None = 0,
		Compress = 1,
		Limit = 2,
		Expand = 3,
		Gate = 4,
		_Min = 0,
		_Max = 4,
		_Invalid = 255
	}

	public enum OcaFilterPassband : byte
	{
		HiPass = 1,
		LowPass = 2,
		BandPass = 3,
		BandReject = 4,
		AllPass = 5,
		_Min = 1,
		_Max = 5,
		_Invalid = 255
	}

	public enum OcaGrouperMode : byte
	{
		MasterSlave = 1,
		PeerToPeer = 2,
		_Min = 1,
		_Max = 2,
		_Invalid = 255
	}

	public enum OcaGrouperStatusChangeType : byte
	{
		citizenAdded = 1,
		citizenDeleted = 2,
		citizenConnectionLost = 3,
		citizenConnectionReEstablished = 4,
		citizenError = 5,
		enrollment = 6,
		unEnrollment = 7,
		_Min = 1,
		_Max = 7,
		_Invalid = 255
	}

	public enum OcaLevelDetectionLaw : byte
	{
		None = 0,
		RMS = 1,
		Peak = 2,
		_Min = 0,
		_Max = 2,
		_Invalid = 255
	}

	public enum OcaLevelMeterLaw : byte
	{
		VU = 1,
		StandardVU = 2,
		PPM1 = 3,
		PPM2 = 4,
		LKFS = 5,
		RMS = 6,
		Peak = 7,
		/// <summary>
		/// With _Max at 128, values 8 through 127 pass a _Min.._Max check although no member names
		/// them.
		/// </summary>
		ProprietaryValueBase = 128,
		_Min = 1,
		_Max = 128,
		_Invalid = 255
	}

	public enum OcaLibAccess : byte
	{
		None = 0,
		ReadOnly = 1,
		ReadExpand = 2,
		Full = 3,
		_Min = 0,
		_Max = 3,
		_Invalid = 255
	}

	public enum OcaLibVolStandardTypeID : byte
	{
		None = 0,
		ParamSet = 1,
		Patch = 2,
		Program = 3,
		_Min = 0,
		_Max = 3,
		_Invalid = 255
	}

	public static class OcaManagerDefaultObjectNumbers
	{
		/// <summary>
		/// Device builds each manager proxy with the matching number here, and Subscribe names
		/// DeviceManager's number as the object whose method receives notifications.
		/// </summary>
		public const uint DeviceManager = 1;
		public const uint SecurityManager = 2;
		public const uint FirmwareManager = 3;
		public const uint SubscriptionManager = 4;
		public const uint PowerManager = 5;
		public const uint NetworkManager = 6;
		public const uint MediaClockManager = 7;
		public const uint LibraryManager = 8;
		public const uint AudioProcessingManager = 9;
		public const uint DeviceTimeManager = 10;
		public const uint TaskManager = 11;
		public const uint CodingManager = 12;
		public const uint DiagnosticManager = 13;
	}

	public enum OcaMediaClockAvailability : byte
	{
		Unavailable = 0,
		Available = 1,
		_Min = 0,
		_Max = 1,
		_Invalid = 255
	}

	public enum OcaMediaClockLockState : byte
	{
		Undefined = 0,
		Locked = 1,
		Synchronizing = 2,
		FreeRun = 3,
		Stopped = 4,
		_Min = 0,
		_Max = 4,
		_Invalid = 255
	}

	public enum OcaMediaClockType : byte
	{
		None = 0,
		Internal = 1,
		Network = 2,
		External = 3,
		_Min = 0,
		_Max = 3,
		_Invalid = 255
	}
}
