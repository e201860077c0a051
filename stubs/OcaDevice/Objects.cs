// A plain stand-in for an AES70 device (not a rebuild of one), there so that the library's jobs can run.
// This file: the device's objects (device and subscription managers, blocks, gains, mutes) and their methods.
// All state is kept in memory and every answer is made from it, with the library's own codec (OCP1).
using ZalvaLix.AES70;
using ZalvaLix.AES70.Controller;

namespace OcaDevice;

/// <summary>What a method gives back: a status and the encoded return values.</summary>
readonly record struct Result(OcaStatus Status, byte Count, byte[] Data)
{
    public static Result Of(OcaStatus status) => new(status, 0, Array.Empty<byte>());
    public static readonly Result Ok = Of(OcaStatus.OK);

    public static Result Encode(uint length, Func<byte[], uint, uint> encode, byte count = 1)
    {
        var data = new byte[length];
        if (encode(data, 0) != length) throw new InvalidOperationException("Encoded length mismatch.");
        return new(OcaStatus.OK, count, data);
    }

    public static Result String(string s) => Encode(OCP1.EncodedLengthString(s), (b, p) => OCP1.EncodeString(b, p, s));
    public static Result Struct(OCP1.IDataType v) => Encode(v.OCP1EncodedLength(), v.OCP1Encode);
}

/// <summary>An OcaRoot: class identification (method 1.1) and role (1.5).</summary>
abstract class OcaObject
{
    public readonly uint ONo;
    public readonly ushort[] ClassID;
    public readonly string Role;
    public OcaBlockObject Owner;
    protected StandIn Dev;

    protected OcaObject(uint ono, ushort[] classID, string role) { ONo = ono; ClassID = classID; Role = role; }

    public OcaObjectIdentification Identification => new(ONo, new OcaClassIdentification(ClassID, 2));
    public void Attach(StandIn dev) => Dev = dev;

    public Result Call(Session s, OcaMethodID m, Parameters p)
    {
        if (m.DefLevel != 1)
            return Method(s, m, p);
        // Only GetClassIdentification and GetRole are answered here. OcaRoot defines further
        // methods for every object, such as GetLockable and the lock and unlock calls, which this
        // stub answers with NotImplemented.
        switch (m.MethodIndex)
        {
            case 1: return Result.Struct(new OcaClassIdentification(ClassID, 2));
            case 5: return Result.String(Role);
            default: return Result.Of(OcaStatus.NotImplemented);
        }
    }

    protected virtual Result Method(Session s, OcaMethodID m, Parameters p) => Result.Of(OcaStatus.NotImplemented);

    protected static bool Is(OcaMethodID m, ushort level, ushort index) => m.DefLevel == level && m.MethodIndex == index;
}

/// <summary>OcaDeviceManager (ONo 1): OCA version, serial number, device name, model description.</summary>
sealed class DeviceManagerObject : OcaObject
{
    public static readonly OcaModelDescription Model = new("ZalvaLix stand-in", "OPTA-Standin", "1.0");
    public const string Serial = "STANDIN-0001";

    public DeviceManagerObject() : base(1, new ushort[] { 1, 3, 1 }, "DeviceManager") { }

    protected override Result Method(Session s, OcaMethodID m, Parameters p)
    {
        if (m.DefLevel != 3) return base.Method(s, m, p);
        switch (m.MethodIndex)
        {
            case 1: return Result.Encode(2, (b, pos) => OCP1.EncodeUInt16(b, pos, 2)); // GetOcaVersion
            case 3: return Result.String(Serial);                                     // GetSerialNumber
            case 4: return Result.String(Dev.DeviceName);                             // GetDeviceName
            case 5:                                                                   // SetDeviceName
                if (p.count != 1) return Result.Of(OcaStatus.BadFormat);
                OCP1.DecodeString(p.data, 0, out string name);
                Dev.SetDeviceName(name);
                return Result.Ok;
            case 6: return Result.Struct(Model);                                        // GetModelDescription
            default: return base.Method(s, m, p);
        }
    }
}

/// <summary>OcaSubscriptionManager (ONo 4): AddSubscription (3.1) and RemoveSubscription (3.2), per connection.</summary>
sealed class SubscriptionManagerObject : OcaObject
{
    public SubscriptionManagerObject() : base(4, new ushort[] { 1, 3, 4 }, "SubscriptionManager") { }

    protected override Result Method(Session s, OcaMethodID m, Parameters p)
    {
        if (Is(m, 3, 1) && p.count == 5)
        {
            uint pos = OcaEvent.OCP1Decode(p.data, 0, out OcaEvent ev);
            pos = OcaMethod.OCP1Decode(p.data, pos, out OcaMethod subscriber);
            pos = OCP1.DecodeBlob(p.data, pos, out byte[] context);
            // The delivery mode and the destination are decoded but never stored, so the
            // subscription is the same whatever they hold. In AES70 they choose between reliable
            // and fast (datagram) delivery and say where fast notifications go.
            pos = OCP1.DecodeUInt8(p.data, pos, out byte mode);
            OCP1.DecodeBlob(p.data, pos, out byte[] destination);
            if (Dev.Find(ev.EmitterONo) == null) return Result.Of(OcaStatus.ParameterError);
            s.Subscriptions.RemoveAll(x => x.Event.Equals(ev) && x.Subscriber.Equals(subscriber));
            s.Subscriptions.Add(new Subscription(ev, subscriber, context));
            return Result.Ok;
        }
        if (Is(m, 3, 2) && p.count == 2)
        {
            uint pos = OcaEvent.OCP1Decode(p.data, 0, out OcaEvent ev);
            OcaMethod.OCP1Decode(p.data, pos, out OcaMethod subscriber);
            s.Subscriptions.RemoveAll(x => x.Event.Equals(ev) && x.Subscriber.Equals(subscriber));
            return Result.Ok;
        }
        return Is(m, 3, 1) || Is(m, 3, 2) ? Result.Of(OcaStatus.BadFormat) : base.Method(s, m, p);
    }
}

/// <summary>OcaBlock: GetMembers (3.5) and GetMembersRecursive (3.6).</summary>
sealed class OcaBlockObject : OcaObject
{
    public readonly List<OcaObject> Members = new();

    public OcaBlockObject(uint ono, string role, params OcaObject[] members) : base(ono, new ushort[] { 1, 1, 3 }, role)
    {
        foreach (var o in members) { o.Owner = this; Members.Add(o); }
    }

    /// <summary>This block's members and theirs, each before its own members (so a container comes first).</summary>
    public IEnumerable<OcaBlockMember> Recursive()
    {
        foreach (var o in Members)
        {
            yield return new OcaBlockMember(o.Identification, ONo);
            if (o is OcaBlockObject b)
                foreach (var inner in b.Recursive()) yield return inner;
        }
    }

    protected override Result Method(Session s, OcaMethodID m, Parameters p)
    {
        if (Is(m, 3, 5))
        {
            var ids = Members.Select(o => o.Identification).ToArray();
            return Result.Encode(OCP1.EncodedLengthArray(ids, OcaObjectIdentification.OCP1EncodedLength),
                (b, pos) => OCP1.EncodeArray(b, pos, ids, OcaObjectIdentification.OCP1Encoder));
        }
        if (Is(m, 3, 6))
        {
            var all = Recursive().ToArray();
            return Result.Encode(OCP1.EncodedLengthArray(all, OcaBlockMember.OCP1EncodedLength),
                (b, pos) => OCP1.EncodeArray(b, pos, all, OcaBlockMember.OCP1Encoder));
        }
        return base.Method(s, m, p);
    }
}

/// <summary>OcaGain: GetGain (4.1: value, min, max) and SetGain (4.2, range checked); property 4.1.</summary>
sealed class OcaGainObject : OcaObject
{
    float gain;
    readonly float min, max;

    public OcaGainObject(uint ono, string role, float gain, float min, float max) : base(ono, new ushort[] { 1, 1, 1, 5 }, role)
    {
        this.gain = gain; this.min = min; this.max = max;
    }

    protected override Result Method(Session s, OcaMethodID m, Parameters p)
    {
        if (Is(m, 4, 1))
            return Result.Encode(12, (b, pos) => OCP1.EncodeSingle(b, OCP1.EncodeSingle(b, OCP1.EncodeSingle(b, pos, gain), min), max), 3);
        if (Is(m, 4, 2))
        {
            if (p.count != 1 || p.data.Length != 4) return Result.Of(OcaStatus.BadFormat);
            OCP1.DecodeSingle(p.data, 0, out float v);
            if (!(v >= min && v <= max)) return Result.Of(OcaStatus.ParameterOutOfRange);
            if (v != gain)
            {
                gain = v;
                var value = new byte[4];
                OCP1.EncodeSingle(value, 0, v);
                Dev.PropertyChanged(ONo, new OcaPropertyID(4, 1), value);
            }
            return Result.Ok;
        }
        return base.Method(s, m, p);
    }
}

/// <summary>OcaMute: GetState (4.1) and SetState (4.2, Muted or Unmuted); property 4.1.</summary>
sealed class OcaMuteObject : OcaObject
{
    OcaMuteState state;

    public OcaMuteObject(uint ono, string role, OcaMuteState state) : base(ono, new ushort[] { 1, 1, 1, 2 }, role)
    {
        this.state = state;
    }

    protected override Result Method(Session s, OcaMethodID m, Parameters p)
    {
        if (Is(m, 4, 1))
            return Result.Encode(1, (b, pos) => EncodersOcaMuteState.OCP1Encode(b, pos, state));
        if (Is(m, 4, 2))
        {
            if (p.count != 1 || p.data.Length != 1) return Result.Of(OcaStatus.BadFormat);
            EncodersOcaMuteState.OCP1Decode(p.data, 0, out OcaMuteState v);
            if (v == OcaMuteState._Invalid) return Result.Of(OcaStatus.ParameterOutOfRange);
            if (v != state)
            {
                state = v;
                Dev.PropertyChanged(ONo, new OcaPropertyID(4, 1), new[] { (byte)v });
            }
            return Result.Ok;
        }
        return base.Method(s, m, p);
    }
}
