/*
 * Checks DorriRo internals directly: SimonCom's length-prefixed framing over TCP, audit log line
 * parsing, the maintenance window's status hints and the packing of S&F hex data. The test class
 * is itself the IDataReceiver that SimonCom reports to, and it records each callback as a short
 * string under a lock. Internal types and non-public methods are reached by reflection through
 * Internal and Call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Xml.Linq;
using DorriRo;
using Xunit;

public class DorriRoRulesTests : IDataReceiver
{
    /// <summary>
    /// Entries look like "new Function MessageId", "late Function MessageId", "error FirstWord" or
    /// "closed", in arrival order.
    /// </summary>
    readonly List<string> received = new List<string>();
    public void HandleNewMessage(RequestResponseResult m) { lock (received) received.Add("new " + m.Function.Value + " " + m.MessageId); }
    public void HandleLateResponse(RequestResponseResult m) { lock (received) received.Add("late " + m.Function.Value + " " + m.MessageId); }
    /// <summary>
    /// Only the first word of the error text is kept, so the assertions do not depend on the rest
    /// of the message.
    /// </summary>
    public void HandleNewError(string e) { lock (received) received.Add("error " + e.Split(' ')[0]); }
    public void RemoteHostClosedConnection() { lock (received) received.Add("closed"); }

    static string Frame(string function, int messageId)
    {
        string xml = new XElement("ClientRequestResponse", new XElement("Function", new XElement("Name", function), new XElement("Result", "OK"),
            new XElement("EchoData", new XElement("MessageId", messageId), new XElement("ApplicationEcho")))).ToString();
        // The frame is the XML's length as five zero-padded decimal digits followed by the XML;
        // for example, 312 characters give the prefix 00312.
        return xml.Length.ToString("D5") + xml;
    }

    bool Received(int count)
    {
        // Polls up to 200 times, 25 ms apart, for about five seconds in all.
        for (int i = 0; i < 200; i++) { lock (received) if (received.Count >= count) return true; System.Threading.Thread.Sleep(25); }
        return false;
    }

    [Fact]
    public void SimonComSplitsJoinsAndMatchesFrames()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var com = new SimonCom(this);
        int id = 0;
        NetworkStream stream = null;
        // Each write is flushed and followed by a 100 ms pause, giving the client time to read it
        // before the next piece is sent.
        Action<string> send = text => { byte[] b = Encoding.ASCII.GetBytes(text); stream.Write(b, 0, b.Length); stream.Flush(); System.Threading.Thread.Sleep(100); };
        // Connects, sends GetConfig and reads its message id.
        Func<TcpClient> link = () =>
        {
            // Counted before connecting: the connect may be reported before the accept returns.
            int before = received.Count;
            com.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            TcpClient server = listener.AcceptTcpClient();
            Assert.True(Received(before + 1));
            Assert.True(com.SendGetConfigCommand());
            stream = server.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            char[] header = new char[5];
            // Reads the five-digit length and then the body, so the reply can echo the same
            // message id.
            reader.ReadBlock(header, 0, 5);
            char[] body = new char[int.Parse(new string(header))];
            reader.ReadBlock(body, 0, body.Length);
            id = int.Parse(XElement.Parse(new string(body)).Element("EchoData").Element("MessageId").Value);
            return server;
        };
        using (TcpClient server = link())
        {
            string current = Frame("GetConfig", id);
            // The reply is cut into pieces of 3 and 40 characters and the rest; the rest also
            // carries a whole second frame with the previous id, which is reported as late.
            send(current.Substring(0, 3));
            send(current.Substring(3, 40));
            send(current.Substring(43) + Frame("UpdateConfig", id - 1));
            // Ten characters of malformed XML are reported as an error.
            send("00010<a><b></a>");
            // A frame cut off by the close must not prefix the next link's frames.
            send("00200<ClientRequestResponse>");
        }
        Assert.True(Received(5));
        // The connect event carries an empty message id.
        Assert.Equal(new[] { "new Connect ", "new GetConfig " + id, "late UpdateConfig " + (id - 1), "error Invalid", "closed" }, received);

        using (TcpClient server = link())
            send(Frame("GetConfig", id));
        Assert.True(Received(8));
        // On the second link, the half-sent frame from the first link must not be joined to the
        // new one.
        Assert.Equal(new[] { "new Connect ", "new GetConfig " + id, "closed" }, received.Skip(5));
    }

    static object Internal(string type, params object[] args)
    {
        // Looks the type up by name in MainForm's assembly and calls a constructor even if it is
        // non-public.
        return Activator.CreateInstance(typeof(MainForm).Assembly.GetType("DorriRo." + type), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
    }

    static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    [Fact]
    public void AuditLogLinesAreParsedAndColoured()
    {
        object ok = Internal("LogItem", "PKI;Start;20261201080000;OK;Service;File=pointpki", true);
        object failed = Internal("LogItem", "SAC;Logon;20261201090000;NOK;Terminal;File=saci_1 trailing", true);
        object unparsed = Internal("LogItem", "not an audit line", true);
        object plain = Internal("LogItem", "not an audit line", false);
        // With the audit flag set, OK lines are LightGreen and NOK lines Red, and a line that
        // cannot be parsed is also Red; with the flag cleared the line is White.
        Assert.Equal(new object[] { Color.LightGreen, Color.Red, Color.Red, Color.White }, new[] { ok, failed, unparsed, plain }.Select(i => Call(i, "GetColor")));
        // An unparsed audit line writes back as empty fields, while a non-audit line writes back
        // its raw text.
        Assert.Equal(new object[] { "PKI;Start;20261201080000;OK;Service;File=pointpki", "SAC;Logon;20261201090000;NOK;Terminal;File=saci_1 trailing", ";;;;;File=", "not an audit line" },
            new[] { ok, failed, unparsed, plain }.Select(i => Call(i, "GetStringForFile")));
    }

    /// <summary>Feeds status words to a maintenance window and returns the hint it shows.</summary>
    static string Hint(params int[] statuses)
    {
        return Ui.Run(() =>
        {
            var window = new MaintenanceWindow(null, new Instance(), "127.0.0.1", null);
            // Each status word goes through the window's handler in order, wrapped in
            // UpdateStatusInformation.
            foreach (int status in statuses) Call(window, "WorkerHandleUpdateStatusInformation", Internal("UpdateStatusInformation", status));
            string hint = Ui.Field<Label>(window, "m_LabelTitle").Text + " / " + Ui.Field<TextBox>(window, "m_Output").Text;
            window.Dispose();
            return hint;
        });
    }

    [Fact]
    public void MaintenanceStatusNibblesChooseTheHint()
    {
        // Each sequence is fed to a fresh window, and the hint reflects the state after the last
        // word.
        Assert.Equal("P-KI connection failed / Verify that P-KI is running on the target ip/port", Hint(8192, 16384));
        Assert.StartsWith("Terminal communication failed / ", Hint(8192, 12288, 1024));
        Assert.StartsWith("Financial host failed / ", Hint(8192, 12288, 768, 48, 4));
        Assert.Equal("Sending SF ok / Transactions sent to support", Hint(8192, 12288, 768, 48, 196608));
        Assert.Equal("Sending SF failed / Wrong password supplied", Hint(8192, 12288, 768, 48, 327680));
        // The end marker fails the first step that did not finish: here the terminal link.
        Assert.StartsWith("Terminal communication failed / ", Hint(8192, 12288, 65535));
    }

    [Fact]
    public void SfPostHexIsPacked()
    {
        var window = Ui.Run(() => new MaintenanceWindow(null, new Instance(), "127.0.0.1", null));
        Func<string, byte[]> pack = hex => (byte[])Call(window, "GetSfPostAsByteArray", new XElement("LogData", hex));
        // Two hex digits make one byte; an odd last digit is padded with F, so ABC gives AB CF,
        // and lowercase digits are accepted.
        Assert.Equal(new byte[] { 0xA5 }, pack("A5"));
        Assert.Equal(new byte[] { 0xAB, 0xCF }, pack("ABC"));
        Assert.Equal(new byte[] { 0x0A, 0x1B }, pack("0a1b"));
        Ui.Run(() => window.Dispose());
    }
}
