/*
 * Shows a modal dialog with a message, a loading animation and a Cancel button, and reports
 * whether Cancel was pressed. The caller passes the message to the constructor, then calls
 * ShowCancelDialog, which blocks until the form closes and returns the flag set by the click
 * handler.
 */
using System;
using System.Windows.Forms;

namespace DorriRo
{
    public class CancelCurrentRequestBox : Form
    {
        private System.ComponentModel.IContainer components = null;

        private Button m_Cancel;
        private TextBox m_InfoArea;
        private PictureBox pictureBox1;
        private bool m_IsUserCancelled = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_Cancel = new Button();
            m_InfoArea = new TextBox();
            pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();

            m_Cancel.Location = new System.Drawing.Point(138, 114);
            m_Cancel.Name = "m_Cancel";
            m_Cancel.Size = new System.Drawing.Size(75, 23);
            m_Cancel.TabIndex = 1;
            m_Cancel.Text = "Cancel";
            m_Cancel.UseVisualStyleBackColor = true;
            m_Cancel.Click += new EventHandler(m_Cancel_Click);

            m_InfoArea.BorderStyle = System.Windows.Forms.BorderStyle.None;
            m_InfoArea.Location = new System.Drawing.Point(15, 12);
            m_InfoArea.Multiline = true;
            m_InfoArea.Name = "m_InfoArea";
            m_InfoArea.ReadOnly = true;
            m_InfoArea.Size = new System.Drawing.Size(320, 51);
            m_InfoArea.TabIndex = 3;
            m_InfoArea.Text = "Info here";

            pictureBox1.Image = global::DorriRo.Properties.Resources.ajax_loader;
            pictureBox1.InitialImage = null;
            pictureBox1.Location = new System.Drawing.Point(156, 69);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(37, 39);
            pictureBox1.TabIndex = 4;
            pictureBox1.TabStop = false;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(347, 148);
            ControlBox = false;
            Controls.Add(pictureBox1);
            Controls.Add(m_InfoArea);
            Controls.Add(m_Cancel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CancelCurrentRequestBox";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Operation in progress";
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }


        public CancelCurrentRequestBox(string message){
            InitializeComponent();
            m_InfoArea.Text = message;
        }

        private void m_Cancel_Click(object sender, EventArgs e){
            m_IsUserCancelled = true;
            Close();
        }

        internal bool ShowCancelDialog(IWin32Window   owner){
            this.ShowDialog(owner);
            // Stays false if the form is closed by anything other than the Cancel button.
            return m_IsUserCancelled;
        }
    }
}
