using System;
using System.Windows.Forms;

namespace DorriRo
{
    /// <summary>
    /// P-KI tab of an instance: the SACI port the ECR connects to.
    /// </summary>
    public class SaciInstanceSettings : MyUserControl
    {
        Instance m_Instance;
        bool m_Initialized;
        TextBox m_ListenPort = new TextBox();

        public SaciInstanceSettings(Instance instance)
        {
            m_Instance = instance;
            Label label = new Label() { Text = "SACI listening port", Location = new System.Drawing.Point(3, 17), AutoSize = true };
            m_ListenPort.Name = "m_ListenPort";
            m_ListenPort.Location = new System.Drawing.Point(135, 14);
            m_ListenPort.TextChanged += m_ListenPort_TextChanged;
            Controls.Add(label);
            Controls.Add(m_ListenPort);
            Size = new System.Drawing.Size(350, 380);
            LoadFromObject();
            // Set after LoadFromObject, so SaveToObject ignores calls made while the box is first
            // filled.
            m_Initialized = true;
        }

        public override void LoadFromObject()
        {
            m_ListenPort.Text = m_Instance.Saci.ListeningPort;
        }

        public override void SaveToObject()
        {
            if (!m_Initialized)
                return;
            m_Instance.Saci.ListeningPort = m_ListenPort.Text;
        }

        void m_ListenPort_TextChanged(object sender, EventArgs e)
        {
            int port;
            // The valid range is 1 to 65535. The check only recolours the box; SaveToObject saves
            // the text either way.
            UpdateColors(int.TryParse(m_ListenPort.Text, out port) && port > 0 && port < 65536, m_ListenPort);
        }
    }
}
