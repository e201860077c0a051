namespace ZalvaLix.AES70;

using System.Diagnostics;

/// <summary>
/// Counts what went wrong with the commands sent over a connection.
/// </summary>
public class ConnectionStatistics
{
   private long retries;
   private long timeouts;

   public long Retries { get { return Interlocked.Read(ref retries); } }
   public long Timeouts { get { return Interlocked.Read(ref timeouts); } }

   public void AddRetries(long n) { Interlocked.Add(ref retries, n); }
   public void AddTimeouts(long n) { Interlocked.Add(ref timeouts, n); }
}

/// <summary>
/// The base of all connections: a receive loop that feeds the parser, packing of outgoing PDUs into messages and
/// packets within the size limits, and keepalives.
/// </summary>
public abstract class Connection
{
   public const byte PDUTypeResponse = PDU.RSP;
   public const byte PDUTypeNotification = PDU.NTF;

   /// <summary>The time in ms to pause after sending a packet.</summary>
   protected uint send_delay = 0;
   protected uint packet_size_limit = 64 * 1024;
   protected uint message_size_limit = 64 * 1024;
   protected bool is_reliable = true;

   protected MessageParser parser = new MessageParser();
   public ConnectionStatistics stats = new ConnectionStatistics();

   private readonly MessageGenerator generator = new MessageGenerator();
   private int sending;
   private readonly Stopwatch last_send = Stopwatch.StartNew();
   private readonly Stopwatch last_receive = Stopwatch.StartNew();
   private Timer keepalive_timer;
   private uint keepalive_interval;
   private Action<object, Exception> on_close;
   private object state;
   private int closed;

   protected abstract Task<byte[]> ReceiveData();
   protected abstract Task SendData(byte[] data);
   public abstract void Close();

   /// <summary>
   /// Queues the PDUs and sends them, packed into as few packets as the limits allow.
   /// </summary>
   public void SendMessage(params PDUType[] pdus)
   {
      foreach (var pdu in pdus)
         generator.Add(pdu);
      if (Interlocked.CompareExchange(ref sending, 1, 0) == 0)
         _ = Flush();
   }

   private async Task Flush()
   {
      try
      {
         do
         {
            byte[] packet;
            while ((packet = generator.Generate(message_size_limit, packet_size_limit)) != null)
            {
               await SendData(packet);
               last_send.Restart();
               if (send_delay > 0)
                  await Task.Delay((int)send_delay);
            }
            Volatile.Write(ref sending, 0);
         } while (generator.Count > 0 && Interlocked.CompareExchange(ref sending, 1, 0) == 0);
      }
      catch (Exception e)
      {
         Volatile.Write(ref sending, 0);
         HandleClose(e);
      }
   }

   /// <summary>
   /// Starts the receive loop: every parsed message goes to onMessage, and onClose is called once when the
   /// connection ends.
   /// </summary>
   public void SetNonblocking(Action<PDUType[], object> onMessage, Action<object, Exception> onClose, object state)
   {
      this.on_close = onClose;
      this.state = state;
      _ = Task.Run(async () =>
      {
         try
         {
            while (true)
            {
               byte[] data = await ReceiveData();
               if (data == null || data.Length == 0)
                  throw new IOException("Connection closed by the peer.");
               last_receive.Restart();
               parser.Feed(data);
               PDUType[] pdus;
               while ((pdus = parser.Parse()) != null)
                  onMessage(pdus, state);
            }
         }
         catch (Exception e)
         {
            HandleClose(e);
         }
      });
   }

   /// <summary>
   /// Sends a keepalive whenever nothing was sent for the interval (ms), and closes the connection when nothing
   /// was received for three intervals.
   /// </summary>
   public void SetKeepaliveInterval(uint interval)
   {
      keepalive_interval = interval;
      keepalive_timer?.Dispose();
      if (interval == 0)
         return;
      last_receive.Restart();
      SendKeepalive();
      keepalive_timer = new Timer(_ => CheckKeepalive(), null, interval / 4 + 1, interval / 4 + 1);
   }

   private void SendKeepalive()
   {
      SendMessage(new Keepalive((keepalive_interval + 999) / 1000, false));
   }

   private void CheckKeepalive()
   {
      if (last_receive.ElapsedMilliseconds > 3 * keepalive_interval)
      {
         HandleClose(new TimeoutException("No keepalive from the peer."));
         return;
      }
      if (last_send.ElapsedMilliseconds >= keepalive_interval)
         SendKeepalive();
   }

   private void HandleClose(Exception e)
   {
      if (Interlocked.Exchange(ref closed, 1) != 0)
         return;
      keepalive_timer?.Dispose();
      try { Close(); } catch (Exception) { }
      on_close?.Invoke(state, e);
   }
}
