namespace DorriRo
{
    partial class TransferElogs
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_AvalibleLogs = new System.Windows.Forms.ListView();
            this.label1 = new System.Windows.Forms.Label();
            this.m_TransferButton = new System.Windows.Forms.Button();
            this.m_CurrentStatus = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_CloseButton = new System.Windows.Forms.Button();
            this.m_ViewLogButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_AvalibleLogs
            // 
            this.m_AvalibleLogs.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.m_AvalibleLogs.Location = new System.Drawing.Point( 12, 29 );
            this.m_AvalibleLogs.Name = "m_AvalibleLogs";
            this.m_AvalibleLogs.ShowGroups = false;
            this.m_AvalibleLogs.Size = new System.Drawing.Size( 135, 345 );
            this.m_AvalibleLogs.TabIndex = 0;
            this.m_AvalibleLogs.UseCompatibleStateImageBehavior = false;
            this.m_AvalibleLogs.View = System.Windows.Forms.View.List;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 12, 13 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 72, 13 );
            this.label1.TabIndex = 1;
            this.label1.Text = "Available logs";
            // 
            // m_TransferButton
            // 
            this.m_TransferButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.m_TransferButton.Location = new System.Drawing.Point( 12, 381 );
            this.m_TransferButton.Name = "m_TransferButton";
            this.m_TransferButton.Size = new System.Drawing.Size( 169, 23 );
            this.m_TransferButton.TabIndex = 3;
            this.m_TransferButton.Text = "Transfer selected log(s) to Point";
            this.m_TransferButton.UseVisualStyleBackColor = true;
            this.m_TransferButton.Click += new System.EventHandler( this.m_TransferButton_Click );
            // 
            // m_CurrentStatus
            // 
            this.m_CurrentStatus.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.m_CurrentStatus.Location = new System.Drawing.Point( 153, 30 );
            this.m_CurrentStatus.Multiline = true;
            this.m_CurrentStatus.Name = "m_CurrentStatus";
            this.m_CurrentStatus.ReadOnly = true;
            this.m_CurrentStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_CurrentStatus.Size = new System.Drawing.Size( 343, 345 );
            this.m_CurrentStatus.TabIndex = 4;
            this.m_CurrentStatus.Text = "Fetching available logs...\r\n";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 150, 13 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 72, 13 );
            this.label2.TabIndex = 5;
            this.label2.Text = "Current status";
            // 
            // m_CloseButton
            // 
            this.m_CloseButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.m_CloseButton.Location = new System.Drawing.Point( 421, 381 );
            this.m_CloseButton.Name = "m_CloseButton";
            this.m_CloseButton.Size = new System.Drawing.Size( 75, 23 );
            this.m_CloseButton.TabIndex = 6;
            this.m_CloseButton.Text = "Close";
            this.m_CloseButton.UseVisualStyleBackColor = true;
            this.m_CloseButton.Click += new System.EventHandler( this.m_CloseButton_Click );
            // 
            // m_ViewLogButton
            // 
            this.m_ViewLogButton.Location = new System.Drawing.Point( 187, 381 );
            this.m_ViewLogButton.Name = "m_ViewLogButton";
            this.m_ViewLogButton.Size = new System.Drawing.Size( 75, 23 );
            this.m_ViewLogButton.TabIndex = 7;
            this.m_ViewLogButton.Text = "View log(s)";
            this.m_ViewLogButton.UseVisualStyleBackColor = true;
            this.m_ViewLogButton.Click += new System.EventHandler( this.m_ViewLogButton_Click );
            // 
            // TransferElogs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 508, 425 );
            this.Controls.Add( this.m_ViewLogButton );
            this.Controls.Add( this.m_CloseButton );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.m_CurrentStatus );
            this.Controls.Add( this.m_TransferButton );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.m_AvalibleLogs );
            this.Name = "TransferElogs";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Transfer ELOG(s)";
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView m_AvalibleLogs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button m_TransferButton;
        private System.Windows.Forms.TextBox m_CurrentStatus;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button m_CloseButton;
        private System.Windows.Forms.Button m_ViewLogButton;
    }
}
