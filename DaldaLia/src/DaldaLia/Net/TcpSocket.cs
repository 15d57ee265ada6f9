using System.IO;
using System.Net;
using System.Net.Sockets;

namespace DaldaLia.Net
{
    /// <summary>
    /// An outgoing TCP connection with its connect, read and write timeouts in seconds.
    /// </summary>
    public sealed class TcpSocket
    {
        private readonly Socket socket;
        private readonly int connectTimeout;

        public TcpSocket(AddressFamily family, int connectTimeout, int readTimeout, int writeTimeout)
        {
            socket = new Socket(family, SocketType.Stream, ProtocolType.Tcp);
            socket.ReceiveTimeout = readTimeout * 1000;
            socket.SendTimeout = writeTimeout * 1000;
            this.connectTimeout = connectTimeout;
        }

        /// <summary>
        /// Throws SocketException when the peer refuses or does not answer in time; the socket is
        /// closed then.
        /// </summary>
        public void Connect(IPEndPoint endpoint)
        {
            var pending = socket.BeginConnect(endpoint, null, null);
            if (!pending.AsyncWaitHandle.WaitOne(connectTimeout * 1000))
            {
                socket.Close();
                throw new SocketException((int)SocketError.TimedOut);
            }
            try
            {
                socket.EndConnect(pending);
            }
            catch (SocketException)
            {
                socket.Close();
                throw;
            }
        }

        /// <summary>
        /// The connection's stream; closing it closes the connection.
        /// </summary>
        public Stream GetStream()
        {
            return new NetworkStream(socket, true);
        }
    }
}
