// Part of the server's start: under Mono a net.tcp listener owns its TCP port alone, so the service
// hosts of one process cannot share the server's port as they do on Windows (port sharing). The router
// owns the port; each service host listens on a port of its own on this machine, and each connection
// is passed to the service whose path the connection's via (the first record a net.tcp client sends)
// names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SnapManagerService
{
    /// <summary>
    /// Forwards each TCP connection accepted on one port to a local port picked from the path in
    /// the connection's net.tcp via record. Start opens the listener and a background accept loop,
    /// which gives every client its own thread running Route. Route reads and keeps the preamble
    /// bytes, picks a port by the longest matching registered prefix, connects to that port on
    /// loopback and replays the preamble. It then copies bytes both ways with two Pump calls until
    /// either side ends. Stop sets the stopping flag, then closes the listener, which ends the
    /// accept loop.
    /// </summary>
    public class NetTcpRouter
    {
        /// <summary>
        /// Keys are path prefixes that always end in '/', compared ignoring case; values are local
        /// ports.
        /// </summary>
        readonly SortedDictionary<string, int> _routes = new SortedDictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        TcpListener _listener;
        Thread _acceptThread;
        volatile bool _stopping;

        /// <summary>
        /// Connections whose via path starts with pathPrefix go to localhost:port.
        /// </summary>
        public void AddRoute(string pathPrefix, int port)
        {
            // Trimming and then appending one slash makes "/a", "/a/" and "/a//" the same key, so
            // a route for "/a" matches "/a/b" but not "/ab"; registering the same prefix again
            // replaces its port.
            _routes[pathPrefix.TrimEnd('/') + "/"] = port;
        }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Any, port);
            _listener.Start();
            _acceptThread = new Thread(AcceptLoop);
            // A background thread does not keep the process alive after the foreground threads
            // end.
            _acceptThread.IsBackground = true;
            _acceptThread.Start();
        }

        public void Stop()
        {
            // The flag is set before the listener closes, so the accept loop, woken by the
            // resulting exception, exits instead of retrying.
            _stopping = true;
            if (_listener != null)
                _listener.Stop();
        }

        void AcceptLoop()
        {
            while (!_stopping)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    // A socket error while not stopping skips only that accept and keeps
                    // listening.
                    if (_stopping)
                        return;
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                // Route blocks for the life of the connection, so each client gets its own thread.
                Thread thread = new Thread(delegate() { Route(client); });
                thread.IsBackground = true;
                thread.Start();
            }
        }

        void Route(TcpClient client)
        {
            TcpClient backend = null;
            try
            {
                NetworkStream stream = client.GetStream();
                // Every byte read while parsing is also written here, so the backend can be sent
                // exactly what the client sent.
                MemoryStream preamble = new MemoryStream();
                // Version record (0x00 major minor), mode record (0x01 mode), via record (0x02 length via).
                Expect(stream, preamble, 0x00);
                ReadBytes(stream, preamble, 2);
                Expect(stream, preamble, 0x01);
                ReadBytes(stream, preamble, 1);
                Expect(stream, preamble, 0x02);
                int length = 0;
                int shift = 0;
                // The via length is read as a varint of 7 bits per byte, low bits first, with the
                // high bit marking that another byte follows: bytes 0x85 0x01 give 5 | (1 << 7) =
                // 133.
                while (true)
                {
                    int b = ReadBytes(stream, preamble, 1)[0];
                    length |= (b & 0x7F) << shift;
                    if ((b & 0x80) == 0)
                        break;
                    shift += 7;
                }
                string via = Encoding.UTF8.GetString(ReadBytes(stream, preamble, length));
                // A via that is not an absolute URI makes the Uri constructor throw, which lands
                // in the catch and closes the client.
                int port = FindPort(new Uri(via).AbsolutePath);
                // FindPort returns 0 when no prefix matches.
                if (port <= 0)
                {
                    Console.Error.WriteLine("NetTcpRouter: no service at " + via);
                    client.Close();
                    return;
                }
                backend = new TcpClient();
                backend.Connect(IPAddress.Loopback, port);
                NetworkStream backendStream = backend.GetStream();
                // The backend receives the same preamble the client sent, so the connection
                // reaches it as if the client had connected directly.
                preamble.WriteTo(backendStream);
                TcpClient backendClient = backend;
                // The extra thread copies from the backend to the client while this thread copies
                // from the client to the backend; the Pump that ends first closes both clients,
                // which makes the other one's read fail and end too.
                Thread back = new Thread(delegate() { Pump(backendStream, stream, client, backendClient); });
                back.IsBackground = true;
                back.Start();
                Pump(stream, backendStream, client, backend);
            }
            catch (Exception)
            {
                // A malformed preamble, an early end of stream or a failed connect to the backend
                // ends up here.
                client.Close();
                if (backend != null)
                    backend.Close();
            }
        }

        int FindPort(string path)
        {
            string best = null;
            foreach (string prefix in _routes.Keys)
            {
                // Appending '/' lets the path "/a" match the key "/a/". The longest match wins:
                // with keys "/a/" and "/a/b/", the path "/a/b/c" goes to "/a/b/".
                if ((path + "/").StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && (best == null || prefix.Length > best.Length))
                    best = prefix;
            }
            return best == null ? 0 : _routes[best];
        }

        static void Pump(Stream from, Stream to, TcpClient a, TcpClient b)
        {
            byte[] buffer = new byte[65536];
            try
            {
                int read;
                while ((read = from.Read(buffer, 0, buffer.Length)) > 0)
                {
                    to.Write(buffer, 0, read);
                    to.Flush();
                }
            }
            catch (Exception)
            {
            }
            // Both clients are closed whether the copy ended at end of stream or on an error.
            a.Close();
            b.Close();
        }

        static void Expect(Stream stream, MemoryStream copy, int value)
        {
            if (ReadBytes(stream, copy, 1)[0] != value)
                throw new InvalidDataException("Not a net.tcp preamble.");
        }

        static byte[] ReadBytes(Stream stream, MemoryStream copy, int count)
        {
            byte[] data = new byte[count];
            int done = 0;
            while (done < count)
            {
                int read = stream.Read(data, done, count - done);
                // A read of 0 means the peer closed before all the requested bytes arrived.
                if (read <= 0)
                    throw new EndOfStreamException();
                done += read;
            }
            // Bytes are copied only once all count have arrived.
            copy.Write(data, 0, count);
            return data;
        }
    }
}
