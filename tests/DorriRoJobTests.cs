/*
 * End-to-end tests of the DorriRo main window and its maintenance, diagnose and log dialogs. Each
 * test runs inside a DorriRoSession, which starts a P-KI server on a free port and connects the
 * window to it. Clicks run on the UI thread through Ui.Run, or through Ui.Post when the click
 * opens a modal dialog that would block the caller. Results are read from status text, tree nodes,
 * message boxes and the server's config and files. Helpers open the maintenance window, start the
 * store-and-forward send with its password dialogs, and point an instance at a listener that reads
 * one command and then closes.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

public class DorriRoJobTests
{
    [Fact]
    public void ConnectFillsTheTreeAndRefusesABadPort()
    {
        using (var session = new DorriRoSession())
        {
            // The version label is filled from the server's reply during the connect done by the
            // session.
            Assert.Equal("Connected to P-KI version 3.2.1", Ui.Run(() => session.Field<Label>("m_SimonVersionLabel").Text));
            // Both instances from the server's configuration appear as tree nodes.
            Assert.NotNull(session.Node("12345678"));
            Assert.NotNull(session.Node("87654321"));

            // Clicking connect again while connected disconnects.
            Ui.Run(() => session.Field<Button>("m_ConnectButton").PerformClick());
            Assert.Equal("Disconnected", session.Status);
            Ui.Run(() => session.Field<TextBox>("m_PortBox").Text = "55x");
            // Posted, because the refusal is shown in a modal box; Ui.AnswerMessageBox then
            // returns that box's text.
            Ui.Post(() => session.Field<Button>("m_ConnectButton").PerformClick());
            Assert.Equal("Invalid port number.", Ui.AnswerMessageBox());
        }
    }

    [Fact]
    public void RemoteCloseIsReported()
    {
        using (var session = new DorriRoSession())
        {
            // Stopping the server drops the link from the far side; the window reports it in a
            // box, goes to Disconnected and clears the instance nodes.
            session.Pki.Stop();
            Assert.Equal("Remote host closed connection", Ui.AnswerMessageBox());
            session.WaitStatus("Disconnected");
            Assert.Null(session.Node("12345678"));
        }
    }

    [Fact]
    public void GeneralSettingsAreUpdated()
    {
        using (var session = new DorriRoSession())
        {
            Control general = session.Select("General");
            TextBox ip = Ui.Find<TextBox>(general, "m_ElogIp");
            Ui.Run(() => ip.Text = "10.0.0");
            // An incomplete address turns the box OrangeRed, and a complete one restores White.
            Assert.Equal(Color.OrangeRed, Ui.Run(() => ip.BackColor));
            Ui.Run(() => ip.Text = "127.0.0.2");
            Assert.Equal(Color.White, Ui.Run(() => ip.BackColor));
            // An unsaved edit marks the General node with a trailing " *".
            Assert.NotNull(session.Node("general *"));

            Ui.Run(() => Ui.Find<Button>(general, "m_UpdateGeneralSettings").PerformClick());
            // Once the update succeeds, the star is removed from the node.
            session.WaitStatus("Point P-KI sucessfully updated");
            Assert.NotNull(session.Node("general"));
            // OpenMenu runs the menu's opening handler, which decides which items are available
            // for the selected node.
            session.OpenMenu();
            foreach (string item in new[] { "toolStripMenuItem_Maintenance", "toolStripMenuItem_Diagnose", "toolStripMenuItem_Remove" })
                Assert.False(Ui.Run(() => session.Field<ToolStripMenuItem>(item).Available), item);
            // The server's stored configuration holds the new address under
            // GeneralSettings/Elog/Ip/Host.
            Assert.Equal("127.0.0.2", (string)session.Config.Element("GeneralSettings").Element("Elog").Element("Ip").Element("Host"));
        }
    }

    [Fact]
    public void InstanceIsRemoved()
    {
        using (var session = new DorriRoSession())
        {
            session.Select("87654321");
            session.Menu("toolStripMenuItem_Remove");
            // The confirmation names the instance id; once it is answered, the removal goes ahead
            // and reaches the server.
            Assert.StartsWith("Are you sure you wish to delete the selected instance (87654321)", Ui.AnswerMessageBox());
            session.WaitStatus("Instances successfully removed from Point P-KI");
            Assert.Null(session.Node("87654321"));
            // The id is absent from the whole server configuration, not only from the tree.
            Assert.DoesNotContain("87654321", session.Config.ToString());
        }
    }

    [Fact]
    public void DiagnoseRunsEveryTest()
    {
        using (var session = new DorriRoSession())
        {
            // Diagnose is hidden while the group node is selected.
            session.Select("Terminal instances");
            session.OpenMenu();
            Assert.False(Ui.Run(() => session.Field<ToolStripMenuItem>("toolStripMenuItem_Diagnose").Available));

            // The settings panel is kept so that its listen port can be changed for the failing
            // runs below.
            Control settings = session.Select("12345678");
            session.Menu("toolStripMenuItem_Diagnose");
            Form diagnose = Ui.Form("Diagnose of 12345678");
            Button start = Ui.Find<Button>(diagnose, "m_StartTest");
            Ui.Run(() => start.PerformClick());
            TextBox messages = Ui.Find<TextBox>(diagnose, "m_SystemMessages");
            // If the wait times out, the messages text becomes the assertion's message.
            Assert.True(Ui.WaitFor(() => messages.Text.Contains("All tests successfully performed. Terminal ready for transactions!")), Ui.Run(() => messages.Text));

            // A port outside the range, and a P-KI that closes the link, end the test with the reason.
            TextBox port = Ui.Find<TextBox>(settings, "m_ListenPort");
            // 70000 is above the highest TCP port, 65535, so the test stops with the invalid-port
            // reason and the start button is enabled again.
            Ui.Run(() => { port.Text = "70000"; start.PerformClick(); });
            Assert.True(Ui.WaitFor(() => messages.Text.Contains("Test failed with: \"Cannot connect to P-KI. Invalid port specified\"") && start.Enabled), Ui.Run(() => messages.Text));
            // A listener that reads one command and then closes ends the test with the
            // no-more-replies reason.
            ClosedAfterFirstCommand(port, () => start.PerformClick());
            Assert.True(Ui.WaitFor(() => messages.Text.Contains("Test failed with: \"No more replies from P-KI\"") && start.Enabled), Ui.Run(() => messages.Text));
            Ui.Run(() => diagnose.Close());
        }
    }

    [Fact]
    public void AddedInstanceIsUpdatedAndForcedPastAnEcr()
    {
        using (var session = new DorriRoSession())
        {
            session.Select("Terminal instances");
            session.Menu("toolStripMenuItem_Add");
            // A new instance starts with the id 00000000, marked unsaved and selected.
            Assert.True(Ui.WaitFor(() => session.Field<TreeView>("m_InstanceSelector").SelectedNode?.Text == "00000000 *"));
            Control settings = Ui.Run(() => session.Field<Panel>("m_SettingArea").Controls[0]);
            Ui.Run(() =>
            {
                Ui.Find<TextBox>(settings, "m_TSPid").Text = "11112222";
                Ui.Find<TextBox>(settings, "m_ListenPort").Text = "5503";
                // Both fields and the click run in one UI call, so the update saves the values
                // just typed.
                Ui.Find<Button>(settings, "m_UpdateNorbeNex").PerformClick();
            });
            session.WaitStatus("Point P-KI sucessfully updated");
            // The saved instance carries DllIdToUse 3.
            Assert.Contains("<DllIdToUse>3</DllIdToUse>", session.Config.ToString());
            // Selecting General and then the instance again reloads the panel from the saved data.
            session.Select("General");
            settings = session.Select("11112222");
            Assert.Equal("3", Ui.Run(() => Ui.Find<TextBox>(settings, "m_DLLid").Text));

            using (var ecr = new TcpClient("127.0.0.1", 5503))
            {
                // The server's private ecrs dictionary holds the port once it has accepted the ECR
                // connection.
                Assert.True(Ui.WaitFor(() => Ui.Field<System.Collections.IDictionary>(session.Pki, "ecrs").Contains(5503)));
                Ui.Run(() => Ui.Find<TextBox>(settings, "m_Displayrows").Text = "2");
                Assert.NotNull(session.Node("11112222 *"));
                Ui.Run(() => Ui.Find<Button>(settings, "m_UpdateNorbeNex").PerformClick());
                // With an ECR connected, the update asks for confirmation; forcing it goes on.
                Form dialog = Ui.Form("ECR connected");
                Ui.Run(() => Ui.Find<Button>(dialog, "m_ForceUpdateButton").PerformClick());
                session.WaitStatus("Point P-KI sucessfully updated");
                Assert.NotNull(session.Node("11112222"));
                ecr.ReceiveTimeout = 5000;
                // A read that returns 0 bytes means the server closed the ECR link; the
                // five-second timeout keeps the test from hanging if it does not.
                Assert.Equal(0, ecr.GetStream().Read(new byte[10], 0, 10));
            }
            Assert.Contains("<NbrRow>2</NbrRow>", session.Config.ToString());
        }
    }

    [Fact]
    public void LogsAreListedViewedSavedAndTransferred()
    {
        using (var session = new DorriRoSession())
        {
            // The stored trace level is shown as it is, whatever the logging.
            Control other = session.Select("87654321");
            // The combo shows the stored value M verbatim.
            Assert.Equal("M", Ui.Run(() => Ui.Find<ComboBox>(other, "m_TraceLevel").Text));
            Control settings = session.Select("12345678");
            Ui.Run(() => Ui.Find<TabControl>(settings, "m_Tabs").SelectedIndex = 2);
            // Posted, because the button opens the transfer dialog.
            Ui.Post(() => Ui.Find<Button>(settings, "m_TransferElogs").PerformClick());
            Form dialog = Ui.Form("Transfer ELOG(s)");
            ListView logs = Ui.Find<ListView>(dialog, "m_AvalibleLogs");
            TextBox status = Ui.Find<TextBox>(dialog, "m_CurrentStatus");
            // The list of logs fills asynchronously, so the test waits for both entries.
            Assert.True(Ui.WaitFor(() => logs.Items.Count == 2));
            Ui.Run(() => { foreach (ListViewItem item in logs.Items) item.Selected = true; Ui.Find<Button>(dialog, "m_ViewLogButton").PerformClick(); });
            Assert.True(Ui.WaitFor(() => status.Text.Contains("Saci.log is retrieved in full") && status.Text.Contains("PCILog.log is retrieved in full")));

            Form audit = Ui.Form("PCILog.log");
            ListView auditView = Ui.Find<ListView>(audit, "m_ListView");
            // The audit view has six columns; rows 0 and 2 are the OK and NOK lines, coloured
            // LightGreen and Red, and row 5 is the end-of-file marker.
            Assert.Equal(6, Ui.Run(() => auditView.Columns.Count));
            Assert.Equal(new[] { "20261201080000 PKI Start Service OK pointpki", "20261201090000 SAC Logon Terminal NOK saci_12345678" },
                Ui.Run(() => new[] { 0, 2 }.Select(i => string.Join(" ", auditView.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text))).ToArray()));
            Assert.Equal(new[] { Color.LightGreen, Color.Red }, Ui.Run(() => new[] { auditView.Items[0].BackColor, auditView.Items[2].BackColor }));
            Assert.Equal("[End of file]", Ui.Run(() => auditView.Items[5].Text));
            ListView saciView = Ui.Find<ListView>(Ui.Form("Saci.log"), "m_ListView");
            // The plain log is shown as a virtual list of 501 rows.
            Assert.Equal(501, Ui.Run(() => saciView.VirtualListSize));

            string saved = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".log");
            Ui.Post(() => Ui.Find<Button>(audit, "m_SaveButton").PerformClick());
            Form save = Ui.Form("Save As");
            // The Save As dialog's file-name combo starts with the log's name and is replaced with
            // a unique temporary path.
            Ui.Run(() => save.Controls.OfType<ComboBox>().First(c => c.Text == "PCILog.log").Text = saved);
            Ui.Post(() => save.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick());
            Assert.True(Ui.WaitFor(() => File.Exists(saved) && File.ReadAllText(saved).Length > 0));
            // The saved file equals the server's copy line by line.
            Assert.Equal(File.ReadAllLines(Path.Combine(session.Pki.Folder, "logs", "12345678", "PCILog.log")), File.ReadAllLines(saved));

            // Deleting the plain log on the server makes its transfer fail while the audit log
            // still transfers into upload, prefixed with the instance id.
            File.Delete(Path.Combine(session.Pki.Folder, "logs", "12345678", "Saci.log"));
            Ui.Run(() => Ui.Find<Button>(dialog, "m_TransferButton").PerformClick());
            Assert.True(Ui.WaitFor(() => status.Text.Contains("PCILog.log transferred OK") && status.Text.Contains("Saci.log failed to transfer (")));
            Assert.True(File.Exists(Path.Combine(session.Pki.Folder, "upload", "12345678_PCILog.log")));
            Ui.Run(() => { audit.Close(); Ui.Form("Saci.log").Close(); dialog.Close(); });
        }
    }

    /// <summary>Points the instance at a P-KI that reads the first command, then closes the link, and runs start.</summary>
    static void ClosedAfterFirstCommand(TextBox port, System.Action start)
    {
        // Port 0 lets the system choose a free port.
        var closer = new TcpListener(IPAddress.Loopback, 0);
        closer.Start();
        // The port is set and start runs in the same UI call, so the action uses the listener's
        // port.
        Ui.Run(() => { port.Text = ((IPEndPoint)closer.LocalEndpoint).Port.ToString(); start(); });
        // Accepts one connection and reads at most 4096 bytes of the first command; disposing the
        // client then closes the link.
        using (TcpClient peer = closer.AcceptTcpClient())
            peer.GetStream().Read(new byte[4096], 0, 4096);
        closer.Stop();
    }

    static Form Maintenance(DorriRoSession session)
    {
        session.Select("12345678");
        session.Menu("toolStripMenuItem_Maintenance");
        // The maintenance window is found by its title.
        return Ui.Form("Maintenace of 12345678");
    }

    [Fact]
    public void HostLogonLightsEveryStepAndASecondEcrIsRefused()
    {
        using (var session = new DorriRoSession())
        {
            Form window = Maintenance(session);
            TextBox messages = Ui.Find<TextBox>(window, "m_SystemMessages");
            Ui.Run(() => Ui.Find<Button>(window, "m_HostLogon").PerformClick());
            Assert.True(Ui.WaitFor(() => messages.Text.Contains("Action successfully completed.")), Ui.Run(() => messages.Text));
            // After a successful logon, all four status picture boxes hold the tag OK.
            Assert.Equal(new object[] { "OK", "OK", "OK", "OK" }, Ui.Run(() => new[] { "pictureBox_SimonStatus", "pictureBox_terminalConnection", "pictureBox_paramStatus", "pictureBox_LogonStatus" }
                .Select(name => Ui.Field<PictureBox>(window, name).Tag).ToArray()));

            // A P-KI that closes the link ends the action as failed.
            TextBox port = Ui.Find<TextBox>(session.Select("12345678"), "m_ListenPort");
            ClosedAfterFirstCommand(port, () => Ui.Find<Button>(window, "m_HostLogon").PerformClick());
            // The failure must also re-enable the logon button before the next step starts.
            Assert.True(Ui.WaitFor(() => messages.Text.Contains("Action failed\n") && Ui.Find<Button>(window, "m_HostLogon").Enabled), Ui.Run(() => messages.Text));
            // Sets the listen port to 5501, the port the ECR client below connects to.
            Ui.Run(() => port.Text = "5501");

            using (var ecr = new TcpClient("127.0.0.1", 5501))
            {
                Assert.True(Ui.WaitFor(() => Ui.Field<System.Collections.IDictionary>(session.Pki, "ecrs").Contains(5501)));
                Ui.Run(() => Ui.Find<Button>(window, "m_HostLogon").PerformClick());
                // While an ECR is connected, host logon asks for clients to be disconnected and
                // re-enables the button instead of running.
                Assert.True(Ui.WaitFor(() => Ui.Field<Label>(window, "m_LabelTitle").Text == "Please disconnect P-KI clients"));
                Assert.True(Ui.WaitFor(() => Ui.Find<Button>(window, "m_HostLogon").Enabled));
            }
            Ui.Run(() => window.Close());
        }
    }

    /// <summary>Starts "Send and delete S&amp;F" with a daily password and returns the confirm dialog.</summary>
    static Form SendSF(Form window)
    {
        // Posted, because the daily-password dialog is modal.
        Ui.Post(() => Ui.Find<Button>(window, "m_SendSF").PerformClick());
        Form password = Ui.Form("Enter Daily Password");
        Ui.Run(() => { Ui.Find<TextBox>(password, "m_PasswordBox").Text = "1234"; Ui.Find<Button>(password, "m_Ok").PerformClick(); });
        Form confirm = null;
        // The confirm dialog is the visible open form whose m_Ok button reads Yes; the lambda
        // assigns it while searching.
        Assert.True(Ui.WaitFor(() => (confirm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Controls.Find("m_Ok", true).Any(b => b.Text == "Yes"))) != null));
        return confirm;
    }

    static void Answer(Form confirm, string supportPassword)
    {
        // Fills in the support password and confirms, running on the confirm dialog's own thread
        // through Invoke.
        confirm.Invoke((System.Action)(() => { Ui.Find<TextBox>(confirm, "m_PasswordBox").Text = supportPassword; Ui.Find<Button>(confirm, "m_Ok").PerformClick(); }));
    }

    [Fact]
    public void SendAndDeleteSFNeedsTheSupportPassword()
    {
        using (var session = new DorriRoSession())
        {
            string stored = Path.Combine(session.Pki.Folder, "sf", "12345678.txt");
            Form window = Maintenance(session);
            Label title = Ui.Field<Label>(window, "m_LabelTitle");
            Form confirm = SendSF(window);
            // The confirmation states the number of stored transactions and their total value.
            Assert.StartsWith("3 transactions with a value of 484.90", (string)confirm.Invoke((System.Func<string>)(() => Ui.Field<Label>(confirm, "labelInfo").Text)));
            Answer(confirm, "0000");
            Assert.True(Ui.WaitFor(() => title.Text == "Sending SF failed" && Ui.Field<TextBox>(window, "m_Output").Text == "Wrong password supplied"));
            // A wrong password leaves all three stored lines in place.
            Assert.Equal(3, File.ReadAllLines(stored).Length);

            // The send button must be enabled again before the second attempt.
            Assert.True(Ui.WaitFor(() => Ui.Find<Button>(window, "m_SendSF").Enabled));
            Answer(SendSF(window), "1235");
            TextBox messages = Ui.Find<TextBox>(window, "m_SystemMessages");
            Assert.True(Ui.WaitFor(() => messages.Text.Contains("Action succeeded: \"Sending S&F log done\"") && title.Text == "Sending SF ok"));
            // Success empties the stored file and places its three lines in the upload folder
            // under the instance id.
            Assert.Equal("", File.ReadAllText(stored));
            Assert.Equal(3, File.ReadAllLines(Path.Combine(session.Pki.Folder, "upload", "12345678_S.Log")).Length);
            Ui.Run(() => window.Close());
        }
    }

    [Fact]
    public void AbortStopsARunningAction()
    {
        using (var session = new DorriRoSession())
        {
            Form window = Maintenance(session);
            TextBox messages = Ui.Find<TextBox>(window, "m_SystemMessages");
            Ui.Run(() => Ui.Find<Button>(window, "m_HostLogon").PerformClick());
            // The terminal is logging on to its host.
            Assert.True(Ui.WaitFor(() => Ui.Find<TextBox>(window, "m_TerminalText").Text.Contains("Host logon")));
            // Abort is pressed while the terminal is in its host logon step.
            Ui.Run(() => Ui.Find<Button>(window, "Abort").PerformClick());
            Assert.True(Ui.WaitFor(() => messages.Text.Contains("Aborting...") && messages.Text.Contains("Action aborted")), Ui.Run(() => messages.Text));
            // An aborted action never reports success.
            Assert.DoesNotContain("Action successfully completed.", Ui.Run(() => messages.Text));
            Ui.Run(() => window.Close());
        }
    }
}
