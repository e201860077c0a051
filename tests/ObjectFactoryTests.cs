/*
 * Checks that a Device builds proxy objects from class ID paths, and that calling a proxy method
 * sends a correctly encoded command. A test-only Connection never receives anything and records
 * the first message sent. This lets the tests capture outgoing bytes without a network and parse
 * them back with MessageParser.
 */
using System.Reflection;
using ZalvaLix.AES70;
using ZalvaLix.AES70.Controller;
using Xunit;

public class ObjectFactoryTests
{
    class Unconnected : Connection
    {
        /// <summary>
        /// The receive task never completes, so no reply ever arrives.
        /// </summary>
        protected override Task<byte[]> ReceiveData() => new TaskCompletionSource<byte[]>().Task;
        /// <summary>
        /// Only the first sent message is kept, because later TrySetResult calls do nothing.
        /// </summary>
        public readonly TaskCompletionSource<byte[]> Sent = new(TaskCreationOptions.RunContinuationsAsynchronously);
        protected override Task SendData(byte[] data) { Sent.TrySetResult(data); return Task.CompletedTask; }
        public override void Close() { }
    }

    [Fact]
    public void DeviceCreatesAWorkingProxyForEveryClassTheFactoryLists()
    {
        var device = new Device(new Unconnected());
        var created = new List<string>();
        void Try(params ushort[] id)
        {
            // Unlisted IDs may yield a parent-class object, so comparing the static ClassID with
            // the requested path counts only exact matches.
            var o = device.CreateObject(id, 1000);
            if (o == null || o.GetType().GetField("ClassID", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                    ?.GetValue(null) is not ushort[] classID || !classID.SequenceEqual(id))
                return; // not listed: the factory falls back to a parent class
            Assert.NotNull(o.CreateProperties());
            Assert.Equal(1000u, o.GetObjectNumber());
            created.Add(string.Join('.', id));
        }
        Try(1);
        // Probes every path up to five levels within these bounds; for example, 1.1.2.1.13 comes
        // from a=1, b=2, c=1, d=13.
        for (ushort a = 1; a <= 4; a++)
        {
            Try(1, a);
            for (ushort b = 1; b <= 20; b++)
            {
                Try(1, a, b);
                for (ushort c = 1; c <= 25; c++)
                {
                    Try(1, a, b, c);
                    for (ushort d = 1; d <= 15; d++)
                        Try(1, a, b, c, d);
                }
            }
        }
        Assert.Equal(99, created.Count);
        Assert.Contains("1.1.1.5", created);   // OcaGain
        Assert.Contains("1.1.2.1.13", created); // OcaBitstringSensor
        Assert.Contains("1.3.4", created);     // OcaSubscriptionManager
    }

    [Fact]
    public async Task LibraryGetVolumeSendsTheIDOfTheVolumeItAsksFor()
    {
        var connection = new Unconnected();
        var library = (OcaLibrary)new Device(connection).CreateObject(new ushort[] { 1, 2, 5 }, 1000);
        // The reply never comes, so the test awaits only the sent bytes, for at most five seconds.
        _ = library.GetVolume(7);
        var command = Assert.IsType<CommandRrq>(Assert.Single(new MessageParser().Parse(await connection.Sent.Task.WaitAsync(TimeSpan.FromSeconds(5)))));
        Assert.Equal((new OcaMethodID(3, 4), (byte)1), (command.method, command.parameters.count));
        // The argument 7 is encoded as four bytes, most significant first.
        Assert.Equal(new byte[] { 0, 0, 0, 7 }, command.parameters.data);
    }
}
