using System.Net;
using ZalvaLix.AES70;
using ZalvaLix.AES70.Controller;
using Xunit;

public class DeviceTests : IClassFixture<DeviceTests.StandIn>
{
    public class StandIn : IDisposable
    {
        public readonly StandInProcess Process = new StandInProcess("--name", "Stand-in");
        public void Dispose() => Process.Dispose();
    }

    readonly int port;

    public DeviceTests(StandIn standIn)
    {
        // The port is known only once the process has printed it.
        port = standIn.Process.Port;
    }

    static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

    [Theory]
    [InlineData("tcp")]
    [InlineData("udp")]
    public async Task ConnectsAndReadsTheDeviceNameAndModel(string transport)
    {
        var device = transport == "tcp"
            ? await Device.ConnectTCP(IPAddress.Loopback, port)
            : await Device.ConnectUDP(IPAddress.Loopback, port);
        var closed = new TaskCompletionSource<Exception>();
        device.OnClose += (_, e) => closed.TrySetResult(e);

        Assert.Equal("Stand-in", await device.DeviceManager.GetDeviceName());
        var model = await device.DeviceManager.GetModelDescription();
        Assert.StartsWith("OPTA", model.Name);

        device.Close();
        // Close must raise OnClose within five seconds, or WaitAsync throws TimeoutException.
        await closed.Task.WaitAsync(Wait);
    }

    [Fact]
    public async Task SetsTheNameAndReportsAnOutOfRangeGainAsACommandError()
    {
        var device = await Device.ConnectTCP(IPAddress.Loopback, port);
        try
        {
            string name = await device.DeviceManager.GetDeviceName();
            // A non-ASCII name checks that a multi-byte UTF-8 string survives the round trip to
            // the device.
            await device.DeviceManager.SetDeviceName("Renamed Ü");
            Assert.Equal("Renamed Ü", await device.DeviceManager.GetDeviceName());
            await device.DeviceManager.SetDeviceName(name);

            var gain = await (await device.GetAllObjects()).FindObject<OcaGain>("Gain");
            // The third item of the triple GetGain returns is the maximum.
            var (_, _, max) = await gain.GetGain();
            // The device rejects one above the maximum, and the call surfaces that as a
            // CommandError carrying the status.
            var error = await Assert.ThrowsAsync<CommandError>(() => gain.SetGain(max + 1));
            Assert.Equal(OcaStatus.ParameterOutOfRange, error.Status);
        }
        finally
        {
            device.Close();
        }
    }

    [Fact]
    public async Task BuildsTheTreeOfTypedObjectsAndFindsObjectsByRole()
    {
        var device = await Device.ConnectTCP(IPAddress.Loopback, port);
        try
        {
            var tree = await device.GetAllObjects();
            // The tree enumerates in pre-order, so the first node yielded is the tree itself.
            Assert.Same(tree, tree.First()); // pre-order: the start node comes first
            var items = tree.Select(node => node.Item).ToList();
            Assert.Contains(items, item => item is OcaGain);
            Assert.Contains(items, item => item is OcaMute);
            // At least one child has children of its own, so the tree is deeper than one level.
            Assert.Contains(tree.Children, child => child.HasChildren());

            var mute = await tree.FindObject<OcaMute>("Mute");
            Assert.Equal("Mute", await mute.GetRole());
            Assert.Contains(items, item => item == mute);
            // An unknown role gives null rather than an exception.
            Assert.Null(await tree.FindObject<OcaMute>("No such role"));
        }
        finally
        {
            device.Close();
        }
    }

    [Fact]
    public async Task AFailedRoleLookupFailsLaterLookupsTooInsteadOfHanging()
    {
        var device = await Device.ConnectTCP(IPAddress.Loopback, port);
        try
        {
            var tree = new ObjectTree(device.Root);
            tree.Children = new List<ObjectTree> { new ObjectTree(new OcaGain(device, 99999), tree) };

            await Assert.ThrowsAsync<CommandError>(() => tree.FindObject<OcaGain>("Gain"));
            // The second lookup must fail the same way. WaitAsync turns a hang into a
            // TimeoutException, and ThrowsAsync then fails because it needs exactly CommandError.
            await Assert.ThrowsAsync<CommandError>(() => tree.FindObject<OcaGain>("Gain").WaitAsync(Wait));
        }
        finally
        {
            device.Close();
        }
    }

    [Fact]
    public async Task CachedGainFollowsASetFromAnotherConnection()
    {
        var watcher = await Device.ConnectTCP(IPAddress.Loopback, port);
        var setter = await Device.ConnectTCP(IPAddress.Loopback, port);
        try
        {
            var gain = await (await watcher.GetAllObjects()).FindObject<OcaGain>("Gain");
            var properties = (OcaGainProperties)await gain.FetchProperties();
            float before = properties.Gain!.Value;
            // The target stays in range: with before 9 and MaxGain 10 it is 10, and with before 10
            // it is 9.
            float target = before + 1 <= properties.MaxGain ? before + 1 : before - 1;

            var changed = new TaskCompletionSource<float>(TaskCreationOptions.RunContinuationsAsynchronously);
            properties.GainChanged += (_, value) => changed.TrySetResult(value);
            var other = await (await setter.GetAllObjects()).FindObject<OcaGain>("Gain");
            // The set goes over the second connection, so the watcher can learn of it only through
            // a notification.
            await other.SetGain(target);

            Assert.Equal(target, await changed.Task.WaitAsync(Wait));
            // By the time GainChanged has fired, the cached Gain holds the new value as well.
            Assert.Equal(target, properties.Gain);
            // Restore the gain for the other tests sharing the process.
            await other.SetGain(before);
        }
        finally
        {
            watcher.Close();
            setter.Close();
        }
    }

    [Fact]
    public async Task SubscribeDeliversNotificationsAndUnsubscribeStopsThem()
    {
        var device = await Device.ConnectTCP(IPAddress.Loopback, port);
        try
        {
            var mute = await (await device.GetAllObjects()).FindObject<OcaMute>("Mute");
            var received = new List<byte[]>();
            var both = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler<Parameters> handler = (_, p) =>
            {
                // The handler runs off the test thread, so the list is locked here and at the
                // final check.
                lock (received) received.Add(p.data);
                if (received.Count == 2) both.TrySetResult();
            };
            var ev = new OcaEvent(mute.ObjectNumber, new OcaEventID(1, 1));

            // Starting from Unmuted before subscribing makes the two sets that follow a change to
            // Muted and then a change back, in that order.
            await mute.SetState(OcaMuteState.Unmuted);
            await device.Subscribe(ev, handler);
            await mute.SetState(OcaMuteState.Muted);
            await mute.SetState(OcaMuteState.Unmuted);
            await both.Task.WaitAsync(Wait);
            // Unsubscribe is given the same event and handler that Subscribe got.
            await device.Unsubscribe(ev, handler);
            await mute.SetState(OcaMuteState.Muted);
            await mute.SetState(OcaMuteState.Unmuted);
            await device.DeviceManager.GetDeviceName(); // answered after the notifications of the sets

            lock (received)
            {
                // Still two: the two sets made after Unsubscribe delivered nothing.
                Assert.Equal(2, received.Count);
                // PropertyID 4.1, the state, then the change type.
                Assert.Equal(new byte[] { 0, 4, 0, 1, (byte)OcaMuteState.Muted, (byte)OcaPropertyChangeType.CurrentChanged }, received[0]);
            }
        }
        finally
        {
            device.Close();
        }
    }
}
