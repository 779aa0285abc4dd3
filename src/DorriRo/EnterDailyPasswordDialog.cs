/*
 * Shows a modal form that either collects a password (normal mode) or shows a transaction count
 * and amount and checks the typed value against a value derived from a given password (confirm
 * mode). The mode depends on m_MatchPassword, which only ShowYesNoWithPasswordDialog sets; when it
 * stays null the dialog runs in normal mode. The button handlers set m_Result and close the form,
 * and the Show methods return m_Result once ShowDialog returns. In normal mode, callers read the
 * typed text afterwards through GetPassword.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorriRo.Source.Client.OpMenu;

namespace DorriRo
{
   public class EnterDailyPasswordDialog : Form
   {
      private string m_Password = "";
      private string m_MatchPassword;

      /// <summary>
      /// Closing the form without pressing a button leaves this default, so the caller sees an
      /// aborted entry.
      /// </summary>
      private DailyPasswordResult m_Result = DailyPasswordResult.EntryAborted;

      private IContainer components;
      private Button m_Ok;
      private Button m_Cancel;
      private TextBox m_PasswordBox;
      private Label labelInfo;
      private Label labelTitle;
      private Label labelRemove;

      public EnterDailyPasswordDialog()
      {
         InitializeComponent();
      }

      private void m_Ok_Click(object sender, EventArgs e)
      {
         // An empty box counts as Cancel in both modes, giving EntryAborted rather than a
         // mismatch.
         if (m_PasswordBox.Text.Length == 0)
         {
            m_Cancel_Click(sender, e);
            return;
         }

         // In confirm mode m_Password is never set, so GetPassword keeps its initial value.
         if (m_MatchPassword != null)
         {
            // Yes/No mode.
            if (m_PasswordBox.Text == m_MatchPassword)
            {
               m_Result = DailyPasswordResult.PasswordEntered;
               Close();
            }
            else
            {
               m_Result = DailyPasswordResult.PasswordMissmatch;
               Close();
            }
         }
         else
         {
            // Normal mode.
            m_Password = m_PasswordBox.Text;
            m_Result = DailyPasswordResult.PasswordEntered;
            Close();
         }
      }

      private void m_Cancel_Click(object sender, EventArgs e)
      {
         m_Result = DailyPasswordResult.EntryAborted;
         Close();
      }

      public DailyPasswordResult ShowPasswordDialog(IWin32Window owner)
      {
         ShowDialog(owner);
         return m_Result;
      }

      /// <summary>
      /// Calculates password to match the given password and ask user to verify that the NumberOfTransactions and TotalAmount matches the transactions in the terminal
      /// to verify that the password that support gave is for the correct transactions.
      /// </summary>
      public DailyPasswordResult ShowYesNoWithPasswordDialog(IWin32Window owner, string password, string NumberOfTransactions, string TotalAmount)
      {
         // Inserts a decimal point before the last two digits, e.g. "12345" becomes "123.45";
         // inputs shorter than three characters, such as "99", are shown unchanged.
         if (TotalAmount.Length >= 3)
         {
            TotalAmount = TotalAmount.Substring(0, TotalAmount.Length-2) + "." + 
                                            TotalAmount.Substring(TotalAmount.Length - 2, 2);
         }

         labelTitle.Text = "Confirm the following information with support.";
         labelInfo.Text = NumberOfTransactions + " transactions with a value of " + TotalAmount + "\r\n\r\nIf the information is correct, " +
                           "support will supply a password to enter below.";
         m_Ok.Text = "Yes";
         m_Cancel.Text = "No";
         labelRemove.Visible = true;

         // Expected reply is the given number plus one, wrapped to four digits: "0042" gives 43
         // and then "0043", and "9999" gives 10000 % 10000 = 0 and then "0000". A non-numeric
         // password makes Convert.ToInt32 throw before the dialog appears.
         int passwordInt = Convert.ToInt32(password);
         passwordInt = (passwordInt + 1) % 10000;
         m_MatchPassword = passwordInt + "";
         m_MatchPassword = m_MatchPassword.PadLeft(4, '0');

         ShowDialog(null);
         return m_Result;
      }

      /// <summary>
      /// Holds the typed text only after OK in normal mode with a non-empty box.
      /// </summary>
      public string GetPassword()
      {
         return m_Password;
      }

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
         this.m_Ok = new System.Windows.Forms.Button();
         this.m_Cancel = new System.Windows.Forms.Button();
         this.m_PasswordBox = new System.Windows.Forms.TextBox();
         this.labelInfo = new System.Windows.Forms.Label();
         this.labelTitle = new System.Windows.Forms.Label();
         this.labelRemove = new System.Windows.Forms.Label();
         this.SuspendLayout();
         // 
         // m_Ok
         // 
         this.m_Ok.Location = new System.Drawing.Point(118, 110);
         this.m_Ok.Name = "m_Ok";
         this.m_Ok.Size = new System.Drawing.Size(75, 23);
         this.m_Ok.TabIndex = 0;
         this.m_Ok.Text = "OK";
         this.m_Ok.UseVisualStyleBackColor = true;
         this.m_Ok.Click += new System.EventHandler(this.m_Ok_Click);
         // 
         // m_Cancel
         // 
         this.m_Cancel.Location = new System.Drawing.Point(199, 110);
         this.m_Cancel.Name = "m_Cancel";
         this.m_Cancel.Size = new System.Drawing.Size(75, 23);
         this.m_Cancel.TabIndex = 1;
         this.m_Cancel.Text = "Cancel";
         this.m_Cancel.UseVisualStyleBackColor = true;
         this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
         // 
         // m_PasswordBox
         // 
         this.m_PasswordBox.Location = new System.Drawing.Point(12, 110);
         this.m_PasswordBox.Name = "m_PasswordBox";
         this.m_PasswordBox.Size = new System.Drawing.Size(100, 20);
         this.m_PasswordBox.TabIndex = 0;
         this.m_PasswordBox.UseSystemPasswordChar = true;
         // 
         // labelInfo
         // 
         this.labelInfo.AutoSize = true;
         this.labelInfo.Location = new System.Drawing.Point(12, 42);
         this.labelInfo.Name = "labelInfo";
         this.labelInfo.Size = new System.Drawing.Size(406, 26);
         this.labelInfo.TabIndex = 3;
         this.labelInfo.Text = "The daily password can be obtained from Examplecorp support.\r\nWithout the daily password you are not allowed to perform this maintenance function.";
         // 
         // labelTitle
         // 
         this.labelTitle.AutoSize = true;
         this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.labelTitle.Location = new System.Drawing.Point(12, 13);
         this.labelTitle.Name = "labelTitle";
         this.labelTitle.Size = new System.Drawing.Size(317, 18);
         this.labelTitle.TabIndex = 4;
         this.labelTitle.Text = "Enter the daily password for the terminal.";
         // 
         // labelRemove
         // 
         this.labelRemove.AutoSize = true;
         this.labelRemove.Location = new System.Drawing.Point(115, 94);
         this.labelRemove.Name = "labelRemove";
         this.labelRemove.Size = new System.Drawing.Size(175, 13);
         this.labelRemove.TabIndex = 5;
         this.labelRemove.Text = "Remove transactions from terminal?";
         this.labelRemove.Visible = false;
         // 
         // EnterDailyPasswordDialog
         // 
         this.AcceptButton = this.m_Ok;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(459, 137);
         this.Controls.Add(this.labelRemove);
         this.Controls.Add(this.labelTitle);
         this.Controls.Add(this.labelInfo);
         this.Controls.Add(this.m_PasswordBox);
         this.Controls.Add(this.m_Cancel);
         this.Controls.Add(this.m_Ok);
         this.Name = "EnterDailyPasswordDialog";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Enter Daily Password";
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
