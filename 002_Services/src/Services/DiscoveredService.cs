namespace link70Manager.Services;

public enum TransportProtocol
{
    Tcp,
    Udp
}

/// <summary>
/// An OCA device found by mDNS or entered by hand.
/// </summary>
public class DiscoveredService
{
    /// <summary>
    /// Id keys every per-device dictionary in the discovery service. A manual Id includes the
    /// protocol, so the same name, host and port over TCP and over UDP make two entries. Re-adding
    /// identical values gives the same Id and replaces the entry.
    /// </summary>
    public string Id { get; }
    public string Name { get; }
    public string ServiceType { get; }
    public string Host { get; }
    public int Port { get; }
    public IReadOnlyDictionary<string, string> Properties { get; }

    /// <summary>The device's own name, once a probe has read it.</summary>
    public string? DeviceName { get; set; }

    public string AddressSummary =>
        $"{Host}:{Port} ({(ServiceType.Contains("_udp", StringComparison.OrdinalIgnoreCase) ? "UDP" : "TCP")})";

    /// <summary>A manual entry; its Id is made from what was entered.</summary>
    public DiscoveredService(string name, string host, int port, TransportProtocol protocol)
        : this($"manual:{name}:{host}:{port}:{protocol}", name,
               protocol == TransportProtocol.Udp ? "_oca._udp.local." : "_oca._tcp.local.",
               host, port, new Dictionary<string, string>())
    {
    }

    public DiscoveredService(string id, string name, string serviceType, string host, int port,
                             IReadOnlyDictionary<string, string> properties)
    {
        Id = id;
        Name = name;
        ServiceType = serviceType;
        Host = host;
        Port = port;
        Properties = properties;
    }
}
