// Stand-in for Point P-KI, the server that commands the payment terminals (it cannot be had here).
// It speaks the configuration protocol that DorriRo's SimonCom writes (frames of a 5-digit length
// then the XML) on the port given at start, and plays each instance's terminal on that instance's
// SACI port (XML fragments: AtcCommand in; AtcInfo, AtcInternal, AtcRequest, AtcReply and
// AtcWarning out). It works on a copy of a data folder: config.xml, logs/<TspId>/ and the stored
// S&F transactions in sf/<TspId>.txt; transferred logs are copied to upload/, the log server.
//   pki PORT [DATADIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace PkiStub
{
    public class PkiServer
    {
        public const string Version = "3.2.1";
        const int LinesPerChunk = 200;
        // How long the terminal takes to log on to its host.
        const int HostLogonTime = 1500;

        readonly TcpListener configListener;
        readonly Dictionary<int, TcpListener> saciListeners = new Dictionary<int, TcpListener>();
        readonly Dictionary<int, TcpClient> ecrs = new Dictionary<int, TcpClient>();
        readonly List<TcpClient> configClients = new List<TcpClient>();
        XElement config;

        public string Folder { get; private set; }

        public PkiServer(int port, string dataFolder)
        {
            Folder = Path.Combine(Path.GetTempPath(), "pki-" + Guid.NewGuid().ToString("N"));
            Copy(dataFolder, Folder);
            Directory.CreateDirectory(Path.Combine(Folder, "upload"));
            config = XElement.Load(Path.Combine(Folder, "config.xml"));
            configListener = Listener(port);
        }

        static TcpListener Listener(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            return listener;
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        static int Main(string[] args)
        {
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            var server = new PkiServer(int.Parse(args[0]), data);
            server.Start();
            Console.WriteLine("Point P-KI stand-in on 127.0.0.1:" + args[0] + ", data in " + server.Folder);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public void Start()
        {
            configListener.Start();
            Accept(configListener, ServeConfig);
            FollowConfig();
        }

        /// <summary>Closes every port and link, as a stopping server does.</summary>
        public void Stop()
        {
            lock (this)
            {
                configListener.Stop();
                foreach (TcpListener l in saciListeners.Values) l.Stop();
                foreach (TcpClient c in configClients.Concat(ecrs.Values)) c.Close();
                saciListeners.Clear();
            }
        }

        static void Accept(TcpListener listener, Action<TcpClient> serve)
        {
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
                    new Thread(() => { try { serve(client); } catch (Exception) { } finally { client.Close(); } }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        IEnumerable<XElement> Instances { get { return config.Elements("TerminalInstance"); } }

        static string Get(XElement element, params string[] path)
        {
            foreach (string name in path) element = element == null ? null : element.Element(name);
            return element == null ? "" : element.Value;
        }

        static string TspId(XElement instance) { return Get(instance, "Terminal", "Tsp", "Id"); }

        static int SaciPort(XElement instance)
        {
            int port;
            return int.TryParse(Get(instance, "Saci", "ListenPort"), out port) ? port : 0;
        }

        /// <summary>Listens on the SACI port of each configured instance, and on no other.</summary>
        void FollowConfig()
        {
            lock (this)
            {
                var wanted = new HashSet<int>(Instances.Select(SaciPort).Where(p => p > 0));
                foreach (int port in saciListeners.Keys.Where(p => !wanted.Contains(p)).ToList())
                {
                    saciListeners[port].Stop();
                    saciListeners.Remove(port);
                    Drop(port);
                }
                foreach (int port in wanted.Where(p => !saciListeners.ContainsKey(p)))
                {
                    var listener = Listener(port);
                    try { listener.Start(); } catch (SocketException) { continue; }
                    saciListeners[port] = listener;
                    int saciPort = port;
                    Accept(listener, client => ServeSaci(saciPort, client));
                }
            }
        }

        void Drop(int port)
        {
            TcpClient ecr;
            if (ecrs.TryGetValue(port, out ecr)) { ecrs.Remove(port); ecr.Close(); }
        }

        #region Configuration link

        void ServeConfig(TcpClient client)
        {
            lock (this) configClients.Add(client);
            NetworkStream stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            while (true)
            {
                char[] header = Read(reader, 5);
                if (header == null) return;
                char[] body = Read(reader, int.Parse(new string(header)));
                if (body == null) return;
                XElement request = XElement.Parse(new string(body));
                foreach (XElement result in Handle(request))
                {
                    string text = new XElement("ClientRequestResponse",
                        new XElement("Function", new XElement("Name", (string)request.Element("Function")), result, request.Element("EchoData"))).ToString();
                    byte[] bytes = Encoding.ASCII.GetBytes(text.Length.ToString("D5") + text);
                    lock (client) stream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        static char[] Read(StreamReader reader, int count)
        {
            char[] buffer = new char[count];
            for (int read = 0; read < count;)
            {
                int n = reader.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        IEnumerable<XElement> Handle(XElement request)
        {
            XElement argument = request.Element("Argument");
            lock (this)
            {
                switch ((string)request.Element("Function"))
                {
                    case "GetConfig":
                        return new[] { new XElement("Result", new XElement(config), new XElement("Version", Version)) };
                    case "UpdateConfig":
                        return new[] { UpdateConfig(argument, Get(request, "Argument2", "ForceUpdate") == "true") };
                    case "DeleteConfigs":
                        var ids = argument.Element("ToDelete").Elements("OriginalTspId").Select(e => e.Value).ToList();
                        Instances.Where(i => ids.Contains(TspId(i))).Remove();
                        FollowConfig();
                        return new[] { new XElement("Result", "OK") };
                    case "GetAvailableLogs":
                        string folder = LogFolder((string)argument.Element("TspId"));
                        return new[] { new XElement("Result", new XElement("Filenames",
                            (Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0]).OrderBy(f => f).Select(f => new XElement("Filename", Path.GetFileName(f))))) };
                    case "TransferLogsToServer":
                        return new[] { TransferLogs(argument.Element("FileTransfer")) };
                    case "FetchFiles":
                        return FetchFiles(argument.Element("FileTransfer"));
                    default:
                        return new[] { new XElement("Result", "NOK") };
                }
            }
        }

        string LogFolder(string tspId) { return Path.Combine(Folder, "logs", tspId); }

        XElement UpdateConfig(XElement argument, bool force)
        {
            XElement general = argument.Element("GeneralSettings");
            if (general != null)
            {
                config.Element("GeneralSettings").ReplaceWith(general);
                return Update("0", "");
            }
            XElement instance = new XElement(argument.Element("TerminalInstance"));
            XElement originalId = instance.Element("Terminal").Element("Tsp").Element("OriginalTspId");
            XElement existing = Instances.FirstOrDefault(i => TspId(i) == originalId.Value);
            originalId.Remove();
            if (existing != null && ecrs.ContainsKey(SaciPort(existing)))
            {
                if (!force) return Update("1", "An ECR is connected to the instance");
                Drop(SaciPort(existing));
            }
            XElement result = Update("0", "");
            XElement dllId = instance.Element("Terminal").Element("DllIdToUse");
            if (dllId.Value == "N/A")
            {
                int used = Instances.Select(i => { int id; return int.TryParse(Get(i, "Terminal", "DllIdToUse"), out id) ? id : 0; }).DefaultIfEmpty(0).Max();
                dllId.Value = (used + 1).ToString();
                result.Add(new XElement("AssignedDllId", dllId.Value));
            }
            if (existing != null) existing.ReplaceWith(instance); else config.Add(instance);
            Directory.CreateDirectory(LogFolder(TspId(instance)));
            FollowConfig();
            return result;
        }

        static XElement Update(string code, string text)
        {
            return new XElement("Result", new XElement("ErrorCode", code), new XElement("ErrorString", text));
        }

        XElement TransferLogs(XElement transfer)
        {
            string tspId = (string)transfer.Element("TspId");
            XElement files = new XElement("Files");
            foreach (string name in transfer.Element("Filenames").Elements("FileName").Select(e => e.Value))
            {
                string error = "";
                try { File.Copy(Path.Combine(LogFolder(tspId), name), Path.Combine(Folder, "upload", tspId + "_" + name), true); }
                catch (Exception e) { error = e.Message; }
                files.Add(new XElement("File", new XElement("Result", error == "" ? "OK" : "NOK"), new XElement("Filename", name), new XElement("Error", error)));
            }
            return new XElement("Result", files);
        }

        IEnumerable<XElement> FetchFiles(XElement transfer)
        {
            string tspId = (string)transfer.Element("TspId");
            var results = new List<XElement>();
            foreach (string name in transfer.Element("Filenames").Elements("FileName").Select(e => e.Value))
            {
                string path = Path.Combine(LogFolder(tspId), name);
                string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
                for (int start = 0; start == 0 || start < lines.Length; start += LinesPerChunk)
                {
                    results.Add(new XElement("Result", new XElement("TextFile",
                        new XElement("Filename", name),
                        new XElement("FileData", lines.Skip(start).Take(LinesPerChunk).Select(l => new XElement("Line", l))),
                        new XElement("Eof", start + LinesPerChunk >= lines.Length ? "true" : "false"))));
                }
            }
            return results;
        }

        #endregion

        #region SACI: the terminal of one instance

        void ServeSaci(int port, TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
            lock (this)
            {
                if (ecrs.ContainsKey(port))
                {
                    writer.Write("<AtcWarning><OtherPartyAlreadyConnected /></AtcWarning>");
                    return;
                }
                ecrs[port] = client;
            }
            try
            {
                XElement instance;
                lock (this) instance = Instances.First(i => SaciPort(i) == port);
                var reader = XmlReader.Create(stream, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, IgnoreWhitespace = true });
                bool pendingDelete = false;
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element) continue;
                    XElement message = XElement.Load(reader.ReadSubtree());
                    if (message.Name == "AtcRequestResponse")
                    {
                        if (pendingDelete && (string)message.Element("KbdEndFncSel") == "EB") File.WriteAllText(SfFile(instance), "");
                        pendingDelete = false;
                        Write(writer, Reply("SendSF", "OK"));
                        continue;
                    }
                    XElement command = message.Elements().FirstOrDefault();
                    if (message.Name != "AtcCommand" || command == null) continue;
                    switch (command.Name.LocalName)
                    {
                        case "LogOn":
                            Write(writer, Info(1, "Connected", "Terminal " + TspId(instance) + " connected"), SendInfo("Terminal"), Reply("LogOn", "OK"));
                            break;
                        case "NewParameters":
                            Write(writer, Info(243, "Loading parameters", "Parameter download"), SendInfo("Parameter"), Reply("NewParameters", "OK"));
                            break;
                        case "HostLogon":
                            Write(writer, Info(2, "Host logon", "Connecting to host " + Get(instance, "Terminal", "Tsp", "Ip", "Host")));
                            Thread.Sleep(HostLogonTime);
                            Write(writer, SendInfo("Financial"), Reply("HostLogon", "OK"));
                            break;
                        case "LogOff":
                            Write(writer, Reply("LogOff", "OK"));
                            break;
                        case "SendSF":
                            pendingDelete = SendSF(writer, instance);
                            break;
                        default:
                            Write(writer, Reply(command.Name.LocalName, "NOK"));
                            break;
                    }
                }
            }
            finally
            {
                lock (this) if (ecrs.ContainsKey(port) && ecrs[port] == client) ecrs.Remove(port);
            }
        }

        string SfFile(XElement instance) { return Path.Combine(Folder, "sf", TspId(instance) + ".txt"); }

        /// <summary>Reports the stored transactions, writes them to S.Log and asks whether to delete them.</summary>
        bool SendSF(StreamWriter writer, XElement instance)
        {
            string[] stored = File.Exists(SfFile(instance)) ? File.ReadAllLines(SfFile(instance)).Where(l => l != "").ToArray() : new string[0];
            if (stored.Length == 0)
            {
                Write(writer, Info(3, "S&F empty", "No transactions in SF"), Reply("SendSF", "OK"));
                return false;
            }
            long total = stored.Sum(l => long.Parse(l.Split(';')[1]));
            Directory.CreateDirectory(LogFolder(TspId(instance)));
            File.WriteAllLines(Path.Combine(LogFolder(TspId(instance)), "S.Log"), stored);
            Write(writer,
                new XElement("AtcInternal", new XElement("Type", "SFInfo"), new XElement("Message", "OK"),
                    new XElement("TotalAmount", total), new XElement("TransactionCounter", stored.Length)),
                new XElement("AtcRequest", Display(4, "Delete S&F log?", stored.Length + " transactions")));
            return true;
        }

        static XElement Display(int mid, params string[] rows)
        {
            return new XElement("TerminalDisplay", new XAttribute("Mid", mid), new XElement("Rows", rows.Select(r => new XElement("Row", r))));
        }

        static XElement Info(int mid, string row, string message)
        {
            return new XElement("AtcInfo", Display(mid, row), new XElement("Message", message));
        }

        static XElement SendInfo(string hostType)
        {
            return new XElement("AtcInternal", new XElement("Type", "SendInfo"), new XElement("HostType", hostType), new XElement("Result", "OK"));
        }

        static XElement Reply(string command, string result)
        {
            return new XElement("AtcReply", new XElement("Result", result), new XElement(command));
        }

        static void Write(StreamWriter writer, params XElement[] messages)
        {
            foreach (XElement message in messages) writer.Write(message.ToString(SaveOptions.DisableFormatting));
        }

        #endregion
    }
}
