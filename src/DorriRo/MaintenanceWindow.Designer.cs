namespace DorriRo
{
    partial class MaintenanceWindow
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
            this.m_SendSF = new System.Windows.Forms.Button();
            this.m_EmptySF = new System.Windows.Forms.Button();
            this.m_HostLogon = new System.Windows.Forms.Button();
            this.m_Worker = new System.ComponentModel.BackgroundWorker();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.m_SaveSfDialog = new System.Windows.Forms.SaveFileDialog();
            this.checkBoxAdvanced = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelSendingSF = new System.Windows.Forms.Label();
            this.pictureBoxSF = new System.Windows.Forms.PictureBox();
            this.m_LabelSimonCommunication = new System.Windows.Forms.Label();
            this.pictureBox_SimonStatus = new System.Windows.Forms.PictureBox();
            this.m_LabelCommunication = new System.Windows.Forms.Label();
            this.pictureBox_terminalConnection = new System.Windows.Forms.PictureBox();
            this.m_LabelParam = new System.Windows.Forms.Label();
            this.m_LabelFinancial = new System.Windows.Forms.Label();
            this.pictureBox_paramStatus = new System.Windows.Forms.PictureBox();
            this.pictureBox_LogonStatus = new System.Windows.Forms.PictureBox();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.groupBoxSystemMessages = new System.Windows.Forms.GroupBox();
            this.m_SystemMessages = new System.Windows.Forms.TextBox();
            this.groupBoxTerminalView = new System.Windows.Forms.GroupBox();
            this.m_TerminalCancel = new System.Windows.Forms.Button();
            this.m_TerminalOk = new System.Windows.Forms.Button();
            this.m_TerminalText = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelOutcome = new System.Windows.Forms.Label();
            this.m_Output = new System.Windows.Forms.TextBox();
            this.m_LabelTitle = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelAction = new System.Windows.Forms.Label();
            this.buttonExit = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.Abort = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimonStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_terminalConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_paramStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LogonStatus)).BeginInit();
            this.panelAdvanced.SuspendLayout();
            this.groupBoxSystemMessages.SuspendLayout();
            this.groupBoxTerminalView.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_SendSF
            // 
            this.m_SendSF.Location = new System.Drawing.Point(2, 63);
            this.m_SendSF.Name = "m_SendSF";
            this.m_SendSF.Size = new System.Drawing.Size(116, 23);
            this.m_SendSF.TabIndex = 3;
            this.m_SendSF.Text = "Send and delete S&&F";
            this.toolTip.SetToolTip(this.m_SendSF, "Used to send SF to support and thereafter to delete SF");
            this.m_SendSF.UseVisualStyleBackColor = true;
            this.m_SendSF.Click += new System.EventHandler(this.button1_Click);
            // 
            // m_EmptySF
            // 
            this.m_EmptySF.Location = new System.Drawing.Point(0, 176);
            this.m_EmptySF.Name = "m_EmptySF";
            this.m_EmptySF.Size = new System.Drawing.Size(106, 23);
            this.m_EmptySF.TabIndex = 2;
            this.m_EmptySF.Text = "Retrieve and delete S&&F log";
            this.m_EmptySF.UseVisualStyleBackColor = true;
            this.m_EmptySF.Visible = false;
            this.m_EmptySF.Click += new System.EventHandler(this.m_EmptySF_Click);
            // 
            // m_HostLogon
            // 
            this.m_HostLogon.Location = new System.Drawing.Point(2, 30);
            this.m_HostLogon.Name = "m_HostLogon";
            this.m_HostLogon.Size = new System.Drawing.Size(116, 23);
            this.m_HostLogon.TabIndex = 0;
            this.m_HostLogon.Text = "Host System Logon";
            this.toolTip.SetToolTip(this.m_HostLogon, "This will test the complete system, P-KI setup, terminal setup, parameter and fina" +
        "ncial communiction");
            this.m_HostLogon.UseVisualStyleBackColor = true;
            this.m_HostLogon.Click += new System.EventHandler(this.m_HostLogon_Click);
            // 
            // m_Worker
            // 
            this.m_Worker.WorkerReportsProgress = true;
            this.m_Worker.WorkerSupportsCancellation = true;
            this.m_Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.m_Worker_DoWork);
            this.m_Worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.m_Worker_ProgressChanged);
            this.m_Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_Worker_RunWorkerCompleted);
            // 
            // m_SaveSfDialog
            // 
            this.m_SaveSfDialog.DefaultExt = "sflog";
            this.m_SaveSfDialog.Filter = "SF files|*.sflog";
            this.m_SaveSfDialog.SupportMultiDottedExtensions = true;
            // 
            // checkBoxAdvanced
            // 
            this.checkBoxAdvanced.AutoSize = true;
            this.checkBoxAdvanced.Location = new System.Drawing.Point(3, 147);
            this.checkBoxAdvanced.Name = "checkBoxAdvanced";
            this.checkBoxAdvanced.Size = new System.Drawing.Size(137, 17);
            this.checkBoxAdvanced.TabIndex = 14;
            this.checkBoxAdvanced.Text = "Show advanced output";
            this.toolTip.SetToolTip(this.checkBoxAdvanced, "Shows terminal view and system messages");
            this.checkBoxAdvanced.UseVisualStyleBackColor = true;
            this.checkBoxAdvanced.Visible = false;
            this.checkBoxAdvanced.CheckedChanged += new System.EventHandler(this.checkBoxAdvanced_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelSendingSF);
            this.panel1.Controls.Add(this.pictureBoxSF);
            this.panel1.Controls.Add(this.m_LabelSimonCommunication);
            this.panel1.Controls.Add(this.pictureBox_SimonStatus);
            this.panel1.Controls.Add(this.m_LabelCommunication);
            this.panel1.Controls.Add(this.pictureBox_terminalConnection);
            this.panel1.Controls.Add(this.m_LabelParam);
            this.panel1.Controls.Add(this.m_LabelFinancial);
            this.panel1.Controls.Add(this.pictureBox_paramStatus);
            this.panel1.Controls.Add(this.pictureBox_LogonStatus);
            this.panel1.Location = new System.Drawing.Point(124, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(223, 158);
            this.panel1.TabIndex = 15;
            // 
            // labelSendingSF
            // 
            this.labelSendingSF.AutoSize = true;
            this.labelSendingSF.Enabled = false;
            this.labelSendingSF.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSendingSF.Location = new System.Drawing.Point(34, 127);
            this.labelSendingSF.Name = "labelSendingSF";
            this.labelSendingSF.Size = new System.Drawing.Size(84, 18);
            this.labelSendingSF.TabIndex = 23;
            this.labelSendingSF.Text = "Sending SF";
            this.toolTip.SetToolTip(this.labelSendingSF, "Status of sending SF");
            this.labelSendingSF.Visible = false;
            // 
            // pictureBoxSF
            // 
            this.pictureBoxSF.Enabled = false;
            this.pictureBoxSF.Location = new System.Drawing.Point(3, 127);
            this.pictureBoxSF.Name = "pictureBoxSF";
            this.pictureBoxSF.Size = new System.Drawing.Size(25, 25);
            this.pictureBoxSF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxSF.TabIndex = 22;
            this.pictureBoxSF.TabStop = false;
            this.pictureBoxSF.Visible = false;
            // 
            // m_LabelSimonCommunication
            // 
            this.m_LabelSimonCommunication.AutoSize = true;
            this.m_LabelSimonCommunication.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_LabelSimonCommunication.Location = new System.Drawing.Point(34, 4);
            this.m_LabelSimonCommunication.Name = "m_LabelSimonCommunication";
            this.m_LabelSimonCommunication.Size = new System.Drawing.Size(113, 18);
            this.m_LabelSimonCommunication.TabIndex = 21;
            this.m_LabelSimonCommunication.Text = "P-KI connection";
            this.toolTip.SetToolTip(this.m_LabelSimonCommunication, "Status of P-KI connection");
            // 
            // pictureBox_SimonStatus
            // 
            this.pictureBox_SimonStatus.Location = new System.Drawing.Point(3, 4);
            this.pictureBox_SimonStatus.Name = "pictureBox_SimonStatus";
            this.pictureBox_SimonStatus.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_SimonStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_SimonStatus.TabIndex = 20;
            this.pictureBox_SimonStatus.TabStop = false;
            // 
            // m_LabelCommunication
            // 
            this.m_LabelCommunication.AutoSize = true;
            this.m_LabelCommunication.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_LabelCommunication.Location = new System.Drawing.Point(34, 35);
            this.m_LabelCommunication.Name = "m_LabelCommunication";
            this.m_LabelCommunication.Size = new System.Drawing.Size(171, 18);
            this.m_LabelCommunication.TabIndex = 19;
            this.m_LabelCommunication.Text = "Terminal communication";
            this.toolTip.SetToolTip(this.m_LabelCommunication, "Status of the communication between P-KI and terminal");
            // 
            // pictureBox_terminalConnection
            // 
            this.pictureBox_terminalConnection.Location = new System.Drawing.Point(3, 35);
            this.pictureBox_terminalConnection.Name = "pictureBox_terminalConnection";
            this.pictureBox_terminalConnection.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_terminalConnection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_terminalConnection.TabIndex = 18;
            this.pictureBox_terminalConnection.TabStop = false;
            // 
            // m_LabelParam
            // 
            this.m_LabelParam.AutoSize = true;
            this.m_LabelParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_LabelParam.Location = new System.Drawing.Point(34, 66);
            this.m_LabelParam.Name = "m_LabelParam";
            this.m_LabelParam.Size = new System.Drawing.Size(183, 18);
            this.m_LabelParam.TabIndex = 17;
            this.m_LabelParam.Text = "Parameter communication";
            this.toolTip.SetToolTip(this.m_LabelParam, "Communication to the parameter server");
            // 
            // m_LabelFinancial
            // 
            this.m_LabelFinancial.AutoSize = true;
            this.m_LabelFinancial.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_LabelFinancial.Location = new System.Drawing.Point(34, 97);
            this.m_LabelFinancial.Name = "m_LabelFinancial";
            this.m_LabelFinancial.Size = new System.Drawing.Size(172, 18);
            this.m_LabelFinancial.TabIndex = 16;
            this.m_LabelFinancial.Text = "Financial communication";
            this.toolTip.SetToolTip(this.m_LabelFinancial, "Communication with the financial server");
            // 
            // pictureBox_paramStatus
            // 
            this.pictureBox_paramStatus.Location = new System.Drawing.Point(3, 66);
            this.pictureBox_paramStatus.Name = "pictureBox_paramStatus";
            this.pictureBox_paramStatus.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_paramStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_paramStatus.TabIndex = 15;
            this.pictureBox_paramStatus.TabStop = false;
            // 
            // pictureBox_LogonStatus
            // 
            this.pictureBox_LogonStatus.Location = new System.Drawing.Point(3, 97);
            this.pictureBox_LogonStatus.Name = "pictureBox_LogonStatus";
            this.pictureBox_LogonStatus.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_LogonStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_LogonStatus.TabIndex = 14;
            this.pictureBox_LogonStatus.TabStop = false;
            // 
            // panelAdvanced
            // 
            this.panelAdvanced.Controls.Add(this.groupBoxSystemMessages);
            this.panelAdvanced.Controls.Add(this.groupBoxTerminalView);
            this.panelAdvanced.Location = new System.Drawing.Point(124, 179);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(628, 257);
            this.panelAdvanced.TabIndex = 16;
            this.panelAdvanced.Visible = false;
            // 
            // groupBoxSystemMessages
            // 
            this.groupBoxSystemMessages.Controls.Add(this.m_SystemMessages);
            this.groupBoxSystemMessages.Location = new System.Drawing.Point(150, 3);
            this.groupBoxSystemMessages.Name = "groupBoxSystemMessages";
            this.groupBoxSystemMessages.Size = new System.Drawing.Size(390, 251);
            this.groupBoxSystemMessages.TabIndex = 4;
            this.groupBoxSystemMessages.TabStop = false;
            this.groupBoxSystemMessages.Text = "System messages";
            // 
            // m_SystemMessages
            // 
            this.m_SystemMessages.BackColor = System.Drawing.SystemColors.Window;
            this.m_SystemMessages.Location = new System.Drawing.Point(6, 15);
            this.m_SystemMessages.Multiline = true;
            this.m_SystemMessages.Name = "m_SystemMessages";
            this.m_SystemMessages.ReadOnly = true;
            this.m_SystemMessages.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_SystemMessages.Size = new System.Drawing.Size(378, 220);
            this.m_SystemMessages.TabIndex = 0;
            // 
            // groupBoxTerminalView
            // 
            this.groupBoxTerminalView.Controls.Add(this.m_TerminalCancel);
            this.groupBoxTerminalView.Controls.Add(this.m_TerminalOk);
            this.groupBoxTerminalView.Controls.Add(this.m_TerminalText);
            this.groupBoxTerminalView.Location = new System.Drawing.Point(3, 3);
            this.groupBoxTerminalView.Name = "groupBoxTerminalView";
            this.groupBoxTerminalView.Size = new System.Drawing.Size(141, 251);
            this.groupBoxTerminalView.TabIndex = 3;
            this.groupBoxTerminalView.TabStop = false;
            this.groupBoxTerminalView.Text = "Cashier view";
            // 
            // m_TerminalCancel
            // 
            this.m_TerminalCancel.Enabled = false;
            this.m_TerminalCancel.Location = new System.Drawing.Point(65, 212);
            this.m_TerminalCancel.Name = "m_TerminalCancel";
            this.m_TerminalCancel.Size = new System.Drawing.Size(50, 23);
            this.m_TerminalCancel.TabIndex = 2;
            this.m_TerminalCancel.Text = "Cancel";
            this.m_TerminalCancel.UseVisualStyleBackColor = true;
            this.m_TerminalCancel.Visible = false;
            // 
            // m_TerminalOk
            // 
            this.m_TerminalOk.Enabled = false;
            this.m_TerminalOk.Location = new System.Drawing.Point(6, 212);
            this.m_TerminalOk.Name = "m_TerminalOk";
            this.m_TerminalOk.Size = new System.Drawing.Size(53, 23);
            this.m_TerminalOk.TabIndex = 1;
            this.m_TerminalOk.Text = "OK";
            this.m_TerminalOk.UseVisualStyleBackColor = true;
            this.m_TerminalOk.Visible = false;
            // 
            // m_TerminalText
            // 
            this.m_TerminalText.BackColor = System.Drawing.SystemColors.Window;
            this.m_TerminalText.Location = new System.Drawing.Point(6, 15);
            this.m_TerminalText.Multiline = true;
            this.m_TerminalText.Name = "m_TerminalText";
            this.m_TerminalText.ReadOnly = true;
            this.m_TerminalText.Size = new System.Drawing.Size(126, 220);
            this.m_TerminalText.TabIndex = 0;
            this.m_TerminalText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.labelOutcome);
            this.panel3.Controls.Add(this.m_Output);
            this.panel3.Controls.Add(this.m_LabelTitle);
            this.panel3.Location = new System.Drawing.Point(390, 12);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(270, 158);
            this.panel3.TabIndex = 17;
            // 
            // labelOutcome
            // 
            this.labelOutcome.AutoSize = true;
            this.labelOutcome.Location = new System.Drawing.Point(4, 35);
            this.labelOutcome.Name = "labelOutcome";
            this.labelOutcome.Size = new System.Drawing.Size(0, 13);
            this.labelOutcome.TabIndex = 19;
            // 
            // m_Output
            // 
            this.m_Output.BackColor = System.Drawing.SystemColors.Control;
            this.m_Output.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_Output.Enabled = false;
            this.m_Output.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Output.Location = new System.Drawing.Point(16, 55);
            this.m_Output.Multiline = true;
            this.m_Output.Name = "m_Output";
            this.m_Output.ReadOnly = true;
            this.m_Output.Size = new System.Drawing.Size(251, 100);
            this.m_Output.TabIndex = 13;
            this.m_Output.TabStop = false;
            // 
            // m_LabelTitle
            // 
            this.m_LabelTitle.AutoSize = true;
            this.m_LabelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_LabelTitle.Location = new System.Drawing.Point(3, 4);
            this.m_LabelTitle.Name = "m_LabelTitle";
            this.m_LabelTitle.Size = new System.Drawing.Size(254, 20);
            this.m_LabelTitle.TabIndex = 12;
            this.m_LabelTitle.Text = "                                                 ";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel2.Controls.Add(this.Abort);
            this.panel2.Controls.Add(this.labelAction);
            this.panel2.Controls.Add(this.m_EmptySF);
            this.panel2.Controls.Add(this.buttonExit);
            this.panel2.Controls.Add(this.m_HostLogon);
            this.panel2.Controls.Add(this.m_SendSF);
            this.panel2.Controls.Add(this.checkBoxAdvanced);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(120, 437);
            this.panel2.TabIndex = 18;
            // 
            // labelAction
            // 
            this.labelAction.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAction.Location = new System.Drawing.Point(0, 0);
            this.labelAction.Name = "labelAction";
            this.labelAction.Size = new System.Drawing.Size(120, 23);
            this.labelAction.TabIndex = 16;
            this.labelAction.Text = "Select action";
            this.labelAction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonExit
            // 
            this.buttonExit.Location = new System.Drawing.Point(2, 413);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(116, 23);
            this.buttonExit.TabIndex = 15;
            this.buttonExit.Text = "Exit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.ShowAlways = true;
            this.toolTip.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTipAdvancedOutput_Popup);
            // 
            // Abort
            // 
            this.Abort.Location = new System.Drawing.Point(3, 384);
            this.Abort.Name = "Abort";
            this.Abort.Size = new System.Drawing.Size(114, 23);
            this.Abort.TabIndex = 17;
            this.Abort.Text = "Abort";
            this.Abort.UseVisualStyleBackColor = true;
            this.Abort.Click += new System.EventHandler(this.Abort_Click);
            // 
            // MaintenanceWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(669, 437);
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MaintenanceWindow";
            this.Text = "v";
            this.Load += new System.EventHandler(this.MaintenanceWindow_Load);
            this.Shown += new System.EventHandler(this.MaintenanceWindow_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SimonStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_terminalConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_paramStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LogonStatus)).EndInit();
            this.panelAdvanced.ResumeLayout(false);
            this.groupBoxSystemMessages.ResumeLayout(false);
            this.groupBoxSystemMessages.PerformLayout();
            this.groupBoxTerminalView.ResumeLayout(false);
            this.groupBoxTerminalView.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button m_EmptySF;
        private System.Windows.Forms.Button m_HostLogon;
        private System.ComponentModel.BackgroundWorker m_Worker;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private System.Windows.Forms.SaveFileDialog m_SaveSfDialog;
        private System.Windows.Forms.Button m_SendSF;
        private System.Windows.Forms.CheckBox checkBoxAdvanced;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label m_LabelSimonCommunication;
        private System.Windows.Forms.PictureBox pictureBox_SimonStatus;
        private System.Windows.Forms.Label m_LabelCommunication;
        private System.Windows.Forms.PictureBox pictureBox_terminalConnection;
        private System.Windows.Forms.Label m_LabelParam;
        private System.Windows.Forms.Label m_LabelFinancial;
        private System.Windows.Forms.PictureBox pictureBox_paramStatus;
        private System.Windows.Forms.PictureBox pictureBox_LogonStatus;
        private System.Windows.Forms.Panel panelAdvanced;
        private System.Windows.Forms.GroupBox groupBoxSystemMessages;
        private System.Windows.Forms.TextBox m_SystemMessages;
        private System.Windows.Forms.GroupBox groupBoxTerminalView;
        private System.Windows.Forms.Button m_TerminalCancel;
        private System.Windows.Forms.Button m_TerminalOk;
        private System.Windows.Forms.TextBox m_TerminalText;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox m_Output;
        private System.Windows.Forms.Label m_LabelTitle;
        private System.Windows.Forms.Label labelSendingSF;
        private System.Windows.Forms.PictureBox pictureBoxSF;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.Label labelOutcome;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label labelAction;
        private System.Windows.Forms.Button Abort;
    }
}
