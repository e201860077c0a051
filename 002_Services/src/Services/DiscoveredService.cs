namespace link70Manager.Services;

public enum TransportProtocol
{
    Tcp,
    Udp
}
