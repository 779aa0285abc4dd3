/*
 * Defines three event-argument types, each carrying a list of UIDs, and a log entry type that
 * either keeps a plain line or splits an audit line into six fields. LogItem then picks a display
 * color from the parsed result and rebuilds a line for writing to a file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Drawing;

namespace DorriRo
{
    public class DeleteRequest : System.EventArgs
    {
        public List<string> UidList { get; set; }

        public DeleteRequest()
        {
            UidList = new List<string>();
        }
    }
    public class DiagnoseRequest : System.EventArgs
    {
        public List<string> UidList { get; set; }

        public DiagnoseRequest()
        {
            UidList = new List<string>();
        }
    }
    public class MaintenanceRequest : System.EventArgs
    {
        public List<string> UidList { get; set; }

        public MaintenanceRequest()
        {
            UidList = new List<string>();
        }
    }

    internal class LogItem
    {
        private bool m_IsAuditLog;
        /// <summary>
        /// Set only for non-audit items; audit items keep the empty string.
        /// </summary>
        public string m_LogRecord = "";
        public AuditLogParts m_AuditLogParts = new AuditLogParts();

        public LogItem(string line, bool isAuditLog)
        {
            m_IsAuditLog = isAuditLog;
            // If an audit line does not match, every part stays null, so GetColor returns Red and
            // GetStringForFile yields ";;;;;File=".
            if (isAuditLog)
            {
                // For example, "ABC;Read;123;OK;Log;File=my log" gives Module ABC, Action Read,
                // Time 123, Result OK, Type Log, File "my log". The pattern is anchored only at
                // the start, so the File value ends at its first character outside letters,
                // digits, underscore and whitespace.
                Regex ex = new Regex(@"^([A-Z]{3});([A-Za-z]+);([0-9]+);([A-Z]+);([A-Za-z]+);File=([A-Za-z0-9_\s]+)");
                Match mx = ex.Match(line);

                if (mx.Success)
                {
                    m_AuditLogParts.Module = mx.Groups[1].Value;
                    m_AuditLogParts.Action = mx.Groups[2].Value;
                    m_AuditLogParts.Time = mx.Groups[3].Value;
                    m_AuditLogParts.Result = mx.Groups[4].Value;
                    m_AuditLogParts.Type = mx.Groups[5].Value;
                    m_AuditLogParts.File = mx.Groups[6].Value;
                }
            }
            else
            {
                m_LogRecord = line;
            }
        }

        internal Color GetColor()
        {
            if (m_IsAuditLog)
            {
                // Only the exact uppercase "OK" shows green; any other result, including null,
                // shows red.
                if (m_AuditLogParts.Result == "OK")
                {
                    return Color.LightGreen;
                }
                return Color.Red;
            }
            return Color.White;
        }

        internal string GetStringForFile()
        {
            if (m_IsAuditLog)
            {
                // Rebuilds the fields in the order the pattern reads them, so a matched line is
                // written back without any text after the File value.
                string s = m_AuditLogParts.Module + ";" + m_AuditLogParts.Action + ";" + m_AuditLogParts.Time + ";" + m_AuditLogParts.Result + ";" + m_AuditLogParts.Type + ";File=" + m_AuditLogParts.File;
                return s;
            }

            return m_LogRecord;
        }
    }
    internal class AuditLogParts
    {
        public string Time { get; set; }
        public string Module { get; set; }
        public string Action { get; set; }
        public string Type { get; set; }
        public string Result { get; set; }
        public string File { get; set; }
    }

}
