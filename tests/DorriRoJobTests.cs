using System.Drawing;
using System.IO;
using System.Linq;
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
            Assert.Equal("Connected to P-KI version 3.2.1", Ui.Run(() => session.Field<Label>("m_SimonVersionLabel").Text));
            Assert.NotNull(session.Node("12345678"));
            Assert.NotNull(session.Node("87654321"));

            Ui.Run(() => session.Field<Button>("m_ConnectButton").PerformClick());
            Assert.Equal("Disconnected", session.Status);
            Ui.Run(() => session.Field<TextBox>("m_PortBox").Text = "55x");
            Ui.Post(() => session.Field<Button>("m_ConnectButton").PerformClick());
            Assert.Equal("Invalid port number.", Ui.AnswerMessageBox());
        }
    }

    [Fact]
    public void RemoteCloseIsReported()
    {
        using (var session = new DorriRoSession())
        {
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
            Assert.Equal(Color.OrangeRed, Ui.Run(() => ip.BackColor));
            Ui.Run(() => ip.Text = "127.0.0.2");
            Assert.Equal(Color.White, Ui.Run(() => ip.BackColor));
            Assert.NotNull(session.Node("general *"));

            Ui.Run(() => Ui.Find<Button>(general, "m_UpdateGeneralSettings").PerformClick());
            session.WaitStatus("Point P-KI sucessfully updated");
            Assert.NotNull(session.Node("general"));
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
            Assert.StartsWith("Are you sure you wish to delete the selected instance (87654321)", Ui.AnswerMessageBox());
            session.WaitStatus("Instances successfully removed from Point P-KI");
            Assert.Null(session.Node("87654321"));
            Assert.DoesNotContain("87654321", session.Config.ToString());
        }
    }

    [Fact]
    public void DiagnoseRunsEveryTest()
    {
        using (var session = new DorriRoSession())
        {
            session.Select("Terminal instances");
            Ui.Run(() => session.Form.GetType().GetMethod("contextMenuStrip1_Opening", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(session.Form, new object[] { null, new System.ComponentModel.CancelEventArgs() }));
            Assert.False(Ui.Run(() => session.Field<ToolStripMenuItem>("toolStripMenuItem_Diagnose").Available));

            session.Select("12345678");
            session.Menu("toolStripMenuItem_Diagnose");
            Form diagnose = Ui.Form("Diagnose of 12345678");
            Ui.Run(() => Ui.Find<Button>(diagnose, "m_StartTest").PerformClick());
            TextBox messages = Ui.Find<TextBox>(diagnose, "m_SystemMessages");
            Assert.True(Ui.WaitFor(() => messages.Text.Contains("All tests successfully performed. Terminal ready for transactions!")), Ui.Run(() => messages.Text));
            Ui.Run(() => diagnose.Close());
        }
    }
}
