/*
 * Controller-side proxy for one remote device. It sends commands over a Connection, pairs each
 * response with its caller by handle, and routes notifications to handlers keyed by emitter and
 * event. SendCommandRrq hands out a handle and records a PendingCommand; HandleMessage completes
 * that command's task and then calls SendMoreCommands, which pushes queued commands while the
 * command limit allows. After EnableRetry, a timer drives RetryCommands, which resends stale
 * commands or fails them with a timeout. The pending_calls lock guards both the pending dictionary
 * and the queue, and every task is completed outside that lock.
 */
using ZalvaLix.AES70.Controller;
using System.Diagnostics;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
	/// <summary>
	/// One outstanding command. source is completed by its response, a timeout or a connection
	/// close; time counts from its latest send; retries counts its resends.
	/// </summary>
	class PendingCommand
	{
		public CommandRrq cmd;
		public TaskCompletionSource<Response> source = new TaskCompletionSource<Response>();
		public Stopwatch time = new Stopwatch();
		public uint retries;

		public PendingCommand(CommandRrq cmd)
		{
			this.cmd = cmd;
		}
	}

	public class Device
	{
		public Connection connection;
		// command blocking
		private Dictionary<uint, PendingCommand> pending_calls = new Dictionary<uint, PendingCommand>();
		private Queue<PendingCommand> queued_commands = new Queue<PendingCommand>();
		/// <summary>
		/// Next handle to try. The loops that use it skip any value still in pending_calls, so a
		/// live handle is never given out twice.
		/// </summary>
		private uint last_id;
		// command retry
		System.Threading.Timer retry_timer;
		private uint retry_interval;
		/// <summary>
		/// Zero, the value until EnableRetry runs, means no limit: every command is sent at once
		/// and none is queued.
		/// </summary>
		private uint command_limit;
		/// <summary>
		/// Zero means resend without end, since RetryCommands only times a command out when
		/// retry_limit is above zero.
		/// </summary>
		private uint retry_limit;

		private void SendMoreCommands()
		{
			lock (pending_calls) {
				// With a limit of 10 and 10 pending, nothing is sent. Each completed or dropped
				// command frees one slot, and one queued command goes out in arrival order.
				while (command_limit > 0 && pending_calls.Count < command_limit && queued_commands.Count > 0) {
					var call = queued_commands.Dequeue();
					do {
						call.cmd.handle = last_id++;
					} while (pending_calls.ContainsKey(call.cmd.handle));
					call.time.Start();
					pending_calls.Add(call.cmd.handle, call);
					// The send happens inside the lock, so concurrent calls of this method send
					// queued commands in dequeue order.
					connection.SendMessage(call.cmd);
				}
			}
		}

		static private void OnRetryCommands(object state) {
			((Device)state).RetryCommands();
		}

		private void RetryCommands()
		{
			bool drained_pending = false;
			List<PendingCommand> to_remove = new List<PendingCommand>();
			lock (pending_calls) {
				foreach (var call in pending_calls) {
					var pcall = call.Value;
					// The timer fires every retry_interval/2 ms, so with 200 ms a command is
					// resent roughly 200 to 300 ms after its last send.
					if (pcall.time.ElapsedMilliseconds > retry_interval) {
						// With retry_limit 3, retries goes 1, 2, 3 across three resends; the next
						// stale check finds 3 >= 3 and fails the command, so it is sent four times
						// in all.
						if (retry_limit > 0 && pcall.retries >= retry_limit) {
							to_remove.Add(pcall);
							connection.stats.AddTimeouts(1);
						} else {
							pcall.retries++;
							connection.stats.AddRetries(1);
							connection.SendMessage(pcall.cmd);
							pcall.time.Restart();
						}
					}
				}
				// Entries are removed after the loop, because a Dictionary cannot change while it
				// is being enumerated.
				drained_pending = to_remove.Count > 0;
				foreach (var call in to_remove) {
					pending_calls.Remove(call.cmd.handle);
				}
			}
			// Exceptions are set outside the lock, so continuations that run inline can send
			// commands without the lock held.
			foreach (var call in to_remove) {
				call.source.SetException(new System.TimeoutException());
			}
			// Timed-out commands freed slots, so queued commands can now go out.
			if (drained_pending) {
				SendMoreCommands();
			}
		}

		public event EventHandler<Exception> OnClose;

		// Object constructors by class ID or object number
		private List<FactoryFunc> factories = new List<FactoryFunc>();
		public void AddFactory(FactoryFunc factory) { factories.Add(factory); }
		public void RemoveFactory(FactoryFunc factory) { factories.Remove(factory); }
		/// <summary>
		/// Tries every factory with the full class ID, then drops the last element and tries again,
		/// so an unknown subclass falls back to its nearest known ancestor: {1,2,11,5} is tried as
		/// {1,2,11,5}, then {1,2,11}, {1,2} and {1}. Array.Resize gives the local variable a new
		/// array and leaves the caller's array intact. Returns null for a null ID or when no
		/// factory matches.
		/// </summary>
		public IRemoteObject CreateObject(ushort[] ClassID, uint ObjectNumber)
		{
			if (ClassID != null)
			{
				while (ClassID.Length > 0)
				{
					foreach (var f in factories)
					{
						var o = f(ClassID, this, ObjectNumber);
						if (o != null) return o;
					}
					Array.Resize(ref ClassID, ClassID.Length - 1);
				}
			}
			return null;
		}
		public IRemoteObject CreateObject(OcaClassIdentification id, uint ObjectNumber) { return CreateObject(id.ClassID, ObjectNumber); }
		public IRemoteObject CreateObject(OcaObjectIdentification id) { return CreateObject(id.ClassIdentification, id.ONo); }
		public bool supports_get_members_recursive = true;

		// Root block
		public OcaBlock Root;

		// Managers
		public OcaDeviceManager DeviceManager;
		public OcaSecurityManager SecurityManager;
		public OcaFirmwareManager FirmwareManager;
		public OcaSubscriptionManager SubscriptionManager;
		public OcaPowerManager PowerManager;
		public OcaNetworkManager NetworkManager;
		public OcaMediaClockManager MediaClockManager;
		public OcaLibraryManager LibraryManager;
		public OcaAudioProcessingManager AudioProcessingManager;
		public OcaDeviceTimeManager DeviceTimeManager;
		public OcaTaskManager TaskManager;
		public OcaCodingManager CodingManager;
		public OcaDiagnosticManager DiagnosticManager;

		public Device(Connection connection)
		{
			// Registered first, so it is tried before any factory added with AddFactory.
			factories.Add(OCC.CreateObject);
			this.connection = connection;
			DeviceManager = new OcaDeviceManager(this, OcaManagerDefaultObjectNumbers.DeviceManager);
			SecurityManager = new OcaSecurityManager(this, OcaManagerDefaultObjectNumbers.SecurityManager);
			FirmwareManager = new OcaFirmwareManager(this, OcaManagerDefaultObjectNumbers.FirmwareManager);
			SubscriptionManager = new OcaSubscriptionManager(this, OcaManagerDefaultObjectNumbers.SubscriptionManager);
			PowerManager = new OcaPowerManager(this, OcaManagerDefaultObjectNumbers.PowerManager);
			NetworkManager = new OcaNetworkManager(this, OcaManagerDefaultObjectNumbers.NetworkManager);
			MediaClockManager = new OcaMediaClockManager(this, OcaManagerDefaultObjectNumbers.MediaClockManager);
			LibraryManager = new OcaLibraryManager(this, OcaManagerDefaultObjectNumbers.LibraryManager);
			AudioProcessingManager = new OcaAudioProcessingManager(this, OcaManagerDefaultObjectNumbers.AudioProcessingManager);
			DeviceTimeManager = new OcaDeviceTimeManager(this, OcaManagerDefaultObjectNumbers.DeviceTimeManager);
			TaskManager = new OcaTaskManager(this, OcaManagerDefaultObjectNumbers.TaskManager);
			CodingManager = new OcaCodingManager(this, OcaManagerDefaultObjectNumbers.CodingManager);
			DiagnosticManager = new OcaDiagnosticManager(this, OcaManagerDefaultObjectNumbers.DiagnosticManager);
			// Root block proxy at object number 100.
			Root = new OcaBlock(this, 100);

			// The static callbacks receive this Device back as state and forward to the instance
			// handlers.
			connection.SetNonblocking(LowHandleMessage, LowHandleClose, this);
		}

		// Callback management
		// ObjectNumber << 32 | DefLevel << 16 | EventIndex
		private readonly Dictionary<ulong, EventHandler<Parameters>> _event_handlers = new Dictionary<ulong, EventHandler<Parameters>>();

		public Task Subscribe(OcaEvent ev, EventHandler<Parameters> handler)
		{
			// The key packs the emitter object number into bits 32 to 63, DefLevel into bits 16 to
			// 31 and EventIndex into the low bits; emitter 5, level 1, index 1 gives
			// 0x0000000500010001. HandleMessage builds the same key for incoming notifications.
			var idx = (((ulong)ev.EventID.DefLevel << 16) | ev.EventID.EventIndex) | ((ulong)ev.EmitterONo << 32);
			bool subscribe = false;
			lock (_event_handlers)
			{
				if (!_event_handlers.TryGetValue(idx, out EventHandler<Parameters> existing))
				{
					// Only the first handler for a key subscribes on the device; later handlers
					// are combined into the local delegate.
					subscribe = true;
					_event_handlers[idx] = handler;
				}
				else
				{
					_event_handlers[idx] = existing + handler;
				}
			}
			if (subscribe)
				return SubscriptionManager.AddSubscription(ev, new OcaMethod(OcaManagerDefaultObjectNumbers.DeviceManager, new OcaMethodID(2, 3)), Array.Empty<byte>(), OcaNotificationDeliveryMode.Reliable, Array.Empty<byte>());
			// A no-op task, so callers can await the result either way.
			return Task.Run(() => { });
		}

		public Task Unsubscribe(OcaEvent ev, EventHandler<Parameters> handler)
		{
			var idx = (((ulong)ev.EventID.DefLevel << 16) | ev.EventID.EventIndex) | ((ulong)ev.EmitterONo << 32);
			bool unsubscribe = false;
			lock (_event_handlers)
			{
				if (_event_handlers.TryGetValue(idx, out EventHandler<Parameters> existing))
				{
					// Removing a handler that is not in the delegate leaves it unchanged. When the
					// last handler goes, the key is dropped and the device subscription is
					// removed. An unknown key does nothing.
					existing -= handler;
					if (existing == null)
					{
						unsubscribe = true;
						_event_handlers.Remove(idx);
					}
					else
					{
						_event_handlers[idx] = existing;
					}
				}
			}
			if (unsubscribe)
				return SubscriptionManager.RemoveSubscription(ev, new OcaMethod(OcaManagerDefaultObjectNumbers.DeviceManager, new OcaMethodID(2, 3)));
			return Task.Run(() => { });
		}

		// Connection management
		protected static void LowHandleClose(object state, Exception e) { ((Device)state).HandleClose(e); }
		protected void HandleClose(Exception e)
		{
			// Listeners hear of the close before any pending task fails.
			OnClose?.Invoke(this, e);
			Dictionary<uint, PendingCommand> calls;
			List<PendingCommand> queued;
			lock (pending_calls) {
				// Both collections are copied and cleared under the lock and failed outside it;
				// disposing the timer stops RetryCommands.
				calls = new Dictionary<uint, PendingCommand>(pending_calls);
				pending_calls.Clear();
				queued = new List<PendingCommand>(queued_commands);
				queued_commands.Clear();
				if (retry_timer != null) { retry_timer.Dispose(); retry_timer = null; }
			}
			foreach (var call in calls)
			{
				call.Value.source.SetException(e);
			}
			foreach (var call in queued)
			{
				call.source.SetException(e);
			}
		}

		protected static void LowHandleMessage(PDUType[] message, object state)
		{
			// HandleMessage reads message[0], so an empty message is dropped here.
			if (message.Length == 0) return;
			((Device)state).HandleMessage(message);
		}
		protected void HandleMessage(PDUType[] message)
		{
			// The first PDU's type decides the cast for every PDU in the message; other PDU types
			// are ignored.
			switch (message[0].GetPDUType())
			{
				case Connection.PDUTypeResponse:
					for (int idx = 0; idx < message.Length; idx++)
					{
						var response = (Response)message[idx];
						PendingCommand call = null;
						lock (pending_calls)
						{
							if (pending_calls.TryGetValue(response.handle, out call))
							{
								pending_calls.Remove(response.handle);
							}
						}
						// A response with no pending entry, such as a late or duplicate reply to a
						// resent or timed-out command, is dropped.
						call?.source.SetResult(response);
					}
					// Completed commands freed slots for queued ones.
					SendMoreCommands();
					break;

				case Connection.PDUTypeNotification:
					for (int idx = 0; idx < message.Length; idx++)
					{
						var notify = (Notification)message[idx];
						var ev = notify.Event;
						var eventIndex = (((ulong)ev.EventID.DefLevel << 16) | ev.EventID.EventIndex) | ((ulong)ev.EmitterONo << 32);
						EventHandler<Parameters> handler = null;
						lock (_event_handlers)
						{
							_event_handlers.TryGetValue(eventIndex, out handler);
						}
						// Handlers run outside the lock, so they may subscribe or unsubscribe.
						handler?.Invoke(this, notify.parameters);
					}
					break;
			}
		}
		public Task<Response> SendCommandRrq(uint target, OcaMethodID method, Parameters parameters = null)
		{
			// Handle 0 is a placeholder; the real handle is set below or in SendMoreCommands.
			var cmd = new CommandRrq(0, target, method, parameters);
			var call = new PendingCommand(cmd);
			lock (pending_calls) {
				// At the limit, the command waits in the queue with no handle and a stopped
				// stopwatch until SendMoreCommands sends it.
				if (command_limit > 0 && pending_calls.Count >= command_limit) {
					queued_commands.Enqueue(call);
					return call.source.Task;
				}
				do {
					cmd.handle = last_id++;
				} while (pending_calls.ContainsKey(cmd.handle));
				pending_calls.Add(cmd.handle, call);
			}
			call.time.Start();
			connection.SendMessage(cmd);
			return call.source.Task;
		}

		public int NumberOfPendingCalls() { return pending_calls.Count; }

		public Task<ObjectTree> GetAllObjects()
		{
			return Root.GetAllChildren();
		}

		// Creation methods
		public static Task<Device> Connect(IPAddress address, int port, uint timeout = 1000)
		{
			return ConnectTCP(address, port, timeout);
		}
		/// <summary>
		/// The Device is built only after the connection is up, so a failed connect creates no
		/// Device.
		/// </summary>
		public static async Task<Device> ConnectTCP(IPAddress address, int port, uint timeout = 1000)
		{
			return new Device(await TCPConnection.Connect(address, port, timeout));
		}
		public static async Task<Device> ConnectUDP(IPAddress address, int port, uint delay = 5, uint size_limit = 256, uint timeout = 1000)
		{
			return new Device(await UDPConnection.Connect(address, port, delay, size_limit, timeout));
		}

		public void SetKeepaliveInterval(uint time)
		{
			connection.SetKeepaliveInterval(time);
		}

		// Clients should call Close when done with the device.
		public void Close()
		{
			connection.Close();
		}

		public int PendingCommands { get { return pending_calls.Count; } }
		public int QueuedCommands { get { return queued_commands.Count; } }

		public void EnableRetry(uint retry_interval = 200, uint command_limit = 10, uint retry_limit = 3)
		{
			// For uint, <= 0 catches only zero.
			if (retry_interval <= 0) throw new ArgumentException("retry_interval must be positive.");
			if (command_limit <= 0) throw new ArgumentException("command_limit must be positive.");
			lock (pending_calls) {
				this.retry_interval = retry_interval;
				this.command_limit = command_limit;
				this.retry_limit = retry_limit;
				// The timer fires at once, then every retry_interval/2 ms; an interval of 1 gives
				// a period of 0, which fires only once.
				retry_timer = new System.Threading.Timer(OnRetryCommands, this, 0, (int)(retry_interval / 2));
			}
		}
	}
}
