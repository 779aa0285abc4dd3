/*
 * Keeps one TCP connection to a host that exchanges XML frames, each prefixed with its length as
 * five decimal digits. Connect starts an asynchronous connect. Its callback reports a "Connect"
 * result of OK or NOK to the IDataReceiver and starts a read loop that appends each ASCII chunk to
 * m_TotalMessage. CheckForMessage then cuts complete frames from that text and dispatches the
 * Function entries of each ClientRequestResponse. Every command carries a fresh message id shared
 * by all instances. A response whose id equals the last id sent goes to HandleNewMessage, and any
 * other goes to HandleLateResponse. Each connection's callbacks share an AsyncWrapper whose
 * m_IsValid flag lets Connect and Disconnect retire callbacks left over from an older connection.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using System.Windows.Threading;
using System.Windows;

namespace DorriRo {
    public class SimonCom {

        /// <summary>
        /// Static, so message ids count across every SimonCom instance; both readers and the writer
        /// take this lock.
        /// </summary>
        static readonly object m_ProtectMessageId = new object();
        static int m_LastSentMessageId = 0;

        public SimonCom(IDataReceiver dataReceiver) {
            m_DataReceiver = dataReceiver;
        }

        public void Connect(string ip, int port) {
            TcpClient tempClient = m_Client;
            IAsyncResult tempAsyncResult = m_AsyncResult;

            // The old wrapper is invalidated before closing, so its pending callback returns early
            // instead of acting on the new m_Client.
            if (tempClient != null) {
                ((AsyncWrapper)tempAsyncResult.AsyncState).m_IsValid = false;

                if (m_ClientStream != null) {
                    m_ClientStream.Close();
                }

                // Abort the connection attempt:
                tempClient.Close();
            }

            // A partial frame of an earlier connection must not prefix the new one's frames.
            m_TotalMessage = "";
            m_Client = new TcpClient();
            AsyncWrapper asyncWrapper = new AsyncWrapper();
            asyncWrapper.m_SimonCom = this;
            // The IAsyncResult is kept so a later Connect or Disconnect can reach this
            // connection's wrapper through AsyncState.
            m_AsyncResult = m_Client.BeginConnect(ip, port, ConnectCompleted, asyncWrapper);
        }

        /// <summary>
        /// Runs as the BeginConnect callback. Success is judged by Connected, not by whether
        /// EndConnect threw. A failed connect closes and nulls m_Client and reports NOK with empty
        /// EchoData.
        /// </summary>
        private static void ConnectCompleted(IAsyncResult result) {
            AsyncWrapper AsyncState = (AsyncWrapper)result.AsyncState;
            SimonCom _this = AsyncState.m_SimonCom;
            if (AsyncState.m_IsValid == false) {
                // Abort the connection as another one has been initialized
                return;
            }

            try {
                _this.m_Client.EndConnect(result);
            } catch(Exception ex) { ; }
            if (_this.m_Client.Connected == false) {
                _this.m_Client.Close();
                _this.m_Client = null;
                RequestResponseResult negativeResult = new RequestResponseResult(new XElement("Function", "Connect"), new XElement("Result", "NOK"), new XElement("EchoData", ""));
                _this.m_DataReceiver.HandleNewMessage(negativeResult);
                return;
            }
            RequestResponseResult positiveResult = new RequestResponseResult(new XElement("Function", "Connect"), new XElement("Result", "OK"), new XElement("EchoData", ""));

            _this.m_ClientStream = _this.m_Client.GetStream();
            // The read loop reuses the same wrapper, so invalidating it also stops this
            // connection's reads.
            _this.m_AsyncResult = _this.m_ClientStream.BeginRead(_this.m_ReadBuffer, 0, _this.m_ReadBuffer.Length, ProcessMessageChunk, AsyncState);
            _this.m_DataReceiver.HandleNewMessage(positiveResult);
        }

        public bool SendGetConfigCommand() {
            XElement root = CreateCommandNode("GetConfig", null, null, null);

            return SendXmlNodeOnSocket(root);
        }

        /// <summary>
        /// ForceUpdate travels as "true" or "false" in Argument2, and echoData is returned by the
        /// host as ApplicationEcho.
        /// </summary>
        public bool SendUpdateConfigCommand(XElement terminalConfig, string echoData, bool forceUpdate) {
            XElement forceUpdateNode = new XElement("ForceUpdate", forceUpdate ? "true" : "false");

            XElement root = CreateCommandNode("UpdateConfig", terminalConfig, forceUpdateNode, echoData);

            return SendXmlNodeOnSocket(root);
        }


        /// <summary>
        /// A null argument still produces an empty element; GetConfig, for example, sends empty
        /// Argument and Argument2 elements. Each call consumes a new message id.
        /// </summary>
        private XElement CreateCommandNode(string command, XElement argument, XElement argument2, string echoData) {
            XElement root = new XElement("ClientRequest",
                new XElement("Function", command),
                new XElement("Argument", argument),
                new XElement("Argument2", argument2),
                new XElement("EchoData",
                        new XElement("MessageId", GetNewMessageId()) ,
                        new XElement("ApplicationEcho", echoData)
                )
            );
            return root;
        }

        /// <summary>
        /// Like the overload above, but without Argument2; here the echo data is an XElement placed
        /// inside ApplicationEcho.
        /// </summary>
        private XElement CreateCommandNode(string command, XElement argument, XElement echoData) {
            XElement root = new XElement("ClientRequest",
                new XElement("Function", command),
                new XElement("Argument", argument),
                new XElement("EchoData",
                        new XElement("MessageId", GetNewMessageId()),
                        new XElement("ApplicationEcho", echoData)
                )
            );
            return root;
        }

        /// <summary>
        /// Returns false without writing when there is no client or it is not connected. The frame
        /// is the character count of the XML, zero-padded to five digits, followed by the XML: a
        /// 312-character document is sent as "00312" plus the text.
        /// </summary>
        private bool SendXmlNodeOnSocket(XElement root) {
            if (m_Client == null || m_Client.Connected == false) {
                return false;
            }

            int messageLength = root.ToString().Length;
            // The writer is flushed but not disposed, because disposing a StreamWriter closes the
            // NetworkStream beneath it.
            StreamWriter streamWriter = new StreamWriter(m_ClientStream, Encoding.ASCII);
            streamWriter.Write(messageLength.ToString("D5"));
            streamWriter.Write(root.ToString());
            streamWriter.Flush();

            return true;
        }

        /// <summary>
        /// Runs as the BeginRead callback. It appends each chunk, extracts complete frames, and
        /// then issues the next read with the same wrapper.
        /// </summary>
        private static void ProcessMessageChunk(IAsyncResult result) {
            AsyncWrapper AsyncState = (AsyncWrapper)result.AsyncState;
            SimonCom _this = AsyncState.m_SimonCom;
            if (AsyncState.m_IsValid == false) {
                // The connection has been aborted, discard all results
                return;
            }
            int bytesRead = 0;
            try {
                bytesRead = _this.m_ClientStream.EndRead(result);
            } catch (Exception ex) { ; }

            // bytesRead stays 0 if EndRead throws, so a read failure is handled like a remote
            // close.
            if (bytesRead == 0) {
                // The connection has been closed
                _this.Disconnect();
                _this.m_DataReceiver.RemoteHostClosedConnection();
                return;
            }
            // Appending to the leftover text reassembles frames that arrive split across reads.
            StringBuilder sb = new StringBuilder(_this.m_TotalMessage);

            sb.Append(Encoding.ASCII.GetString(_this.m_ReadBuffer, 0, bytesRead));
            _this.m_TotalMessage = sb.ToString();

            CheckForMessage(_this);

            _this.m_AsyncResult = _this.m_ClientStream.BeginRead(_this.m_ReadBuffer, 0, _this.m_ReadBuffer.Length, ProcessMessageChunk, AsyncState);
        }

        internal void Disconnect() {

            IAsyncResult tempResult = m_AsyncResult;
            if (m_Client != null) {
                ((AsyncWrapper)tempResult.AsyncState).m_IsValid = false;

                m_ClientStream.Close();
                m_Client.Close();
                m_Client = null;
            }
        }

        /// <summary>
        /// Extracts frames until the buffer runs short. With "00004&lt;a/&gt;000", the header 4
        /// needs 9 characters and 12 are present, so "&lt;a/&gt;" is processed. The remaining "000"
        /// is shorter than a header and waits for more data.
        /// </summary>
        private static void CheckForMessage(SimonCom myThis) {
            while (true) {
                if (myThis.m_TotalMessage.Length < 5) {
                    // We haven't even got the 5-digit header, wait for more data
                    return;
                }
                int messageLength;
                // A header such as "00012" parses to 12. A non-numeric header discards the whole
                // buffer, including any frames behind it.
                if (int.TryParse(myThis.m_TotalMessage.Substring(0, 5), out messageLength) == false) {
                    // Bad header, reset total message
                    myThis.m_TotalMessage = "";
                    return;
                }
                if (myThis.m_TotalMessage.Length < 5 + messageLength) {
                    // Not enough bytes received for this message, wait for more data
                    return;
                }

                ProcessNewMessage(myThis.m_DataReceiver, myThis.m_TotalMessage.Substring(5, messageLength));
                myThis.m_TotalMessage = myThis.m_TotalMessage.Substring(5 + messageLength);

            }
        }

        /// <summary>
        /// Parse errors, and exceptions thrown further down for an unknown root or an empty
        /// response, become one HandleNewError call. The frame is dropped and extraction continues.
        /// </summary>
        private static void ProcessNewMessage(IDataReceiver dataReceiver, string message) {
            try {
                XElement root = XElement.Parse(message);

                ProcessXmlMessage(dataReceiver, root);
            } catch (Exception ex) {
                dataReceiver.HandleNewError("Invalid XML received " + ex.Message);
                return;
            }
        }

        private static void ProcessXmlMessage(IDataReceiver dataReceiver, XElement root) {
            switch (root.Name.ToString()) {
                case "ClientRequestResponse":
                    ProcessClientRequestResponse(dataReceiver, root);
                    break;
                default:
                    throw new Exception("Unknown client request " + root.Name.ToString());
            }
        }

        private static void ProcessClientRequestResponse(IDataReceiver dataReceiver, XElement root) {
            if (root.HasElements == false) {
                throw new Exception("Empty ClientRequestResponse detected");
            }
            // Function entries lacking Name or Result are skipped, while EchoData may be absent.
            // The query runs lazily inside the foreach.
            var results = from x in root.Elements("Function")
                          where x.Element("Name") != null && x.Element("Result") != null
                     select new RequestResponseResult(x.Element("Name"), x.Element("Result"), x.Element("EchoData"));

            foreach (RequestResponseResult result in results) {
                // Only the id of the most recent command matches; a reply to an earlier command
                // that arrives after a newer send is passed on as late.
                if (IsMessageIdMatched(result.MessageId)) {
                    dataReceiver.HandleNewMessage(result);
                } else {
                    dataReceiver.HandleLateResponse(result);
                }
            }
        }

        /// <summary>
        /// Pre-increment under the lock, so the first id is "1" and ids are unique across threads.
        /// </summary>
        private static string GetNewMessageId() {
            lock (m_ProtectMessageId) {
                return (++m_LastSentMessageId).ToString();
            }
        }

        private static bool IsMessageIdMatched(string messageIdInMessage) {
            lock (m_ProtectMessageId) {
                return m_LastSentMessageId.ToString() == messageIdInMessage;
            }
        }

        internal bool SendDeleteConfigCommand(XElement argument) {
            // The same element is sent both as Argument and, wrapped in ApplicationEcho, as echo
            // data.
            XElement root = CreateCommandNode("DeleteConfigs", argument, argument);

            return SendXmlNodeOnSocket(root);
        }

        internal bool SendGetAvailableLogsCommand(string m_TspId) {
            XElement root = CreateCommandNode("GetAvailableLogs", new XElement("TspId", m_TspId), null, null);

            return SendXmlNodeOnSocket(root);
        }

        internal bool SendTransferLogsToServerCommand(XElement argument) {
            XElement root = CreateCommandNode("TransferLogsToServer", argument, null);

            return SendXmlNodeOnSocket(root);
        }

        internal bool SendFetchFilesCommand(XElement argument) {
            XElement root = CreateCommandNode("FetchFiles", argument, null);

            return SendXmlNodeOnSocket(root);
        }

        /// <summary>
        /// Becomes true as soon as Connect creates the client, before the connect completes; a
        /// failed connect or Disconnect sets it back to false.
        /// </summary>
        public bool IsConnected {
            get {
                return (m_Client != null);
            }
        }

        TcpClient m_Client;
        NetworkStream m_ClientStream;
        IAsyncResult m_AsyncResult;
        /// <summary>
        /// Chunk buffer reused by every read of the connection.
        /// </summary>
        byte[] m_ReadBuffer = new byte[8192];
        /// <summary>
        /// Received text not yet consumed as complete frames.
        /// </summary>
        string m_TotalMessage;
        IDataReceiver m_DataReceiver;
    }

    // State of one connection's asynchronous calls; a newer Connect or a Disconnect clears
    // m_IsValid so that late callbacks of the old connection are dropped.
    class AsyncWrapper {
        public SimonCom m_SimonCom;
        /// <summary>
        /// Volatile because Connect and Disconnect write it on the caller's thread while callbacks
        /// read it on other threads.
        /// </summary>
        public volatile bool m_IsValid = true;
    }
}
