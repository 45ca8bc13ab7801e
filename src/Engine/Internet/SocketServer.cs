/*
 * Blocking TCP server that handles one connection per call: a client sends ASCII text ending in
 * '$', the text before it is decoded with the stored key, and the callback's reply bytes are sent
 * back before the connection is closed. CreateSocketAndStartListening builds a server, binds it
 * and loops on ProcessAnyIncomingMessage until that returns false.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Engine.Internet
{
    public class SocketServer
    {
        /// <summary>
        /// Receives the decoded bytes and returns the reply; null or empty means nothing is sent.
        /// </summary>
        public delegate Byte[] DataReceivedDelelgate(Byte[] data);

        private String _encKey;
        private UInt16 _portNumber;

        private SocketServer.DataReceivedDelelgate _dataReceivedCB;

        private Socket _listener;

        public SocketServer(String encKey, UInt16 portNumber, DataReceivedDelelgate dataReceivedCB)
        {
            _encKey = encKey;
            _portNumber = portNumber;
            _dataReceivedCB = dataReceivedCB;
        }

        public Boolean Setup()
        {
            var ipAddress = System.Net.IPAddress.Any;
            var localEP = new IPEndPoint(ipAddress, _portNumber);

            try
            {
                // Listens on every local interface at the given port; Listen(10) allows ten
                // pending connections in the queue.
                _listener = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                SocketClient.ConfigureTcpSocket(_listener);

                Log.Info("Binding to " + localEP);
                _listener.Bind(localEP);
                _listener.Listen(10);

                return true;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return false;
            }
        }

        public Boolean ProcessAnyIncomingMessage()
        {
            if (_listener == null)
            {
                Log.Error("Not setup.");
                return false;
            }

            Socket handler = null;
            try
            {
                // Accept blocks until a client connects, so each call serves exactly one client.
                handler = _listener.Accept();

                // Starts null; string concatenation treats null as empty, so the first += yields
                // just the received text.
                string receivedData = null;
                byte[] bytes = new byte[1024];

                bool endOfData = false;
                while (!endOfData)
                {
                    int count = handler.Receive(bytes);
                    if (count > 0)
                    {
                        receivedData += Encoding.ASCII.GetString(bytes, 0, count);

                        // The first '$' ends the message: "abc$xyz" keeps "abc" and drops the
                        // rest, even text that came in the same read.
                        int endPos = receivedData.IndexOf("$");
                        if (endPos > -1)
                        {
                            receivedData = receivedData.Substring(0, endPos);
                            // A null result means the text could not be decoded; no reply is sent
                            // and the connection still closes.
                            var data = Compression.DecodeDataFromBase64UncompressItAndDecrpytIt(_encKey, receivedData);
                            if (data != null)
                            {
                                var responseData = _dataReceivedCB == null ? null : _dataReceivedCB(data);

                                if (responseData != null && responseData.Length > 0)
                                {
                                    handler.Send(responseData);
                                }
                            }
                            else
                            {
                                Log.Error("Could not decode data.");
                            }

                            handler.Shutdown(SocketShutdown.Both);
                            handler.Close();
                            endOfData = true;
                        }
                    }
                    else
                    {
                        // Zero bytes means the peer closed before sending '$'; the partial text is
                        // dropped and true keeps the server loop going.
                        Log.Warning("No bytes recevied.");
                        handler.Close();
                        endOfData = true;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                // Errors after Accept close that connection and return true so listening
                // continues; an error before a connection exists returns false, which ends the
                // loop in CreateSocketAndStartListening.
                if (handler != null)
                {
                    handler.Close();
                    return true;
                }
                return false;
            }
        }

        public static Boolean CreateSocketAndStartListening(String encKey, UInt16 portNumber, SocketServer.DataReceivedDelelgate dataReceivedCB)
        {
            SocketServer server = new SocketServer(encKey, portNumber, dataReceivedCB);

            if (!server.Setup())
            {
                return false;
            }

            bool running = true;
            while (running)
            {
                if (!server.ProcessAnyIncomingMessage())
                {
                    running = false;
                }
            }

            return false;
        }
    }
}
