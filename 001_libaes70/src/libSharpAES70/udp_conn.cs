namespace ZalvaLix.AES70;

using System.Net;
using System.Net.Sockets;

/// <summary>
/// Implements an unreliable datagram connection over UDP.
/// </summary>
public class UDPConnection : Connection, IDisposable
{
   private UdpClient client;
   private IPEndPoint dst;

   public UDPConnection(
      UdpClient client,
      IPEndPoint dst,
      uint delay,
      uint size_limit
   )
   {
      this.client = client;
      this.dst = dst;

      this.send_delay = delay;
      this.packet_size_limit = size_limit;
      // One limit serves as both the packet limit and the message limit.
      this.message_size_limit = size_limit;
      this.is_reliable = false;

      // Fixes the default remote end point, so SendAsync needs no address.
      client.Connect(dst);
   }

   /// <summary>
   /// Connects to the server.
   /// </summary>
   /// <param name="address">
   /// The IP address of the server.
   /// </param>
   /// <param name="port">
   /// The port.
   /// </param>
   /// <param name="delay">
   /// The send delay: the time in ms that the connection will pause after
   /// sending a packet.
   /// </param>
   /// <param name="size_limit">
   /// The packet size limit, also used as the message size limit.
   /// </param>
   /// <param name="timeout">
   /// The time in ms to wait for the initial keepalive reply from the server.
   /// It is also used as the keepalive interval.
   /// </param>
   /// <returns>
   /// The connection object, after establishing an initial keepalive.
   /// </returns>
   public static async Task<UDPConnection> Connect(
      IPAddress address,
      int port,
      uint delay = 5,
      uint size_limit = 256,
      uint timeout = 1000
   )
   {
      UdpClient client = new UdpClient(address.AddressFamily);

      UDPConnection conn = new UDPConnection(
         client,
         new IPEndPoint(address, port),
         delay,
         size_limit
      );

      // The keepalive interval is set only after the server has replied.
      await conn.WaitForKeepalive(timeout);
      conn.SetKeepaliveInterval(timeout);

      return conn;
   }

   private async Task WaitForKeepalive(uint timeout)
   {
      byte[]? data = null;
      System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
      timer.Start();
      Keepalive ka =
         new Keepalive((timeout + 999) / 1000, false);

      PDUType[] msg = new PDUType[1] { ka };
      // A single receive is started before the loop, so a reply to any of the four sends completes
      // the same task.
      Task<byte[]> receive_t = ReceiveData();

      // Send the keepalive four times, waiting up to (timeout / 4) each time.
      for (int i = 0; i < 4; i++)
      {
         SendMessage(msg);

         long elapsed = timer.ElapsedMilliseconds;
         if (elapsed > timeout)
         {
            Close();
            throw new TimeoutException();
         }

         // Each round waits for the shorter of the time left and a quarter of the timeout. With
         // timeout 1000 that is at most 250 ms.
         int wait = Math.Min((int)(timeout - elapsed), (int)(timeout / 4));
         if (await Task.WhenAny(receive_t, Task.Delay(wait)) == receive_t)
         {
            data = await receive_t;
         }
      }

      if (data == null)
      {
         throw new TimeoutException();
      }

      // The reply must parse to exactly one Keepalive with no bytes left over.
      PDUType[] recvd = parser.Parse(data!);

      if (recvd.Length != 1 || !(recvd[0] is Keepalive))
      {
         throw new ProtocolError("Expected Keepalive packet.");
      }

      if (parser.GetLength() != 0)
      {
         throw new ProtocolError("Data left in buffer.");
      }
   }

   protected override async Task<byte[]> ReceiveData()
   {
      UdpReceiveResult data;

      // Datagrams from any end point other than dst are dropped.
      do
      {
         data = await client.ReceiveAsync();
      } while (!data.RemoteEndPoint.Equals(dst));

      return data.Buffer;
   }

   protected override async Task SendData(byte[] data)
   {
      await client.SendAsync(data, data.Length);
   }

   public override void Close()
   {
      client.Close();
   }

   public void Dispose()
   {
      this.Close();
   }
}
