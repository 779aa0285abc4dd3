/*
 * Starts a PkiServer on a free loopback port using the data folder next to the test binaries, then
 * opens MainForm on the UI thread and connects it. The constructor returns only once the
 * configuration-retrieved status is shown. Accessors read the form's private fields by name, find
 * tree nodes in the top two levels, select a node and return its settings panel, and open the
 * context menu or click one of its items. Dispose cuts the form's link before disposing the form
 * and stopping the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.Linq;
using DorriRo;
using Xunit;

/// <summary>
/// DorriRo's main window connected to a fresh Point P-KI stand-in, driven as a user would.
/// </summary>
class DorriRoSession : IDisposable
{
    public readonly PkiStub.PkiServer Pki;
    public readonly MainForm Form;
    public readonly int Port;

    public DorriRoSession()
    {
        Port = FreePort();
        Pki = new PkiStub.PkiServer(Port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
        Pki.Start();
        Form = Ui.Run(() => { var f = new MainForm(); f.Show(); return f; });
        Connect();
    }

    public static int FreePort()
    {
        // Binds to port 0 to get a free port from the system, then releases it so the server can
        // bind to it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Connect()
    {
        Ui.Run(() =>
        {
            Field<TextBox>("m_IpBox").Text = "127.0.0.1";
            Field<TextBox>("m_PortBox").Text = Port.ToString();
            Field<Button>("m_ConnectButton").PerformClick();
        });
        // Blocks until the window reports that it has received the server's configuration.
        WaitStatus("Configuration successfully retrieved from Point P-KI");
    }

    public T Field<T>(string name) { return Ui.Field<T>(Form, name); }

    public string Status { get { return Ui.Run(() => Field<ToolStripStatusLabel>("m_ConnectionInfo").Text); } }

    public void WaitStatus(string text) { Assert.True(Ui.WaitFor(() => Field<ToolStripStatusLabel>("m_ConnectionInfo").Text == text), "status: " + Status); }

    public TreeNode Node(string text)
    {
        // Searches root nodes and their direct children only.
        return Ui.Run(() => Field<TreeView>("m_InstanceSelector").Nodes.Cast<TreeNode>()
            .SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).FirstOrDefault(n => n.Text == text));
    }

    public Control Select(string text)
    {
        TreeNode node = Node(text);
        Assert.NotNull(node);
        // Selecting a node replaces the setting area's contents, and its first control is that
        // node's settings panel.
        return Ui.Run(() => { Field<TreeView>("m_InstanceSelector").SelectedNode = node; return Field<Panel>("m_SettingArea").Controls[0]; });
    }

    /// <summary>Prepares the tree's context menu for the selected node, as opening it does.</summary>
    public void OpenMenu()
    {
        // Calls the private opening handler with a null sender, so that item availability is set
        // as it is when the menu opens.
        Ui.Run(() => Form.GetType().GetMethod("contextMenuStrip1_Opening", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(Form, new object[] { null, new System.ComponentModel.CancelEventArgs() }));
    }

    /// <summary>Opens the tree's context menu on the selected node and clicks one of its items.</summary>
    public void Menu(string item)
    {
        OpenMenu();
        Assert.True(Ui.Run(() => Field<ToolStripMenuItem>(item).Available), item + " is hidden");
        // Posted, because some items open modal dialogs.
        Ui.Post(() => Field<ToolStripMenuItem>(item).PerformClick());
    }

    /// <summary>
    /// Copies the server's private config while holding a lock on the server, giving a snapshot the
    /// test can read freely.
    /// </summary>
    public XElement Config { get { lock (Pki) return new XElement(Ui.Field<XElement>(Pki, "config")); } }

    public void Dispose()
    {
        // Drops the link first, so that no answer arrives for a closed window.
        Ui.Run(() => { object com = Field<object>("m_SimonCom"); com.GetType().GetMethod("Disconnect", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(com, null); Form.Dispose(); });
        // The server is stopped only after the window is gone.
        Pki.Stop();
    }
}
