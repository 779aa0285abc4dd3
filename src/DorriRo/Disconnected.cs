using System.Windows.Forms;

namespace DorriRo
{
    /// <summary>
    /// Shown in the settings area while there is no connection to Point P-KI.
    /// </summary>
    public class Disconnected : UserControl
    {
        public Disconnected()
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            label.Location = new System.Drawing.Point(8, 10);
            label.Name = "labelDisconnected";
            label.Text = "Not connected to Point P-KI";
            Controls.Add(label);
            Size = new System.Drawing.Size(400, 60);
        }
    }
}
