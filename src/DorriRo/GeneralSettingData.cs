/*
 * Holds general settings (an Elog host and port, a working directory and a sync flag) and can
 * render them as a GeneralSettings XML element; MyElogEventArgs carries only a TspId string.
 */
using System;
using System.Xml.Linq;

namespace DorriRo
{
    public class MyElogEventArgs : EventArgs
    {
        public string TspId
        {
            set;
            get;
        }

        public MyElogEventArgs()
        {
        }
    }

    public class ElogData
    {
        public string Ip
        {
            set;
            get;
        }
        public string Port
        {
            set;
            get;
        }
    }

    public class GeneralSettingData
    {
        public bool OutOfSyncWithSimon { get; set; }
        public ElogData ElogData { get; set; }
        public String WorkingDirectory { get; set; }

        /// <summary>
        /// Defaults are a fixed Elog host with port 8000, an empty working directory and
        /// OutOfSyncWithSimon set to true.
        /// </summary>
        public GeneralSettingData()
        {
            ElogData = new ElogData() { Ip = "192.168.200.165", Port = "8000" };
            WorkingDirectory = "";
            OutOfSyncWithSimon = true;
        }

        /// <summary>
        /// Retrieve the configuration data items as XML format
        /// </summary>
        /// <returns>xml format of configuration data items</returns>
        public XElement GetConfigAsXml()
        {
            // Host and Port are nested inside an Ip element under Elog, and OutOfSyncWithSimon is
            // not written. ElogData must be non-null here, since its properties are read directly.
            XElement xEl = new XElement("GeneralSettings",
                                        new XElement("Elog",
                                                     new XElement("Ip",
                                                                  new XElement("Host", ElogData.Ip)
                                                                  ,
                                                                  new XElement("Port", ElogData.Port)
                )),

                                       new XElement("WorkingDirectory", WorkingDirectory)
                );

            return xEl;
        }
    }
}
