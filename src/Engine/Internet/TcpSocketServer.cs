/*
 * Runs a polling TCP server that accepts clients on any local address, reads each client's message
 * until a trailing 0 or 255 byte follows a complete zlib stream, and hands the decoded bytes to a
 * callback. The caller calls Setup first, then repeatedly calls AreAnyIncomingMessagesWaiting and
 * ProcessAnyIncomingMessage. AreAnyIncomingMessagesWaiting accepts pending connections and, at
 * most every five seconds, drops closed or idle clients. ProcessAnyIncomingMessage reads, decodes,
 * answers and may drop clients. Replies are encrypted and compressed with the same key and end
 * with EOD, and all client state lives in one list shared by these methods.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Ionic.Zlib;

namespace Engine.Internet
{
    public class TcpSocketServer
    {
        /// <summary>
        /// Four zero bytes appended to every reply written back to a client, marking where the
        /// reply ends.
        /// </summary>
        public static readonly byte[] EOD = new byte[4] { 0, 0, 0, 0 };

        /// <summary>
        /// Called with each decoded request; the returned bytes are sent back only when non-null,
        /// non-empty and the client did not send the 255 marker, and setting the out flag makes the
        /// server close that client after replying.
        /// </summary>
        public delegate Byte[] DataReceivedDelelgate(Byte[] data, out bool disconnectClientAfterMessage);

        private String _encKey;
        private UInt16 _portNumber;

        private TcpSocketServer.DataReceivedDelelgate _dataReceivedCB;
        /// <summary>
        /// Idle limit in seconds; when null, clients are removed only once their TcpClient reports
        /// it is not connected. For example, 30 drops a client whose last read finished 30 or more
        /// seconds before a cleanup pass.
        /// </summary>
        private Double? _noMessagesDisconnectTime;

        /// <summary>
        /// Earliest time of the next cleanup pass; it starts at DateTime.MinValue, so the first
        /// call to AreAnyIncomingMessagesWaiting runs one.
        /// </summary>
        private System.DateTime _nextCheckClientsTime;

        private TcpListener _listener;
        /// <summary>
        /// One entry per accepted connection, added in AreAnyIncomingMessagesWaiting and removed by
        /// ProcessAnyIncomingMessage or RemoveAnyDisconnectedClients.
        /// </summary>
        private List<ClientDetails> _clients;

        private class ClientDetails
        {
            public TcpClient TcpClient;
            /// <summary>
            /// Set after each read of this client that ends without an exception, and compared
            /// against _noMessagesDisconnectTime.
            /// </summary>
            public DateTime LastMessageReceivedTime;
        }

        public TcpSocketServer(String encKey, UInt16 portNumber, DataReceivedDelelgate dataReceivedCB, Double? noMessagesDisconnectTime = null)
        {
            _encKey = encKey;
            _portNumber = portNumber;
            _dataReceivedCB = dataReceivedCB;
            _noMessagesDisconnectTime = noMessagesDisconnectTime;

            _clients = new List<ClientDetails>();
        }

        /// <summary>
        /// Binds to IPAddress.Any on the given port; on failure the listener stays null, so the
        /// polling methods only log that setup is missing and return false.
        /// </summary>
        public Boolean Setup()
        {
            var localEP = new IPEndPoint(System.Net.IPAddress.Any, (Int32)_portNumber);

            try
            {
                _listener = new TcpListener(localEP);
                _listener.Start();

                return true;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                _listener = null;
                return false;
            }
        }

        /// <summary>
        /// Accepts every pending connection before checking for data, so a new client's first
        /// message can be seen in the same call. It returns true as soon as one client has unread
        /// bytes, so the cleanup pass below runs only on calls that find nothing to read.
        /// </summary>
        public Boolean AreAnyIncomingMessagesWaiting()
        {
            if (_listener == null)
            {
                Log.ErrorNotSetup();
                return false;
            }

            while (_listener.Pending())
            {
                TcpClient client;

                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception e)
                {
                    // A failed accept returns false and leaves any remaining pending connections
                    // for the next call.
                    Log.Exception(e, "AcceptTcpClient");
                    return false;
                }

                _clients.Add(new ClientDetails { TcpClient = client, LastMessageReceivedTime = System.DateTime.Now });
            }

            foreach (var client in _clients)
            {
                if (client.TcpClient.Available > 0)
                {
                    return true;
                }
            }

            if (DateTime.Now > _nextCheckClientsTime)
            {
                RemoveAnyDisconnectedClients();
                _nextCheckClientsTime = System.DateTime.Now.AddSeconds(5);
            }
            return false;
        }

        /// <summary>
        /// Handles one message from each client that has unread bytes; the result is false if any
        /// of them failed, and invalidDataRecevied is true if any sent data that could not be
        /// decoded.
        /// </summary>
        public Boolean ProcessAnyIncomingMessage(out Boolean invalidDataRecevied)
        {
            invalidDataRecevied = false;

            if (_listener == null)
            {
                Log.ErrorNotSetup();
                return false;
            }

            invalidDataRecevied = false;

            bool result = true;
            foreach (var client in _clients)
            {
                if (client.TcpClient.Available > 0)
                {
                    bool localInvalidDataRecevied;
                    bool clientDisconnected;
                    if (!ProcessAnyIncomingMessageForClient(client, out localInvalidDataRecevied, out clientDisconnected))
                    {
                        result = false;
                    }

                    if (localInvalidDataRecevied)
                    {
                        invalidDataRecevied = true;
                    }

                    if (clientDisconnected)
                    {
                        // Removing from _clients inside the foreach would make the next
                        // enumeration step throw, hence the immediate return; clients after this
                        // one wait for the next call.
                        client.TcpClient.Close();
                        _clients.Remove(client);

                        // Do no more with collection.
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads one message, decodes it, passes it to the callback and writes back the reply. It
        /// returns false on a read error, an empty read, an undecodable message or a failed reply.
        /// clientDisconnected is set when the client sent the 255 marker or the callback asked for
        /// a drop, and the caller then closes the client.
        /// </summary>
        private bool ProcessAnyIncomingMessageForClient(ClientDetails client, out bool invalidDataRecevied, out bool clientDisconnected)
        {
            invalidDataRecevied = false;
            clientDisconnected = false;

            if (client == null)
            {
                Log.ErrorInternalError();
                return false;
            }

            NetworkStream networkStream = null;
            Byte[] dataRecevied = null;

            // A message may span many 2048-byte reads, which are joined by appending.
            Byte[] buffer = new byte[2048];
            Int32 bytesRead;

            bool hitError = false;

            try
            {
                networkStream = client.TcpClient.GetStream();

                bool endOfMessageFound = false;
                // Read blocks until bytes arrive; a return of 0 means the peer closed the stream
                // and ends the loop.
                while (!endOfMessageFound && !clientDisconnected && (bytesRead = client.TcpClient.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    // A read ends the message only when its last byte is 0 and the bytes gathered
                    // so far, plus this read minus that byte, are empty or a complete zlib stream;
                    // the marker byte is never kept. For example, a 10-byte first read ending in 0
                    // whose first 9 bytes inflate to the end gives a 9-byte message.
                    if (bytesRead > 0 && buffer[bytesRead - 1] == 0 && IsWholeOrNoData(dataRecevied, buffer, bytesRead - 1))
                    {
                        // End of data chunk.

                        // NOTE: Common edit in here - because we actually have 4 EOD bytes.
                        if (bytesRead > 1)
                        {
                            if (dataRecevied == null)
                            {
                                dataRecevied = ArrayUtilites.CreateArrayFromArray(buffer, 0, bytesRead - 1);
                            }
                            else
                            {
                                ArrayUtilites.AppendToArray(ref dataRecevied, buffer, 0, bytesRead - 1);
                            }
                        }
                        endOfMessageFound = true;
                    }
                    else if (bytesRead > 0 && buffer[bytesRead - 1] == 255 && IsWholeOrNoData(dataRecevied, buffer, bytesRead - 1))
                    {
                        // A final 255 under the same test marks a client that is leaving; data
                        // before it is still passed to the callback, but no reply is sent.
                        Log.Debug("Client sent disconnection.");

                        // NOTE: Common edit in here - because we actually have 4 EOD bytes.
                        if (bytesRead > 1)
                        {
                            if (dataRecevied == null)
                            {
                                dataRecevied = ArrayUtilites.CreateArrayFromArray(buffer, 0, bytesRead - 1);
                            }
                            else
                            {
                                ArrayUtilites.AppendToArray(ref dataRecevied, buffer, 0, bytesRead - 1);
                            }
                        }
                        clientDisconnected = true;
                    }
                    else
                    {
                        // Any other read, including one ending in 0 or 255 inside unfinished
                        // compressed data, is stored whole and reading goes on.
                        if (dataRecevied == null)
                        {
                            dataRecevied = ArrayUtilites.CreateArrayFromArray(buffer, 0, bytesRead);
                        }
                        else
                        {
                            ArrayUtilites.AppendToArray(ref dataRecevied, buffer, 0, bytesRead);
                        }
                    }
                }

                // Reached when the first read returned 0 bytes, that is, the peer closed without
                // sending anything.
                if (dataRecevied == null && !clientDisconnected)
                {
                    Log.ErrorNoData();
                    hitError = true;
                }

                client.LastMessageReceivedTime = DateTime.Now;
            }
            catch (Exception e)
            {
                Log.Exception(e, "Getting Data");
                hitError = true;
            }

            // Process data.
            if (!hitError && dataRecevied != null)
            {
                // The received bytes are decompressed and decrypted with the same key used for
                // replies; a null result counts as invalid data.
                var data = Compression.UncompressDataAndDecrpytIt(_encKey, dataRecevied);
                if (data != null)
                {
                    Boolean disconnectClient = false;
                    // With no callback, disconnectClient stays false and nothing is sent.
                    var responseData = _dataReceivedCB == null ? null : _dataReceivedCB(data, out disconnectClient);

                    if (!clientDisconnected && responseData != null && responseData.Length > 0)
                    {
                        // Respond to data.
                        try
                        {
                            var responseDataToSend = Compression.EncryptAndCompressData(_encKey, responseData);
                            if (responseDataToSend != null)
                            {
                                // The reply is written only when appending EOD reports success.
                                if (ArrayUtilites.AppendToArray(ref responseDataToSend, EOD, 0, 4))
                                {
                                    networkStream.Write(responseDataToSend, 0, responseDataToSend.Length);
                                }
                            }
                            else
                            {
                                hitError = true;
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Exception(e, "Sending Result");
                            hitError = true;
                        }
                    }

                    // A drop asked for by the callback takes effect only after the reply has been
                    // written.
                    if (disconnectClient)
                    {
                        clientDisconnected = true;
                    }
                }
                else
                {
                    Log.Error("Could not decode data.");
                    invalidDataRecevied = true;
                    hitError = true;
                }
            }

            return !hitError;
        }

        /// <summary>
        /// A read can end on a 0 or 255 inside the compressed data as well as on the marker that
        /// follows it, so a marker counts only where the data before it is none, or a zlib stream
        /// that wants no more input.
        /// </summary>
        private static bool IsWholeOrNoData(Byte[] dataRecevied, Byte[] buffer, Int32 length)
        {
            // The test works on a new array holding all bytes so far plus this read without its
            // last byte.
            Byte[] data = ArrayUtilites.CreateArrayFromArrays(dataRecevied ?? new Byte[0], ArrayUtilites.CreateArrayFromArray(buffer, 0, length));
            if (data == null || data.Length == 0)
            {
                return true;
            }

            // Inflates in 4096-byte output blocks and loops while a block comes back full, because
            // only the return code once the input runs out matters.
            var codec = new ZlibCodec(CompressionMode.Decompress) { InputBuffer = data, AvailableBytesIn = data.Length, OutputBuffer = new Byte[4096] };
            Int32 rc;
            do
            {
                codec.NextOut = 0;
                codec.AvailableBytesOut = codec.OutputBuffer.Length;
                rc = codec.Inflate(FlushType.None);
            }
            while (rc == ZlibConstants.Z_OK && codec.AvailableBytesOut == 0);

            // Z_STREAM_END means the stream is complete. An inflate error also returns true, so
            // bytes that are not zlib end the message and go on to decoding. Z_OK or Z_BUF_ERROR
            // mean more input is needed.
            return rc != ZlibConstants.Z_OK && rc != ZlibConstants.Z_BUF_ERROR;
        }

        /// <summary>
        /// Removes at most one client per scan and then calls itself, restarting from index 0
        /// because RemoveAt shifts the later entries; recursion depth grows with the number removed
        /// in one pass.
        /// </summary>
        private void RemoveAnyDisconnectedClients()
        {
            if (_clients.Count == 0)
            {
                return;
            }

            for (int i = 0; i < _clients.Count; i++)
            {
                var client = _clients[i];

                // Connected reports the socket's state as of its last send or receive, not a live
                // check.
                if (!client.TcpClient.Connected)
                {
                    // The logged index is the position in the current scan, not a stable client
                    // identity.
                    Log.Debug("Client " + i + " has disconnected.");
                    _clients.RemoveAt(i);
                    RemoveAnyDisconnectedClients();
                    return;
                }

                if (_noMessagesDisconnectTime.HasValue)
                {
                    if ((DateTime.Now - client.LastMessageReceivedTime).TotalSeconds >= _noMessagesDisconnectTime.Value)
                    {
                        Log.Debug("Disconnecting inactive client " + i + ".");
                        try
                        {
                            // Not sure if this is needed.
                            if (client.TcpClient.GetStream() != null)
                            {
                                client.TcpClient.GetStream().Close();
                            }
                        }
                        catch { }
                        try
                        {
                            client.TcpClient.Close();
                        }
                        catch { }
                        _clients.RemoveAt(i);
                        RemoveAnyDisconnectedClients();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Stops accepting connections and nulls the listener, so the polling methods report that
        /// setup is missing afterwards. Exceptions from Stop are swallowed, and entries in _clients
        /// are not closed here.
        /// </summary>
        public void Shutdown()
        {
            if (_listener != null)
            {
                try
                {
                    _listener.Stop();
                }
                catch (Exception)
                {

                }
                _listener = null;
            }
        }
    }
}
