/*
 * Holds one TCP connection to a server and exchanges request and reply pairs over it. Connect must
 * succeed before SendData or IsConnected; otherwise they log a not-set-up error and return null or
 * false. SendData encrypts and compresses the request and ends it with one zero byte. It gathers
 * the reply until it ends in four zero bytes or the stream closes, then uncompresses and decrypts
 * it. Disconnect ends the session, and ConnectAndSendData runs the whole sequence for a single
 * request.
 */
using System.Net;
using System.Net.Sockets;

namespace Engine.Internet
{
    public class TcpSocketClient
    {
        string _url;
        int _port;
        string _encKey;
        TcpClient? _client = null;

        /// <summary>
        /// Reply timeout applied at each SendData call; the default of 10 seconds becomes a
        /// ReadTimeout of 10000 ms.
        /// </summary>
        public double SendDataTimeoutInSeconds = 10;
        /// <summary>
        /// This read buffer belongs to the instance and is reused by every SendData call, so one
        /// instance serves one SendData at a time.
        /// </summary>
        byte[] _sendDataBuffer = new byte[4096];

        public TcpSocketClient(string url, ushort port, string encKey)
        {
            _url = url;
            _port = port;
            _encKey = encKey;
        }

        /// <summary>
        /// Only the first resolved address is tried. On any failure, the half-made client is closed
        /// and cleared, so later calls see the not-set-up state.
        /// </summary>
        public bool Connect()
        {
            try
            {
                var ipEndPoint = new IPEndPoint(Dns.GetHostEntry(_url).AddressList[0], _port);

                _client = new TcpClient();
                _client.NoDelay = true;

                Log.Debug("Connecting...");
                _client.Connect(ipEndPoint);
                Log.Debug($"Connected to {ipEndPoint}.");

                return true;
            }
            catch (System.Exception ex)
            {
                Log.Exception(ex);
                if (_client != null)
                {
                    _client.Close();
                    _client = null;
                }
                return false;
            }
        }

        public byte[]? SendData(byte[] data)
        {
            if (_client == null)
            {
                Log.ErrorNotSetup();
                return null;
            }

            try
            {
                byte[]? encData = Compression.EncryptAndCompressData(_encKey, data, false);
                if (encData == null) return null;

                NetworkStream stream = _client.GetStream();
                stream.Write(encData, 0, encData.Length);
                // The single zero byte after the payload marks its end for the receiver.
                stream.WriteByte(0);

                stream.ReadTimeout = (int)(SendDataTimeoutInSeconds * 1000);

                byte[]? decData = null;

                int res;
                bool complete = false;
                // The loop ends when the four-zero terminator is found or when Read returns 0
                // because the peer closed; in the latter case, whatever arrived is decoded as it
                // is. A read that times out throws and ends in the general catch.
                while (!complete && ((res = stream.Read(_sendDataBuffer, 0, _sendDataBuffer.Length)) > 0))
                {
                    // The terminator is recognised here when all four zero bytes arrive at the end
                    // of one read; one split across two reads is found below, at the end of all the
                    // data received.
                    if (res >= 4 && _sendDataBuffer[res-1] == 0 && _sendDataBuffer[res-2] == 0 && _sendDataBuffer[res-3] == 0 && _sendDataBuffer[res-4] == 0)
                    {
                        // When the read held exactly the four terminator bytes, nothing is
                        // appended and the earlier reads alone form the reply.
                        if (res > 4)
                        {
                            if (decData == null) decData = ArrayUtilites.CreateArrayFromArray(_sendDataBuffer, 0, res - 4, true);
                            else ArrayUtilites.AppendToArray(ref decData, _sendDataBuffer, 0, res - 4);
                        }

                        complete = true;
                    }
                    else
                    {
                        if (decData == null) decData = ArrayUtilites.CreateArrayFromArray(_sendDataBuffer, 0, res, true);
                        else ArrayUtilites.AppendToArray(ref decData, _sendDataBuffer, 0, res);

                        int len = decData.Length;
                        // Checks the tail of everything gathered so far. For instance, a read
                        // ending 0,0 followed by a two-byte read of 0,0 leaves four zeros at the
                        // end, and Resize drops them.
                        if (len >= 4 && decData[len-1] == 0 && decData[len-2] == 0 && decData[len-3] == 0 && decData[len-4] == 0)
                        {
                            System.Array.Resize(ref decData, len - 4);
                            complete = true;
                        }
                    }
                }

                // A reply of only the terminator, or a stream that closed before any data arrived,
                // counts as no result.
                if (decData == null || decData.Length == 0)
                {
                    Log.Error("No result recevied.");
                    return null;
                }

                byte[]? uncData = Compression.UncompressDataAndDecrpytIt(_encKey, decData);
                if (uncData == null) return null;
                return uncData;
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                Log.Exception(ex, "SocketException");
                return null;
            }
            catch (System.Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Writes a 255 byte and closes the stream before closing the client. Exceptions from each
        /// step are ignored, so even a broken connection ends with _client cleared and Connect
        /// needed again.
        /// </summary>
        public void Disconnect()
        {
            if (_client != null)
            {
                try
                {
                    if (_client.GetStream() != null)
                    {
                        _client.GetStream().WriteByte(255);
                        _client.GetStream().Close();
                    }
                }
                catch (System.Exception) {}

                try
                {
                    _client.Close();
                }
                catch (System.Exception) {}

                _client = null;

                Log.Debug("Disconnected.");
            }
        }

        /// <summary>
        /// Reports TcpClient.Connected, which reflects the state as of the last socket operation
        /// rather than probing the link now.
        /// </summary>
        public bool IsConnected()
        {
            if (_client == null)
            {
                Log.ErrorNotSetup();
                return false;
            }
            return _client.Connected;
        }

        /// <summary>
        /// One-shot helper that uses a new client per call with an optional timeout override, and
        /// calls Disconnect after SendData whether or not a reply came back. When Connect fails, it
        /// returns null directly, because Connect has already closed its client.
        /// </summary>
        public static byte[]? ConnectAndSendData(string url, ushort port, string encKey, byte[] data, double? timeoutInSeconds = null)
        {
            var socketClient = new TcpSocketClient(url, port, encKey);
            if (timeoutInSeconds != null) socketClient.SendDataTimeoutInSeconds = timeoutInSeconds.Value;
            if (!socketClient.Connect()) return null;

            byte[]? result = socketClient.SendData(data);

            socketClient.Disconnect();

            return result;
        }
    }
}
