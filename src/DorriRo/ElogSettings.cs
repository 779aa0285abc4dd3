/*
 * Settings page that edits the trace and log-retention fields of an Instance. The constructor
 * fills the controls from m_Instance.Trace through LoadFromObject and only then sets
 * m_Initialized. Until then, SaveToObject does nothing and the radio handler leaves the loaded
 * trace level alone. SaveToObject writes the control values back as strings and maps the three
 * radios to "NONE", "SACI" or "SACI+TRACE". The text-change handlers only recolour fields through
 * UpdateColors; they do not stop invalid values from being saved. The transfer button raises
 * m_TransferLogViewRequested carrying the instance's OriginalTspId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DorriRo.Source.Client.Common;

namespace DorriRo
{
  public class ElogSettings : MyUserControl
  {
    Instance m_Instance;
    /// <summary>
    /// False until LoadFromObject has finished in the constructor; it guards SaveToObject and the
    /// trace-level reset in LoggingRadio_CheckedChanged.
    /// </summary>
    bool m_Initialized = false;

    public event EventHandler m_TransferLogViewRequested;

    public ElogSettings(Instance instance)
    {
      InitializeComponent();
      m_Instance = instance;
      LoadFromObject();
      m_Initialized = true;
    }

    public override void LoadFromObject()
    {
      m_TraceLevel.Text = m_Instance.Trace.TraceLevel;
      m_TraceMask.Text = m_Instance.Trace.TraceMask;
      m_DeleteLogsInNumDays.Text = m_Instance.Trace.NumDaysToSaveLogs;
      // Empty and "NONE" both select the no-logging radio. Any other unrecognised string checks no
      // radio, so the radios keep their current state.
      if(m_Instance.Trace.Logging == "NONE" || m_Instance.Trace.Logging == "")
        m_NoLoggingRadio.Checked = true;
      else if(m_Instance.Trace.Logging == "SACI")
        m_SaciLoggingRadio.Checked = true;
      else if(m_Instance.Trace.Logging == "SACI+TRACE")
        m_SaciPlusTraceLoggingRadio.Checked = true;
    }

    /// <summary>
    /// Updates the object with the current values in the form
    /// </summary>
    public override void SaveToObject()
    {
      if(!m_Initialized)
        return;
      m_Instance.Trace.TraceLevel = m_TraceLevel.Text;
      m_Instance.Trace.TraceMask = m_TraceMask.Text;
      m_Instance.Trace.NumDaysToSaveLogs = m_DeleteLogsInNumDays.Text;
      // If no radio is checked, Logging keeps its previous value.
      if(m_NoLoggingRadio.Checked)
        m_Instance.Trace.Logging = "NONE";
      else if(m_SaciLoggingRadio.Checked)
        m_Instance.Trace.Logging = "SACI";
      else if(m_SaciPlusTraceLoggingRadio.Checked)
        m_Instance.Trace.Logging = "SACI+TRACE";
    }

    #region Events

    void m_TransferElogs_Click(object sender, EventArgs e)
    {
      EventHelper.Raise(m_TransferLogViewRequested, this, new MyElogEventArgs()
      {
        TspId = m_Instance.Tsp.OriginalTspId,
      });
    }

    /// <summary>
    /// Checks if the days to save logs is a valid number
    /// </summary>
    void m_DeleteLogsInNumDays_TextChanged(object sender, EventArgs e)
    {
      int parsedValue;
      bool ret = Int32.TryParse(m_DeleteLogsInNumDays.Text, out parsedValue);
      // Accepts 1 to 365 inclusive. For example, "365" is valid, while "366", "0" and "abc" are
      // not.
      bool validDeleteLogTime = ret && (parsedValue > 0) && (parsedValue < 366);

      UpdateColors(validDeleteLogTime, m_DeleteLogsInNumDays);
    }

    /// <summary>
    /// Checks if the trace mask has the correct formatting.
    /// </summary>
    void m_TraceMask_TextChanged(object sender, EventArgs e)
    {
      // Requires exactly eight hex digits. For example, "0000FFFF" is valid, while "FFFF" and
      // "0000FFFFF" are not.
      Regex regEx = new Regex("^[0-9A-Fa-f]{8}$");
      UpdateColors(regEx, m_TraceMask);
    }

    void m_TraceLevel_SelectedIndexChanged(object sender, EventArgs e)
    {
      // This handler is also wired to TextUpdate, so typed text is checked too. The text is valid
      // only when it exactly matches one of the items O, L, M or H.
      bool valid = m_TraceLevel.Items.Contains(m_TraceLevel.Text);
      UpdateColors(valid, m_TraceLevel);
    }

    void LoggingRadio_CheckedChanged(object sender, EventArgs e)
    {
      // This also runs when LoadFromObject checks a radio. The trace level loaded just before
      // then stays; only a radio the user checks sets the level to "H" or "O".
      if(m_SaciPlusTraceLoggingRadio.Checked)
      {
        if(m_Initialized)
          m_TraceLevel.SelectedItem = "H";
        // The level and mask can be edited only in the trace mode; every other mode disables both
        // fields.
        m_TraceLevel.Enabled = true;
        m_TraceMask.Enabled = true;
      }
      else
      {
        if(m_Initialized)
          m_TraceLevel.SelectedItem = "O";
        m_TraceLevel.Enabled = false;
        m_TraceMask.Enabled = false;
      }
    }
    #endregion

    #region Windows Form Designer generated code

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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.m_DeleteLogsInNumDays = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.m_TransferElogs = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.m_TraceLevel = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.m_TraceMask = new System.Windows.Forms.TextBox();
      this.m_NoLoggingRadio = new System.Windows.Forms.RadioButton();
      this.m_SaciLoggingRadio = new System.Windows.Forms.RadioButton();
      this.m_SaciPlusTraceLoggingRadio = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 17);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(126, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Delete log files older than";
      // 
      // m_DeleteLogsInNumDays
      // 
      this.m_DeleteLogsInNumDays.Location = new System.Drawing.Point(135, 14);
      this.m_DeleteLogsInNumDays.Name = "m_DeleteLogsInNumDays";
      this.m_DeleteLogsInNumDays.Size = new System.Drawing.Size(65, 20);
      this.m_DeleteLogsInNumDays.TabIndex = 1;
      this.m_DeleteLogsInNumDays.TextChanged += new System.EventHandler(this.m_DeleteLogsInNumDays_TextChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(206, 17);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(29, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "days";
      // 
      // m_TransferElogs
      // 
      this.m_TransferElogs.Location = new System.Drawing.Point(6, 30);
      this.m_TransferElogs.Name = "m_TransferElogs";
      this.m_TransferElogs.Size = new System.Drawing.Size(130, 23);
      this.m_TransferElogs.TabIndex = 3;
      this.m_TransferElogs.Text = "Transfer/view log(s)";
      this.m_TransferElogs.UseVisualStyleBackColor = true;
      this.m_TransferElogs.Click += new System.EventHandler(this.m_TransferElogs_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.m_TransferElogs);
      this.groupBox1.Location = new System.Drawing.Point(6, 200);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(349, 82);
      this.groupBox1.TabIndex = 5;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Transfer logs";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(3, 94);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(60, 13);
      this.label3.TabIndex = 6;
      this.label3.Text = "Trace level";
      // 
      // m_TraceLevel
      // 
      this.m_TraceLevel.FormattingEnabled = true;
      this.m_TraceLevel.Items.AddRange(new object[] {
            "O",
            "L",
            "M",
            "H"});
      this.m_TraceLevel.Location = new System.Drawing.Point(119, 91);
      this.m_TraceLevel.Name = "m_TraceLevel";
      this.m_TraceLevel.Size = new System.Drawing.Size(65, 21);
      this.m_TraceLevel.TabIndex = 7;
      this.m_TraceLevel.SelectedIndexChanged += new System.EventHandler(this.m_TraceLevel_SelectedIndexChanged);
      this.m_TraceLevel.TextUpdate += new System.EventHandler(this.m_TraceLevel_SelectedIndexChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(3, 121);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(63, 13);
      this.label4.TabIndex = 8;
      this.label4.Text = "Trace mask";
      // 
      // m_TraceMask
      // 
      this.m_TraceMask.Location = new System.Drawing.Point(119, 118);
      this.m_TraceMask.Name = "m_TraceMask";
      this.m_TraceMask.Size = new System.Drawing.Size(65, 20);
      this.m_TraceMask.TabIndex = 9;
      this.m_TraceMask.TextChanged += new System.EventHandler(this.m_TraceMask_TextChanged);
      // 
      // m_NoLoggingRadio
      // 
      this.m_NoLoggingRadio.AutoSize = true;
      this.m_NoLoggingRadio.Location = new System.Drawing.Point(6, 19);
      this.m_NoLoggingRadio.Name = "m_NoLoggingRadio";
      this.m_NoLoggingRadio.Size = new System.Drawing.Size(76, 17);
      this.m_NoLoggingRadio.TabIndex = 10;
      this.m_NoLoggingRadio.TabStop = true;
      this.m_NoLoggingRadio.Text = "No logging";
      this.m_NoLoggingRadio.UseVisualStyleBackColor = true;
      this.m_NoLoggingRadio.CheckedChanged += new System.EventHandler(this.LoggingRadio_CheckedChanged);
      // 
      // m_SaciLoggingRadio
      // 
      this.m_SaciLoggingRadio.AutoSize = true;
      this.m_SaciLoggingRadio.Location = new System.Drawing.Point(6, 42);
      this.m_SaciLoggingRadio.Name = "m_SaciLoggingRadio";
      this.m_SaciLoggingRadio.Size = new System.Drawing.Size(82, 17);
      this.m_SaciLoggingRadio.TabIndex = 11;
      this.m_SaciLoggingRadio.TabStop = true;
      this.m_SaciLoggingRadio.Text = "P-KI logging";
      this.m_SaciLoggingRadio.UseVisualStyleBackColor = true;
      this.m_SaciLoggingRadio.CheckedChanged += new System.EventHandler(this.LoggingRadio_CheckedChanged);
      // 
      // m_SaciPlusTraceLoggingRadio
      // 
      this.m_SaciPlusTraceLoggingRadio.AutoSize = true;
      this.m_SaciPlusTraceLoggingRadio.Location = new System.Drawing.Point(6, 65);
      this.m_SaciPlusTraceLoggingRadio.Name = "m_SaciPlusTraceLoggingRadio";
      this.m_SaciPlusTraceLoggingRadio.Size = new System.Drawing.Size(124, 17);
      this.m_SaciPlusTraceLoggingRadio.TabIndex = 12;
      this.m_SaciPlusTraceLoggingRadio.TabStop = true;
      this.m_SaciPlusTraceLoggingRadio.Text = "P-KI + Terminal trace";
      this.m_SaciPlusTraceLoggingRadio.UseVisualStyleBackColor = true;
      this.m_SaciPlusTraceLoggingRadio.CheckedChanged += new System.EventHandler(this.LoggingRadio_CheckedChanged);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.m_NoLoggingRadio);
      this.groupBox2.Controls.Add(this.m_SaciPlusTraceLoggingRadio);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Controls.Add(this.m_SaciLoggingRadio);
      this.groupBox2.Controls.Add(this.m_TraceLevel);
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.m_TraceMask);
      this.groupBox2.Location = new System.Drawing.Point(6, 40);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(315, 154);
      this.groupBox2.TabIndex = 13;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Log level";
      // 
      // ElogSettings
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.m_DeleteLogsInNumDays);
      this.Controls.Add(this.label1);
      this.Name = "ElogSettings";
      this.Size = new System.Drawing.Size(368, 396);
      this.groupBox1.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private Label label1;
    private TextBox m_DeleteLogsInNumDays;
    private Label label2;
    private Button m_TransferElogs;
    private GroupBox groupBox1;
    private Label label3;
    private ComboBox m_TraceLevel;
    private Label label4;
    private TextBox m_TraceMask;
    private RadioButton m_NoLoggingRadio;
    private RadioButton m_SaciLoggingRadio;
    private RadioButton m_SaciPlusTraceLoggingRadio;
    private GroupBox groupBox2;
  }
}
