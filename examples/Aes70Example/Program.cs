// Example of the ZalvaLix.AES70 library: connects to a device, prints its name and model, lists its object
// tree, sets the first gain it finds and prints the PropertyChanged notification that comes back.
//
//   dotnet run --project examples/Aes70Example -- HOST PORT [tcp|udp]
using System.Net;
using ZalvaLix.AES70;
using ZalvaLix.AES70.Controller;

// Anything other than two arguments, or a third argument other than tcp or udp, prints the usage
// and exits with code 2. With no third argument the transport is TCP.
if (args.Length < 2 || args.Length > 3 || (args.Length == 3 && args[2] != "tcp" && args[2] != "udp"))
{
    Console.Error.WriteLine("usage: Aes70Example HOST PORT [tcp|udp]");
    return 2;
}
// A literal IP address is used as it is. Otherwise the name is resolved and the first address DNS
// returns is used.
IPAddress address = IPAddress.TryParse(args[0], out var ip) ? ip : (await Dns.GetHostAddressesAsync(args[0]))[0];
int port = int.Parse(args[1]);
bool udp = args.Length == 3 && args[2] == "udp";

Device device = udp ? await Device.ConnectUDP(address, port) : await Device.ConnectTCP(address, port);
try
{
    Console.WriteLine($"Connected to {address}:{port} over {(udp ? "UDP" : "TCP")}");
    Console.WriteLine($"Device name: {await device.DeviceManager.GetDeviceName()}");
    OcaModelDescription model = await device.DeviceManager.GetModelDescription();
    Console.WriteLine($"Model: {model.Name} by {model.Manufacturer}, version {model.Version}");

    Console.WriteLine("Object tree:");
    ObjectTree tree = await device.GetAllObjects();
    await Print(tree, 1);

    OcaGain gain = tree.Select(t => t.Item).OfType<OcaGain>().FirstOrDefault();
    if (gain == null)
    {
        Console.WriteLine("No gain found.");
        return 0;
    }
    var (value, min, max) = await gain.GetGain();
    // Steps one dB up if that stays within max, and down otherwise. For example, value 0 with max
    // 6 gives 1, and value 6 with max 6 gives 5.
    float target = value + 1 <= max ? value + 1 : value - 1;

    // RunContinuationsAsynchronously keeps the code after the await from running inline on
    // whichever thread raises the event.
    var changed = new TaskCompletionSource<Tuple<OcaPropertyID, byte[], OcaPropertyChangeType>>(
        TaskCreationOptions.RunContinuationsAsynchronously);
    EventHandler<Tuple<OcaPropertyID, byte[], OcaPropertyChangeType>> onChanged = (_, e) => changed.TrySetResult(e);
    // Sends asynchronous errors to the same task, so the wait below fails rather than running
    // until the timeout.
    gain.AsyncError += (_, e) => changed.TrySetException(e);
    gain.OcaPropertyChanged += onChanged; // subscribes to the gain's PropertyChanged event

    // Both handlers are attached before SetGain, so a notification that arrives quickly cannot be
    // missed.
    Console.WriteLine($"Setting gain {gain.ObjectNumber} from {value} dB to {target} dB (range {min} to {max})");
    await gain.SetGain(target);
    // WaitAsync throws a TimeoutException if no notification arrives within 5 s.
    var (id, data, type) = await changed.Task.WaitAsync(TimeSpan.FromSeconds(5));
    // The notification data holds the new gain as an encoded float starting at offset 0.
    OCP1.DecodeSingle(data, 0, out float now);
    Console.WriteLine($"PropertyChanged from {gain.ObjectNumber}: {gain.GetOcaPropertyName(id)} ({id.DefLevel}.{id.PropertyIndex}) = {now} ({type})");

    gain.OcaPropertyChanged -= onChanged;
    return 0;
}
finally
{
    // Runs on the early return when no gain is found, and on any exception, as well as at the
    // normal end.
    device.Close();
}

static async Task Print(ObjectTree node, int depth)
{
    var item = (OcaRootBase)node.Item;
    OcaClassIdentification cls = await item.GetClassIdentification();
    // Indents two spaces per level, so the top-level objects at depth 1 get two spaces.
    Console.WriteLine($"{new string(' ', 2 * depth)}{item.ObjectNumber}: {item.GetType().Name} " +
        $"({string.Join('.', cls.ClassID)}) \"{await item.GetRole()}\"");
    // A node without children may have null Children; the empty list stops the recursion there.
    foreach (ObjectTree child in node.Children ?? new List<ObjectTree>())
        await Print(child, depth + 1);
}
