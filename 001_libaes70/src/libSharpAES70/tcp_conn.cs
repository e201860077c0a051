/*
 * Adapts a byte stream to the Connection base class by reading and writing raw bytes. A TCP
 * subclass opens a no-delay socket with a time limit and passes its network stream to the base.
 * Closing it closes the stream first, then the client.
 */
namespace ZalvaLix.AES70;

using System.IO;
using System.Net;
using System.Net.Sockets;

public abstract class StreamConnection : Connection
{
   protected Stream stream;

   public StreamConnection(Stream stream)
   {
      this.stream = stream;
   }

   protected override async Task<byte[]> ReceiveData()
   {
      var data = new byte[16 * 256];
      // Each call returns whatever one read yields, up to 4096 bytes, so a message may be split or
      // merged across calls; a read of 0 at end of stream gives an empty array.
      int n = await stream.ReadAsync(data, 0, data.Length);
      return data.AsSpan(0, n).ToArray();
   }

   protected override async Task SendData(byte[] data)
   {
      await stream.WriteAsync(data, 0, data.Length);
   }

   public override void Close()
   {
      stream.Close();
   }
}

/// <summary>
/// A reliable connection over TCP.
/// </summary>
public class TCPConnection : StreamConnection
{
   private TcpClient client;

   public TCPConnection(TcpClient client) : base(client.GetStream())
   {
      this.client = client;
      this.is_reliable = true;
   }

   /// <summary>
   /// Connects to the device, giving up with a TimeoutException after timeout ms.
   /// </summary>
   public static async Task<TCPConnection> Connect(IPAddress address, int port, uint timeout = 1000)
   {
      var client = new TcpClient(address.AddressFamily);
      client.NoDelay = true;
      // The token cancels the connect after timeout ms, and that cancellation is rethrown as
      // TimeoutException; every failure disposes the client before the exception leaves.
      using (var cts = new CancellationTokenSource((int)timeout))
      {
         try
         {
            await client.ConnectAsync(address, port, cts.Token);
         }
         catch (OperationCanceledException)
         {
            client.Dispose();
            throw new TimeoutException($"Could not connect to {address}:{port} within {timeout} ms.");
         }
         catch (Exception)
         {
            client.Dispose();
            throw;
         }
      }
      return new TCPConnection(client);
   }

   public override void Close()
   {
      base.Close();
      client.Close();
   }
}
