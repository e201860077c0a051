/*
 * Connects to a device's AES70 endpoint, reads its device name and closes the connection, giving
 * each step its own five-second limit.
 */
using ZalvaLix.AES70.Controller;
using System.Net;

namespace link70Manager.Services;

/// <summary>
/// Probes a discovered OCA device via aes70 to retrieve its device name.
/// </summary>
public class OcaDeviceProber
{
    private const int ProbeTimeoutSeconds = 5;

    public record ProbeResult(
        string Name,
        string AddressSummary
    );

    /// <summary>
    /// Host must be an IP literal: IPAddress.Parse throws FormatException for a hostname, which
    /// RunProbeAsync counts as a failed attempt. The finally closes a connected device on success,
    /// error or timeout alike.
    /// </summary>
    public async Task<ProbeResult> FetchDeviceInfoAsync(DiscoveredService service, CancellationToken cancellationToken = default)
    {
        Device? device = null;
        try
        {
            device = await AwaitWithOverallTimeout(Device.Connect(IPAddress.Parse(service.Host), service.Port, 4500), cancellationToken);
            var deviceName = await AwaitWithOverallTimeout(device.DeviceManager.GetDeviceName(), cancellationToken);

            return new ProbeResult(deviceName, service.AddressSummary);
        }
        finally
        {
            device?.Close();
        }
    }

    /// <summary>
    /// Races the operation against a 5 s delay. A cancelled token ends the delay early, and
    /// ThrowIfCancellationRequested then raises OperationCanceledException instead of a timeout.
    /// </summary>
    private static async Task<T> AwaitWithOverallTimeout<T>(Task<T> operation, CancellationToken cancellationToken)
    {
        var timeoutTask = Task.Delay(TimeSpan.FromSeconds(ProbeTimeoutSeconds), cancellationToken);
        var completed = await Task.WhenAny(operation, timeoutTask);

        if (completed == timeoutTask)
        {
            cancellationToken.ThrowIfCancellationRequested();
            throw new TimeoutException($"Operation timed out after {ProbeTimeoutSeconds} seconds.");
        }

        return await operation;
    }
}
