namespace DorriRo
{
    partial class DiagnoseWindow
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
            this.m_CashierView = new System.Windows.Forms.TextBox();
            this.m_SystemMessages = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_ConnToSaci = new System.Windows.Forms.Label();
            this.m_ConnToTerminal = new System.Windows.Forms.Label();
            this.m_DownloadingParameters = new System.Windows.Forms.Label();
            this.m_PerformHostLogon = new System.Windows.Forms.Label();
            this.Progress = new System.Windows.Forms.GroupBox();
            this.m_InstallingSslCert = new System.Windows.Forms.Label();
            this.m_InstallingSslCertImage = new System.Windows.Forms.PictureBox();
            this.m_PerformHostLogonImage = new System.Windows.Forms.PictureBox();
            this.m_DownloadParamsImage = new System.Windows.Forms.PictureBox();
            this.m_ConnToTermImage = new System.Windows.Forms.PictureBox();
            this.m_ConnToSaciImage = new System.Windows.Forms.PictureBox();
            this.m_StartTest = new System.Windows.Forms.Button();
            this.m_Worker = new System.ComponentModel.BackgroundWorker();
            this.Progress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_InstallingSslCertImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PerformHostLogonImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DownloadParamsImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnToTermImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnToSaciImage)).BeginInit();
            this.SuspendLayout();
            // 
            // m_CashierView
            // 
            this.m_CashierView.Location = new System.Drawing.Point(12, 40);
            this.m_CashierView.Multiline = true;
            this.m_CashierView.Name = "m_CashierView";
            this.m_CashierView.ReadOnly = true;
            this.m_CashierView.Size = new System.Drawing.Size(167, 202);
            this.m_CashierView.TabIndex = 0;
            this.m_CashierView.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // m_SystemMessages
            // 
            this.m_SystemMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_SystemMessages.Location = new System.Drawing.Point(185, 40);
            this.m_SystemMessages.Multiline = true;
            this.m_SystemMessages.Name = "m_SystemMessages";
            this.m_SystemMessages.ReadOnly = true;
            this.m_SystemMessages.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_SystemMessages.Size = new System.Drawing.Size(505, 216);
            this.m_SystemMessages.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Cashier view";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(182, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "System messages";
            // 
            // m_ConnToSaci
            // 
            this.m_ConnToSaci.AutoSize = true;
            this.m_ConnToSaci.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ConnToSaci.Location = new System.Drawing.Point(37, 24);
            this.m_ConnToSaci.Name = "m_ConnToSaci";
            this.m_ConnToSaci.Size = new System.Drawing.Size(143, 20);
            this.m_ConnToSaci.TabIndex = 4;
            this.m_ConnToSaci.Text = "Connecting to P-KI";
            // 
            // m_ConnToTerminal
            // 
            this.m_ConnToTerminal.AutoSize = true;
            this.m_ConnToTerminal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ConnToTerminal.Location = new System.Drawing.Point(37, 55);
            this.m_ConnToTerminal.Name = "m_ConnToTerminal";
            this.m_ConnToTerminal.Size = new System.Drawing.Size(168, 20);
            this.m_ConnToTerminal.TabIndex = 5;
            this.m_ConnToTerminal.Text = "Connecting to terminal";
            // 
            // m_DownloadingParameters
            // 
            this.m_DownloadingParameters.AutoSize = true;
            this.m_DownloadingParameters.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_DownloadingParameters.Location = new System.Drawing.Point(37, 120);
            this.m_DownloadingParameters.Name = "m_DownloadingParameters";
            this.m_DownloadingParameters.Size = new System.Drawing.Size(186, 20);
            this.m_DownloadingParameters.TabIndex = 6;
            this.m_DownloadingParameters.Text = "Downloading parameters";
            // 
            // m_PerformHostLogon
            // 
            this.m_PerformHostLogon.AutoSize = true;
            this.m_PerformHostLogon.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_PerformHostLogon.Location = new System.Drawing.Point(37, 153);
            this.m_PerformHostLogon.Name = "m_PerformHostLogon";
            this.m_PerformHostLogon.Size = new System.Drawing.Size(164, 20);
            this.m_PerformHostLogon.TabIndex = 7;
            this.m_PerformHostLogon.Text = "Performing host logon";
            // 
            // Progress
            // 
            this.Progress.Controls.Add(this.m_InstallingSslCert);
            this.Progress.Controls.Add(this.m_InstallingSslCertImage);
            this.Progress.Controls.Add(this.m_PerformHostLogonImage);
            this.Progress.Controls.Add(this.m_DownloadParamsImage);
            this.Progress.Controls.Add(this.m_ConnToTermImage);
            this.Progress.Controls.Add(this.m_ConnToSaciImage);
            this.Progress.Controls.Add(this.m_ConnToSaci);
            this.Progress.Controls.Add(this.m_ConnToTerminal);
            this.Progress.Controls.Add(this.m_DownloadingParameters);
            this.Progress.Controls.Add(this.m_PerformHostLogon);
            this.Progress.Location = new System.Drawing.Point(12, 248);
            this.Progress.Name = "Progress";
            this.Progress.Size = new System.Drawing.Size(310, 188);
            this.Progress.TabIndex = 10;
            this.Progress.TabStop = false;
            this.Progress.Text = "progress";
            // 
            // m_InstallingSslCert
            // 
            this.m_InstallingSslCert.AutoSize = true;
            this.m_InstallingSslCert.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_InstallingSslCert.Location = new System.Drawing.Point(37, 86);
            this.m_InstallingSslCert.Name = "m_InstallingSslCert";
            this.m_InstallingSslCert.Size = new System.Drawing.Size(188, 20);
            this.m_InstallingSslCert.TabIndex = 17;
            this.m_InstallingSslCert.Text = "Installing SSL certificates";
            // 
            // m_InstallingSslCertImage
            // 
            this.m_InstallingSslCertImage.Location = new System.Drawing.Point(6, 81);
            this.m_InstallingSslCertImage.Name = "m_InstallingSslCertImage";
            this.m_InstallingSslCertImage.Size = new System.Drawing.Size(25, 25);
            this.m_InstallingSslCertImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_InstallingSslCertImage.TabIndex = 16;
            this.m_InstallingSslCertImage.TabStop = false;
            // 
            // m_PerformHostLogonImage
            // 
            this.m_PerformHostLogonImage.Location = new System.Drawing.Point(6, 148);
            this.m_PerformHostLogonImage.Name = "m_PerformHostLogonImage";
            this.m_PerformHostLogonImage.Size = new System.Drawing.Size(25, 25);
            this.m_PerformHostLogonImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_PerformHostLogonImage.TabIndex = 15;
            this.m_PerformHostLogonImage.TabStop = false;
            // 
            // m_DownloadParamsImage
            // 
            this.m_DownloadParamsImage.Location = new System.Drawing.Point(6, 115);
            this.m_DownloadParamsImage.Name = "m_DownloadParamsImage";
            this.m_DownloadParamsImage.Size = new System.Drawing.Size(25, 25);
            this.m_DownloadParamsImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_DownloadParamsImage.TabIndex = 14;
            this.m_DownloadParamsImage.TabStop = false;
            // 
            // m_ConnToTermImage
            // 
            this.m_ConnToTermImage.Location = new System.Drawing.Point(6, 50);
            this.m_ConnToTermImage.Name = "m_ConnToTermImage";
            this.m_ConnToTermImage.Size = new System.Drawing.Size(25, 25);
            this.m_ConnToTermImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_ConnToTermImage.TabIndex = 13;
            this.m_ConnToTermImage.TabStop = false;
            // 
            // m_ConnToSaciImage
            // 
            this.m_ConnToSaciImage.Location = new System.Drawing.Point(6, 19);
            this.m_ConnToSaciImage.Name = "m_ConnToSaciImage";
            this.m_ConnToSaciImage.Size = new System.Drawing.Size(25, 25);
            this.m_ConnToSaciImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_ConnToSaciImage.TabIndex = 12;
            this.m_ConnToSaciImage.TabStop = false;
            // 
            // m_StartTest
            // 
            this.m_StartTest.Location = new System.Drawing.Point(12, 442);
            this.m_StartTest.Name = "m_StartTest";
            this.m_StartTest.Size = new System.Drawing.Size(75, 23);
            this.m_StartTest.TabIndex = 11;
            this.m_StartTest.Text = "Start test";
            this.m_StartTest.UseVisualStyleBackColor = true;
            this.m_StartTest.Click += new System.EventHandler(this.m_StartTest_Click);
            // 
            // m_Worker
            // 
            this.m_Worker.WorkerReportsProgress = true;
            this.m_Worker.WorkerSupportsCancellation = true;
            this.m_Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.m_Worker_DoWork);
            this.m_Worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.m_Worker_ProgressChanged);
            this.m_Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_Worker_RunWorkerCompleted);
            // 
            // DiagnoseWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(706, 477);
            this.Controls.Add(this.m_StartTest);
            this.Controls.Add(this.Progress);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_SystemMessages);
            this.Controls.Add(this.m_CashierView);
            this.Name = "DiagnoseWindow";
            this.Text = "DiagnoseWindow";
            this.Progress.ResumeLayout(false);
            this.Progress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_InstallingSslCertImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PerformHostLogonImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DownloadParamsImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnToTermImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnToSaciImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox m_CashierView;
        private System.Windows.Forms.TextBox m_SystemMessages;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label m_ConnToSaci;
        private System.Windows.Forms.Label m_ConnToTerminal;
        private System.Windows.Forms.Label m_DownloadingParameters;
        private System.Windows.Forms.Label m_PerformHostLogon;
        private System.Windows.Forms.GroupBox Progress;
        private System.Windows.Forms.Button m_StartTest;
        private System.ComponentModel.BackgroundWorker m_Worker;
        private System.Windows.Forms.PictureBox m_PerformHostLogonImage;
        private System.Windows.Forms.PictureBox m_DownloadParamsImage;
        private System.Windows.Forms.PictureBox m_ConnToTermImage;
        private System.Windows.Forms.PictureBox m_ConnToSaciImage;
        private System.Windows.Forms.Label m_InstallingSslCert;
        private System.Windows.Forms.PictureBox m_InstallingSslCertImage;

    }
}
