namespace DorriRo
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_InstanceSelector = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_Maintenance = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Diagnose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Remove = new System.Windows.Forms.ToolStripMenuItem();
            this.m_SettingArea = new System.Windows.Forms.Panel();
            this.labelSelectInstance = new System.Windows.Forms.Label();
            this.m_MainMenu = new System.Windows.Forms.MenuStrip();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_SimonVersionLabel = new System.Windows.Forms.Label();
            this.m_PortBox = new System.Windows.Forms.TextBox();
            this.m_ConnectButton = new System.Windows.Forms.Button();
            this.m_IpBox = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.m_ConnectionInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_PanelConnected = new System.Windows.Forms.Panel();
            this.contextMenuStrip1.SuspendLayout();
            this.m_SettingArea.SuspendLayout();
            this.m_MainMenu.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.m_PanelConnected.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_InstanceSelector
            // 
            this.m_InstanceSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_InstanceSelector.ContextMenuStrip = this.contextMenuStrip1;
            this.m_InstanceSelector.HideSelection = false;
            this.m_InstanceSelector.Location = new System.Drawing.Point(3, 0);
            this.m_InstanceSelector.Name = "m_InstanceSelector";
            this.m_InstanceSelector.Size = new System.Drawing.Size(163, 513);
            this.m_InstanceSelector.TabIndex = 0;
            this.m_InstanceSelector.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_InstanceSelector_AfterSelect);
            this.m_InstanceSelector.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_InstanceSelector_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Maintenance,
            this.toolStripMenuItem_Diagnose,
            this.toolStripMenuItem_Remove,
            this.toolStripSeparator1,
            this.toolStripMenuItem_Add});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(144, 98);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // toolStripMenuItem_Add
            // 
            this.toolStripMenuItem_Add.Name = "toolStripMenuItem_Add";
            this.toolStripMenuItem_Add.Size = new System.Drawing.Size(143, 22);
            this.toolStripMenuItem_Add.Text = "Add new instance";
            this.toolStripMenuItem_Add.Click += new System.EventHandler(this.toolStripMenuItem_Add_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(140, 6);
            // 
            // toolStripMenuItem_Maintenance
            // 
            this.toolStripMenuItem_Maintenance.Name = "toolStripMenuItem_Maintenance";
            this.toolStripMenuItem_Maintenance.Size = new System.Drawing.Size(143, 22);
            this.toolStripMenuItem_Maintenance.Text = "Maintenance";
            this.toolStripMenuItem_Maintenance.Click += new System.EventHandler(this.toolStripMenuItem_Maintenance_Click);
            // 
            // toolStripMenuItem_Diagnose
            // 
            this.toolStripMenuItem_Diagnose.Name = "toolStripMenuItem_Diagnose";
            this.toolStripMenuItem_Diagnose.Size = new System.Drawing.Size(143, 22);
            this.toolStripMenuItem_Diagnose.Text = "Diagnose";
            this.toolStripMenuItem_Diagnose.Click += new System.EventHandler(this.toolStripMenuItem_Diagnose_Click);
            // 
            // toolStripMenuItem_Remove
            // 
            this.toolStripMenuItem_Remove.Name = "toolStripMenuItem_Remove";
            this.toolStripMenuItem_Remove.Size = new System.Drawing.Size(143, 22);
            this.toolStripMenuItem_Remove.Text = "Remove";
            this.toolStripMenuItem_Remove.Click += new System.EventHandler(this.toolStripMenuItem_Remove_Click);
            // 
            // m_SettingArea
            // 
            this.m_SettingArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_SettingArea.AutoScroll = true;
            this.m_SettingArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_SettingArea.Controls.Add(this.labelSelectInstance);
            this.m_SettingArea.Location = new System.Drawing.Point(174, 0);
            this.m_SettingArea.Name = "m_SettingArea";
            this.m_SettingArea.Size = new System.Drawing.Size(432, 513);
            this.m_SettingArea.TabIndex = 1;
            // 
            // labelSelectInstance
            // 
            this.labelSelectInstance.AutoSize = true;
            this.labelSelectInstance.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectInstance.Location = new System.Drawing.Point(8, 10);
            this.labelSelectInstance.Name = "labelSelectInstance";
            this.labelSelectInstance.Size = new System.Drawing.Size(240, 20);
            this.labelSelectInstance.TabIndex = 0;
            this.labelSelectInstance.Text = "Select terminal instace to the left";
            // 
            // m_MainMenu
            // 
            this.m_MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateToolStripMenuItem,
            this.quitToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.m_MainMenu.Location = new System.Drawing.Point(0, 0);
            this.m_MainMenu.Name = "m_MainMenu";
            this.m_MainMenu.Size = new System.Drawing.Size(634, 24);
            this.m_MainMenu.TabIndex = 2;
            this.m_MainMenu.Text = "menuStrip1";
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.updateToolStripMenuItem.Text = "Update";
            this.updateToolStripMenuItem.Visible = false;
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.quitToolStripMenuItem.Text = "Exit";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem1});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.aboutToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(107, 22);
            this.aboutToolStripMenuItem1.Text = "About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.m_SimonVersionLabel);
            this.groupBox1.Controls.Add(this.m_PortBox);
            this.groupBox1.Controls.Add(this.m_ConnectButton);
            this.groupBox1.Controls.Add(this.m_IpBox);
            this.groupBox1.Location = new System.Drawing.Point(13, 28);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(609, 60);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Connection";
            // 
            // m_SimonVersionLabel
            // 
            this.m_SimonVersionLabel.AutoSize = true;
            this.m_SimonVersionLabel.Location = new System.Drawing.Point(260, 24);
            this.m_SimonVersionLabel.Name = "m_SimonVersionLabel";
            this.m_SimonVersionLabel.Size = new System.Drawing.Size(63, 13);
            this.m_SimonVersionLabel.TabIndex = 3;
            this.m_SimonVersionLabel.Text = "DummyText";
            // 
            // m_PortBox
            // 
            this.m_PortBox.Location = new System.Drawing.Point(113, 22);
            this.m_PortBox.Name = "m_PortBox";
            this.m_PortBox.Size = new System.Drawing.Size(37, 20);
            this.m_PortBox.TabIndex = 2;
            // 
            // m_ConnectButton
            // 
            this.m_ConnectButton.Location = new System.Drawing.Point(156, 19);
            this.m_ConnectButton.Name = "m_ConnectButton";
            this.m_ConnectButton.Size = new System.Drawing.Size(75, 23);
            this.m_ConnectButton.TabIndex = 0;
            this.m_ConnectButton.Text = "Connect";
            this.m_ConnectButton.UseVisualStyleBackColor = true;
            this.m_ConnectButton.Click += new System.EventHandler(this.m_ConnectButton_Click);
            // 
            // m_IpBox
            // 
            this.m_IpBox.Location = new System.Drawing.Point(6, 22);
            this.m_IpBox.Name = "m_IpBox";
            this.m_IpBox.Size = new System.Drawing.Size(100, 20);
            this.m_IpBox.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ConnectionInfo});
            this.statusStrip1.Location = new System.Drawing.Point(0, 610);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(634, 22);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // m_ConnectionInfo
            // 
            this.m_ConnectionInfo.Name = "m_ConnectionInfo";
            this.m_ConnectionInfo.Size = new System.Drawing.Size(86, 17);
            this.m_ConnectionInfo.Text = "No connection";
            // 
            // m_PanelConnected
            // 
            this.m_PanelConnected.Controls.Add(this.m_InstanceSelector);
            this.m_PanelConnected.Controls.Add(this.m_SettingArea);
            this.m_PanelConnected.Location = new System.Drawing.Point(13, 94);
            this.m_PanelConnected.Name = "m_PanelConnected";
            this.m_PanelConnected.Size = new System.Drawing.Size(609, 513);
            this.m_PanelConnected.TabIndex = 5;
            this.m_PanelConnected.Visible = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(634, 632);
            this.Controls.Add(this.m_PanelConnected);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_MainMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "Point P-KI Config";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.m_SettingArea.ResumeLayout(false);
            this.m_SettingArea.PerformLayout();
            this.m_MainMenu.ResumeLayout(false);
            this.m_MainMenu.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.m_PanelConnected.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.TreeView m_InstanceSelector;
        private System.Windows.Forms.Panel m_SettingArea;
        private System.Windows.Forms.MenuStrip m_MainMenu;
        private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button m_ConnectButton;
        private System.Windows.Forms.TextBox m_IpBox;
        private System.Windows.Forms.TextBox m_PortBox;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel m_ConnectionInfo;
        private System.Windows.Forms.Label m_SimonVersionLabel;
        private System.Windows.Forms.Panel m_PanelConnected;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Maintenance;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Diagnose;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Remove;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Add;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Label labelSelectInstance;
    }
}
