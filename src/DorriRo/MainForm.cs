using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Threading;

namespace DorriRo
{
    /// <summary>
    /// One entry per File element of a TransferLogsToServer response, holding its text values as
    /// received.
    /// </summary>
    public class TransferLogResult
    {
        public string Result { get; set; }
        public string Filename { get; set; }
        public string Error { get; set; }
    }

    public partial class MainForm : Form, IDataReceiver
    {
        private List<Instance> m_AllInstances = new List<Instance>();
        private RequestHandler m_RequestHandler = new RequestHandler();
        private GeneralSettingData m_GeneralSettings = new GeneralSettingData();
        private SimonCom m_SimonCom;
        private System.Windows.Threading.DispatcherTimer m_Timer;
        private CancelCurrentRequestBox m_CancelBox;
        private TransferElogs m_TransferElogsBox;

        public MainForm()
        {
            InitializeComponent();
            m_SimonVersionLabel.Text = "";
            // SimonCom reports responses, errors and disconnects back through this form's
            // IDataReceiver methods.
            m_SimonCom = new SimonCom(this);
            // Restores the IP and port saved on the last connect attempt.
            m_IpBox.Text = DorriRo.Properties.Settings.Default.SimonIp;
            m_PortBox.Text = DorriRo.Properties.Settings.Default.SimonPort;

            //Create the tree nodes
            AddTreeNodes();

            //Create and setup a new timer that triggers a reset in case the response from Point P-KI gets lost
            m_Timer = new System.Windows.Threading.DispatcherTimer();
            m_Timer.Tick += new EventHandler(OnTimerTick);
            // One second: requests answered faster than this never show the cancel prompt.
            m_Timer.Interval = new TimeSpan(0, 0, 1);
        }

        //Triggered if the timer expired
        void OnTimerTick(object sender, EventArgs e)
        {
            // The timer runs for a single tick, because it is stopped at the end of this handler.
            // The cancel prompt therefore appears at most once per Start, one second after the
            // request began, and only if no response has cleared the request by then.
            if (m_RequestHandler.RequestInProgress)
            {
                // Kept in a field so ProcessNewMessage can close the prompt when the response
                // arrives.
                m_CancelBox = new CancelCurrentRequestBox("Executing " + m_RequestHandler.RequestName + ". Press cancel to cancel the request or wait for the operation to finish");                

                //If the user press cancel we need to reset the request 
                if (m_CancelBox.ShowCancelDialog(this))
                {
                    m_ConnectionInfo.Text = m_RequestHandler.RequestName + " cancelled";
                    m_RequestHandler.ClearRequest();

                    string selectedNodeName = "";

                    if (m_InstanceSelector.SelectedNode != null)
                    {
                        selectedNodeName = m_InstanceSelector.SelectedNode.Name;
                    }

                    // Rebuilds the panel for the current node. With no selection the empty name
                    // makes UpdateSettingsPanel return without changes.
                    UpdateSettingsPanel(selectedNodeName);

                }
            }

            //Stop counting
            m_Timer.Stop();

        }

        //Event handler - General or instance settings want to update Saci object in Point P-KI
        void HandleUpdateSaciRequested(object sender, EventArgs args)
        {
            //Is this instance or general settings who wants to update?
            InstanceSettings senderInstance = sender as InstanceSettings;
            if (senderInstance != null)
            {
                //Instance is requesting update
                Instance instance = senderInstance.GetInstanceData();
                XElement xml = instance.GetConfigAsXml();

                // The uid string is sent as echo data. ProcessUpdateConfigResult uses the echoed
                // value to find the instance again. An int's ToString never equals "general", so
                // the two kinds cannot collide.
                SendUpdateConfigCommand(xml, instance.GetUid().ToString());
                return;
            }

            GeneralSettings senderGeneral = sender as GeneralSettings;
            if (senderGeneral != null)
            {
                //General settings is requesting update
                XElement xml = m_GeneralSettings.GetConfigAsXml();

                SendUpdateConfigCommand(xml, "general");
            }
        }

        //Event handler - Display retrieved logs and files
        void HandleShowElogView(object sender, EventArgs args)
        {
            MyElogEventArgs transferLogsEventArgs = args as MyElogEventArgs;
            if (transferLogsEventArgs != null)
            {
                m_TransferElogsBox = new TransferElogs(transferLogsEventArgs.TspId, m_SimonCom);
                m_TransferElogsBox.MyShowDialog(this);
                // Reset once the dialog closes, so later log responses take the branches for no
                // open dialog.
                m_TransferElogsBox = null;
            }
        }

        //Called when we want to update Saci object in Point P-KI
        private void SendUpdateConfigCommand(XElement terminalConfig, string echoData, bool forceUpdate = false)
        {
            m_ConnectionInfo.Text = "Sending configuraton to Point P-KI";
            // The request state and timer are only armed when the send succeeded. A failed send
            // leaves nothing in progress.
            if (m_SimonCom.SendUpdateConfigCommand(terminalConfig, echoData, forceUpdate))
            {
                //Set a timer, if Point P-KI does not respond within a reasonable time reset the request
                m_RequestHandler.SetRequestInProgress("\"Update Point P-KI\"");               
                m_Timer.Start();
            }
            else
            {
                MessageBox.Show("Failed to send command to Point P-KI. Check connection.");
            }
        }

        //Event handler - when user changes some setting in instance or general panel we need
        //to update treenode name to reflect edit
        void HandleInstanceNodeChanged(object sender, EventArgs args)
        {
            //Instance settings change?
            InstanceSettings settingsControl = sender as InstanceSettings;
            if (settingsControl != null)
            {
                Instance instance = settingsControl.GetInstanceData();
                UpdateTreeName(m_InstanceSelector.Nodes, instance.GetUid().ToString(), instance.GetTreeName());
                return;
            }

            GeneralSettings senderGeneral = sender as GeneralSettings;
            if (senderGeneral != null)
            {
                // The trailing asterisk marks unsent changes. A successful update response sets
                // the text back to "general".
                UpdateTreeName(m_InstanceSelector.Nodes, "general", "general *");
            }
        }

        //Recursive function to search for the treenode and change its name
        private void UpdateTreeName(TreeNodeCollection nodes, string nodeName, string newName)
        {
            foreach (TreeNode node in nodes)
            {
                UpdateTreeName(node.Nodes, nodeName, newName);
                // Children are searched before the node itself. Nodes are matched by Name (a uid
                // string or "general"), never by Text. The break only ends the loop at the current
                // level.
                if (node.Name == nodeName)
                {
                    node.Text = newName;
                    break;
                }
            }
        }

        //Event handler for when user selects node in tree node
        private void m_InstanceSelector_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Node names are "general", "TerminalRootNode" or an instance uid string.
            string selectedNodeName = e.Node.Name;

            UpdateSettingsPanel(selectedNodeName);
        }

        //Update the panel with the relevant controls for general or instance settings
        private void UpdateSettingsPanel(string name)
        {
            //Sanity check
            if (name == "")
            {
                return;
            }
            
            // Cleared before the connection check, so a disconnected state always shows only the
            // Disconnected control.
            m_SettingArea.Controls.Clear();

            if (m_SimonCom.IsConnected == false)
            {
                m_SettingArea.Controls.Add(new Disconnected());
                return;
            }

            //From any node except root node we should not display this text
            labelSelectInstance.Visible = false;

            if (name == "general")
            {
                GeneralSettings gSettings = new GeneralSettings(m_GeneralSettings);
                m_SettingArea.Controls.Add(gSettings);
                // Handlers are attached to the new control each time the panel is rebuilt.
                gSettings.m_ControlChanged += new EventHandler(HandleInstanceNodeChanged);
                gSettings.m_UpdateRequested += new EventHandler(HandleUpdateSaciRequested);
            }
            else if (name == "TerminalRootNode")
            {
                Label l = new Label();
                l.Text = "Select terminal instance to the left.\r\nRight click to add/remove instance and for maintenance.";
                // Leaves a 30 pixel margin. With the designer size of 432 by 513, the label is 402
                // by 483.
                l.Width = m_SettingArea.Width - 30;
                l.Height = m_SettingArea.Height - 30;
                l.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
               
                m_SettingArea.Controls.Add(l);
            }
            else
            {
                //Search for the correct Instance object
                foreach (Instance instance in m_AllInstances)
                {
                    // Node names for instances are uid strings, so matching uses the same string
                    // form.
                    if (name.Equals(instance.GetUidAsString()))
                    {
                        //Build a list of tspids overfor all other instances, needed to avoid creating instances
                        //with the same tspid
                        InstanceSettings iSettings = new InstanceSettings(instance, GetAllTspIds(instance.GetUid()));
                        m_SettingArea.Controls.Add(iSettings);
                        iSettings.m_ControlChanged += new EventHandler(HandleInstanceNodeChanged);
                        iSettings.m_UpdateRequested += new EventHandler(HandleUpdateSaciRequested);
                        iSettings.m_ElogSettings.m_TransferLogViewRequested +=new EventHandler(HandleShowElogView);
                        // Called after the handlers are attached, so a change detected while the
                        // control was being built still reaches HandleInstanceNodeChanged and
                        // marks the tree node.
                        iSettings.SignalIfFormChangedDuringCreation();
                    }
                }
            
            }
        }

        //Build a list of tspids over for all instances
        private List<string> GetAllTspIds(int excludedUid)
        {
            List<string> retList = new List<string>();

            foreach (Instance i in m_AllInstances)
            {
                if (i.GetUid() != excludedUid)
                {
                    // TspIds shared by several other instances appear once per instance.
                    retList.Add(i.Tsp.TspId);
                }
            }

            return retList;
        }

        //Event handler - User selected to delete instances
        private void DeleteInstancesRequested(object sender, EventArgs e)
        {
            DeleteRequest requestedDeleteInstances = e as DeleteRequest;
            if (requestedDeleteInstances == null)
            {
                return;
            }

            //Create an xml structure containing original tspids and its uids
            XElement toDelete = new XElement(XName.Get("ToDelete"));

            foreach (string uid in requestedDeleteInstances.UidList)
            {
                //Find matching instance that should be deleted
                foreach (Instance i in m_AllInstances)
                {
                    if (i.GetUidAsString() == uid)
                    {
                        // OriginalTspId and Uid are added as sibling pairs. Only the Uid elements
                        // are read back, from the full echo, in ProcessDeleteConfigsResult. Uids
                        // with no matching instance add nothing, and the command is still sent.
                        toDelete.Add(new XElement(XName.Get("OriginalTspId"), i.Tsp.OriginalTspId));
                        toDelete.Add(new XElement(XName.Get("Uid"), i.GetUidAsString()));
                        break;
                    }
                }
            }

            //Send a delete config command to Point P-KI
            if ( m_SimonCom.SendDeleteConfigCommand(toDelete) )
            {
                //Set a timer, if Point P-KI does not respond within a reasonable time reset the request
                m_ConnectionInfo.Text = "Removing instances from Point P-KI";
                m_RequestHandler.SetRequestInProgress("\"Removing instances from Point P-KI\"");
                m_Timer.Start();
            }
            else
            {
                MessageBox.Show("Failed to send command to Point P-KI. Check connection.");
            }
        }

        //Event handler - user requested creation of a new instance
        private void AddNewInstanceRequested(object sender, EventArgs e)
        {
            m_AllInstances.Add(new Instance());
            // UpdateTreeNodes selects the root node first, then the loop below moves the selection
            // to the new instance. Setting SelectedNode raises AfterSelect, which builds its
            // settings panel.
            UpdateTreeNodes();

            //Sanity check - find the new instance and display it
            foreach (TreeNode node in m_InstanceSelector.Nodes)
            {
                if (node.Name == "TerminalRootNode")
                {
                    foreach (TreeNode subNode in node.Nodes)
                    {
                        // Relies on the tree text of a freshly created Instance. If several unsent
                        // new instances share this text, the first one under the root is selected.
                        if (subNode.Text == "00000000 *") //* is added because there has been some change
                        {
                            m_InstanceSelector.SelectedNode = subNode;
                            break;
                        }
                    }
                }

            }

        }

        //Event handler - user selected to diagnose instances
        private void DiagnoseInstancesRequested(object sender, EventArgs e)
        {
            DiagnoseRequest requestedDiagnoseInstances = e as DiagnoseRequest;
            if (requestedDiagnoseInstances == null)
            {
                return;
            }
     
            //Find matching instance that should be diagnosed
            foreach (string uid in requestedDiagnoseInstances.UidList)
            {
                foreach (Instance i in m_AllInstances)
                {
                    if (uid == i.GetUidAsString())
                    {
                        //To reduce complexity we create one window per selected instance
                        DiagnoseWindow w = new DiagnoseWindow(i, m_IpBox.Text);
                        w.Show();
                    }
                }
            }
        }
        
        //Event handler - user selected to perform maintenance
        private void PerformMaintenanceRequested(object sender, EventArgs e)
        {
            MaintenanceRequest request = e as MaintenanceRequest;
            if (request == null)
            {
                return;
            }

            //Find matching instance that should be maintained
            foreach (string uid in request.UidList)
            {
                foreach (Instance i in m_AllInstances)
                {
                    if (uid == i.GetUidAsString())
                    {
                        //To reduce complexity we create one window per selected instance
                        MaintenanceWindow w = new MaintenanceWindow(this, i, m_IpBox.Text, m_SimonCom);
                        w.Show();
                    }
                }
            }
        
        }

        //Add general and tsp instance root  nodes
        private void AddTreeNodes()
        {
            TreeNode generalSettingNode = m_InstanceSelector.Nodes.Add("General");
            generalSettingNode.Name = "general";

            TreeNode rootNode = m_InstanceSelector.Nodes.Add("Terminal instances");
            rootNode.Name = "TerminalRootNode";

            foreach (Instance instance in m_AllInstances)
            {
                TreeNode newNode = rootNode.Nodes.Add(instance.GetTreeName());
                newNode.Name = instance.GetUid().ToString();
            }
        }

        //Add all Point P-KI instances to the tree node
        private void UpdateTreeNodes()
        {
            //Post process check - the user may have choosen to create new instances
            //these has to be added to the tree node list
            TreeNode rootNode = null;
            foreach (TreeNode node in m_InstanceSelector.Nodes)
            {
                if (node.Name == "TerminalRootNode")
                {
                    rootNode = node;
                    // Rebuilt from m_AllInstances with uid strings as node names, which is what
                    // UpdateTreeName and UpdateSettingsPanel look up.
                    node.Nodes.Clear(); //Clear all existing instances in tree node
                    foreach (Instance instance in m_AllInstances)
                    {
                        TreeNode newNode = node.Nodes.Add(instance.GetTreeName());
                        newNode.Name = instance.GetUid().ToString();
                    }
                    break;
                }
            }

            if (rootNode != null)
            {
                // Selecting the root replaces the settings panel with the root hint via
                // AfterSelect, so a panel for a removed instance does not stay visible.
                m_InstanceSelector.SelectedNode = rootNode;
                m_InstanceSelector.ExpandAll();
            }

            //Refresh the controls in the settings area
            foreach(Control c in m_SettingArea.Controls)
            {
                c.Refresh(); 
            }
        }
        

        //Display copryright etc
        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            MyAboutBox aboutBox = new MyAboutBox();
            aboutBox.ShowDialog();
        }

        //Close application and store program settings
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Persists the IP and port stored at the last connect attempt.
            DorriRo.Properties.Settings.Default.Save();
        }

        //Called whenever user press connect or disconnect
        private void m_ConnectButton_Click(object sender, EventArgs e)
        {
            if ( m_ConnectButton.Text == "Connect")
            {
                int port;
                // Only checks that the text is an integer. The same text is then passed on to
                // Connect.
                if (!int.TryParse(m_PortBox.Text, out port))
                {
                    MessageBox.Show("Invalid port number.");
                    return;
                }

                //Save for next time the app is started
                DorriRo.Properties.Settings.Default.SimonIp = m_IpBox.Text;
                DorriRo.Properties.Settings.Default.SimonPort = m_PortBox.Text;

                //Set a timer, if Point P-KI does not respond within a reasonable time reset the request
                m_RequestHandler.SetRequestInProgress("\"Connecting to Point P-KI\"");
                m_Timer.Start();

                // The result comes back as a "Connect" response and is handled in
                // ProcessConnectResult.
                m_SimonCom.Connect(m_IpBox.Text, port);
                m_ConnectionInfo.Text = "Connecting to Point P-KI";
            }
            else
            {
                m_SimonCom.Disconnect();
                AfterDisconnect();
            }
        }


        //Remove all information from view
        private void AfterDisconnect()
        {
            // No answer can come for a request still pending.
            m_Timer.Stop();
            m_RequestHandler.ClearRequest();
            m_ConnectButton.Text = "Connect";
            m_ConnectionInfo.Text = "Disconnected";

            m_IpBox.Enabled = true;
            m_PortBox.Enabled = true;

            // The tree is rebuilt with only the General and root nodes, because the instance list
            // was just emptied.
            m_AllInstances.Clear();
            m_InstanceSelector.Nodes.Clear();
            AddTreeNodes();

            m_SettingArea.Controls.Clear();
            m_SettingArea.Controls.Add(new Disconnected());

            m_SimonVersionLabel.Text = "";

            m_PanelConnected.Visible = false;
            // Shrinks the window unconditionally. It expects to follow a successful connect, when
            // ProcessConnectResult has grown the window by the same amount.
            this.Height = this.Height - m_PanelConnected.Height;
        }



        //Called by simoncom when connection lost
        public void RemoteHostClosedConnection()
        {
            //We need to call "Invoke" to execute this code on the right thread
            this.Invoke(new RemoteHostClosedConnectionDelegate(ProcessRemoteHostClosedConnection));
        }

        //Executed on the GUI tread
        private void ProcessRemoteHostClosedConnection()
        {
            // Runs through Invoke, so the calling thread waits until this message box is
            // dismissed.
            MessageBox.Show("Remote host closed connection");
            AfterDisconnect();
        }


        //Called by simoncom when late responses are received
        public void HandleLateResponse(RequestResponseResult message)
        {
            //We need to call "Invoke" to execute this code on the right thread
            this.Invoke(new LateResponseDelegate(ProcessLateResponse), new object[] { message });
        }

        //Executed on the GUI tread
        private void ProcessLateResponse(RequestResponseResult message)
        {
            //Nothing is done for now
        }

        //Called by simoncom if a new error occurrd
        public void HandleNewError(string errorMessage)
        {
            //We need to call "Invoke" to execute this code on the right thread
            this.Invoke(new ErrorMessageDelegate(ProcessErrorMessage), new object[] { errorMessage });
        }

        //Executed on the GUI tread
        private void ProcessErrorMessage(string errorMessage)
        {
            m_ConnectionInfo.Text = errorMessage;
        }

        //Called by simoncom when new a response is received from Point P-KI
        public void HandleNewMessage(RequestResponseResult message)
        {
            //We need to call "Invoke" to execute this code on the right thread
            this.Invoke(new ServiceGUIDelegate(ProcessNewMessage), new object[] { message });
        }

        //Executed on the GUI tread
        private void ProcessNewMessage(RequestResponseResult message)
        {
            //Stop the timer that resets in case Point P-KI does not respond
            m_Timer.Stop();

            //Reset request
            m_RequestHandler.ClearRequest();

            //Make sure dialog is closed in case it is not already closed
            if (m_CancelBox != null)
            {
                // Closes the cancel prompt if the response arrives while it is still open.
                m_CancelBox.Close();
            }

            //It is only possible to determine the response by checking
            //the function member
            try
            {
                // The timer stop and request clear above run before dispatch. This lets a handler
                // that sends a follow-up, such as Connect sending GetConfig, arm a fresh request
                // and timer. An unknown function name throws and ends in the catch below, like any
                // exception from a handler.
                switch (message.Function.Value)
                {
                    case "Connect":
                        ProcessConnectResult(message.Result.Value);
                        break;
                    case "GetConfig":
                        ProcessGetConfigResult(message.Result.Element("NorbeNexConfig"), message.Result.Element("Version"));
                        break;
                    case "UpdateConfig":
                        ProcessUpdateConfigResult(message);
                        break;
                    case "DeleteConfigs":
                        ProcessDeleteConfigsResult(message);
                        break;
                    case "GetAvailableLogs":
                         ProcessAvailableLogsResult(message);
                        break;
                    case "TransferLogsToServer":
                        ProcessTransferLogsToServerResult(message);
                        break;
                    case "FetchFiles":
                        ProcessFetchFilesResult(message);
                        break;
                    default:
                        throw new Exception("Unknown ClientRequestResponse function " + message.Function.Value);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error processing response" + e.Message);
            }
        }

        //Called if we recieve response to FetchFiles - update the content of the log files in
        //the view
        private void ProcessFetchFilesResult(RequestResponseResult message)
        {
            // Relies on the log dialog from HandleShowElogView being open.
            m_TransferElogsBox.ViewFileData(message.Result);
        }

        /// <summary>
        /// A single AutoResetEvent is wrapped in an array so WaitHandle.WaitAll can be used. It is
        /// set only by ProcessTransferLogsToServerResult, and only when no log dialog is open.
        /// After releasing one waiter it resets itself.
        /// </summary>
        WaitHandle[] TransferLogDone = new WaitHandle[] { new AutoResetEvent(false) };
        private List<TransferLogResult> TransferLogsUpdateResults = null;

        /// <summary>
        /// Blocks until a TransferLogsToServer response is handled. That response reaches the GUI
        /// thread through Invoke in HandleNewMessage, so this must be called from another thread,
        /// or the signal can never be delivered.
        /// </summary>
        public List<TransferLogResult> WaitTransferLogResult()
        {
            //Wait till TransferLogDone gets signalled
            WaitHandle.WaitAll(TransferLogDone);
            // Returns the list from the most recent transfer response. It stays null until the
            // first one arrives.
            return TransferLogsUpdateResults;
        }

        //Called if we recieve response to TransferFiles - update the view with results
        private void ProcessTransferLogsToServerResult(RequestResponseResult message)
        {
             // Every File element must have Result, Filename and Error children, and Files must
             // exist. A missing one throws a NullReferenceException, which the catch in
             // ProcessNewMessage reports.
             TransferLogsUpdateResults = message.Result.Element("Files").
                                        Elements("File").
                                        Select(x => new TransferLogResult { Result = x.Element("Result").Value  ,
                                        Filename = x.Element("Filename").Value,
                                        Error = x.Element("Error").Value}).ToList();

             //This method only gets called when we have requested a transfer with status
             if ( m_TransferElogsBox != null )
             {
                m_TransferElogsBox.DisplayTransferLogResult(TransferLogsUpdateResults);
             }
             else
             {
                AutoResetEvent transferLogDone = TransferLogDone[0] as AutoResetEvent;
                transferLogDone.Set();
             }
        }

        //Called when the list of logs from Point P-KI has been fetched - update the view with 
        //the retrieved logs
        private void ProcessAvailableLogsResult(RequestResponseResult message)
        {
            // Copied into a list because Select is evaluated lazily.
            IEnumerable<string> filenames = message.Result.Element("Filenames").
                                            Elements("Filename").
                                            Select(x => x.Value);
            List<string> fn = new List<string>();
            foreach ( string s in filenames)
            {
                fn.Add(s);
            }
            
            //This method only gets called when we have requested a transfer with status
            if ( m_TransferElogsBox != null)
            {
                m_TransferElogsBox.DisplayAvailableLogs(fn);
            }
        }

        //Called if we recieve response to Connect
        private void ProcessConnectResult(string result)
        {
            // Only the exact text "OK" counts as success.
            if ( result == "OK")
            {
                //Set a timer, if Point P-KI does not respond within a reasonable time reset the request
                m_RequestHandler.SetRequestInProgress("\"Fetching configuration from Point P-KI\"");
                m_Timer.Start();

                m_SimonCom.SendGetConfigCommand();
                m_ConnectionInfo.Text = "Connected - fetching configuration";

                m_ConnectButton.Text = "Disconnect";

                //Fix the ip box to current contents and dont allow user to change while being connected
                m_IpBox.Enabled = false;
                m_PortBox.Enabled = false;

                //Display the main panel containing Point P-KI information
                this.Height = this.Height + m_PanelConnected.Height;
                m_PanelConnected.Visible = true;
            }
            else
            {
                m_ConnectionInfo.Text = "Failed to connect";

                m_IpBox.Enabled = true;
                m_PortBox.Enabled = true;
            }

        }

        //Called if we recieve response to UpdateConfig
        private void ProcessUpdateConfigResult(RequestResponseResult funcResEcho)
        {

            // ErrorCode "0" means applied and "1" means an ECR is connected. Any other value is
            // reported as a failure. A missing ErrorCode or ErrorString element throws.
            string errorCode = funcResEcho.Result.Element("ErrorCode").Value;
            string errorString = funcResEcho.Result.Element("ErrorString").Value;

            if (errorCode == "0")
            {
                //Saci configuration was applied

                //Reset out of sync inicator in tree node name
                if ( funcResEcho.ApplicationStringEcho == "general")
                {
                    m_GeneralSettings.OutOfSyncWithSimon = false;
                    UpdateTreeName(m_InstanceSelector.Nodes, "general", "general");
                }
                else
                {
                    //Iterate over all instances - one of them matches
                    foreach (Instance instance in m_AllInstances)
                    {
                        if (instance.GetUid().ToString() == funcResEcho.ApplicationStringEcho)
                        {
                            instance.IsOutOfSyncWithSimon = false;

                            //Update DllId if we received one back
                            if (funcResEcho.Result.Element("AssignedDllId") != null)
                            {
                                instance.DllId = funcResEcho.Result.Element("AssignedDllId").Value;
                            }

                            //Update treenode name
                            UpdateTreeName(m_InstanceSelector.Nodes, instance.GetUid().ToString(), instance.GetTreeName());
                            break;
                        }
                    }
                }
                
                m_ConnectionInfo.Text = "Point P-KI sucessfully updated";
            }
            else if(errorCode == "1")
            {
                //Ecr connected - give user the option to force
                EcrConnectedMessageBox ecrMessageBox = new EcrConnectedMessageBox();
                OptionWhenEcrConnected option = ecrMessageBox.ShowEcrConnectedDialog(this);

                // RETRY resends the current config unforced, and FORCE resends it with forceUpdate
                // set. Either way the new response comes back through this method.
                if (option == OptionWhenEcrConnected.RETRY)
                {
                    //User wants to retry 
                    if (funcResEcho.ApplicationStringEcho == "general")
                    {
                        SendUpdateConfigCommand(m_GeneralSettings.GetConfigAsXml(), "general");
                    }
                    else
                    {
                        foreach (Instance instance in m_AllInstances)
                        {
                            string uidString = instance.GetUid().ToString();
                            if (uidString == funcResEcho.ApplicationStringEcho)
                            {
                                SendUpdateConfigCommand(instance.GetConfigAsXml(), uidString);
                                break;
                            }
                        }
                    }
                }
                else if( option == OptionWhenEcrConnected.FORCE)
                {
                    //User wants to force - ecr or not - do it
                    if (funcResEcho.ApplicationStringEcho == "general")
                    {
                        SendUpdateConfigCommand(m_GeneralSettings.GetConfigAsXml(), "general", true);
                    }
                    else
                    {
                        foreach (Instance instance in m_AllInstances)
                        {
                            string uidString = instance.GetUid().ToString();
                            if (uidString == funcResEcho.ApplicationStringEcho)
                            {
                                SendUpdateConfigCommand(instance.GetConfigAsXml(), uidString, true);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    //User does not want to force or retry
                    m_ConnectionInfo.Text = "Update failed: " + errorString;
                    foreach (Control c in m_SettingArea.Controls)
                    {
                        c.Refresh(); //Full update is called, including dll ids
                    }
                }
            }
            else
            {
                //Something went wrong
                m_ConnectionInfo.Text = "Update failed: " + errorString;
                foreach (Control c in m_SettingArea.Controls)
                {
                    c.Refresh(); //Full update is called, including dll ids
                }
            }
        }

        //Called if we recieve response to getconfig
        private void ProcessGetConfigResult(XElement config, XElement version)
        {
            //Sanity check
            if (config == null)
            {
                // Thrown to the catch in ProcessNewMessage, which shows it to the user.
                throw new Exception("Configuration is empty");
            }

            //Create new config
            List<Instance> newInstances = config.
                        Elements(XName.Get("TerminalInstance")).
                        Select(s => new Instance
                        {
                            Tsp = new Tsp
                            {
                                TspId = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "Tsp", "Id" }, ""),
                                TspIp = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "Tsp", "Ip", "Host" }, ""),
                                TspPort = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "Tsp", "Ip", "Port" }, ""),
                                TspIp2 = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "Tsp", "Ip", "Host2" }, ""),
                                TspPort2 = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "Tsp", "Ip", "Port2" }, ""),
                                TspPassword = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "Tsp", "Password" }, ""),
                            },

                            Interface = new TerminalInterface
                            {
                                IsSerialConnection = XElementHelper.Exist(s, new List<String> { "Terminal", "Interface", "SerialPort" }),
                                SerialPortNo = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "Interface", "SerialPort" }, ""),
                                IpAddress = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "Interface", "Ip", "Host" }, ""),
                                TcpPort = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "Interface", "Ip", "Port" }, ""),
                            },

                            MaxDspLength = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "MaxDspLength" }, ""),
                            NbrRow = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "NbrRow" }, ""),
                            DspTimer = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "DspTimer" }, ""),
                            DataProtectionLevel = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "DataProtectionLevel" }, ""),
                            DllId = XElementHelper.GetElementValue(s, new List<String> { "Terminal", "DllIdToUse" }, ""),

                            Saci = new Saci
                            {
                                ListeningPort = XElementHelper.GetElementValue(s, new List<String> { "Saci", "ListenPort" }, ""),
                            },

                            Trace = new Trace
                            {
                                TraceLevel = XElementHelper.GetElementValue(s, new List<String> { "Log", "Level" }, ""),
                                TraceMask = XElementHelper.GetElementValue(s, new List<String> { "Log", "Mask" }, ""),
                                NumDaysToSaveLogs = XElementHelper.GetElementValue(s, new List<String> { "Log", "DaysToSave" }, ""),
                                Logging = XElementHelper.GetElementValue(s, new List<String> { "Log", "Logging" }, ""),
                            },

                            IsOutOfSyncWithSimon = false,
                        }
                            ).

                        ToList();

            //Create new general settings object - and populate with values
            GeneralSettingData newGeneral = new GeneralSettingData();
            // Elog host and port fall back to the defaults of a new GeneralSettingData, while
            // WorkingDirectory falls back to an empty string. Everything is parsed into new
            // objects before the fields are assigned, so an exception while parsing leaves the
            // previous configuration in place.
            newGeneral.ElogData.Ip = XElementHelper.GetElementValue(config, new List<string> { "GeneralSettings", "Elog", "Ip", "Host" }, newGeneral.ElogData.Ip);
            newGeneral.ElogData.Port = XElementHelper.GetElementValue(config, new List<string> { "GeneralSettings", "Elog", "Ip", "Port" }, newGeneral.ElogData.Port);
            newGeneral.WorkingDirectory = XElementHelper.GetElementValue(config, new List<string> { "GeneralSettings", "WorkingDirectory" },"");            
            newGeneral.OutOfSyncWithSimon = false;

            //Replace with new config
            m_AllInstances = newInstances;
            m_GeneralSettings = newGeneral;

            //Update tree nodes with new values
            UpdateTreeNodes();

            string terminalVersion = "";
            if (version != null)
            {
                // A missing Version element leaves the label as "Connected to P-KI version " with
                // nothing after it.
                terminalVersion = version.Value ?? "";
            }
            m_SimonVersionLabel.Text = "Connected to P-KI version " + terminalVersion;

            m_ConnectionInfo.Text = "Configuration successfully retrieved from Point P-KI";
        }

        //Called if we recieve response to deleteConfig
        private void ProcessDeleteConfigsResult(RequestResponseResult message)
        {
            //The xml echoed back from Point P-KI contains uids. Retrieve them
            //and remove matching instances in the view
            IEnumerable<string> uidList = message.ApplicationFullEcho.Element("ToDelete").
                            Elements("Uid").
                            Select(x => x.Value);

            // Echoed uids with no local instance are ignored.
            foreach (string uid in uidList)
            {
                foreach (Instance i in m_AllInstances)
                {
                    if (i.GetUidAsString() == uid)
                    {
                        // Removing from the list being enumerated is only allowed because the
                        // break leaves the loop straight away. Continuing would make the
                        // enumerator throw InvalidOperationException.
                        m_AllInstances.Remove(i);
                        break;
                    }
                }
            }

            UpdateTreeNodes();
            m_ConnectionInfo.Text = "Instances successfully removed from Point P-KI";
        }

        //Small window
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Starts small: with the designer height of 632 and a 513 pixel panel, the client area
            // drops to 119 until a connect succeeds.
            this.Height = this.Height - m_PanelConnected.Height;
        }

        //Exit menu handler
        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }


        //Event handler for when context menu (on instance) is activated
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // The same menu items are reused for every opening, so visibility is reset first.
            // Otherwise an earlier opening's hidden state would carry over.
            toolStripMenuItem_Maintenance.Visible = true;
            toolStripMenuItem_Diagnose.Visible = true;
            toolStripMenuItem_Remove.Visible = true;
            toolStripSeparator1.Visible = true;

            //Without a selected node only adding is possible
            if (m_InstanceSelector.SelectedNode == null)
            {
                toolStripMenuItem_Maintenance.Visible = false;
                toolStripMenuItem_Diagnose.Visible = false;
                toolStripMenuItem_Remove.Visible = false;
                toolStripSeparator1.Visible = false;
                return;
            }

            //On the toppmost general settings node we want to display no popup text
            if (m_InstanceSelector.SelectedNode.Name == "general")
            {
                toolStripMenuItem_Maintenance.Visible = false;
                toolStripMenuItem_Diagnose.Visible = false;
                toolStripMenuItem_Remove.Visible = false;
                toolStripSeparator1.Visible = false;
                return;
            }

            // The root keeps only Add. Returning is not needed because nothing follows.
            if (m_InstanceSelector.SelectedNode.Text == "Terminal instances")
            {
                toolStripMenuItem_Maintenance.Visible = false;
                toolStripMenuItem_Diagnose.Visible = false;
                toolStripMenuItem_Remove.Visible = false;
                toolStripSeparator1.Visible = false;
            }
        }

        //Event handler for when user select maintenance menu on context menu
        private void toolStripMenuItem_Maintenance_Click(object sender, EventArgs e)
        {
            MaintenanceRequest mr = new MaintenanceRequest();
            // Only reachable on an instance node, whose Name is the uid string, because the item
            // is hidden elsewhere.
            mr.UidList.Add(m_InstanceSelector.SelectedNode.Name);
            PerformMaintenanceRequested(sender, mr);
        }
        
        //Event handler for when user select diagnose menu on context menu
        private void toolStripMenuItem_Diagnose_Click(object sender, EventArgs e)
        {
            DiagnoseRequest dr = new DiagnoseRequest();
            dr.UidList.Add(m_InstanceSelector.SelectedNode.Name);
            DiagnoseInstancesRequested(sender, dr);
        }

        //Event handler for when user click remove on context menu
        private void toolStripMenuItem_Remove_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you wish to delete the selected instance (" + 
                m_InstanceSelector.SelectedNode.Text + "). This operation cannot be undone", "Confirm delete", MessageBoxButtons.OKCancel);

            // Closing the box counts as Cancel as well.
            if (result == DialogResult.Cancel)
            {
                return;
            }

            //Request deletion of the selected instance
            DeleteRequest dr = new DeleteRequest();
            dr.UidList.Add(m_InstanceSelector.SelectedNode.Name);
            DeleteInstancesRequested(sender, dr);
        }

        //Event handler for when user click new instance in the context menu
        private void toolStripMenuItem_Add_Click(object sender, EventArgs e)
        {
            AddNewInstanceRequested(sender, e);
        }

        //Event handler for when user clicks anywhere in the tree node "area" - we also
        //need to select the node if user has choosen to right click
        private void m_InstanceSelector_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right click on empty space yields null and clears the selection, which
                // contextMenuStrip1_Opening treats as only Add being possible.
                m_InstanceSelector.SelectedNode = m_InstanceSelector.GetNodeAt(e.X, e.Y);
            }
        }

        //Delegate only used for invoking. When the response is served on a different thread
        //we need to invoke this code on the main gui thread
        private delegate void ServiceGUIDelegate(RequestResponseResult message);
        private delegate void LateResponseDelegate(RequestResponseResult message);
        private delegate void ErrorMessageDelegate(string message);
        private delegate void RemoteHostClosedConnectionDelegate();
    }
}
