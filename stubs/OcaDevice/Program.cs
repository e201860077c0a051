// A plain stand-in for an AES70 device (not a rebuild of one), there so that the library's jobs can run.
// This file: the command line, the TCP and UDP listeners on 127.0.0.1 and the mDNS advertisement.
//
//   OcaDevice [--port N] [--name NAME] [--mdns]
//
// Prints "OcaDevice listening on 127.0.0.1:PORT" once ready; stops on end of standard input, SIGTERM or Ctrl-C.
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Makaretu.Dns;
using OcaDevice;

int port = 65032;
string name = "OCA Stand-in";
bool mdns = false;
for (int i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "--port" when i + 1 < args.Length: port = int.Parse(args[++i]); break;
        case "--name" when i + 1 < args.Length: name = args[++i]; break;
        case "--mdns": mdns = true; break;
        default:
            Console.Error.WriteLine("usage: OcaDevice [--port N] [--name NAME] [--mdns]");
            return 2;
    }
}

var device = new StandIn(name);
using var stop = new CancellationTokenSource();

var tcp = new TcpListener(IPAddress.Loopback, port);
tcp.Start();
port = ((IPEndPoint)tcp.LocalEndpoint).Port; // --port 0 picks a free one
var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
_ = ServeTcp();
_ = ServeUdp();

Advertiser advertiser = null;
if (mdns)
{
    advertiser = new Advertiser((ushort)port);
    // Published off the device's lock, always with the current name, so that quick renames end on the last one.
    device.DeviceNameChanged += _ => Task.Run(() => advertiser.Publish(device.DeviceName));
    advertiser.Publish(device.DeviceName);
}

using var onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Cancel(); });
using var onInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Cancel(); });
_ = Task.Run(() => { while (Console.In.ReadLine() != null) { } stop.Cancel(); });

Console.WriteLine($"OcaDevice listening on 127.0.0.1:{port}");
try { await Task.Delay(Timeout.Infinite, stop.Token); } catch (OperationCanceledException) { }

advertiser?.Dispose();
tcp.Stop();
udp.Close();
Console.WriteLine("OcaDevice stopped");
return 0;

async Task ServeTcp()
{
    while (!stop.IsCancellationRequested)
    {
        TcpClient client;
        try { client = await tcp.AcceptTcpClientAsync(stop.Token); }
        catch (Exception) { return; }
        _ = Task.Run(async () =>
        {
            using (client)
            {
                client.NoDelay = true;
                var stream = client.GetStream();
                var s = new Session($"tcp {client.Client.RemoteEndPoint}", b => stream.WriteAsync(b, stop.Token).AsTask());
                device.Open(s);
                try
                {
                    while (true)
                    {
                        var buffer = new byte[4096]; // the parser may keep it, so a new one for each read
                        int n = await stream.ReadAsync(buffer, stop.Token);
                        if (n == 0) break;
                        s.Receive(device, buffer[..n]);
                    }
                }
                catch (Exception e) when (e is not OperationCanceledException) { StandIn.Log($"{s.Name}: {e.Message}"); }
                catch (OperationCanceledException) { }
                finally { device.Close(s); }
            }
        });
    }
}

// UDP: one session per remote endpoint; a session that is silent for three heartbeats is dropped.
async Task ServeUdp()
{
    var sessions = new Dictionary<IPEndPoint, Session>();
    _ = Task.Run(async () =>
    {
        using var timer = new PeriodicTimer(TimeSpan.FromSeconds(1));
        try
        {
            while (await timer.WaitForNextTickAsync(stop.Token))
                lock (sessions)
                    foreach (var (ep, s) in sessions.Where(x => Environment.TickCount64 - x.Value.LastHeardMs > 3 * x.Value.HeartbeatMs).ToList())
                    {
                        sessions.Remove(ep);
                        device.Close(s);
                    }
        }
        catch (OperationCanceledException) { }
    });
    while (!stop.IsCancellationRequested)
    {
        UdpReceiveResult r;
        try { r = await udp.ReceiveAsync(stop.Token); }
        catch (SocketException) { continue; }
        catch (Exception) { return; }
        Session s;
        lock (sessions)
        {
            if (!sessions.TryGetValue(r.RemoteEndPoint, out s))
            {
                var ep = r.RemoteEndPoint;
                sessions[ep] = s = new Session($"udp {ep}", b => udp.SendAsync(b, ep, stop.Token).AsTask());
                device.Open(s);
            }
        }
        try { s.Receive(device, r.Buffer); }
        catch (Exception e)
        {
            StandIn.Log($"{s.Name}: {e.Message}");
            s.Parser = new ZalvaLix.AES70.MessageParser(); // a datagram holds whole messages: drop what is left
        }
    }
}

/// <summary>Advertises the device as _oca._tcp and _oca._udp (instance name = device name, TXT model=...).</summary>
sealed class Advertiser : IDisposable
{
    public const string Model = "OPTA-Standin";
    readonly MulticastService mdns;
    readonly ServiceDiscovery discovery;
    readonly ushort port;
    List<ServiceProfile> profiles = new();
    string published;

    public Advertiser(ushort port)
    {
        this.port = port;
        // The device listens on 127.0.0.1 only, so it answers on loopback interfaces only. (Makaretu's own choice
        // takes lo only when no other interface is up, as in a namespace that has only lo.)
        mdns = new MulticastService(_ => NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback));
        discovery = new ServiceDiscovery(mdns);
        mdns.Start();
    }

    public void Publish(string name)
    {
        lock (this)
        {
            if (name == published) return;
            published = name;
            foreach (var p in profiles) discovery.Unadvertise(p);
            profiles = new List<ServiceProfile>();
            foreach (var service in new[] { "_oca._tcp", "_oca._udp" })
            {
                var p = new ServiceProfile(name, service, port, new[] { IPAddress.Loopback });
                p.AddProperty("model", Model);
                discovery.Advertise(p);
                profiles.Add(p);
            }
        }
        StandIn.Log($"mDNS: advertising \"{name}\" as _oca._tcp and _oca._udp on port {port}");
        // Unsolicited announcements (Makaretu sends each twice, a second apart) go out in the background.
        var announced = profiles;
        _ = Task.Run(() =>
        {
            try { foreach (var p in announced) lock (this) if (profiles == announced) discovery.Announce(p); }
            catch (Exception e) { StandIn.Log($"mDNS: {e.Message}"); }
        });
    }

    public void Dispose()
    {
        lock (this) foreach (var p in profiles) discovery.Unadvertise(p);
        discovery.Dispose();
        mdns.Stop();
    }
}
