using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DorriRo
{
    /// <summary>
    /// Terminal tab of an instance: the terminal's interface, its TSP and display settings, and the
    /// DLL id that Point P-KI assigned.
    /// </summary>
    public class TerminalInstanceSettings : MyUserControl
    {
        Instance m_Instance;
        bool m_Initialized;

        /// <summary>
        /// True when the instance's TspId was already used by another instance and the constructor
        /// gave it a free one, so the instance has changed before the user touched it.
        /// </summary>
        public bool m_NewTspIdWasSetDuringConstruction;

        RadioButton m_SerialRadio, m_IpRadio;
        TextBox m_SerialPort, m_TerminalIp, m_TerminalPort, m_TspId, m_TspPassword, m_TspIp, m_TspPort, m_TspIp2, m_TspPort2,
            m_MaxDspLength, m_NbrRow, m_DspTimer, m_DataProtectionLevel, m_DllId;

        public TerminalInstanceSettings(Instance instance, List<string> usedTspIds)
        {
            m_Instance = instance;
            // A TspId already used by another instance is replaced by the lowest free eight-digit
            // id. For example, with 00000000 and 00000001 taken, the instance gets 00000002.
            if (usedTspIds.Contains(instance.Tsp.TspId))
            {
                int i = 0;
                while (usedTspIds.Contains(i.ToString("D8")))
                    i++;
                // The instance is changed here, before LoadFromObject fills the boxes, so the new
                // id is what the user sees.
                instance.Tsp.TspId = i.ToString("D8");
                m_NewTspIdWasSetDuringConstruction = true;
            }

            int y = 8;
            m_SerialRadio = new RadioButton() { Name = "m_SerialRadio", Text = "Serial", Location = new System.Drawing.Point(3, y), AutoSize = true };
            m_IpRadio = new RadioButton() { Name = "m_IpRadio", Text = "TCP/IP", Location = new System.Drawing.Point(135, y), AutoSize = true };
            Controls.Add(m_SerialRadio);
            Controls.Add(m_IpRadio);
            m_SerialPort = AddRow("Serial port", ref y);
            m_TerminalIp = AddRow("Terminal IP address", ref y);
            m_TerminalPort = AddRow("Terminal TCP port", ref y);
            m_TspId = AddRow("TSP id", ref y);
            m_TspPassword = AddRow("TSP password", ref y);
            m_TspIp = AddRow("TSP host", ref y);
            m_TspPort = AddRow("TSP port", ref y);
            m_TspIp2 = AddRow("TSP host 2", ref y);
            m_TspPort2 = AddRow("TSP port 2", ref y);
            m_MaxDspLength = AddRow("Max display length", ref y);
            m_NbrRow = AddRow("Display rows", ref y);
            m_DspTimer = AddRow("Display timer", ref y);
            m_DataProtectionLevel = AddRow("Data protection level", ref y);
            m_DllId = AddRow("DLL id", ref y);
            // DLL id is for display only; SaveToObject never writes DllId back.
            m_DllId.ReadOnly = true;
            // Only the serial radio is hooked. Both radios share this container, so switching
            // either way changes its Checked state.
            m_SerialRadio.CheckedChanged += (s, e) => UpdateInterfaceFields();
            // The id must be exactly eight digits, the same form the constructor assigns.
            // SaveToObject saves the text whatever its colour.
            m_TspId.TextChanged += (s, e) => UpdateColors(new Regex("^[0-9]{8}$"), m_TspId);
            foreach (TextBox port in new[] { m_SerialPort, m_TerminalPort, m_TspPort, m_TspPort2 })
            {
                TextBox box = port;
                // Each handler captures its own box. Ports accept one to five digits with no range
                // check, so 99999 passes.
                box.TextChanged += (s, e) => UpdateColors(new Regex("^[0-9]{1,5}$"), box);
            }
            // The height follows the rows added: y ends at 8 + 14 × 24 = 344, so the control is
            // 374 high.
            Size = new System.Drawing.Size(350, y + 30);
            LoadFromObject();
            // Set last, so SaveToObject ignores anything raised while the boxes are first filled.
            m_Initialized = true;
        }

        TextBox AddRow(string text, ref int y)
        {
            // y is advanced before placing, so the first row sits at 32, below the radio buttons
            // at 8.
            y += 24;
            Controls.Add(new Label() { Text = text, Location = new System.Drawing.Point(3, y + 3), AutoSize = true });
            // The name drops spaces and slashes: "TSP host 2" becomes "m_TSPhost2".
            TextBox box = new TextBox() { Name = "m_" + text.Replace(" ", "").Replace("/", ""), Location = new System.Drawing.Point(135, y), Size = new System.Drawing.Size(150, 20) };
            Controls.Add(box);
            return box;
        }

        void UpdateInterfaceFields()
        {
            m_SerialPort.Enabled = m_SerialRadio.Checked;
            m_TerminalIp.Enabled = !m_SerialRadio.Checked;
            m_TerminalPort.Enabled = !m_SerialRadio.Checked;
        }

        public override void LoadFromObject()
        {
            m_SerialRadio.Checked = m_Instance.Interface.IsSerialConnection;
            m_IpRadio.Checked = !m_Instance.Interface.IsSerialConnection;
            m_SerialPort.Text = m_Instance.Interface.SerialPortNo;
            m_TerminalIp.Text = m_Instance.Interface.IpAddress;
            m_TerminalPort.Text = m_Instance.Interface.TcpPort;
            m_TspId.Text = m_Instance.Tsp.TspId;
            m_TspPassword.Text = m_Instance.Tsp.TspPassword;
            m_TspIp.Text = m_Instance.Tsp.TspIp;
            m_TspPort.Text = m_Instance.Tsp.TspPort;
            m_TspIp2.Text = m_Instance.Tsp.TspIp2;
            m_TspPort2.Text = m_Instance.Tsp.TspPort2;
            m_MaxDspLength.Text = m_Instance.MaxDspLength;
            m_NbrRow.Text = m_Instance.NbrRow;
            m_DspTimer.Text = m_Instance.DspTimer;
            m_DataProtectionLevel.Text = m_Instance.DataProtectionLevel;
            m_DllId.Text = m_Instance.DllId;
            // Called directly because setting Checked to the value it already has raises no
            // CheckedChanged.
            UpdateInterfaceFields();
        }

        public override void SaveToObject()
        {
            if (!m_Initialized)
                return;
            m_Instance.Interface.IsSerialConnection = m_SerialRadio.Checked;
            m_Instance.Interface.SerialPortNo = m_SerialPort.Text;
            m_Instance.Interface.IpAddress = m_TerminalIp.Text;
            m_Instance.Interface.TcpPort = m_TerminalPort.Text;
            m_Instance.Tsp.TspId = m_TspId.Text;
            m_Instance.Tsp.TspPassword = m_TspPassword.Text;
            m_Instance.Tsp.TspIp = m_TspIp.Text;
            m_Instance.Tsp.TspPort = m_TspPort.Text;
            m_Instance.Tsp.TspIp2 = m_TspIp2.Text;
            m_Instance.Tsp.TspPort2 = m_TspPort2.Text;
            m_Instance.MaxDspLength = m_MaxDspLength.Text;
            m_Instance.NbrRow = m_NbrRow.Text;
            m_Instance.DspTimer = m_DspTimer.Text;
            m_Instance.DataProtectionLevel = m_DataProtectionLevel.Text;
            // Every save marks the instance out of sync, even when no field changed.
            m_Instance.IsOutOfSyncWithSimon = true;
        }
    }
}
