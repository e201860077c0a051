// Example of link70Manager.Services: probes the device at HOST PORT for its name, as the discovery service does.
//
//   dotnet run --project examples/ProbeExample -- HOST PORT
using link70Manager.Services;

if (args.Length != 2)
{
    Console.Error.WriteLine("usage: ProbeExample HOST PORT");
    return 2;
}
var service = new DiscoveredService(args[0], args[0], int.Parse(args[1]), TransportProtocol.Tcp);
try
{
    var result = await new OcaDeviceProber().FetchDeviceInfoAsync(service);
    Console.WriteLine($"Device name: {result.Name}, at {result.AddressSummary}");
    return 0;
}
catch (Exception e)
{
    Console.WriteLine($"Probe failed: {e.Message}");
    return 1;
}
