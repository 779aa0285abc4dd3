/*
 * Runs a step-by-step connection test against a terminal through P-KI on a background worker and
 * shows its progress in the form. The Start test click hands the host and instance to m_Worker;
 * DoWork opens a TCP connection, sends a LogOn command and then loops, reading one XML message at
 * a time and passing it to ProcessOneMessage, whose helpers report progress and return either the
 * next command to write or an Abort element that ends the loop. Commands go out in the order
 * LogOn, NewParameters, HostLogon, LogOff, and the reply to LogOff yields an Abort with empty
 * text, which is the success path. Progress objects travel through ReportProgress to
 * m_Worker_ProgressChanged, which updates the step icons, cashier view and message log, and
 * m_Worker_RunWorkerCompleted reports the outcome and re-enables the button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace DorriRo
{
    public partial class DiagnoseWindow : Form
    {
        /// <summary>
        /// Set once in the constructor; DoWork reads the Saci listening port from it, and the title
        /// uses its Tsp id.
        /// </summary>
        private Instance m_Instance = null;
        private string m_SaciHost = "";
        /// <summary>
        /// Display message ids compared with the Mid attribute of an AtcInfo TerminalDisplay
        /// element; each of these three maps to a state of the InstallSslCert step in
        /// ProcessOneMessage.
        /// </summary>
        private const int m_StartOfSSLCertInstall = 30000;
        private const int m_SSLCertFailedToInstall = 30001;
        private const int m_SSLCertSuccessfullyInstalled = 30002;

        public DiagnoseWindow(Instance instance, string saciHost)
        {
            InitializeComponent();
            m_Instance = instance;
            m_SaciHost = saciHost;
            // The title is built from instance.Tsp.TspId, so the instance passed in must have a
            // Tsp.
            this.Text = "Diagnose of " + instance.Tsp.TspId;
        }

        private void m_StartTest_Click(object sender, EventArgs e)
        {
            // The IsBusy check stops a second run from starting while one is active, since
            // RunWorkerAsync on a busy worker would throw.
            if (!m_Worker.IsBusy)
            {
                // All five step icons are cleared so that icons from an earlier run do not remain
                // beside steps this run never reaches.
                m_ConnToSaciImage.Image = null;
                m_ConnToTermImage.Image = null;
                m_InstallingSslCertImage.Image = null;
                m_DownloadParamsImage.Image = null;
                m_PerformHostLogonImage.Image = null;

                // The host and instance travel to DoWork inside the argument, so the worker thread
                // does not read the form's fields.
                WorkerArgument a = new WorkerArgument();
                a.SaciHost = m_SaciHost;
                a.Instance = m_Instance;

                m_Worker.RunWorkerAsync(a);
                // The button stays disabled until m_Worker_RunWorkerCompleted enables it again,
                // whichever way the test ends.
                m_StartTest.Enabled = false;
            }
        }

        private void m_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; every UI change goes through ReportProgress, and the
            // outcome goes back in e.Result as a WorkerResult whose Error is empty on success.
            BackgroundWorker worker = sender as BackgroundWorker;
            WorkerArgument arg = e.Argument as WorkerArgument;

            Instance instance = arg.Instance;
            int port = 0;
            WorkerResult result = new WorkerResult();

            WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.ConnectToSaci, ProgressType = ProgressType.InProgress, Message = "Initiating connection to P-KI" };
            // The percentage is always 1 and is never read; m_Worker_ProgressChanged dispatches on
            // the type of the user state alone.
            worker.ReportProgress(1, progress);

            // A port that does not parse, or lies outside the port range, ends the test before any
            // socket is opened. The error goes back in e.Result.
            if (!Int32.TryParse(instance.Saci.ListeningPort, out port) || port < System.Net.IPEndPoint.MinPort || port > System.Net.IPEndPoint.MaxPort)
            {
                result.Error = "Cannot connect to P-KI. Invalid port specified";
                e.Result = result;
                return;
            }
            TcpClient tcpClient = null;

            try
            {
                // The TcpClient constructor resolves the host and connects at once, so a refused
                // or unreachable host shows up here as a SocketException.
                tcpClient = new TcpClient(arg.SaciHost, port);
            }
            catch (SocketException exc)
            { 
                progress = new WorkerProgress() { ConnectionStep = Action.ConnectToSaci, ProgressType = ProgressType.Failed, Message = "Failed to connect to P-KI" };
                worker.ReportProgress(1, progress);
                result.Error = exc.Message;
                e.Result = result;
                return;
            }

            progress = new WorkerProgress() { ConnectionStep = Action.ConnectToSaci, ProgressType = ProgressType.SuccessfullyPerformed, Message = "Successfully connected to P-KI" };
            worker.ReportProgress(1, progress);
            progress = new WorkerProgress() { ConnectionStep = Action.ConnectToTerminal, ProgressType = ProgressType.InProgress, Message = "Initiating connection to terminal" };
            worker.ReportProgress(1, progress);

            NetworkStream stream = tcpClient.GetStream();
            // A UTF8Encoding built without arguments writes no byte order mark, and AutoFlush puts
            // each Write on the wire at once, which the request and reply exchange below relies
            // on.
            StreamWriter writer = new StreamWriter(stream, new UTF8Encoding());
            writer.AutoFlush = true;
            XmlReaderSettings settings = new XmlReaderSettings();
            // Fragment conformance lets the reader accept a stream of top-level messages with no
            // single root element.
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;

            // The first command; its AtcReply is handled by ProcessLogOnReply, which chains the
            // next step.
            writer.Write("<AtcCommand><LogOn><RegisterID>0</RegisterID></LogOn></AtcCommand>");
            XmlReader reader = null;

            try
            {
                reader = XmlReader.Create(stream, settings);
            }
            catch (Exception exc)
            {
                // If the reader cannot be created the client is closed here, since the cleanup
                // after the loop is never reached.
                e.Result = new WorkerResult() { Error = exc.Message };
                tcpClient.Close();
                return;
            }

            XElement messageToP_KI;
            while (true)
            {
                // A read is attempted when data is waiting or the reader is not yet at end of
                // input. At end of input, or after a malformed message, no reply can come any
                // more, and the test fails.
                if (!stream.DataAvailable)
                    if (reader.EOF || reader.ReadState == ReadState.Error)
                    {
                        e.Result = new WorkerResult() { Error = "No more replies from P-KI" };
                        break;
                    }

                // A null result means nothing needs sending: the message needed no answer, had an
                // unknown name, or failed to parse.
                messageToP_KI = ReadMessage(worker, reader);
                if (messageToP_KI != null)
                {
                    // Abort is never sent to P-KI; its text becomes the error, and an Abort with
                    // no text, produced by the LogOff reply, gives an empty Error and so the
                    // success message.
                    if (messageToP_KI.Name == "Abort")
                    {
                        WorkerResult r = new WorkerResult() {Error = messageToP_KI.Value };
                        e.Result = r;
                        break;
                    }
                    else
                    {
                        try
                        {
                            // A failed write ends the test, since no reply can follow.
                            writer.Write(messageToP_KI.ToString());
                        }
                        catch (Exception exc)
                        {
                            e.Result = new WorkerResult() { Error = exc.Message };
                            break;
                        }
                    }
                }
                // The short sleep paces the polling loop while no data is waiting.
                System.Threading.Thread.Sleep(10);
            }

            try
            {
                // A LogOff is sent on every exit from the loop, whether it ended in success or
                // failure; a write error here is ignored because the connection is being closed
                // anyway.
                writer.Write("<AtcCommand><LogOff /></AtcCommand>");
            }
            catch (Exception)
            {
            }
            // Reader, stream and client are closed in that order after the loop has ended.
            reader.Close();
            stream.Close();
            tcpClient.Close();
        }

        /// <summary>
        /// Reads one top-level element and hands a subtree reader over just that element to
        /// ProcessOneMessage. Any exception, from the read or from the message handling, is
        /// swallowed and null comes back, so the loop in DoWork moves on to the next message
        /// instead of ending.
        /// </summary>
        private XElement ReadMessage(BackgroundWorker worker, XmlReader reader)
        {
            try
            {
                if (reader.Read())
                {
                    // ReadSubtree limits the handler to the current element, so the outer reader
                    // moves past it once the subtree reader is done.
                    XmlReader subReader = reader.ReadSubtree();
                    return ProcessOneMessage(worker, subReader);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        private XElement ProcessOneMessage(BackgroundWorker worker, XmlReader oneMessageReader)
        {  
            // The first Read puts the subtree reader on its root element, which XElement.Load
            // needs before it can load the element.
            oneMessageReader.Read();
            XElement message = XElement.Load(oneMessageReader);
            
            switch (message.Name.ToString())
            {
                case "AtcInfo":
                    // The cashier display and the system message are parsed in separate try
                    // blocks, so a missing TerminalDisplay does not stop the Message text from
                    // being shown, nor the other way round.
                    try
                    {
                        // Row values are sent in document order; m_Worker_ProgressChanged writes
                        // them one per line in place of the previous display.
                        List<string> rows =  (from s in message.Element("TerminalDisplay").Element("Rows").Elements("Row")
                                              select s.Value).ToList();
                        UpdateCashierDisplay update = new UpdateCashierDisplay() { TextToUse = rows };
                        worker.ReportProgress(1, update);

                        // A Mid attribute that is missing or not an integer throws here after the
                        // rows are already shown, so no step change is reported for that message.
                        int displayMessageId = Int32.Parse(message.Element("TerminalDisplay").Attribute("Mid").Value);
                        // Id 243 is reported as parameter loading in progress; any id not matched
                        // by one of these branches changes no step.
                        if (displayMessageId == 243)
                        {
                            WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.LoadParameters, ProgressType = ProgressType.InProgress, Message = "Terminal says: Parameter loading in progress" };
                            worker.ReportProgress(1, progress);
                        }
                        else if (displayMessageId == m_StartOfSSLCertInstall)
                        {
                            WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.InstallSslCert, ProgressType = ProgressType.InProgress, Message = "Terminal says: Starting to install SSL certificates" };
                            worker.ReportProgress(1, progress);
                        }
                        else if (displayMessageId == m_SSLCertFailedToInstall)
                        {
                            WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.InstallSslCert, ProgressType = ProgressType.Failed, Message = "Terminal says: Failed to install SSL certificates" };
                            worker.ReportProgress(1, progress);
                        }
                        else if (displayMessageId == m_SSLCertSuccessfullyInstalled)
                        {
                            WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.InstallSslCert, ProgressType = ProgressType.SuccessfullyPerformed, Message = "Terminal says: SSL certificates sucessfully installed" };
                            worker.ReportProgress(1, progress);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        // Only the first Message element is shown; with none, values[0] throws and
                        // the catch skips the update.
                        List<string> values = (from s in message.Elements("Message")
                                               select s.Value).ToList();
                        UpdateSystemMessages update = new UpdateSystemMessages() { Message = values[0] };
                        worker.ReportProgress(1, update);
                    }
                    catch (Exception)
                    {
                    }
                    break;

                case "AtcReply":
                    // A missing Result element throws here and ReadMessage turns the whole message
                    // into null.
                    bool commandOk = message.Element("Result").Value == "OK";
                    IEnumerable<XElement> elements = message.Elements();

                    // The first child named LogOn, HostLogon, NewParameters or LogOff decides the
                    // handler; Result and any other child are passed over, and with no match
                    // nothing is sent.
                    foreach (XElement element in elements)
                    {
                        if (element.Name == "LogOn")
                        {
                            return ProcessLogOnReply(worker, commandOk);
                        }
                        else if (element.Name == "HostLogon")
                        {
                            return ProcessHostLogonReply(worker, commandOk);
                        }
                        else if (element.Name == "NewParameters")
                        {
                            return ProcessNewParametersReply(worker, commandOk);
                        }
                        else if (element.Name == "LogOff")
                        {
                            // A reply to LogOff ends the test as a success: the Abort has no text,
                            // so the error is empty.
                            return new XElement("Abort");
                        }
                    }
                    break;

                case "AtcWarning":
                    return ProcessAtcWarning(worker, message);
            }
            return null;
        }

        private XElement ProcessAtcWarning(BackgroundWorker worker, XElement warning)
        {
            // Only the OtherPartyAlreadyConnected warning ends the test; any other AtcWarning
            // returns null and the loop keeps reading.
            if (warning.Element("OtherPartyAlreadyConnected") != null)
            {
                // Both connection steps are marked failed with empty messages, which
                // m_Worker_ProgressChanged does not log; the reason goes out through the Abort
                // text instead.
                WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.ConnectToSaci, ProgressType = ProgressType.Failed, Message = "" };
                worker.ReportProgress(1, progress);
                progress = new WorkerProgress() { ConnectionStep = Action.ConnectToTerminal, ProgressType = ProgressType.Failed, Message = "" };
                worker.ReportProgress(1, progress);

                return new XElement("Abort", "cannot connect to P-KI because another ECR is already connected");
            }

            return null;
        }

        /// <summary>
        /// Third step: success moves on to HostLogon, failure aborts with a reason.
        /// </summary>
        private XElement ProcessNewParametersReply(BackgroundWorker worker, bool commandOk)
        {
            XElement toTerminal = null;
            if (commandOk)
            {
                WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.LoadParameters, ProgressType = ProgressType.SuccessfullyPerformed, Message = "Parameters successfully loaded" };
                worker.ReportProgress(1, progress);
                progress = new WorkerProgress() { ConnectionStep = Action.HostLogon, ProgressType = ProgressType.InProgress, Message = "Performing host logon" };
                worker.ReportProgress(1, progress);
                toTerminal = new XElement("AtcCommand", new XElement("HostLogon"));
            }
            else
            {
                WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.LoadParameters, ProgressType = ProgressType.Failed, Message = "Failed to load parameters" };
                worker.ReportProgress(1, progress);
                toTerminal = new XElement("Abort", "Test failed while loading parameters");
            }
            return toTerminal;
        }

        /// <summary>
        /// Fourth step: a successful host logon sends LogOff, whose reply finishes the test.
        /// </summary>
        private XElement ProcessHostLogonReply(BackgroundWorker worker, bool commandOk)
        {
            if (commandOk)
            {
                WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.HostLogon, ProgressType = ProgressType.SuccessfullyPerformed, Message = "Successfully performed a host logon" };
                worker.ReportProgress(1, progress);

                return new XElement("AtcCommand", new XElement("LogOff"));
            }
            else
            {
                WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.HostLogon, ProgressType = ProgressType.Failed, Message = "failed to performed a host logon" };
                worker.ReportProgress(1, progress);

                return new XElement("Abort", "Test failed while performing a host logon");
            }
        }

        /// <summary>
        /// First step: the reply to the initial LogOn decides whether to ask for NewParameters or
        /// to abort.
        /// </summary>
        private XElement ProcessLogOnReply(BackgroundWorker worker, bool commandOk)
        {
            XElement toTerminal = null;
            if (commandOk)
            {
                WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.ConnectToTerminal, ProgressType = ProgressType.SuccessfullyPerformed, Message = "Successfully connected to terminal" };
                worker.ReportProgress(1, progress);
                progress = new WorkerProgress() { ConnectionStep = Action.LoadParameters, ProgressType = ProgressType.InProgress, Message = "Loading parameters" };
                worker.ReportProgress(1, progress);
                toTerminal = new XElement("AtcCommand", new XElement("NewParameters"));
            }
            else
            {
                WorkerProgress progress = new WorkerProgress() { ConnectionStep = Action.ConnectToTerminal, ProgressType = ProgressType.Failed, Message = "Failed to connect to terminal" };
                worker.ReportProgress(1, progress);
                toTerminal = new XElement("Abort", "Test failed while performing connection to terminal");
            }
            return toTerminal;
        }

        /// <summary>
        /// Raised on the UI thread, so form controls can be changed directly here; the user state
        /// is tested against each of the three payload types, and a type none of them matches is
        /// ignored.
        /// </summary>
        private void m_Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            WorkerProgress progress = e.UserState as WorkerProgress;
            if (progress != null)
            {
                switch (progress.ConnectionStep)
                {
                    case Action.ConnectToSaci:
                        UpdateProgress(m_ConnToSaci, m_ConnToSaciImage, progress.ProgressType);
                        break;
                    case Action.ConnectToTerminal:
                        UpdateProgress(m_ConnToTerminal, m_ConnToTermImage, progress.ProgressType);
                        break;
                    case Action.InstallSslCert:
                        UpdateProgress(m_InstallingSslCert, m_InstallingSslCertImage, progress.ProgressType);
                        break;
                    case Action.LoadParameters:
                        UpdateProgress(m_DownloadingParameters, m_DownloadParamsImage, progress.ProgressType);
                        break;
                    case Action.HostLogon:
                        UpdateProgress(m_PerformHostLogon, m_PerformHostLogonImage, progress.ProgressType);
                        break;
                }

                // An empty message changes only the icon, as ProcessAtcWarning relies on.
                if (progress.Message != "")
                {
                    m_SystemMessages.AppendText(progress.Message + "\n");
                }
            }

            UpdateCashierDisplay cashierView = e.UserState as UpdateCashierDisplay;
            if (cashierView != null)
            {
                // The view is cleared first so each display update replaces the whole cashier view
                // instead of adding to it.
                m_CashierView.Text = "";
                foreach (string row in cashierView.TextToUse)
                {
                    m_CashierView.AppendText(row + "\n");
                }
            }

            UpdateSystemMessages systemMessage = e.UserState as UpdateSystemMessages;
            if (systemMessage != null)
            {
                m_SystemMessages.AppendText("Terminal says: " + systemMessage.Message + "\n");
            }
        }

        /// <summary>
        /// Picks the icon for the step from its progress state; a state outside the three cases
        /// leaves the icon as it is.
        /// </summary>
        private void UpdateProgress(Label label, PictureBox picture, ProgressType progressType)
        {
            switch (progressType)
            {
                case ProgressType.SuccessfullyPerformed:
                    picture.Image = global::DorriRo.Properties.Resources.OK_green;
                    break;
                case ProgressType.InProgress:
                    picture.Image = global::DorriRo.Properties.Resources.ajax_loader;
                    break;
                case ProgressType.Failed:
                    picture.Image = global::DorriRo.Properties.Resources.No_red;
                    break;
            }
        }

        private void m_Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is set on every return path of DoWork, so a WorkerResult is expected here.
            WorkerResult result = e.Result as WorkerResult;
            if (result.Error != "")
            {
                m_SystemMessages.AppendText("Test failed with: \"" + result.Error + "\"\n");
            }
            else
            {
                m_SystemMessages.AppendText("All tests successfully performed. Terminal ready for transactions!\n");
            }
            // Enabling the button again allows a new run; the icons from this run stay until the
            // next click clears them.
            m_StartTest.Enabled = true;
        }
    }
}
