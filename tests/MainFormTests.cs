/*
 * Drives the main form on the shared UI thread. A connect attempt to port 1 on loopback must end
 * in a failed status, and the About dialog must open and close. Quitting must dispose the form and
 * persist the entered address and port, which a freshly built form then shows.
 */
using System.Windows.Forms;
using DorriRo;
using Xunit;

public class MainFormTests
{
    [Fact]
    public void AboutOpensAndExitSavesTheAddress()
    {
        MainForm form = Ui.Run(() => { var f = new MainForm(); f.Show(); return f; });
        Ui.Run(() =>
        {
            Ui.Field<TextBox>(form, "m_IpBox").Text = "127.0.0.1";
            Ui.Field<TextBox>(form, "m_PortBox").Text = "1";
            Ui.Field<Button>(form, "m_ConnectButton").PerformClick();
        });
        Assert.True(Ui.WaitFor(() => Ui.Field<ToolStripStatusLabel>(form, "m_ConnectionInfo").Text == "Failed to connect"));

        // Posted, not invoked, because the About dialog is modal and Invoke would block until it
        // closed.
        Ui.Post(() => Ui.Field<ToolStripMenuItem>(form, "aboutToolStripMenuItem1").PerformClick());
        Form about = Ui.Form("About Point P-KI Config");
        Ui.Run(() => about.Close());

        Ui.Run(() => Ui.Field<ToolStripMenuItem>(form, "quitToolStripMenuItem").PerformClick());
        Assert.True(Ui.Run(() => form.IsDisposed));
        // Read back from the settings file, as a new start would.
        ((System.Configuration.ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("DorriRo.Properties.Settings").GetProperty("Default").GetValue(null)).Reload();
        MainForm next = Ui.Run(() => new MainForm());
        Assert.Equal("127.0.0.1", Ui.Run(() => Ui.Field<TextBox>(next, "m_IpBox").Text));
        Assert.Equal("1", Ui.Run(() => Ui.Field<TextBox>(next, "m_PortBox").Text));
        Ui.Run(() => next.Dispose());
    }
}
