/*
 * Keeps a UI-bound, name-sorted list of OPTA devices found by one mDNS listener or entered by
 * hand, and probes each one over AES70 for its device name. Listener callbacks and manual-entry
 * calls hop onto the WPF dispatcher. There they update three private stores (TCP, UDP, manual)
 * keyed by Id, then call RebuildDeviceList, which merges the stores into Devices and raises
 * DeviceAdded and DeviceRemoved. Each new or re-found entry gets a background probe through
 * ScheduleProbe. RunProbeAsync retries that probe and posts the outcome back through the
 * dispatcher into the public name, address and status dictionaries and DeviceProbeStatusChanged.
 * Removing an entry cancels its probe and clears its keys from those dictionaries.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Zeroconf;

namespace link70Manager.Services;

/// <summary>
/// Discovers OPTA devices on the LAN via mDNS (_oca._tcp.local. and _oca._udp.local.) using the Zeroconf library.
/// </summary>
public class MdnsDiscoveryService : IDisposable
{
    /// <summary>
    /// Rebuilt by RebuildDeviceList through Clear and re-adding, not by diffing, so bound views see
    /// a reset followed by adds.
    /// </summary>
    public ObservableCollection<DiscoveredService> Devices { get; } = new();

    /// <summary>
    /// These three dictionaries are keyed by DiscoveredService.Id; names and addresses come only
    /// from successful probes, and all three lose an Id when its entry goes away.
    /// </summary>
    public Dictionary<string, string> DeviceNames { get; } = new();
    public Dictionary<string, string> DeviceAddresses { get; } = new();
    /// <summary>
    /// Pending while a probe runs, then Success or Failure; a cancelled probe leaves whatever was
    /// last stored.
    /// </summary>
    public Dictionary<string, DeviceProbeStatus> DeviceProbeStatuses { get; } = new();

    public bool IsDiscovering { get; private set; }

    public event EventHandler<DiscoveredService>? DeviceAdded;
    public event EventHandler<DiscoveredService>? DeviceRemoved;

    /// <summary>
    /// Raised with the entry Id: Pending from ScheduleProbe, then the outcome from RunProbeAsync,
    /// both on the dispatcher thread.
    /// </summary>
    public event Action<string, DeviceProbeStatus>? DeviceProbeStatusChanged;

    private ZeroconfResolver.ResolverListener? _listener;

    /// <summary>
    /// The three stores RebuildDeviceList merges, with precedence TCP, then UDP, then manual when
    /// names collide.
    /// </summary>
    private readonly Dictionary<string, DiscoveredService> _tcpDevices = new();
    private readonly Dictionary<string, DiscoveredService> _udpDevices = new();
    private readonly Dictionary<string, DiscoveredService> _manualEntries = new();
    /// <summary>
    /// One token source per Id with a probe in flight; replaced by ScheduleProbe and removed by
    /// CancelProbe.
    /// </summary>
    private readonly Dictionary<string, CancellationTokenSource> _probeCts = new();
    private readonly OcaDeviceProber _prober = new();

    public void StartDiscovery()
    {
        // A second call is a no-op, so at most one listener exists at a time.
        if (IsDiscovering) return;

        // Both OCA service types share this listener; the handlers hop to the dispatcher before
        // touching any state.
        _listener = ZeroconfResolver.CreateListener(
            new[] { "_oca._tcp.local.", "_oca._udp.local." },
            5000,
            2);

        _listener.ServiceFound += OnServiceFound;
        _listener.ServiceLost += OnServiceLost;
        IsDiscovering = true;
    }

    public void StopDiscovery()
    {
        if (!IsDiscovering) return;

        // Handlers are detached before disposing so this instance stops reacting to the listener.
        if (_listener is not null)
        {
            _listener.ServiceFound -= OnServiceFound;
            _listener.ServiceLost -= OnServiceLost;
            _listener.Dispose();
            _listener = null;
        }

        // Snapshot with ToArray because entries are removed inside the loop; every in-flight probe
        // is cancelled, manual-entry ones included.
        foreach (var (id, cts) in _probeCts.ToArray())
        {
            cts.Cancel();
            cts.Dispose();
            _probeCts.Remove(id);
        }

        IsDiscovering = false;
    }

    public void RestartDiscovery()
    {
        StopDiscovery();
        StartDiscovery();
    }

    /// <summary>
    /// The Id is built from name, host, port and protocol, so adding the same entry twice
    /// overwrites it and restarts its probe instead of duplicating it. A manual entry whose name
    /// matches an mDNS device stays stored but is hidden by RebuildDeviceList.
    /// </summary>
    public void AddManualEntry(string name, string host, int port, TransportProtocol protocol)
    {
        var service = new DiscoveredService(name, host, port, protocol);
        Application.Current.Dispatcher.InvokeAsync(() =>
        {
            _manualEntries[service.Id] = service;
            RebuildDeviceList();
            ScheduleProbe(service);
        });
    }

    public void RemoveManualEntry(string id)
    {
        Application.Current.Dispatcher.InvokeAsync(() =>
        {
            // Unknown Ids, mDNS ones included, are ignored.
            if (!_manualEntries.Remove(id)) return;

            CancelProbe(id);

            DeviceNames.Remove(id);
            DeviceAddresses.Remove(id);
            DeviceProbeStatuses.Remove(id);
            RebuildDeviceList();
        });
    }

    public void Dispose()
    {
        StopDiscovery();
    }

    private void OnServiceFound(object? sender, IZeroconfHost host)
    {
        Application.Current.Dispatcher.InvokeAsync(() =>
        {
            foreach (var (serviceType, service) in host.Services)
            {
                // A suffix match, so full instance names such as name._oca._tcp.local. are
                // accepted.
                var isOcaService = serviceType.EndsWith("._oca._tcp.local.", StringComparison.OrdinalIgnoreCase)
                    || serviceType.EndsWith("._oca._udp.local.", StringComparison.OrdinalIgnoreCase);

                if (!isOcaService) continue;

                // Only the first TXT record set is read; with none, the empty map fails the model
                // check below.
                var properties = service.Properties.FirstOrDefault() ?? new Dictionary<string, string>();

                // A missing key gives null, and != true turns that into a skip, so only models
                // starting with OPTA in any case go on.
                if (properties.GetValueOrDefault("model")?.StartsWith("OPTA", StringComparison.OrdinalIgnoreCase) != true)
                    continue;

                // Falls back to the IP address when there is no display name; this name is also
                // the merge key across TCP, UDP and manual entries.
                var name = string.IsNullOrWhiteSpace(host.DisplayName)
                    ? host.IPAddress
                    : host.DisplayName;
                // The Id includes service type, address and port, so the TCP and UDP adverts of
                // one device get distinct Ids, and a re-found service overwrites its old entry.
                var id = $"mdns:{name}:{serviceType}:{host.IPAddress}:{service.Port}";
                var discovered = new DiscoveredService(id, name, serviceType, host.IPAddress, service.Port, properties);

                // A TCP advert supersedes any UDP advert of the same name by dropping the UDP
                // entry, its probe and its cached state. A UDP advert arriving after its TCP one
                // is still stored and probed, but RebuildDeviceList hides it.
                if (serviceType.Contains("_tcp", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var (udpId, udpService) in _udpDevices.ToArray())
                    {
                        if (string.Equals(udpService.Name, discovered.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            _udpDevices.Remove(udpId);
                            CancelProbe(udpId);
                            DeviceNames.Remove(udpId);
                            DeviceAddresses.Remove(udpId);
                            DeviceProbeStatuses.Remove(udpId);
                        }
                    }
                    _tcpDevices[id] = discovered;
                }
                else
                {
                    _udpDevices[id] = discovered;
                }

                RebuildDeviceList();
                // Probes again on every find, cancelling any probe already running for this Id.
                ScheduleProbe(discovered);
            }
        });
    }

    private void OnServiceLost(object? sender, IZeroconfHost host)
    {
        Application.Current.Dispatcher.InvokeAsync(() =>
        {
            var lostName = host.DisplayName;
            var lostServiceTypes = host.Services.Keys.ToList();

            // Matches on display name plus service type, case-insensitively, across both mDNS
            // stores; manual entries are never removed here.
            var idsToRemove = _tcpDevices
                .Concat(_udpDevices)
                .Where(kvp => string.Equals(kvp.Value.Name, lostName, StringComparison.OrdinalIgnoreCase)
                              && lostServiceTypes.Contains(kvp.Value.ServiceType, StringComparer.OrdinalIgnoreCase))
                .Select(kvp => kvp.Key)
                .ToList();

            // Nothing stored matched, so the list is not rebuilt and no events fire.
            if (idsToRemove.Count == 0) return;

            foreach (var id in idsToRemove)
            {
                _tcpDevices.Remove(id);
                _udpDevices.Remove(id);
                CancelProbe(id);
                DeviceNames.Remove(id);
                DeviceAddresses.Remove(id);
                DeviceProbeStatuses.Remove(id);
            }

            RebuildDeviceList();
        });
    }

    /// <summary>
    /// Example: TCP "Opta-A", UDP "opta-a" and manual "Opta-B" give [Opta-A (TCP), Opta-B], because
    /// the UDP entry's name is already covered.
    /// </summary>
    private void RebuildDeviceList()
    {
        // Ids from before the rebuild, so the add and remove events can be worked out afterwards
        // by Id difference.
        var previous = Devices.ToDictionary(d => d.Id, d => d);
        var merged = new List<DiscoveredService>();
        var coveredNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var svc in _tcpDevices.Values)
        {
            merged.Add(svc);
            coveredNames.Add(svc.Name);
        }
        foreach (var svc in _udpDevices.Values)
        {
            if (coveredNames.Contains(svc.Name)) continue;
            merged.Add(svc);
            coveredNames.Add(svc.Name);
        }
        foreach (var svc in _manualEntries.Values)
        {
            if (coveredNames.Contains(svc.Name)) continue;
            merged.Add(svc);
            coveredNames.Add(svc.Name);
        }

        // Order follows the name only, never the transport or the source.
        merged.Sort((a, b) => StringComparer.OrdinalIgnoreCase.Compare(a.Name, b.Name));

        Devices.Clear();
        foreach (var d in merged) Devices.Add(d);

        // An entry whose Id survives raises neither event, even if a re-found service replaced its
        // object.
        var currentIds = merged.Select(d => d.Id).ToHashSet(StringComparer.OrdinalIgnoreCase);

        foreach (var (id, svc) in previous)
        {
            if (!currentIds.Contains(id))
                DeviceRemoved?.Invoke(this, svc);
        }
        foreach (var svc in merged)
        {
            if (!previous.ContainsKey(svc.Id))
                DeviceAdded?.Invoke(this, svc);
        }
    }

    /// <summary>
    /// Must run on the dispatcher thread, as every caller here does, because it writes the status
    /// dictionary and raises the event synchronously.
    /// </summary>
    private void ScheduleProbe(DiscoveredService service)
    {
        CancelProbe(service.Id);

        var cts = new CancellationTokenSource();
        _probeCts[service.Id] = cts;

        DeviceProbeStatuses[service.Id] = DeviceProbeStatus.Pending;
        DeviceProbeStatusChanged?.Invoke(service.Id, DeviceProbeStatus.Pending);

        // Fire-and-forget: the task itself is never awaited, and results reach the UI only through
        // the dispatcher.
        _ = Task.Run(() => RunProbeAsync(service, cts.Token), cts.Token);
    }

    /// <summary>
    /// Cancel comes before Dispose so a probe awaiting this token sees the cancellation; an Id with
    /// no probe is a no-op.
    /// </summary>
    private void CancelProbe(string id)
    {
        if (!_probeCts.TryGetValue(id, out var cts))
            return;

        cts.Cancel();
        cts.Dispose();
        _probeCts.Remove(id);
    }

    /// <summary>
    /// Up to three attempts, waiting 0, 5 and 10 s before them. Each attempt allows two 5 s prober
    /// steps, so a device that connects but never answers fails after about 45 s (10 + 5 + 10 + 10
    /// + 10).
    /// </summary>
    private async Task RunProbeAsync(DiscoveredService service, CancellationToken ct)
    {
        const int maxAttempts = 3;
        Exception? lastException = null;

        for (var attempt = 0; attempt < maxAttempts; attempt++)
        {
            ct.ThrowIfCancellationRequested();

            if (attempt == 1)
                await Task.Delay(TimeSpan.FromSeconds(5), ct);
            else if (attempt == 2)
                await Task.Delay(TimeSpan.FromSeconds(10), ct);

            try
            {
                var result = await _prober.FetchDeviceInfoAsync(service, ct);
                // Written on the dispatcher thread with the other state changes; DeviceName is set
                // on the same object held in Devices.
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    DeviceNames[service.Id] = result.Name;
                    DeviceAddresses[service.Id] = result.AddressSummary;
                    DeviceProbeStatuses[service.Id] = DeviceProbeStatus.Success();
                    service.DeviceName = result.Name;
                    DeviceProbeStatusChanged?.Invoke(service.Id, DeviceProbeStatuses[service.Id]);
                });
                return;
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends quietly, without reporting a Failure.
                return;
            }
            catch (Exception ex)
            {
                // Any other error, a timeout included, moves on to the next attempt; only the last
                // one is reported.
                lastException = ex;
            }
        }

        // A cancel after the final attempt also suppresses the Failure report.
        if (ct.IsCancellationRequested) return;

        var errorMessage = lastException?.Message ?? "Unknown probe failure";
        await Application.Current.Dispatcher.InvokeAsync(() =>
        {
            DeviceProbeStatuses[service.Id] = DeviceProbeStatus.Failure(errorMessage);
            DeviceProbeStatusChanged?.Invoke(service.Id, DeviceProbeStatuses[service.Id]);
        });
    }
}
