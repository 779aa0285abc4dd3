/*
 * A modal dialog that offers retry, force or cancel and returns the chosen option to its caller.
 * ShowEcrConnectedDialog blocks in ShowDialog until one of the three button handlers stores its
 * option in SelectedOption and closes the form, then returns that value. The option starts as
 * CANCEL, so closing the form any other way reports CANCEL.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DorriRo
{
  /// <summary>
  /// Result of the dialog; CANCEL is the value when no button set another.
  /// </summary>
  public enum OptionWhenEcrConnected
  {
    RETRY,
    FORCE,
    CANCEL
  }

  public class EcrConnectedMessageBox : Form
  {
    /// <summary>
    /// Written only by the constructor and the button handlers, and read after ShowDialog returns.
    /// </summary>
    private OptionWhenEcrConnected SelectedOption { get; set; }

    /// <summary>
    /// Constructs the object and intialises the member variable.
    /// </summary>
    public EcrConnectedMessageBox()
    {
      InitializeComponent();
      // Default, so closing the form without a button click reports CANCEL.
      SelectedOption = OptionWhenEcrConnected.CANCEL;
    }

    /// <summary>
    /// Ensures text is selected when dialog box is shown.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Not quite sure why this line must be in the OnLoad and not the constructor... But the textbox doesn't
      // update the selection from the code when its only the constructor.
      textBox1.SelectionStart = textBox1.Text.Length;
      // Puts the caret at the end of the message and clears any selection, so the read-only text
      // is not shown highlighted.
      textBox1.DeselectAll();
    }

    private void m_RetryButton_Click(object sender, EventArgs e)
    {
      SelectedOption = OptionWhenEcrConnected.RETRY;
      // Close ends the modal loop in ShowDialog, so ShowEcrConnectedDialog returns the option set
      // just above.
      Close();
    }

    private void m_ForceUpdateButton_Click(object sender, EventArgs e)
    {
      SelectedOption = OptionWhenEcrConnected.FORCE;
      Close();
    }

    private void m_CancelButton_Click(object sender, EventArgs e)
    {
      SelectedOption = OptionWhenEcrConnected.CANCEL;
      Close();
    }

    /// <summary>
    /// Shows the dialog box with the owner.
    /// </summary>
    public OptionWhenEcrConnected ShowEcrConnectedDialog(IWin32Window owner) 
    {
      // Blocks until the form closes; the value read next is whatever the last clicked button
      // stored, or CANCEL.
      ShowDialog(owner);
      return SelectedOption;
    }

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EcrConnectedMessageBox));
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.m_RetryButton = new System.Windows.Forms.Button();
      this.m_ForceUpdateButton = new System.Windows.Forms.Button();
      this.m_CancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // textBox1
      // 
      this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textBox1.Location = new System.Drawing.Point(12, 12);
      this.textBox1.Multiline = true;
      this.textBox1.Name = "textBox1";
      this.textBox1.ReadOnly = true;
      this.textBox1.Size = new System.Drawing.Size(453, 74);
      this.textBox1.TabIndex = 0;
      this.textBox1.Text = resources.GetString("textBox1.Text");
      // 
      // m_RetryButton
      // 
      this.m_RetryButton.Location = new System.Drawing.Point(65, 104);
      this.m_RetryButton.Name = "m_RetryButton";
      this.m_RetryButton.Size = new System.Drawing.Size(102, 23);
      this.m_RetryButton.TabIndex = 1;
      this.m_RetryButton.Text = "Retry";
      this.m_RetryButton.UseVisualStyleBackColor = true;
      this.m_RetryButton.Click += new System.EventHandler(this.m_RetryButton_Click);
      // 
      // m_ForceUpdateButton
      // 
      this.m_ForceUpdateButton.Location = new System.Drawing.Point(173, 104);
      this.m_ForceUpdateButton.Name = "m_ForceUpdateButton";
      this.m_ForceUpdateButton.Size = new System.Drawing.Size(102, 23);
      this.m_ForceUpdateButton.TabIndex = 2;
      this.m_ForceUpdateButton.Text = "Force update";
      this.m_ForceUpdateButton.UseVisualStyleBackColor = true;
      this.m_ForceUpdateButton.Click += new System.EventHandler(this.m_ForceUpdateButton_Click);
      // 
      // m_CancelButton
      // 
      this.m_CancelButton.Location = new System.Drawing.Point(281, 104);
      this.m_CancelButton.Name = "m_CancelButton";
      this.m_CancelButton.Size = new System.Drawing.Size(102, 23);
      this.m_CancelButton.TabIndex = 3;
      this.m_CancelButton.Text = "Cancel";
      this.m_CancelButton.UseVisualStyleBackColor = true;
      this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
      // 
      // EcrConnectedMessageBox
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(478, 143);
      this.ControlBox = false;
      this.Controls.Add(this.m_CancelButton);
      this.Controls.Add(this.m_ForceUpdateButton);
      this.Controls.Add(this.m_RetryButton);
      this.Controls.Add(this.textBox1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EcrConnectedMessageBox";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ECR connected";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private TextBox textBox1;
    private Button m_RetryButton;
    private Button m_ForceUpdateButton;
    private Button m_CancelButton;
  }
}
