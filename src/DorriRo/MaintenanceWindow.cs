using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Security;
using System.Security.Authentication;
using DorriRo.Source.Client.OpMenu;

namespace DorriRo
{
    /// <summary>
    /// This class contains all the functionality for the maintenance window.
    /// The action perfoemed in the maintenance window are done by the 
    /// BackgroundWorker.
    /// </summary>
    public partial class MaintenanceWindow : Form
    {
        /// <summary>
        /// Signalled by the terminal OK and Cancel buttons and waited on in DeleteSFQuestion. Each
        /// is auto-reset, so one click answers one wait.
        /// </summary>
        private AutoResetEvent m_OkPressed = new AutoResetEvent(false);
        private AutoResetEvent m_CancelPressed = new AutoResetEvent(false);

        private Instance m_Instance;
        private string m_IpToEcr;
        private SimonCom m_SimonCom;
        /// <summary>
        /// Starts true so an Abort before any action skips the pause in Abort_Click.
        /// </summary>
        private bool bAborted = true;
        /// <summary>
        /// True from LogOn until its reply, and ProcessOneMessage uses it to route SendSF replies.
        /// </summary>
        private bool bConnect;
        private bool bLogOffSent = false;
        private MaintenanceType m_MaintenanceType;
        /// <summary>
        /// Filled from the SFInfo message and the send SF password, then shown in the confirmation
        /// dialog.
        /// </summary>
        private string sTotalAmount = "";
        private string sTransactionCounter = "";
        private string m_SendSfDailyPassword = "";

        // variables that can be used when doing abort/force close.
        private TcpClient client;
        /// <summary>
        /// Fields rather than locals so Abort_Click can send LogOff and close them from the UI
        /// thread.
        /// </summary>
        private XmlReader xmlReader;
        private StreamWriter writer;

        // Information about all statuses
        private int StatusInformation = 0;

        /// <summary>
        /// Constructor which initializes all values that is used.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="instance"></param>
        /// <param name="ipToEcr"></param>
        /// <param name="simonCom"></param>
        public MaintenanceWindow(Form owner, Instance instance, string ipToEcr, SimonCom simonCom)
        {
            InitializeComponent();
            m_Instance = instance;
            m_IpToEcr = ipToEcr;
            Text = "Maintenace of " + instance.Tsp.TspId;
            m_SimonCom = simonCom;
            Owner = owner;
            client = null;
            xmlReader = null;
            writer = null;
        }

        /// <summary>
        /// This function disables all buttons in the left panel in the maintenance window that can be used to start a new action.
        /// </summary>
        private void DisableAllActions()
        {
            m_HostLogon.Enabled = false;
            m_EmptySF.Enabled = false;
            m_SendSF.Enabled = false;
            buttonExit.Enabled = false;
        }

        /// <summary>
        /// This function checks what action has to be done and checks all the replies from the terminal until the 
        /// action has completed or failed. This function uses its own thread because is running within a 
        /// BackgroundWorker. That is why all updates to the UI has to be done using
        /// worker.ReportProgress.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            MaintenanceArgument argument = e.Argument as MaintenanceArgument;
            Instance instance = argument.Instance;
            int port = 0;
            MaintenanceType maintenanceType = argument.Type;
            // Read on the UI thread by the status handler to choose which row the next step
            // lights.
            m_MaintenanceType = maintenanceType;
            WorkerResult result = new WorkerResult();


            // 8192 is P-KI nibble 2, in progress.
            m_Worker.ReportProgress(1, new UpdateStatusInformation(8192));
            var systemMessage = new SystemMessage { Message = "Initiating connection to P-KI" };
            worker.ReportProgress(1, systemMessage);
            // ListeningPort is text. A non-number, or a number outside the port range, ends the run
            // before any socket is opened and reports no failure status, unlike the refused
            // connection below, which reports 16384 (P-KI nibble 4).
            if (!int.TryParse(instance.Saci.ListeningPort, out port) || port < System.Net.IPEndPoint.MinPort || port > System.Net.IPEndPoint.MaxPort)
            {
                result.Error = "Cannot connect to P-KI. Invalid port specified";
                e.Result = result;
                return;
            }

            try
            {
                // This constructor connects at once, blocking the worker until it succeeds or
                // fails.
                client = new TcpClient(argument.SaciHost, port);
            }
            catch (SocketException error)
            {
                systemMessage = new SystemMessage { Message = "Failed to connect to P-KI" };
                worker.ReportProgress(1, systemMessage);
                worker.ReportProgress(1, new UpdateStatusInformation(16384));         // connection failed
                result.Error = error.Message;
                e.Result = result;
                return;
            }
            systemMessage = new SystemMessage { Message = "Successfully connected to P-KI" };
            worker.ReportProgress(1, systemMessage);
            systemMessage = new SystemMessage { Message = "Initiating connection to terminal" };
            worker.ReportProgress(1, systemMessage);
            // 12288 is P-KI nibble 3, and the status handler also starts the terminal row on it.
            worker.ReportProgress(1, new UpdateStatusInformation(12288));           // Startin connection to terminal

            using (var stream = client.GetStream())
            {
                // 60 s, given in milliseconds. Reads have no timeout.
                stream.WriteTimeout = 60000;
                // The parameterless UTF8Encoding writes no byte order mark, so LogOn is the first
                // thing sent. AutoFlush sends each command at once, since the loop then waits for
                // its reply.
                writer = new StreamWriter(stream, new UTF8Encoding());
                writer.AutoFlush = true;

                XmlReaderSettings settings = new XmlReaderSettings();
                // The service sends a series of top-level elements with no enclosing root, which
                // needs fragment conformance.
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.IgnoreComments = true;
                settings.IgnoreWhitespace = true;

                // Inform that this is the first command
                bConnect = true;

                // The reply to LogOn, handled in ProcessLogOnReply, chooses the command for the
                // selected action.
                writer.Write("<AtcCommand><LogOn><PKIConfig/></LogOn></AtcCommand>");


                try
                {
                    xmlReader = XmlReader.Create(stream, settings);
                }
                catch (Exception) { }

                // If the reader could not be created the loop is skipped, but LogOff and the
                // cleanup below still run.
                if (xmlReader != null)
                {
                    while (true)
                    {
                        if (worker.CancellationPending)
                        {
                            break;
                        }

                        // With no data waiting and the reader at EOF, or stopped by a malformed
                        // message, no reply can come any more, so the loop ends.
                        if (!stream.DataAvailable)
                        {
                            if (xmlReader.EOF || xmlReader.ReadState == ReadState.Error)
                            {
                                break;
                            }
                        }

                        XElement reply = ReadMessage(worker, xmlReader, argument);
                        if (worker.CancellationPending)
                        {
                            break;
                        }
                        if (reply != null)
                        {
                            // Abort and OK end the session, and their text becomes the result. Any
                            // other element is the next command for the terminal.
                            if (reply.Name == "Abort" || reply.Name == "OK")
                            {
                                WorkerResult workerResult = new WorkerResult { Name = reply.Name.ToString(), Error = reply.Value };
                                e.Result = workerResult;
                                break; // No more database actions should be performed!
                            }
                            else
                            {
                                try
                                {
                                    writer.Write(reply.ToString());
                                }
                                catch (Exception) { } // failed to write, terminates with timeout
                            }
                        }
                        Thread.Sleep(10);
                    }
                }
                try 
                {
                    // Already set when ProcessHostLogonReply or ProcessEmptySfReply sent LogOff as
                    // the last command, or when Abort_Click sent its own.
                    if (!bLogOffSent) 
                    {
                        writer.Write("<AtcCommand><LogOff /></AtcCommand>");
                    }
                } catch (Exception) {}  // as long as we do not receive reply we will not know if this is important

                // Read once, since Abort_Click may close the reader and clear the field meanwhile.
                xmlReader?.Close();
                // A log whose last block never came is closed as it stands.
                argument.SfWriter?.Close();
                argument.SfWriter = null;
                if (stream != null)
                {
                    stream.Close();
                }
                if (client != null)
                {
                    client.Close();
                }
                // Without cancellation the 65535 marker is sent even after success. The UI thread
                // then finds nothing unfinished and the marker becomes 0.
                if (worker.CancellationPending)
                {
                    WorkerResult workerResult = new WorkerResult { Name = "Aborted", Error = "Cancel" };
                    worker.ReportProgress(1, workerResult);
                }
                else
                {
                    FailIfNotCompleted(worker); // we failed before test was completed
                }
            }
        }
        

        /// <summary>
        /// This function reads one message at the time from the terminal
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="reader"></param>
        /// <param name="argument"></param>
        /// <returns></returns>
        private XElement ReadMessage(BackgroundWorker worker, XmlReader reader, MaintenanceArgument argument)
        {
            try
            {
                // Read blocks until the next top-level element arrives, because the stream has
                // only a write timeout. It returns false at end of stream, which gives null.
                if (reader.Read())                                  // Wait in read until we have a new complete message in the stream
                {
                    XmlReader subReader = reader.ReadSubtree();
    
                    return ProcessOneMessage(worker, subReader, argument);
                }
            }
            catch (IOException)
            {
                // Closing the client in Abort_Click is what makes a blocked read throw. bAborted
                // tells that case apart from a dropped connection, which is reported as "Timeout".
                if(bAborted)
                {
                    return new XElement("Abort", "User aborted");   // OK for serial connection
                } 
                else
                {
                    return new XElement("Abort", "Timeout");
                }
            }
            catch (Exception) {}

            // Any other exception ends up here, including a missing element while the message is
            // processed. The message is then dropped and no reply is sent.
            return null;
        }

        /// <summary>
        /// If an action is in progress, this function can be used to change the 
        /// status of the progress to "failed"- This can be useful in situations when
        /// the action was aborted etc.
        /// </summary>
        /// <param name="picture"></param>
        private void ChangeToFailedIfInProgress(PictureBox picture)
        {
            // Tag is an object, so == compares references. It matches only because UpdateProgress
            // assigns the same interned literal.
            if (picture.Tag == "InProgress")
            {
                picture.Image = global::DorriRo.Properties.Resources.No_red;
                picture.Tag = "Failed";
            }
        }

        /// <summary>
        /// This function takes care of updating a pictureBox
        /// </summary>
        /// <param name="picture">the pictureBox to update</param>
        /// <param name="progressType">the new status of the picturebox</param>
        private void UpdateProgress(PictureBox picture, ProgressType progressType)
        {
            // The Tag strings set here are the ones WorkerFailIfNotCompleted and
            // ChangeToFailedIfInProgress test, so change them together.
            switch (progressType)
            {
                case ProgressType.SuccessfullyPerformed:
                    picture.Image = global::DorriRo.Properties.Resources.OK_green;
                    picture.Tag = "OK";
                    break;
                case ProgressType.InProgress:
                    picture.Image = global::DorriRo.Properties.Resources.ajax_loader;
                    picture.Tag = "InProgress";
                    break;
                case ProgressType.Failed:
                    picture.Image = global::DorriRo.Properties.Resources.No_red;
                    picture.Tag = "Failed";
                    break;
                case ProgressType.NotStarted:
                    picture.Image = null;
                    picture.Tag = "";
                    break;
                case ProgressType.NoChange:
                    break;
            }
        }

        /// <summary>
        /// This function updates the different pictureboxes related to 
        /// the status of financial/parameter/simon communication.
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="sHostType"></param>
        /// <param name="sResult"></param>
        private void UpdateSendInfo(System.ComponentModel.BackgroundWorker worker, string sHostType, string sResult)
        {
            if (sHostType == "Financial")
            {
                // Only "NOK" counts as failure, and any other result is success. A successful
                // parameter result reports nothing.
                if (sResult == "NOK")
                {
                    worker.ReportProgress(1, new UpdateStatusInformation(4)); // Failed financial
                }
                else
                {
                    worker.ReportProgress(1, new UpdateStatusInformation(3)); // OK financial
                }
            }
            else if (sHostType == "Parameter")
            {
                if (sResult == "NOK")
                {
                    // 64 is parameter nibble 4, failed.
                    worker.ReportProgress(1, new UpdateStatusInformation(64)); 
                }
                
            }
            else if (sHostType == "Terminal")
            {
                if (sResult == "NOK")
                {
                    worker.ReportProgress(1, new UpdateStatusInformation(1024)); // terminal connection failed
                }
                else
                {
                    // 768 is terminal nibble 3, and the status handler then starts the parameter
                    // row.
                    worker.ReportProgress(1, new UpdateStatusInformation(768)); // Parameter started
                }
            }
        }

        /// <summary>
        /// This function processes one message from the terminal and does all the magic!
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="oneMessageReader"></param>
        /// <param name="argument"></param>
        /// <returns></returns>
        private XElement ProcessOneMessage(BackgroundWorker worker, XmlReader oneMessageReader, MaintenanceArgument argument)
        {
            // The subtree reader starts before the element, and this Read moves onto it so Load
            // gets the whole message.
            oneMessageReader.Read();
            XElement root = XElement.Load(oneMessageReader);
            switch (root.Name.ToString())
            {
                case "AtcInfo":
                    try
                    {   // Check if terminal display is updated
                        // Display rows and messages are optional, and each block ignores its own
                        // failures.
                        if (root.Element("TerminalDisplay") != null && root.Element("TerminalDisplay").Element("Rows") != null)
                        {
                            List<string> textToUse = root.Element("TerminalDisplay").Element("Rows").Elements("Row").Select(s => s.Value).ToList();
                            UpdateCashierDisplay updateMessage = new UpdateCashierDisplay { TextToUse = textToUse };
                            worker.ReportProgress(1, updateMessage);
                        }
                    }
                    catch (Exception) { }

                    try
                    {
                        List<string> message = root.Elements("Message").Select(s => s.Value).ToList();
                        if (message.Count > 0)
                        {
                            // Only the first Message element is shown.
                            UpdateSystemMessages updateMessage = new UpdateSystemMessages { Message = message[0] };
                            worker.ReportProgress(1, updateMessage);
                        }
                    }
                    catch (Exception) { }

                    break;
                case "AtcInternal":
                    // A missing Type, or any element read below, throws, and ReadMessage drops the
                    // message.
                    string internalType = root.Element("Type").Value;
                    if (internalType == "SFInfo")
                    {
                        // The failure is reported before the amounts are read, so it shows even if
                        // they are missing.
                        if (root.Element("Message").Value == "NOK")
                        {
                            worker.ReportProgress(1, new UpdateStatusInformation(327680));
                        }
                        // Kept for the confirmation dialog in DeleteSFQuestionWithpassword.
                        sTotalAmount = root.Element("TotalAmount").Value;
                        sTransactionCounter = root.Element("TransactionCounter").Value;
                    }
                    else if (internalType == "SendInfo")
                    {
                        UpdateSendInfo(worker, root.Element("HostType").Value, root.Element("Result").Value);
                    }
                    else if (internalType == "Status")
                    {
                        string subject = root.Element("Subject").Value;
                        string information = root.Element("Information").Value;
                        UpdateSystemMessages statusMessage = new UpdateSystemMessages { Message = subject + " - " + information };
                        worker.ReportProgress(1, statusMessage);
                    }
                    break;
                case "AtcReply":
                    bool commandOk;
                    // Compared exactly with "OK". A missing Result element throws, and ReadMessage
                    // drops the message.
                    commandOk = root.Element("Result").Value == "OK" ? true : false;

                    var reply = root.Elements();

                    // Children are checked in document order, and the first one that matches a
                    // case returns.
                    foreach(var r in reply) 
                    {
                        // If logon is correctly performed, check what action has to be performed
                        if (r.Name == "LogOn") 
                        {   // This is a reply on LogOn
                            bConnect = false;       // indicate that this is not our first command any longer
                            return ProcessLogOnReply(worker, commandOk, argument);
                        }
                        // HostLogon and EmptySF replies count only in their own modes, while
                        // NewParameters counts in every mode.
                        if (r.Name == "HostLogon" && argument.Type == MaintenanceType.HostLogon)
                        {
                            return ProcessHostLogonReply(worker, commandOk);
                        }
                        if(r.Name == "NewParameters") 
                        {
                            return ProcessNewParametersReply(worker, commandOk);
                        }
                        if(r.Name == "EmptySF" && argument.Type == MaintenanceType.GetAndEmptySF) 
                        {
                            return ProcessEmptySfReply(worker, commandOk);
                        }
                        if (!bConnect && argument.Type == MaintenanceType.SendSF)          // If we are not connecting there is no distinction between Get transaction log and send SF
                        {
                            // In SendSF mode after logon, the first child that is not LogOn or
                            // NewParameters, Result included, ends the session through
                            // ProcessSendSfReply.
                            if (r.Name == "SendSF")
                            {
                                return ProcessSendSfReply(worker, commandOk);
                            }
                            else
                            {
                                return ProcessSendSfReply(worker, commandOk);
                            }
                        }
                        else
                        {    // send log off, we are not interested in reading the reply
                            if (r.Name == "LogOff")
                            {
                                // This Abort has an empty value, which RunWorkerCompleted reports
                                // as "Action successfully completed.".
                                return new XElement("Abort");
                            }
                        }
                    }
                    // null sends nothing, and the loop keeps waiting.
                    return null;
                case "AtcWarning":
                    return ProcessAtcWarning(worker, root);
                case "AtcRequest":
                    return ProcessAtcRequest(worker, root, argument);
                default:
                    // Unknown message, received ignore
                    break;
            }
            return null;
        }

        /// <summary>
        /// This function Processes an EmptySFReply
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="commandOk"></param>
        /// <returns></returns>
        private XElement ProcessEmptySfReply(BackgroundWorker worker, bool commandOk)
        {
            if (commandOk)
            {
                var systemMessage = new SystemMessage { Message = "Successfully retrieved S&F log" };
                worker.ReportProgress(1, systemMessage);
                bLogOffSent = true;     // The next command will be a logOff so keep track of this
                return new XElement("AtcCommand", new XElement("LogOff"));
            }
            return new XElement("Abort", "Failed in retrieving or emptying the S&F log");
        }

        /// <summary>
        /// This function send the SF log to the server.
        /// First a task is sent to the communication that there is data available,
        /// that has to be sent by e-post, then this funciton waits for Simon SaciServer
        /// to reply.
        /// After the function has waited for a reply, then the result is processed and
        /// returned. If the sending was successful, then the function SendDeleteSfQuestionWithPassword
        /// is called, that builds the response that controls if the SF log should be removed from the 
        /// terminal or not.
        /// </summary>
        /// <param name="worker"></param>
        /// <returns>XElement with the result of the sending</returns>
        private XElement ProcessSendSf(BackgroundWorker worker)
        {
            var systemMessage = new SystemMessage { Message = "Transferring log to server..." };
            worker.ReportProgress(1, systemMessage);

            XElement transferLog = new XElement("FileTransfer");
            transferLog.Add(new XElement("TspId", m_Instance.Tsp.TspId));
            XElement filenames = new XElement("Filenames");
            string filename = @"S.Log";
            filenames.Add(new XElement("FileName", filename));
            transferLog.Add(filenames);

            m_SimonCom.SendTransferLogsToServerCommand(transferLog);
            // Blocks the worker thread until the owner returns the results, and Owner must be the
            // MainForm. Only the first result is examined, and an empty list counts as failure.
            List<TransferLogResult> result = ((MainForm)Owner).WaitTransferLogResult();
            if (result.Count > 0)
            {
                if (result[0].Result == "OK")
                {
                    // Only a transfer the server confirms leads to the password question that can
                    // clear the log.
                    return DeleteSFQuestionWithpassword(worker);
                }
                else
                {
                    worker.ReportProgress(1, new UpdateStatusInformation(262144));
                }
            }
            else
            {
                worker.ReportProgress(1, new UpdateStatusInformation(262144));
            }
            // CB keeps the SF log in the terminal.
            return AnswerNo(); // Failed send log to server, do not delete SF
        }


        /// <summary>
        /// Checks if the sending of the SF log to server was OK or if something went wrong.
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="commandOk"></param>
        /// <returns></returns>
        private XElement ProcessSendSfReply(BackgroundWorker worker, bool commandOk)
        {
            if (commandOk)
            {
                return new XElement("OK", "Sending S&F log done");
            }
            return new XElement("Abort", "Failed in retrieving the S&F log");
        }
         

        /// <summary>
        /// This function builds the response in order to inform the terminal that it should clear SF.
        /// First the buttons in the UI is activated and then the funciton waits for input.
        /// </summary>
        /// <param name="worker"></param>
        /// <returns></returns>
        private XElement DeleteSFQuestion(BackgroundWorker worker)
        {
            XElement completedResponse = null;

            // Reset first so a click left over from an earlier question cannot answer this one.
            // WaitAny has no timeout, so the worker waits until a button is pressed.
            m_OkPressed.Reset();
            m_CancelPressed.Reset();
            worker.ReportProgress(1, new UpdateInputButtons { ActivateOk = true, ActivateCancel = true });
            WaitHandle[] waitHandles = new WaitHandle[] { m_OkPressed, m_CancelPressed };
            int index = WaitHandle.WaitAny(waitHandles);
            worker.ReportProgress(1, new UpdateInputButtons { ActivateOk = false, ActivateCancel = false });
            worker.ReportProgress(1, new UpdateCashierDisplay { TextToUse = new List<string>() });
            worker.ReportProgress(1, new SystemMessage { Message = index == 0 ? "Removing SF log in terminal" : "Keeping SF log in terminal" });

            // Index 0 is OK, which answers EB (remove). Cancel answers CB (keep).
            completedResponse =
                        new XElement("AtcRequestResponse",
                                    new XElement("Message"),
                                    new XElement("KbdEndFncSel", index == 0 ? "EB" : "CB"));

            return completedResponse;
        }

        private XElement DeleteSFQuestionWithpassword(BackgroundWorker worker)
        {
            EnterDailyPasswordDialog passwordDialog = new EnterDailyPasswordDialog();

            // The counter and amount come from the last SFInfo message. The password is the one
            // entered when sending was started.
            DailyPasswordResult result = passwordDialog.ShowYesNoWithPasswordDialog(this, m_SendSfDailyPassword, sTransactionCounter, sTotalAmount);

            XElement completedResponse = null;

            // Any result other than PasswordEntered keeps the log and records SF nibble 5 (0x50000).
            if (result == DailyPasswordResult.EntryAborted)
            {
                worker.ReportProgress(1, new UpdateStatusInformation(327680));
                completedResponse = AnswerNo();
            }
            else if (result == DailyPasswordResult.PasswordEntered)
            {
                // 0x30000 marks SF done, and EB lets the terminal remove its log.
                worker.ReportProgress(1, new UpdateStatusInformation(196608));
                completedResponse =
                            new XElement("AtcRequestResponse",
                                        new XElement("Message"),
                                        new XElement("KbdEndFncSel", "EB"));
            }
            else
            {
                worker.ReportProgress(1, new UpdateStatusInformation(327680));
                completedResponse = AnswerNo();
            }
            return completedResponse;
        }

        private XElement AnswerNo()
        {
            XElement completedResponse = null;
            completedResponse =
                        new XElement("AtcRequestResponse",
                                    new XElement("Message"),
                                    new XElement("KbdEndFncSel", "CB"));
            return completedResponse;
        }
        
        /// <summary>
        /// This function processes an AtcRequest. This can be for example a request for the SF delete question,
        /// and for the SF log that is sent in chunks.
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="root"></param>
        /// <param name="argument"></param>
        /// <returns></returns>
        private XElement ProcessAtcRequest(BackgroundWorker worker, XElement root, MaintenanceArgument argument)
        {
            if (root.Element("SFPost") != null)
            {
                // Opened on the first block of a run with FileMode.Create, which replaces an
                // existing file. The block marked "L" closes the file and clears SfWriter so the
                // next run starts a new one.
                if (argument.SfWriter == null)
                {
                    argument.SfWriter = new FileStream(argument.SfFileName, FileMode.Create, FileAccess.Write);
                }
                byte[] bytes = GetSfPostAsByteArray(root.Element("SFPost").Element("LogData"));
                argument.SfWriter.Write(bytes, 0, bytes.Length);
                // Each LogData block is followed by CR LF, so the file holds one line per block.
                argument.SfWriter.WriteByte((byte)13);
                argument.SfWriter.WriteByte((byte)10);

                if (root.Element("SFPost").Element("LogBlock").Value == "L")
                {
                    argument.SfWriter.Close();
                    argument.SfWriter.Dispose();
                    argument.SfWriter = null;
                }

                XElement request = new XElement("AtcRequestResponse", new XElement("SFPost"));
                return request;
            }
            try
            {
                // Any AtcRequest without SFPost is treated as the delete question and must carry
                // TerminalDisplay/Rows. If it does not, or ProcessSendSf throws, the session ends
                // with the Abort below.
                List<string> textToUse = root.Element("TerminalDisplay").Element("Rows").Elements("Row").Select(s => s.Value).ToList();
                UpdateCashierDisplay updateMessage = new UpdateCashierDisplay { TextToUse = textToUse };
                worker.ReportProgress(1, updateMessage);
                return ProcessSendSf(worker);
            }
            catch (Exception) { }

            return new XElement("Abort", "Error processing terminal message");
        }

        /// <summary>
        /// This function translates the SF log to be sent to a byte array.
        /// </summary>
        /// <param name="xElement"></param>
        /// <returns></returns>
        private byte[] GetSfPostAsByteArray(XElement xElement)
        {
            string s = xElement.Value;
            // Two hex digits per byte, rounded up, so 5 digits take 3 bytes.
            byte[] bytes = new byte[(s.Length + 1) / 2];

            for (int i = 0; i < s.Length;)
            {
                // Digits are used as they are, and other characters are moved down by 7 so 'A' to
                // 'F' land on 10 to 15. The byte cast drops the bits shifted past the high nibble,
                // so lowercase hex works as well. Example: "A5" gives 0xA5, and "ABC" gives 0xAB,
                // 0xCF because an odd last digit is padded with F.
                Byte highByte = (Byte)((s[i] <= '9' ? s[i] : s[i] - 7) << 4);
                if (i + 1 == s.Length)
                {
                    highByte |= (Byte)0x0F;
                }
                else
                {
                    highByte |= (Byte)((s[i + 1] <= '9' ? s[i + 1] : s[i + 1] - 7) & 0x0F);
                }

                bytes[i / 2] = highByte;
                i += 2;
            }
            return bytes;
        }
        
        /// <summary>
        /// This function processes an AtcWarning. If a warning is displayed other than the "standard" warning 
        /// information is displayd to the user in the maintenance window.
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="warning"></param>
        /// <returns></returns>
        private XElement ProcessAtcWarning(BackgroundWorker worker, XElement warning)
        {
            if (warning.Element("OtherPartyAlreadyConnected") != null)
            {
                // 16640 is 0x4100, meaning P-KI failed and terminal not started. The explicit
                // title and text take the place of the hint table.
                worker.ReportProgress(1, new UpdateStatusInformation(16640, "Please disconnect P-KI clients", "cannot connect to P-KI because another ECR is already connected"));
                return new XElement("Abort", "cannot connect to P-KI because another ECR is already connected");
            }
            return null;    // Ignore all warnings except
        }

        /// <summary>
        /// This function processes a reply on NewParameters
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="commandOk"></param>
        /// <returns></returns>
        private XElement ProcessNewParametersReply(BackgroundWorker worker, bool commandOk)
        {
            XElement command = null;
            if (commandOk)
            {
                WorkerProgress workerProgress = new WorkerProgress { ConnectionStep = Action.LoadParameters, ProgressType = ProgressType.SuccessfullyPerformed, Message = "Parameters successfully loaded" };
                worker.ReportProgress(1, workerProgress);
                workerProgress = new WorkerProgress { ConnectionStep = Action.HostLogon, ProgressType = ProgressType.InProgress, Message = "Performing host logon" };
                worker.ReportProgress(1, workerProgress);
                // Loaded parameters lead straight to a host logon.
                command = new XElement("AtcCommand", new XElement("HostLogon"));
            }
            else
            {
                WorkerProgress workerProgress = new WorkerProgress { ConnectionStep = Action.LoadParameters, ProgressType = ProgressType.Failed, Message = "Failed to load parameters" };
                worker.ReportProgress(1, workerProgress);
                command = new XElement("Abort", "Test failed while loading parameters");
            }
            return command;
        }

        /// <summary>
        /// This function processes a reply to a host logon
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="commandOk"></param>
        /// <returns></returns>
        private XElement ProcessHostLogonReply(BackgroundWorker worker, bool commandOk)
        {
            if (commandOk)
            {
                var systemMessage = new SystemMessage { Message = "Successfully performed a host logon" };
                worker.ReportProgress(1, systemMessage);
                bLogOffSent = true;     // The next command will be a logOff so keep track of this
                return new XElement("AtcCommand", new XElement("LogOff"));
            }
            return new XElement("Abort", "Failed performing host logon");
        }

        /// <summary>
        /// This function processes a reply from a logon.
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="commandOk"></param>
        /// <param name="argument"></param>
        /// <returns></returns>
        private XElement ProcessLogOnReply(BackgroundWorker worker, bool commandOk, MaintenanceArgument argument)
        {
            XElement command = null;
            if (commandOk)
            {
                var systemMessage = new SystemMessage { Message = "Successfully connected to terminal" };
                worker.ReportProgress(1, systemMessage);
                systemMessage = new SystemMessage { Message = "Performing " + argument.Type.GetDescription() };
                worker.ReportProgress(1, systemMessage);

                // 48 is parameter nibble 3, and in host logon or send SF mode it also starts the
                // next row.
                worker.ReportProgress(1, new UpdateStatusInformation(48));        // Connection started
                command = argument.Type.GetCommand(argument);
            }
            else
            {
                WorkerProgress workerProgress = new WorkerProgress { ConnectionStep = Action.ConnectToTerminal, ProgressType = ProgressType.Failed, Message = "Failed to connect to terminal" };
                worker.ReportProgress(1, workerProgress);
                command = new XElement("Abort", "Test failed while performing connection to terminal");
            }
            return command;
        }

        /// <summary>
        /// This function is called during the execution of the BackgroundWorker and updates the UI based on events from
        /// the backgroundWorker. Since the BackgroundWorker runs in a different thread, all UI update has to be done by 
        /// the BackgroundWorker.
        /// The BackgroundWorker calls ReportProgress in order to get a call on this function.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            SystemMessage systemMessage = e.UserState as SystemMessage;
            if (systemMessage != null)
            {
                m_SystemMessages.AppendText(systemMessage.Message + "\n");
            }

            UpdateCashierDisplay updateCashierDisplay = e.UserState as UpdateCashierDisplay;
            {
                if (updateCashierDisplay != null)
                {
                    m_TerminalText.Text = "";
                    foreach (string text in updateCashierDisplay.TextToUse)
                    {
                        m_TerminalText.AppendText(text + "\n");
                    }
                }
            }

            {
                UpdateSystemMessages updateSystemMessages = e.UserState as UpdateSystemMessages;
                if (updateSystemMessages != null)
                {
                    m_SystemMessages.AppendText("Terminal says: " + updateSystemMessages.Message + "\n");

                    // Exact text from the terminal. 393216 (0x60000) paints the SF icon as
                    // success.
                    if (updateSystemMessages.Message == "No transactions in SF")
                    {
                        labelOutcome.Text = "No transactions in SF.";
                        WorkerHandleUpdateStatusInformation(new UpdateStatusInformation(393216));
                    }
                    // Matched with Contains. CancelAsync stops the worker loop at its next check,
                    // and 112 hands the action buttons back.
                    if (updateSystemMessages.Message.Contains("Terminal not operable"))
                    {
                        m_Worker.CancelAsync();
                        WorkerHandleUpdateStatusInformation(new UpdateStatusInformation(112));
                        labelOutcome.Text = "Terminal not operable.";
                        return;
                    }
                }
            }
            {
                UpdateInputButtons updateInputButtons = e.UserState as UpdateInputButtons;
                if (updateInputButtons != null)
                {
                    m_TerminalOk.Enabled = updateInputButtons.ActivateOk;
                    m_TerminalCancel.Enabled = updateInputButtons.ActivateCancel;
                }
            }
            {
                UpdateStatusInformation updateStatusInformation = e.UserState as UpdateStatusInformation;
                // The handler ignores null, so every message can pass through it.
                WorkerHandleUpdateStatusInformation(updateStatusInformation);
            }
        }

        /// <summary>
        /// This function handles the UpdateStatusInformation in a correct way so the right pictures are updated
        /// </summary>
        /// <param name="updateMessage"></param>
        private void WorkerHandleUpdateStatusInformation(UpdateStatusInformation updateMessage)
        {
            if (updateMessage != null)  // UpdateStatusInformation update
            {
                // 65535 is the end-of-run marker from FailIfNotCompleted. Unless the P-KI nibble
                // already records a failure (0x4000), it is replaced by the code of the first
                // unfinished step. Example: 0x0400 when the terminal icon never reached OK, or 0
                // when everything finished.
                if (updateMessage.Status == 65535 && ((StatusInformation & 0xF000) != 16384))  // Fail if not completed
                {
                    updateMessage.Status = WorkerFailIfNotCompleted();
                }
                // SF status
                UpdateProgress(pictureBoxSF, StatusToProgress((updateMessage.Status & 983040) >> 16));
                // A nibble is stored in StatusInformation only when it is 2 or more, here 0x20000.
                // Values 0 and 1 can repaint an icon but never change the record. The mask 65535
                // clears the old SF nibble before the new one is ORed in.
                if ((updateMessage.Status & 983040) >= 131072)
                {
                    StatusInformation &= 65535;
                    StatusInformation |= updateMessage.Status & 983040;

                    // StatusToProgress maps 6 to NoChange, so an empty log (0x60000) is painted as
                    // success explicitly here.
                    if ((updateMessage.Status & 983040) == 393216)                  // SF empty, not a failure
                    {
                        UpdateProgress(pictureBoxSF, ProgressType.SuccessfullyPerformed);
                    }
                    if ((updateMessage.Status & 983040) == 327680)                  // SF FAILED
                    {
                        UpdateProgress(pictureBoxSF, ProgressType.Failed);
                    }
                }


                // Simon communication (pki)
                UpdateProgress(pictureBox_SimonStatus, StatusToProgress((updateMessage.Status & 0xF000) >> 12));
                // 0xF0FFF keeps every nibble except P-KI. Entering 0x3000 (connected) also starts
                // the terminal row.
                if ((updateMessage.Status & 0xF000) >= 8192)    // SIMON Communication changed
                {
                    StatusInformation &= 0xF0FFF;
                    StatusInformation |= updateMessage.Status & 0xF000;
                    if ((updateMessage.Status & 0xF000) == 12288)   // Connection attempt started
                    {
                        pictureBox_terminalConnection.Enabled = true;
                        m_LabelCommunication.Enabled = true;
                        UpdateProgress(pictureBox_terminalConnection, ProgressType.InProgress);
                    }
                }

                // Terminal communication status
                UpdateProgress(pictureBox_terminalConnection, StatusToProgress((updateMessage.Status & 0xF00) >> 8));
                // 768 (terminal nibble 3) starts the parameter row, and 256 (terminal nibble 1)
                // disables it again.
                if ((updateMessage.Status & 0xF00) == 768)  // Parameter state
                {
                    pictureBox_paramStatus.Enabled = true;
                    m_LabelParam.Enabled = true;
                    UpdateProgress(pictureBox_paramStatus, ProgressType.InProgress);
                }
                if ((updateMessage.Status & 0xF00) == 256)  // Parameter is not used
                {
                    pictureBox_paramStatus.Enabled = false;
                    m_LabelParam.Enabled = false;
                }

                if ((updateMessage.Status & 0xF00) >= 512)
                {
                    StatusInformation &= 0xFF0FF;
                    StatusInformation |= updateMessage.Status & 0xF00;
                }

                // Once the parameter nibble records a failure (0x40), later messages can no longer
                // repaint the parameter icon.
                if ((StatusInformation & 0xF0) != 64)
                {    // If parameter communication has failed to do not update any more
                    UpdateProgress(pictureBox_paramStatus, StatusToProgress((updateMessage.Status & 0xF0) >> 4));
                }

                // 48 and 64 carry parameter nibbles 3 and 4. Either one opens the next row, and
                // m_MaintenanceType decides which row that is.
                if ((updateMessage.Status & 0xF0) == 48 || (updateMessage.Status & 0xF0) == 64)     // Financial communication started
                {
                    if (m_MaintenanceType == MaintenanceType.HostLogon)                                      // Host system is only interesting to look at for host logon
                    {
                        pictureBox_LogonStatus.Enabled = true;
                        m_LabelFinancial.Enabled = true;
                        UpdateProgress(pictureBox_LogonStatus, ProgressType.InProgress);
                    }
                    else if (m_MaintenanceType == MaintenanceType.SendSF)
                    {
                        pictureBoxSF.Enabled = true;
                        labelSendingSF.Enabled = true;
                        UpdateProgress(pictureBoxSF, ProgressType.InProgress);
                    }
                }
                else if ((updateMessage.Status & 0xF0) == 112)
                {
                    // Enables all buttons
                    pictureBoxSF.Enabled = false;
                    labelSendingSF.Enabled = false;
                    pictureBox_LogonStatus.Enabled = false;
                    m_LabelFinancial.Enabled = true;
                    m_HostLogon.Enabled = true;
                    m_EmptySF.Enabled = true;
                    m_SendSF.Enabled = true;
                    buttonExit.Enabled = true;
                    UpdateProgress(pictureBox_LogonStatus, ProgressType.Failed);
                }

                if ((updateMessage.Status & 0xF0) >= 32)
                {
                    StatusInformation &= 0xFFF0F;
                    StatusInformation |= updateMessage.Status & 0xF0;
                }
                UpdateProgress(pictureBox_LogonStatus, StatusToProgress(updateMessage.Status & 0xF));

                if ((updateMessage.Status & 0xF) >= 2)
                {
                    StatusInformation &= 0xFFFF0;
                    StatusInformation |= updateMessage.Status & 0xF;
                }
               
                string text = updateMessage.Title;
                string output = updateMessage.Text;
                if (text == null)
                {
                    // Looked up only when the message carried no title of its own. The key is the
                    // whole record, so one unexpected nibble matches no case and leaves the
                    // previous title and hint on screen. Example: 0x53330 is SF nibble 5 with
                    // P-KI, terminal and parameter at 3.
                    switch (StatusInformation)
                    {
                        case 0x63330:   // Done and Sent
                        case 0x63340:
                            text = "Sending SF";
                            output = "No transactions stored in the terminal";
                            break;
                        case 0x53330:   // Wrong password
                        case 0x53340:
                            text = "Sending SF failed";
                            output = "Wrong password supplied";
                            break;
                        case 0x43330:   // Failed
                        case 0x43340:
                            text = "Sending SF failed";
                            output = "1. Check cables\r\n2. Check ip settings\r\n3. Verify firewall settings";
                            break;
                        case 0x33330:   // Finished
                        case 0x33340:
                            text = "Sending SF ok";
                            output = "Transactions sent to support";
                            break;
                        case 0x3340:    // Failed parameter communication
                        case 0x3343:
                            text = "Parameter host communication";
                            output = "1. Check cables\r\n2. Check ip settings\r\n3. Verify firewall settings\r\n4. Contact support";
                            break;
                        case 0x3344:    // Failed host connection
                            text = "Host connection failed";
                            output = "1. Check cables\r\n2. Check ip settings\r\n3. Verify firewall settings";
                            break;
                        case 0x3334:    // Failed financial host
                            text = "Financial host failed";
                            output = "1. Verify open communication ip/port in firewall\r\n2. Contact support";
                            break;
                        case 0x3400:    // Failed connect to terminal
                            text = "Terminal communication failed";
                            output = "1. Verify that all cords are connected\r\n2. Verify rs232/tcpip settings\r\n3. Verify that the terminal is powered on";
                            break;
                        case 0x4000:    // Failed connect to P-KI
                            text = "P-KI connection failed";
                            output = "Verify that P-KI is running on the target ip/port";
                            break;
                    }
                }
                if (text != null)
                {
                    m_LabelTitle.Text = text;
                }
                if (output != null)
                {
                    m_Output.Text = output;
                }
            }
        }

        /// <summary>
        /// This function translates a status value to the corresponding ProgressType
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        private ProgressType StatusToProgress(int status)
        {
            // 4 and 5 both paint Failed. The SF nibble uses 5 so the record can tell a rejected or
            // declined deletion (0x50000) from a failed transfer (0x40000). The values 0 and 6 or
            // more leave the icon unchanged.
            switch (status)
            {
                case 0:
                    return ProgressType.NoChange;
                case 1:
                    return ProgressType.NotStarted;
                case 2:
                    return ProgressType.InProgress;
                case 3:
                    return ProgressType.SuccessfullyPerformed;
                case 4:
                    return ProgressType.Failed;
                case 5:
                    return ProgressType.Failed;
                default:
                    return ProgressType.NoChange;
            }
        }


        /// <summary>
        /// This function runs when the BackgroundWorker is completed and is run from the thread that updates the UI.
        /// Mostly this function just formats the texts.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WorkerResult result = e.Result as WorkerResult;
            // InitComponents clears bAborted at each start, and Abort_Click sets it.
            if (bAborted)
            {
                m_SystemMessages.AppendText("Action aborted\n");
            }
            else
            {
                // null when the worker ended without an Abort or OK reply, for example when
                // cancelled or at end of stream.
                if (result != null)
                {
                    // Empty text, as from a bare Abort, reads as success whatever the name.
                    if (result.Error != "")
                    {
                        if (result.Name == "OK")
                        {
                            m_SystemMessages.AppendText("Action succeeded: \"" + result.Error + "\"\n");
                        }
                        else
                        {
                            m_SystemMessages.AppendText("Action failed with: \"" + result.Error + "\"\n");
                        }
                    }
                    else
                    {
                        m_SystemMessages.AppendText("Action successfully completed.\n");
                    }
                }
                else
                {
                    m_SystemMessages.AppendText("Action failed\n");
                }
            }
            // Always re-enabled here, matching DisableAllActions at the start of each action.
            m_HostLogon.Enabled = true;
            m_EmptySF.Enabled = true;
            m_SendSF.Enabled = true;
            buttonExit.Enabled = true;
        }

        /// <summary>
        /// This function can be used to fail a worker in case the action was not completed. This function can also
        /// be used update the UI, it will then be run from the thread that should update the UI.
        /// </summary>
        /// <param name="worker"></param>
        private void FailIfNotCompleted(System.ComponentModel.BackgroundWorker worker)
        {
            // 65535 is a marker, not a status; WorkerHandleUpdateStatusInformation replaces it.
            worker.ReportProgress(1, new UpdateStatusInformation(65535));
        }

        /// <summary>
        /// This function checks the status information in the different pictureBoxes and concludes with what status the current action had -
        /// that could be useful to check if the moitoring aborted.
        /// </summary>
        /// <returns></returns>
        private int WorkerFailIfNotCompleted()
        {
            // Checked in step order, so the earliest unfinished step decides. 0x4100 fails P-KI
            // and sets the terminal nibble to 1, which clears the terminal icon. A Tag that was
            // never set reads as null and counts as not OK.
            if ((pictureBox_SimonStatus.Tag as string) != "OK")
                return 0x4100;
            else if ((pictureBox_terminalConnection.Tag as string) != "OK")
                return 0x0400;
            else if ((pictureBox_paramStatus.Tag as String) == "InProgress")
                 return 0x0040;
            else if ((pictureBox_LogonStatus.Tag as String) == "InProgress")
                 return 0x0004;
            else if ((pictureBoxSF.Tag as String) == "InProgress")
                return 0x40000;

            return 0;
        }

        /// <summary>
        /// This function initializes the maintenance window, by switching statuses of all pictureBoxes so they are in a clean
        /// state ready to use.
        /// </summary>
 
        private void InitComponents()
        {
            // The P-KI icon is not reset here; the first status of the next run repaints it.
            UpdateProgress(pictureBox_terminalConnection, ProgressType.NotStarted);
            UpdateProgress(pictureBox_paramStatus, ProgressType.NotStarted);
            UpdateProgress(pictureBox_LogonStatus, ProgressType.NotStarted);
            UpdateProgress(pictureBoxSF, ProgressType.NotStarted);

            pictureBox_terminalConnection.Enabled = false;
            pictureBox_paramStatus.Enabled = false;
            pictureBox_LogonStatus.Enabled = false;
            pictureBoxSF.Enabled = false;

            m_LabelCommunication.Enabled = false;
            m_LabelParam.Enabled = false;
            m_LabelFinancial.Enabled = false;
            labelSendingSF.Enabled = false;

            m_LabelFinancial.Visible = false;
            pictureBoxSF.Visible = false;
            labelSendingSF.Visible = false;

            m_LabelSimonCommunication.Enabled = true;

            m_LabelTitle.Text = "";
            m_Output.Text = "";
            labelOutcome.Text = "";

            // Cleared so the hint table sees only this run's nibbles.
            StatusInformation = 0;
            if (m_SystemMessages.Text.Length > 0)
            {
                m_SystemMessages.AppendText("-----------------------\n");
            }
            bLogOffSent = false;
            // False marks an action as started, for Abort_Click and RunWorkerCompleted.
            bAborted = false;
        }

        /// <summary>
        /// This function performs a logon.
        /// </summary>
        private void DoLogon()
        {
            // RunWorkerAsync throws while the worker is busy, hence the check. The buttons are
            // disabled only after the start.
            if (!m_Worker.IsBusy)
            {
                InitComponents();
                // Shown after InitComponents hid it, because only host logon uses the financial
                // row.
                m_LabelFinancial.Visible = true;

                MaintenanceArgument argument = new MaintenanceArgument();
                argument.SaciHost = m_IpToEcr;
                argument.Instance = m_Instance;
                argument.Type = MaintenanceType.HostLogon;
                m_Worker.RunWorkerAsync(argument);
                DisableAllActions();
            }
        }

        /// <summary>
        /// This function is run if the button to perform a host logon is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_HostLogon_Click(object sender, EventArgs e)
        {
            DoLogon();
        }

        /// <summary>
        /// This function starts retrieving the transaction log from the terminal.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetTransLog_Click(object sender, EventArgs e)
        {
            if (!m_Worker.IsBusy)
            {
                InitComponents();

                MaintenanceArgument argument = new MaintenanceArgument();
                argument.SaciHost = m_IpToEcr;
                argument.Instance = m_Instance;
                argument.Type = MaintenanceType.GetTransactionLog;
                m_Worker.RunWorkerAsync(argument);
                DisableAllActions();
            }

        }

        /// <summary>
        /// This function is run when the button Retrieve and delete S&F log is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_EmptySF_Click(object sender, EventArgs e)
        {
            if (!m_Worker.IsBusy)
            {
                InitComponents();

                EnterDailyPasswordDialog dialog = new EnterDailyPasswordDialog();
                DailyPasswordResult dailyPassword = dialog.ShowPasswordDialog(this);
                if (dailyPassword == DailyPasswordResult.EntryAborted)
                {
                    m_SystemMessages.AppendText("Empty SF aborted by user (no password supplied)\n");
                    return;
                }

                // Only a suggested name; the user may pick any path.
                m_SaveSfDialog.FileName = GetSfFileName();
                if (m_SaveSfDialog.ShowDialog() != DialogResult.OK)
                {
                    m_SystemMessages.AppendText("Empty SF aborted by user (no file supplied)\n");
                    return;
                }
                FileStream fsOut = null;
                try
                {
                    // Opened with FileMode.Create only to prove the path is writable, which
                    // already creates or empties the file before the run. The worker opens it
                    // again for the log.
                    fsOut = new FileStream(m_SaveSfDialog.FileName, FileMode.Create, FileAccess.Write);
                }
                catch (Exception) 
                {
                    if(fsOut != null) 
                    {
                        fsOut.Close();
                    }
                    m_SystemMessages.AppendText("Empty SF aborted (File not writable)\n");
                    return;
                }
                fsOut.Close();
                fsOut = null;

                MaintenanceArgument argument = new MaintenanceArgument();
                argument.SaciHost = m_IpToEcr;
                argument.Instance = m_Instance;
                argument.Type = MaintenanceType.GetAndEmptySF;
                argument.SfFileName = m_SaveSfDialog.FileName;
                argument.DailyPassword = dialog.GetPassword();
                m_Worker.RunWorkerAsync(argument);
                DisableAllActions();
            }
        }

        /// <summary>
        /// This function is run if the user clicks OK in the UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_TerminalOk_Click(object sender, EventArgs e)
        {
            m_OkPressed.Set();
        }

        /// <summary>
        /// This function is run if the user clicks Cancel in the UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_TerminalCancel_Click(object sender, EventArgs e)
        {
            m_CancelPressed.Set();
        }

        /// <summary>
        /// This function generates a filename for a SF log that is sent to the server.  
        /// </summary>
        /// <returns></returns>
        private string GetSfFileName()
        {
            // Local time as 14 digits (yyyyMMddHHmmss), followed by the TSP id.
            return DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + m_Instance.Tsp.TspId + "_SF_LOG.sflog";
        }

        /// <summary>
        /// This function is run if the Send delete S&F button is clicked.
        /// It prepares the UI and runs the action which performs the sending
        /// of the SF log.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            if (!m_Worker.IsBusy)
            {
                InitComponents();
                // Set before the password prompt, so the row stays visible even if the prompt is
                // cancelled.
                pictureBoxSF.Visible = true;
                labelSendingSF.Visible = true;
                EnterDailyPasswordDialog dialog = new EnterDailyPasswordDialog();
                DailyPasswordResult dailyPassword = dialog.ShowPasswordDialog(this);
                if (dailyPassword == DailyPasswordResult.EntryAborted)
                {
                    m_SystemMessages.AppendText("Empty SF aborted by user (no password supplied)\n");
                    return;
                }

                MaintenanceArgument argument = new MaintenanceArgument();
                argument.SaciHost = m_IpToEcr;
                argument.Instance = m_Instance;
                argument.Type = MaintenanceType.SendSF;
                // Same name as the one listed in the FileTransfer request built by ProcessSendSf.
                argument.SfFileName = "S.Log";
                argument.DailyPassword = dialog.GetPassword();
                // Kept for the confirmation dialog shown after the transfer.
                m_SendSfDailyPassword = argument.DailyPassword;
                m_Worker.RunWorkerAsync(argument);
                DisableAllActions();
            }
        }

        /// <summary>
        /// This function modifies the size of the window if the Advanced output is shown,
        /// the height of the window is changed to make place for the advanced view.
        /// This function is first run by the Shown event and after that by the 
        /// event CheckedChanged, that will be run when the user clicks on the title
        /// "Show advanced output"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MaintenanceWindow_Shown(object sender, EventArgs e)
        {
            // checkBoxAdvanced is hidden in the designer, so this runs on every show. It restores
            // the height Load removed and keeps the advanced panel open.
            if (!checkBoxAdvanced.Visible)
            {
                panelAdvanced.Visible = true;
                Height += panelAdvanced.Height;

                InitComponents();

                m_LabelSimonCommunication.Enabled = false;
            }
        }

        /// <summary>
        /// This function is run if the title "Show advanced output"
        /// is clicked and the window is therefore modified to show the 
        /// advanced output.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxAdvanced_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxAdvanced.Checked)
            {
                panelAdvanced.Visible = true;
                Height += panelAdvanced.Height;
            }
            else
            {
                panelAdvanced.Visible = false;
                Height -= panelAdvanced.Height;
            }
        }

        /// <summary>
        /// This function corrects the height of the panel adds an offset so the
        /// alignment is better.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MaintenanceWindow_Load(object sender, EventArgs e)
        {
            // Must stay paired with the height additions in Shown and
            // checkBoxAdvanced_CheckedChanged. The SF row is placed over the financial row;
            // InitComponents hides it and the send SF action shows it.
            Height -= panelAdvanced.Height;
            pictureBoxSF.Top = pictureBox_LogonStatus.Top;
            labelSendingSF.Top = m_LabelFinancial.Top;
        }

        /// <summary>
        /// This function closes the Maintenance window and is run
        /// when the Exit button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void toolTipAdvancedOutput_Popup(object sender, PopupEventArgs e)
        {
        }

        /// <summary>
        /// This function aborts all sending by send command to the terminal and setting the
        /// progress to Failed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Abort_Click(object sender, EventArgs e)
        {
            // bAborted is false only while an action started by InitComponents has not been
            // aborted. So false here means a run is active, the case the pause below is for.
            bool wasRunning = bAborted;

            bAborted = true;
            // Keeps DoWork from sending a second LogOff after its loop ends.
            bLogOffSent = true;
            m_SystemMessages.AppendText("Aborting...\n");
           
            if (writer != null)
            {
                try
                {
                    writer.Write("<AtcCommand><LogOff /></AtcCommand>");
                    writer.Flush();
                }
                catch (Exception) { }
            }

            if (!wasRunning) // The thread is running
            {
                // Gives the LogOff half a second to go out before the socket is closed.
                Thread.Sleep(500);
            }

            if (m_Worker != null)
            {
                // Only sets CancellationPending. A worker blocked in Read is released by closing
                // the client below.
                m_Worker.CancelAsync();
            }


            if (client != null)
            {
                try
                {
                    client.Close();
                    client = null;
                }
                catch (Exception) { }
            }
            
            if(writer != null) 
            {
                try 
                {
                    writer.Close();
                    writer = null;
                } catch (Exception) {}
            }
            
            if(xmlReader != null) 
            {
                try 
                {
                    xmlReader.Close();
                    xmlReader = null;
                } catch (Exception) {}
            }
            // Only icons still in progress turn red, and finished ones keep their state.
            ChangeToFailedIfInProgress(pictureBoxSF);
            ChangeToFailedIfInProgress(pictureBox_LogonStatus);
            ChangeToFailedIfInProgress(pictureBox_paramStatus);
            ChangeToFailedIfInProgress(pictureBox_SimonStatus);
            ChangeToFailedIfInProgress(pictureBox_terminalConnection);

            m_LabelTitle.Text = "Action aborted";
        }
    }
}
