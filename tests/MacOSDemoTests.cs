using System.Net;
using System.Net.Sockets;
using Makaretu.Dns;
using Xunit;

// The demo runs as its own program on the AppKit stand-in: a line of input is a click, and each label is printed.
public class MacOSDemoTests
{
    /// <summary>
    /// Path to the demo's built dll under the repo root.
    /// </summary>
    static readonly string Demo = StandInProcess.Built("003_macOSDemo", "OcaMacOSDemo.dll");

    [Fact]
    public void ClickNamesTheAdvertisedDevice()
    {
        using var standIn = new StandInProcess("--name", "Demo Device", "--mdns");
        string output = StandInProcess.RunToEnd(Demo, "\n", TimeSpan.FromSeconds(30));
        Assert.Equal("Device name: Demo Device, revision 1.0 from ZalvaLix stand-in", LastLabel(output));
    }

    [Fact]
    public void ClickWithNoDeviceSaysSo()
    {
        string output = StandInProcess.RunToEnd(Demo, "\n", TimeSpan.FromSeconds(30));
        Assert.Equal("No devices found", LastLabel(output));
    }

    [Fact]
    public void ClickOnADeviceThatRefusesTheConnectionSaysSo()
    {
        // Binding to port 0 and stopping at once yields a free port with nothing listening, so a
        // connection to it is refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        var port = (ushort)((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        using var mdns = new MulticastService();
        using var discovery = new ServiceDiscovery(mdns);
        // Advertises an "_oca._tcp" service on loopback at that closed port, so the demo finds a
        // device but cannot connect.
        discovery.Advertise(new ServiceProfile("Gone", "_oca._tcp", port, new[] { IPAddress.Loopback }));
        mdns.Start();

        string output = StandInProcess.RunToEnd(Demo, "\n", TimeSpan.FromSeconds(30));
        Assert.Equal("Failed to connect.", LastLabel(output));
    }

    /// <summary>
    /// Keeps the last trimmed line that starts with one of the three label prefixes, ignoring all
    /// other output.
    /// </summary>
    static string LastLabel(string output) =>
        output.Split('\n').Select(line => line.Trim())
              .Last(line => line.StartsWith("Device name:") || line.StartsWith("No devices") || line.StartsWith("Failed"));
}
