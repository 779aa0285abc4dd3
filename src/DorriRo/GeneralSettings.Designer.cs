namespace DorriRo
{
    partial class GeneralSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer component code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_Tabs = new System.Windows.Forms.TabControl();
            this.m_MiscPage = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_PickWorkingDir = new System.Windows.Forms.Button();
            this.m_WorkingDirectory = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_ElogPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_ElogPort = new System.Windows.Forms.TextBox();
            this.m_ElogIp = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_UpdateGeneralSettings = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_DirPicker = new System.Windows.Forms.FolderBrowserDialog();
            this.m_Tabs.SuspendLayout();
            this.m_MiscPage.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.m_ElogPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Tabs
            // 
            this.m_Tabs.Controls.Add( this.m_MiscPage );
            this.m_Tabs.Controls.Add( this.m_ElogPage );
            this.m_Tabs.Location = new System.Drawing.Point( 3, 3 );
            this.m_Tabs.Name = "m_Tabs";
            this.m_Tabs.SelectedIndex = 0;
            this.m_Tabs.Size = new System.Drawing.Size( 385, 424 );
            this.m_Tabs.TabIndex = 0;
            // 
            // m_MiscPage
            // 
            this.m_MiscPage.BackColor = System.Drawing.Color.Transparent;
            this.m_MiscPage.Controls.Add( this.groupBox3 );
            this.m_MiscPage.Location = new System.Drawing.Point( 4, 22 );
            this.m_MiscPage.Name = "m_MiscPage";
            this.m_MiscPage.Padding = new System.Windows.Forms.Padding( 3 );
            this.m_MiscPage.Size = new System.Drawing.Size( 377, 398 );
            this.m_MiscPage.TabIndex = 1;
            this.m_MiscPage.Text = "Misc";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add( this.m_PickWorkingDir );
            this.groupBox3.Controls.Add( this.m_WorkingDirectory );
            this.groupBox3.Controls.Add( this.label2 );
            this.groupBox3.Location = new System.Drawing.Point( 6, 6 );
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size( 365, 52 );
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "working directory";
            // 
            // m_PickWorkingDir
            // 
            this.m_PickWorkingDir.Location = new System.Drawing.Point( 332, 15 );
            this.m_PickWorkingDir.Name = "m_PickWorkingDir";
            this.m_PickWorkingDir.Size = new System.Drawing.Size( 27, 23 );
            this.m_PickWorkingDir.TabIndex = 2;
            this.m_PickWorkingDir.Text = "...";
            this.m_PickWorkingDir.UseVisualStyleBackColor = true;
            this.m_PickWorkingDir.Click += new System.EventHandler( this.m_PickWorkingDir_Click );
            // 
            // m_WorkingDirectory
            // 
            this.m_WorkingDirectory.Location = new System.Drawing.Point( 103, 17 );
            this.m_WorkingDirectory.Name = "m_WorkingDirectory";
            this.m_WorkingDirectory.Size = new System.Drawing.Size( 228, 20 );
            this.m_WorkingDirectory.TabIndex = 1;
            this.m_WorkingDirectory.TextChanged += new System.EventHandler( this.m_WorkingDirectory_TextChanged );
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 7, 20 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 90, 13 );
            this.label2.TabIndex = 0;
            this.label2.Text = "Working directory";
            // 
            // m_ElogPage
            // 
            this.m_ElogPage.BackColor = System.Drawing.Color.Transparent;
            this.m_ElogPage.Controls.Add( this.groupBox1 );
            this.m_ElogPage.Location = new System.Drawing.Point( 4, 22 );
            this.m_ElogPage.Name = "m_ElogPage";
            this.m_ElogPage.Padding = new System.Windows.Forms.Padding( 3 );
            this.m_ElogPage.Size = new System.Drawing.Size( 377, 398 );
            this.m_ElogPage.TabIndex = 0;
            this.m_ElogPage.Text = "Elog";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.m_ElogPort );
            this.groupBox1.Controls.Add( this.m_ElogIp );
            this.groupBox1.Controls.Add( this.label1 );
            this.groupBox1.Location = new System.Drawing.Point( 6, 6 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 365, 60 );
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Elog server settings";
            // 
            // m_ElogPort
            // 
            this.m_ElogPort.Location = new System.Drawing.Point( 175, 20 );
            this.m_ElogPort.Name = "m_ElogPort";
            this.m_ElogPort.Size = new System.Drawing.Size( 40, 20 );
            this.m_ElogPort.TabIndex = 2;
            this.m_ElogPort.TextChanged += new System.EventHandler( this.m_ElogPort_TextChanged );
            // 
            // m_ElogIp
            // 
            this.m_ElogIp.Location = new System.Drawing.Point( 69, 20 );
            this.m_ElogIp.Name = "m_ElogIp";
            this.m_ElogIp.Size = new System.Drawing.Size( 100, 20 );
            this.m_ElogIp.TabIndex = 1;
            this.m_ElogIp.TextChanged += new System.EventHandler( this.m_ElogIp_TextChanged );
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 6, 23 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 57, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "IP address";
            // 
            // m_UpdateGeneralSettings
            // 
            this.m_UpdateGeneralSettings.Location = new System.Drawing.Point( 6, 19 );
            this.m_UpdateGeneralSettings.Name = "m_UpdateGeneralSettings";
            this.m_UpdateGeneralSettings.Size = new System.Drawing.Size( 141, 23 );
            this.m_UpdateGeneralSettings.TabIndex = 1;
            this.m_UpdateGeneralSettings.Text = "Update general settings";
            this.m_UpdateGeneralSettings.UseVisualStyleBackColor = true;
            this.m_UpdateGeneralSettings.Click += new System.EventHandler( this.m_UpdateGeneralSettings_Click );
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add( this.m_UpdateGeneralSettings );
            this.groupBox2.Location = new System.Drawing.Point( 7, 433 );
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size( 377, 62 );
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Transfer settings";
            // 
            // GeneralSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.groupBox2 );
            this.Controls.Add( this.m_Tabs );
            this.Name = "GeneralSettings";
            this.Size = new System.Drawing.Size( 391, 498 );
            this.m_Tabs.ResumeLayout( false );
            this.m_MiscPage.ResumeLayout( false );
            this.groupBox3.ResumeLayout( false );
            this.groupBox3.PerformLayout();
            this.m_ElogPage.ResumeLayout( false );
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.TabControl m_Tabs;
        private System.Windows.Forms.TabPage m_ElogPage;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox m_ElogIp;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_ElogPort;
        private System.Windows.Forms.Button m_UpdateGeneralSettings;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TabPage m_MiscPage;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button m_PickWorkingDir;
        private System.Windows.Forms.TextBox m_WorkingDirectory;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FolderBrowserDialog m_DirPicker;
    }
}
