// Stand-in for the Zeroconf NuGet package (written from its callers in this repo;
// the mDNS work is handed to Makaretu.Dns.Multicast). Only the members the callers use.
using System.Net;
using System.Net.Sockets;
using Makaretu.Dns;

namespace Zeroconf;

public static class ZeroconfResolver
{
    /// <summary>Browses <paramref name="protocol"/> (e.g. "_oca._tcp.local.") for <paramref name="scanTime"/>
    /// (default 2 s) and returns the resolved services grouped by IP address.</summary>
    public static async Task<IReadOnlyList<IZeroconfHost>> ResolveAsync(string protocol, TimeSpan scanTime = default)
    {
        // The Zeroconf package's ResolveAsync also takes a retry count, a retry delay, a callback
        // and a cancellation token. This stub takes none of them: the scan time alone decides the
        // work, which is one PTR query at the start and another halfway through.
        if (scanTime <= TimeSpan.Zero) scanTime = TimeSpan.FromSeconds(2);
        using var browser = new Browser(new[] { protocol });
        browser.Query();
        await Task.Delay(scanTime / 2);
        browser.Query(); // mDNS is lossy: ask once more
        await Task.Delay(scanTime - scanTime / 2);
        return browser.Resolved()
            .GroupBy(s => s.IPAddress)
            .Select(g => (IZeroconfHost)new ZeroconfHost(g.Key, g.First().Name, g.Key,
                g.ToDictionary(s => s.Key, s => (IService)s.Service)))
            .ToList();
    }

    /// <summary>Queries every <paramref name="queryInterval"/> ms. Raises ServiceFound once per newly resolved
    /// service instance, ServiceLost after <paramref name="pingsUntilRemove"/> unanswered queries or a goodbye.</summary>
    public static ResolverListener CreateListener(IEnumerable<string> protocols, int queryInterval = 4000, int pingsUntilRemove = 2)
        => new(protocols, queryInterval, pingsUntilRemove);

    /// <summary>Each event carries one service instance as a host: Id = full service name
    /// ("&lt;instance&gt;._oca._tcp.local."), DisplayName = instance name, Services = that one service.</summary>
    public sealed class ResolverListener : IDisposable
    {
        private sealed class Entry(IZeroconfHost host) { public IZeroconfHost Host = host; public int Misses; }

        private readonly Browser _browser;
        private readonly Timer _timer;
        private readonly int _pingsUntilRemove;
        private readonly object _gate = new();
        private readonly Dictionary<DomainName, Entry> _found = new();
        private readonly HashSet<DomainName> _answered = new();
        private bool _disposed;

        public event EventHandler<IZeroconfHost>? ServiceFound;
        public event EventHandler<IZeroconfHost>? ServiceLost;

        internal ResolverListener(IEnumerable<string> protocols, int queryInterval, int pingsUntilRemove)
        {
            _pingsUntilRemove = Math.Max(1, pingsUntilRemove);
            _browser = new Browser(protocols);
            _browser.Updated += OnUpdated;
            _timer = new Timer(_ => Tick(), null, 0, Math.Max(100, queryInterval));
        }

        private void OnUpdated(IReadOnlyList<DomainName> answered, IReadOnlyList<DomainName> goodbyes)
        {
            var lost = new List<IZeroconfHost>();
            var found = new List<IZeroconfHost>();
            lock (_gate)
            {
                if (_disposed) return;
                _answered.UnionWith(answered);
                foreach (var g in goodbyes)
                    if (_found.Remove(g, out var e)) lost.Add(e.Host);
                foreach (var s in _browser.Resolved())
                {
                    if (_found.TryGetValue(s.Instance, out var old))
                    {
                        if (old.Host.IPAddress == s.IPAddress && old.Host.Services[s.Key].Port == s.Service.Port) continue;
                        lost.Add(old.Host); // moved: report the old one lost, the new one found
                    }
                    var host = new ZeroconfHost(s.Key, s.Name, s.IPAddress, new Dictionary<string, IService> { [s.Key] = s.Service });
                    _found[s.Instance] = new Entry(host);
                    found.Add(host);
                }
            }
            foreach (var h in lost) ServiceLost?.Invoke(this, h);
            foreach (var h in found) ServiceFound?.Invoke(this, h);
        }

        private void Tick()
        {
            var lost = new List<IZeroconfHost>();
            lock (_gate)
            {
                if (_disposed) return;
                foreach (var (instance, e) in _found.ToList())
                {
                    if (_answered.Contains(instance)) e.Misses = 0;
                    else if (++e.Misses >= _pingsUntilRemove)
                    {
                        _found.Remove(instance);
                        _browser.Forget(instance);
                        lost.Add(e.Host);
                    }
                }
                _answered.Clear();
            }
            foreach (var h in lost) ServiceLost?.Invoke(this, h);
            try { _browser.Query(); } catch (Exception) { /* socket gone (e.g. interface down): retry next tick */ }
        }

        public void Dispose()
        {
            lock (_gate)
            {
                if (_disposed) return;
                _disposed = true;
            }
            _timer.Dispose();
            _browser.Dispose();
        }
    }

    private sealed record Resolution(DomainName Instance, string Key, string Name, string IPAddress, ZeroconfService Service);

    /// <summary>Sends PTR queries through Makaretu's MulticastService and caches PTR/SRV/TXT/A answers.</summary>
    private sealed class Browser : IDisposable
    {
        private readonly MulticastService _mdns = new();
        private readonly DomainName[] _types;
        private readonly object _gate = new();
        private readonly Dictionary<DomainName, DomainName> _instances = new(); // instance -> service type
        private readonly Dictionary<DomainName, SRVRecord> _srv = new();
        private readonly Dictionary<DomainName, TXTRecord> _txt = new();
        private readonly Dictionary<DomainName, IPAddress> _addresses = new();

        /// <summary>After each answer: instances that answered a PTR, and instances that said goodbye (TTL 0).</summary>
        public event Action<IReadOnlyList<DomainName>, IReadOnlyList<DomainName>>? Updated;

        public Browser(IEnumerable<string> protocols)
        {
            _types = protocols.Select(p => new DomainName(p.TrimEnd('.'))).ToArray();
            _mdns.IgnoreDuplicateMessages = false; // periodic queries get byte-identical answers: those are our liveness signal
            _mdns.AnswerReceived += OnAnswer;
            _mdns.Start();
        }

        public void Query()
        {
            var query = new Message();
            query.Questions.AddRange(_types.Select(t => new Question { Name = t, Type = DnsType.PTR }));
            _mdns.SendQuery(query);
        }

        public void Forget(DomainName instance)
        {
            lock (_gate) { _instances.Remove(instance); _srv.Remove(instance); _txt.Remove(instance); }
        }

        public List<Resolution> Resolved()
        {
            lock (_gate)
            {
                var list = new List<Resolution>();
                foreach (var (instance, type) in _instances)
                {
                    if (!_srv.TryGetValue(instance, out var srv) || !_addresses.TryGetValue(srv.Target, out var ip)) continue;
                    var props = _txt.TryGetValue(instance, out var txt)
                        ? new[] { (IReadOnlyDictionary<string, string>)ParseTxt(txt.Strings) }
                        : Array.Empty<IReadOnlyDictionary<string, string>>();
                    var name = instance.Labels[0];
                    list.Add(new Resolution(instance, $"{name}.{type}.", name, ip.ToString(), new ZeroconfService(srv.Port, props)));
                }
                return list;
            }
        }

        private static Dictionary<string, string> ParseTxt(IEnumerable<string> strings)
        {
            var d = new Dictionary<string, string>();
            foreach (var s in strings.Where(s => s.Length > 0))
            {
                var eq = s.IndexOf('=');
                d.TryAdd(eq < 0 ? s : s[..eq], eq < 0 ? "" : s[(eq + 1)..]);
            }
            return d;
        }

        private void OnAnswer(object? sender, MessageEventArgs e)
        {
            var answered = new List<DomainName>();
            var goodbyes = new List<DomainName>();
            var followUps = new List<(DomainName, DnsType)>();
            lock (_gate)
            {
                var records = e.Message.Answers.Concat(e.Message.AdditionalRecords).ToList();
                foreach (var rr in records)
                {
                    switch (rr)
                    {
                        case PTRRecord ptr when _types.Contains(ptr.Name):
                            if (ptr.TTL == TimeSpan.Zero) { goodbyes.Add(ptr.DomainName); continue; }
                            _instances[ptr.DomainName] = ptr.Name;
                            answered.Add(ptr.DomainName);
                            break;
                        case SRVRecord srv when srv.TTL > TimeSpan.Zero: _srv[srv.Name] = srv; break;
                        case TXTRecord txt when txt.TTL > TimeSpan.Zero: _txt[txt.Name] = txt; break;
                        case AddressRecord a when a.TTL > TimeSpan.Zero:
                            // prefer IPv4, as callers do IPAddress.Parse and connect to it
                            if (a is ARecord || !_addresses.TryGetValue(a.Name, out var old) || old.AddressFamily != AddressFamily.InterNetwork)
                                _addresses[a.Name] = a.Address;
                            break;
                    }
                }
                foreach (var g in goodbyes) { _instances.Remove(g); _srv.Remove(g); _txt.Remove(g); }
                // ask for what is still missing of the instances this answer touched
                var touched = records.Select(r => r is PTRRecord p ? p.DomainName : r.Name).Where(_instances.ContainsKey).Distinct();
                foreach (var instance in touched)
                {
                    if (!_srv.TryGetValue(instance, out var srv)) followUps.Add((instance, DnsType.SRV));
                    else if (!_addresses.ContainsKey(srv.Target)) followUps.Add((srv.Target, DnsType.A));
                    if (!_txt.ContainsKey(instance)) followUps.Add((instance, DnsType.TXT));
                }
            }
            foreach (var (name, type) in followUps)
                try { _mdns.SendQuery(name, DnsClass.IN, type); } catch (Exception) { /* stopped meanwhile */ }
            Updated?.Invoke(answered, goodbyes);
        }

        public void Dispose()
        {
            _mdns.Stop();
            _mdns.Dispose();
        }
    }
}
