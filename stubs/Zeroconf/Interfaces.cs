// Stand-in for the Zeroconf NuGet package (written from its callers in this repo;
// the mDNS work is handed to Makaretu.Dns.Multicast). Only the members the callers use.
namespace Zeroconf;

/// <summary>A host found via mDNS, with the services it answered for.</summary>
public interface IZeroconfHost
{
    string DisplayName { get; }
    string IPAddress { get; }
    string Id { get; }
    /// <summary>Keyed by the full service name, e.g. "MyDevice._oca._tcp.local.".</summary>
    IReadOnlyDictionary<string, IService> Services { get; }
}

/// <summary>One DNS-SD service instance (SRV port plus TXT properties).</summary>
public interface IService
{
    int Port { get; }
    /// <summary>One dictionary per TXT record, "key=value" strings split at the first '='.</summary>
    IReadOnlyList<IReadOnlyDictionary<string, string>> Properties { get; }
}

internal sealed record ZeroconfHost(string Id, string DisplayName, string IPAddress,
    IReadOnlyDictionary<string, IService> Services) : IZeroconfHost;

internal sealed record ZeroconfService(int Port,
    IReadOnlyList<IReadOnlyDictionary<string, string>> Properties) : IService;
