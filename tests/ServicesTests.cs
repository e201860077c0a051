using System.Net;
using System.Net.Sockets;
using link70Manager.Services;
using Xunit;

public class ServicesTests
{
    [Fact]
    public async Task ProberReadsTheDeviceNameAndSummarisesTheAddress()
    {
        using var standIn = new StandInProcess("--name", "Probed");
        var service = new DiscoveredService("manual", "127.0.0.1", standIn.Port, TransportProtocol.Tcp);
        var result = await new OcaDeviceProber().FetchDeviceInfoAsync(service);
        // The summary takes the form address:port followed by the transport in parentheses.
        Assert.Equal(new OcaDeviceProber.ProbeResult("Probed", $"127.0.0.1:{standIn.Port} (TCP)"), result);
    }

    [Fact]
    public async Task ProberFailsWhereNothingListensAndTimesOutWhereNothingAnswers()
    {
        // Binding to port 0 and stopping at once yields a free port with nothing listening.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int closedPort = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        var prober = new OcaDeviceProber();
        // The refused connection surfaces as a SocketException.
        await Assert.ThrowsAsync<SocketException>(() =>
            prober.FetchDeviceInfoAsync(new DiscoveredService("none", "127.0.0.1", closedPort, TransportProtocol.Tcp)));

        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            // The pending accept lets the TCP connection complete, but nothing ever answers on it.
            var accept = silent.AcceptTcpClientAsync();
            var watch = System.Diagnostics.Stopwatch.StartNew();
            await Assert.ThrowsAsync<TimeoutException>(() => prober.FetchDeviceInfoAsync(
                new DiscoveredService("silent", "127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port, TransportProtocol.Tcp)));
            // The prober gives up through its own timeout, which must fall between 4 and 8
            // seconds.
            Assert.InRange(watch.Elapsed.TotalSeconds, 4, 8);
            (await accept).Dispose();
        }
        finally
        {
            silent.Stop();
        }
    }

    [Fact]
    public void WinSparkleSkipsUpdatesWhereTheLibraryIsMissing()
    {
        using var updates = new WinSparkleService("ZalvaLix", "link70Manager", "1.0.0");
        // The test passes as long as this call does not throw.
        updates.CheckForUpdates();
    }
}
