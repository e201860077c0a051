namespace ZalvaLix.AES70;

using System.IO;
using System.Net.Sockets;

public abstract class StreamConnection : Connection
{
   protected Stream stream;

   public StreamConnection(Stream stream)
   {
      this.stream = stream;
   }
}
