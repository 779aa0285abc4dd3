/*
 * Holds the settings for one terminal instance, fills them with defaults on construction, and
 * writes them out as a TerminalInstance XML element. Tsp remembers the first identifier it
 * receives as OriginalTspId. Instance copies the current TspId into OriginalTspId whenever
 * IsOutOfSyncWithSimon is set to false. While that flag is true, GetTreeName appends " *" to the
 * identifier. Each Instance also gets a sequential number from a counter shared by all instances.
 */
using System.Xml.Linq;
namespace DorriRo
{
    public class Tsp
    {
        private string m_TspId;
        /// <summary>
        /// Marker meaning no identifier has been captured yet; the TspId setter compares against it
        /// so that only the first assignment is recorded.
        /// </summary>
        private string m_OriginalTspId = "NOT_YET_SET_85625";
        public string TspId
        {
            get { return m_TspId; }
            set
            {
                // Only the first assignment passes this check, so later edits change TspId but
                // leave OriginalTspId at the earlier value until OriginalTspId is written
                // directly.
                if (m_OriginalTspId == "NOT_YET_SET_85625")
                {
                    m_OriginalTspId = value;
                }
                m_TspId = value;
            }
        }
        public string TspIp { get; set; }
        public string TspPort { get; set; }
        public string TspIp2 { get; set; }
        public string TspPort2 { get; set; }
        public string TspPassword { get; set; }
        public string OriginalTspId
        {
            get
            {
                return m_OriginalTspId;
            }
            set
            {
                m_OriginalTspId = value;
            }
        }
    }
    public class TerminalInterface
    {
        public string SerialPortNo { get; set; }
        public string IpAddress { get; set; }
        public string TcpPort { get; set; }
        public bool IsSerialConnection { get; set; }
    }
    public class Saci
    {
        public string ListeningPort { get; set; }
    }
    public class Trace
    {
        public string TraceLevel { get; set; }
        public string TraceMask { get; set; }
        public string NumDaysToSaveLogs { get; set; }
        public string Logging { get; set; }
    }
    public class Instance
    {
        /// <summary>
        /// Shared by all instances and pre-incremented in the constructor, so the first Instance
        /// gets uid 1, the second 2, and so on.
        /// </summary>
        private static int m_NextUid;
        private int m_MyUid;
        private bool m_IsOutOfSyncWithSimon;
        public Saci Saci { get; set; }
        public Tsp Tsp { get; set; }
        public TerminalInterface Interface { get; set; }
        public string MaxDspLength { get; set; }
        public string NbrRow { get; set; }
        public string DspTimer { get; set; }
        public string DataProtectionLevel { get; set; }
        public string DllId { get; set; }

        public Trace Trace { get; set; }

        public bool IsOutOfSyncWithSimon
        {
            get
            {
                return m_IsOutOfSyncWithSimon;
            }
            set
            {
                // Clearing the flag makes the current identifier the new baseline: after TspId
                // changes from "00000000" to "12345678", setting false makes OriginalTspId
                // "12345678". This dereferences Tsp, so Tsp must be non-null whenever false is
                // assigned.
                if (value == false)
                {
                    this.Tsp.OriginalTspId = this.Tsp.TspId;
                }
                m_IsOutOfSyncWithSimon = value;
            }
        }

        public Instance()
        {
            m_MyUid = ++m_NextUid;
            // Tsp is created before its first TspId assignment, so "00000000" is captured as
            // OriginalTspId.
            Tsp = new Tsp();
            Tsp.TspId = "00000000";
            Tsp.TspIp = "0.0.0.0";
            Tsp.TspPort = "1234";
            Tsp.TspIp2 = "0.0.0.0";
            Tsp.TspPort2 = "0";
            Interface = new TerminalInterface();
            // Defaults to a serial link, so IpAddress and TcpPort stay null unless set.
            Interface.IsSerialConnection = true;
            Interface.SerialPortNo = "1";
            MaxDspLength = "16";
            NbrRow = "4";
            DspTimer = "3";
            DataProtectionLevel = "1";
            DllId = "N/A";
            Saci = new Saci();
            Saci.ListeningPort = "1234";
            Trace = new Trace();
            Trace.NumDaysToSaveLogs = "30";
            Trace.TraceLevel = "O";
            Trace.TraceMask = "0000FFFF";
            Trace.Logging = "SACI";
            // A new instance starts marked unsynchronised, so its tree name shows the " *" suffix
            // until the flag is cleared.
            IsOutOfSyncWithSimon = true;
        }

        public string GetTreeName()
        {
            // For example, TspId "12345678" yields "12345678 *" while unsynchronised and
            // "12345678" afterwards.
            if (IsOutOfSyncWithSimon)
            {
                return Tsp.TspId + " *";
            }
            else
            {
                return Tsp.TspId;
            }
        }

        public int GetUid()
        {
            return m_MyUid;
        }

        public string GetUidAsString()
        {
            return m_MyUid.ToString();
        }

        public XElement GetConfigAsXml()
        {
            XElement termSection;
            // Only the active connection type is written: a SerialPort element for serial links,
            // otherwise an Ip element holding Host and Port.
            if (Interface.IsSerialConnection)
            {
                termSection = new XElement("Interface",
                                    new XElement("SerialPort",Interface.SerialPortNo)
                                  );
            }
            else
            {
                termSection = new XElement("Interface",
                                    new XElement("Ip",new XElement("Host",Interface.IpAddress),
                                                      new XElement("Port",Interface.TcpPort))
                                  );
            }
            // Properties left null, such as TspPassword by default, become empty elements because
            // XElement ignores null content.
            XElement instanceSection = new XElement("TerminalInstance",
                                         new XElement("Saci",new XElement("ListenPort",Saci.ListeningPort)),
							  		     new XElement("Terminal",
							  		         termSection,
							  				 new XElement("Tsp", 
                                                 new XElement("Id",Tsp.TspId),
                                                 new XElement("OriginalTspId",Tsp.OriginalTspId),
                                                 new XElement("Password",Tsp.TspPassword),
                                                 new XElement("Ip",
                                                 new XElement("Host",Tsp.TspIp),
                                                 new XElement("Port", Tsp.TspPort),
                                                 new XElement("Host2", Tsp.TspIp2),
                                                 new XElement("Port2", Tsp.TspPort2)
												 )),
											 new XElement("MaxDspLength",MaxDspLength),
							  			     new XElement("NbrRow",NbrRow),
							  				 new XElement("DspTimer",DspTimer),
							  				 new XElement("DataProtectionLevel",DataProtectionLevel),
                                             new XElement("DllIdToUse",DllId)
							  		  		),
							  		 new XElement("Log",
							  		     new XElement("DaysToSave",Trace.NumDaysToSaveLogs),
							  		     new XElement("Level",Trace.TraceLevel),
                                         new XElement("Mask", Trace.TraceMask),
							  		     new XElement("Logging", Trace.Logging)
							  		     )
                                                                  	);
            return instanceSection;
        }
    }
}
