/*
 * Sends one block of data to a TCP server and returns the server's reply as an ASCII string, or
 * null on failure. SendDataToSocket resolves the host, opens a socket and configures it through
 * ConfigureTcpSocket. It then encrypts, compresses and Base64-encodes the data, sends it with a
 * '$' terminator and reads one reply. Exceptions are logged rather than thrown to the caller.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Engine.Internet
{
    public static class SocketClient
    {
        public static string? SendDataToSocket(string url, ushort port, string encKey, byte[] data, int maxResultSize = 1024)
        {
            byte[] receiveBuffer = new byte[maxResultSize];

            Socket? sender = null;
            bool connected = false;

            try
            {
                // Only the first address returned by the DNS lookup is tried; a lookup failure
                // lands in the outer catch.
                IPHostEntry hostEntry = Dns.GetHostEntry(url);
                IPAddress ipAddress = hostEntry.AddressList[0];
                IPEndPoint remoteEndPoint = new IPEndPoint(ipAddress, port);

                sender = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                
                try
                {
                    ConfigureTcpSocket(sender);

                    Log.Debug($"Connecting...");
                    sender.Connect(remoteEndPoint);
                    connected = true;

                    Log.Debug($"Connected to {sender.RemoteEndPoint}.");

                    string? encData = Compression.EncryptCompressAndEncodeToBase64Data(encKey, data);
                    if (encData == null) return null;

                    // Base64 text never contains '$', so the character added after it can mark the
                    // end of the payload. ASCII encoding keeps one byte per character.
                    byte[] msg = Encoding.ASCII.GetBytes(encData + "$");

                    int bytesSent = sender.Send(msg);
                    if (bytesSent != msg.Length)
                    {
                        Log.Error($"Sent {bytesSent} not {msg.Length}.");
                        sender.Shutdown(SocketShutdown.Both);
                        sender.Close();
                        return null;
                    }

                    // A single Receive call reads the reply into receiveBuffer, which holds at
                    // most maxResultSize bytes.
                    int bytesReceived = sender.Receive(receiveBuffer);

                    if (bytesReceived <= 0)
                    {
                        Log.Error($"Recevied {bytesReceived} bytes.");
                        sender.Shutdown(SocketShutdown.Both);
                        sender.Close();
                        return null;
                    }

                    // A reply that fills the whole buffer may have been cut short, so it is
                    // refused. With the default of 1024, a 1024-byte read fails and the longest
                    // accepted reply is 1023 bytes.
                    if (bytesReceived >= maxResultSize)
                    {
                        Log.Error($"Not enough bytes to received full result [{bytesReceived}, {maxResultSize}]");
                        sender.Shutdown(SocketShutdown.Both);
                        sender.Close();
                        return null;
                    }

                    string receivedResult = Encoding.ASCII.GetString(receiveBuffer, 0, bytesReceived);
                    Log.Debug($"Received ({bytesReceived}): {receivedResult}");

                    sender.Shutdown(SocketShutdown.Both);
                    sender.Close();

                    return receivedResult;
                }
                catch (ArgumentNullException ex)
                {
                    Log.Debug("ArgumentNullException : " + ex.ToString());
                }
                catch (SocketException ex)
                {
                    Log.Debug("SocketException : " + ex.ToString());
                }
                catch (System.Exception ex)
                {
                    Log.Debug("Unexpected exception : " + ex.ToString());
                }
            }
            catch (System.Exception ex) 
            {
                Log.Debug(ex.ToString());
            }

            // Reached only after an exception, since every other path returns inside the inner
            // try. Shutdown is attempted only when Connect succeeded, while Close runs on any
            // socket that was created.
            if (sender != null)
            {
                if (connected) sender.Shutdown(SocketShutdown.Both);
                sender.Close();
            }

            return null;
        }

        /// <summary>
        /// Applies fixed settings: exclusive address use, a 10-second linger on close, 8192-byte
        /// buffers, 2000 ms send and receive timeouts and a TTL of 42. With these timeouts, a Send
        /// or Receive that stalls for 2 seconds raises a SocketException. SendDataToSocket catches
        /// it and returns null.
        /// </summary>
        public static void ConfigureTcpSocket(Socket tcpSocket)
        {
            tcpSocket.ExclusiveAddressUse = true;
            tcpSocket.LingerState = new LingerOption(true, 10);
            tcpSocket.NoDelay = true; //this disables the Nagle algorithm (see http://en.wikipedia.org/wiki/Nagle's_algorithm)
            tcpSocket.ReceiveBufferSize = 8192;
            tcpSocket.ReceiveTimeout = 2000;
            tcpSocket.SendBufferSize = 8192;
            tcpSocket.SendTimeout = 2000;
            tcpSocket.Ttl = 42;

            // The settings dump below runs only when Condition.False() returns true.
            if (Condition.False())
            {
                Log.Debug("Tcp Socket configured:");
                Log.Debug($"  ExclusiveAddressUse {tcpSocket.ExclusiveAddressUse}");
                Log.Debug($"  LingerState {tcpSocket.LingerState.Enabled}, {tcpSocket.LingerState.LingerTime}");
                Log.Debug($"  NoDelay {tcpSocket.NoDelay}");
                Log.Debug($"  ReceiveBufferSize {tcpSocket.ReceiveBufferSize}");
                Log.Debug($"  ReceiveTimeout {tcpSocket.ReceiveTimeout}");
                Log.Debug($"  SendBufferSize {tcpSocket.SendBufferSize}");
                Log.Debug($"  SendTimeout {tcpSocket.SendTimeout}");
                Log.Debug($"  Ttl {tcpSocket.Ttl}");
                Log.Debug($"  IsBound {tcpSocket.IsBound}");
            }
        }
    }
}
