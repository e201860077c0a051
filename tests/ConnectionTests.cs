/*
 * Tests Device connection handling against a bare TcpListener on loopback port 0, which accepts
 * connections but never answers. They cover the keepalive timeout, the queue behind the command
 * limit, and retries. Results are read from OnClose, the returned tasks, QueuedCommands and the
 * connection statistics.
 */
using System.Net;
using System.Net.Sockets;
using ZalvaLix.AES70.Controller;
using Xunit;

public class ConnectionTests
{
    [Fact]
    public async Task SendsKeepalivesAndClosesWhenThePeerSendsNone()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            var device = await Device.ConnectTCP(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            using var peer = await listener.AcceptTcpClientAsync();
            // RunContinuationsAsynchronously stops the awaiting test code from running inline
            // inside the OnClose handler.
            var closed = new TaskCompletionSource<Exception>(TaskCreationOptions.RunContinuationsAsynchronously);
            device.OnClose += (_, e) => closed.TrySetResult(e);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            device.SetKeepaliveInterval(200);

            // Twelve bytes hold one encoded Keepalive message; the loop is needed because a stream
            // read can return fewer bytes than asked.
            var received = new byte[12];
            int n = 0;
            while (n < received.Length)
                n += await peer.GetStream().ReadAsync(received, n, received.Length - n);
            var keepalive = Assert.IsType<ZalvaLix.AES70.Keepalive>(Assert.Single(new ZalvaLix.AES70.MessageParser().Parse(received)));
            Assert.Equal(1000u, keepalive.HeartbeatMs);

            // The peer sends nothing back, so the device closes itself and passes a
            // TimeoutException to OnClose.
            Assert.IsType<TimeoutException>(await closed.Task.WaitAsync(TimeSpan.FromSeconds(5)));
            Assert.InRange(watch.ElapsedMilliseconds, 550, 3000);
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public async Task CallsQueuedBehindTheCommandLimitFailWhenTheConnectionCloses()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            var device = await Device.ConnectTCP(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            using var peer = await listener.AcceptTcpClientAsync();
            // A command limit of 1 allows one outstanding command and queues the rest; the long
            // retry interval keeps retries out of this test.
            device.EnableRetry(retry_interval: 10000, command_limit: 1);

            // This call takes the single slot and is left unawaited, since the peer never answers
            // it.
            _ = device.DeviceManager.GetDeviceName();
            var queued = device.DeviceManager.GetDeviceName();
            Assert.Equal(1, device.QueuedCommands);
            // Closing must fail the queued call; the five-second bound turns a hang into a
            // TimeoutException, which the next assertion rejects.
            device.Close();

            var error = await Assert.ThrowsAnyAsync<Exception>(() => queued.WaitAsync(TimeSpan.FromSeconds(5)));
            Assert.IsNotType<TimeoutException>(error);
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public async Task CallFailsWithTimeoutAfterItsRetriesWhenTheDeviceNeverAnswers()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            var device = await Device.ConnectTCP(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            using var peer = await listener.AcceptTcpClientAsync();
            // Two retries after the first send make three sends in total before the call gives up
            // with a timeout.
            device.EnableRetry(retry_interval: 100, command_limit: 4, retry_limit: 2);

            await Assert.ThrowsAsync<TimeoutException>(() => device.DeviceManager.GetDeviceName());
            Assert.Equal(2, device.connection.stats.Retries);
            Assert.Equal(1, device.connection.stats.Timeouts);

            // All three sends of the command reached the peer.
            var received = new byte[4096];
            int n = 0;
            // ReceiveTimeout makes a blocking Read throw rather than wait forever if fewer bytes
            // arrive.
            peer.ReceiveTimeout = 1000;
            // Each send of the command is 27 bytes, so three sends make 81.
            while (n < 3 * 27)
                n += peer.GetStream().Read(received, n, received.Length - n);
            Assert.Equal(3 * 27, n);
            device.Close();
        }
        finally
        {
            listener.Stop();
        }
    }
}
