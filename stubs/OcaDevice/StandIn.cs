// A plain stand-in for an AES70 device (not a rebuild of one), there so that the library's jobs can run.
// This file: the device as a whole (its objects, its connections and their subscriptions) and one connection
// (Session), which parses with the library's MessageParser and writes with MessageWriter.EncodeMessage.
using System.Threading.Channels;
using ZalvaLix.AES70;
using ZalvaLix.AES70.Controller;

namespace OcaDevice;

record Subscription(OcaEvent Event, OcaMethod Subscriber, byte[] Context);

/// <summary>One controller connection: a TCP connection, or a UDP remote endpoint.</summary>
sealed class Session
{
    public readonly string Name;
    public MessageParser Parser = new();
    public readonly List<Subscription> Subscriptions = new();
    public long LastHeardMs = Environment.TickCount64;
    public uint HeartbeatMs = 10000;
    readonly Channel<byte[]> outbox = Channel.CreateUnbounded<byte[]>(new UnboundedChannelOptions { SingleReader = true });

    public Session(string name, Func<byte[], Task> write)
    {
        Name = name;
        _ = Task.Run(async () =>
        {
            try { await foreach (var bytes in outbox.Reader.ReadAllAsync()) await write(bytes); }
            catch (Exception) { outbox.Writer.TryComplete(); }
        });
    }

    /// <summary>Queues one message (PDUs of one type) for sending, in order.</summary>
    public void Send(params PDUType[] pdus) => outbox.Writer.TryWrite(MessageWriter.EncodeMessage(pdus));
    public void Close() => outbox.Writer.TryComplete();

    /// <summary>Feeds received bytes to the parser and handles every complete message.</summary>
    public void Receive(StandIn dev, byte[] data)
    {
        LastHeardMs = Environment.TickCount64;
        Parser.Feed(data);
        PDUType[] pdus;
        while ((pdus = Parser.Parse()) != null)
            dev.Handle(this, pdus);
    }
}

/// <summary>The device: its objects, by object number, and the connections to it.</summary>
sealed class StandIn
{
    readonly object sync = new();
    readonly Dictionary<uint, OcaObject> objects = new();
    readonly List<Session> sessions = new();
    readonly List<(Session, Notification)> pending = new();
    public string DeviceName { get; private set; }
    public event Action<string> DeviceNameChanged;

    public StandIn(string name)
    {
        DeviceName = name;
        Add(new DeviceManagerObject());
        Add(new SubscriptionManagerObject());
        Add(new OcaBlockObject(100, "Root",
            new OcaGainObject(101, "Gain", 0f, -80f, 12f),
            new OcaMuteObject(102, "Mute", OcaMuteState.Unmuted),
            new OcaBlockObject(103, "Channel",
                new OcaGainObject(104, "Trim", 0f, -12f, 12f),
                new OcaMuteObject(105, "Mute", OcaMuteState.Unmuted))));
    }

    void Add(OcaObject o)
    {
        o.Attach(this);
        objects.Add(o.ONo, o);
        if (o is OcaBlockObject b)
            foreach (var m in b.Members) Add(m);
    }

    public OcaObject Find(uint ono) => objects.GetValueOrDefault(ono);

    public void Open(Session s) { lock (sync) sessions.Add(s); Log($"{s.Name} open"); }

    /// <summary>Ends a connection, and its subscriptions with it.</summary>
    public void Close(Session s)
    {
        lock (sync)
        {
            if (!sessions.Remove(s)) return;
        }
        s.Close();
        Log($"{s.Name} closed");
    }

    /// <summary>Answers one received message: keepalives with a keepalive, commands with responses; then the
    /// notifications that the commands caused go out.</summary>
    public void Handle(Session s, PDUType[] pdus)
    {
        lock (sync)
        {
            var responses = new List<PDUType>();
            foreach (var pdu in pdus)
            {
                if (pdu is Keepalive ka)
                {
                    s.HeartbeatMs = Math.Max(ka.HeartbeatMs, 1000);
                    s.Send(new Keepalive(ka.heartbeat, ka.milliseconds));
                }
                else if (pdu is Command cmd)
                {
                    var r = Execute(s, cmd);
                    if (cmd is CommandRrq)
                        responses.Add(new Response(cmd.handle, r.Status, new Parameters(r.Count, r.Data)));
                }
            }
            if (responses.Count > 0)
                s.Send(responses.ToArray());
            foreach (var (to, n) in pending)
                to.Send(n);
            pending.Clear();
        }
    }

    Result Execute(Session s, Command cmd)
    {
        var o = Find(cmd.target);
        Result r;
        if (o == null)
            r = Result.Of(OcaStatus.BadONo);
        else
        {
            try { r = o.Call(s, cmd.method, cmd.parameters); }
            catch (Exception e) when (e is ArgumentException or IndexOutOfRangeException)
            {
                r = Result.Of(OcaStatus.BadFormat); // parameters too short
            }
        }
        Log($"{s.Name}: {cmd.target} {cmd.method.DefLevel}.{cmd.method.MethodIndex} -> {r.Status}");
        return r;
    }

    public void SetDeviceName(string name)
    {
        if (name == DeviceName) return;
        DeviceName = name;
        var value = new byte[OCP1.EncodedLengthString(name)];
        OCP1.EncodeString(value, 0, name);
        PropertyChanged(1, new OcaPropertyID(3, 4), value);
        DeviceNameChanged?.Invoke(name);
    }

    /// <summary>Queues OcaRoot's PropertyChanged event (1.1) for every subscription to it: the property ID, the
    /// value's bytes and the change type (CurrentChanged).</summary>
    public void PropertyChanged(uint emitter, OcaPropertyID id, byte[] value)
    {
        var data = new byte[4 + value.Length + 1];
        uint pos = id.OCP1Encode(data, 0);
        pos = OCP1.EncodeBlobFixedLen(data, pos, value, (uint)value.Length);
        EncodersOcaPropertyChangeType.OCP1Encode(data, pos, OcaPropertyChangeType.CurrentChanged);
        var ev = new OcaEvent(emitter, new OcaEventID(1, 1));
        foreach (var s in sessions)
            foreach (var sub in s.Subscriptions.Where(x => x.Event.Equals(ev)))
                pending.Add((s, new Notification(sub.Subscriber.ONo, sub.Subscriber.MethodID, sub.Context, ev,
                    new Parameters(1, data))));
    }

    public static void Log(string line) => Console.Error.WriteLine($"[OcaDevice] {line}");
}
