/*
 * Container that shows three settings pages for one Instance in tabs and tracks whether the user
 * has changed anything. The constructor adds the terminal, P-KI and log pages and keeps them in
 * m_MyControlsList. It then walks the whole control tree by reflection and hooks each TextChanged,
 * ValueChanged or CheckedChanged event to one handler. Any change makes every page save into the
 * shared Instance, enables the update button and raises m_ControlChanged. The update button
 * disables itself and raises m_UpdateRequested, and Refresh sets its enabled state from
 * IsOutOfSyncWithSimon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using DorriRo.Source.Client.Common;

namespace DorriRo
{
  public class InstanceSettings : UserControl
  {
    /// <summary>
    /// Pages that FormHasChanged asks to save, in tab order.
    /// </summary>
    List<MyUserControl> m_MyControlsList = new List<MyUserControl>();
    Instance m_Instance;
    /// <summary>
    /// Copied from the terminal page's m_NewTspIdWasSetDuringConstruction; read only by
    /// SignalIfFormChangedDuringCreation.
    /// </summary>
    bool m_FormChangedDuringCreation;

    public ElogSettings m_ElogSettings;

    /// <summary>
    /// Hooks up event handler on all controllers, when
    /// one of them changes the event m_ControlChanged will be raised.
    /// </summary>
    public event EventHandler m_ControlChanged;

    /// <summary>
    /// Handles an update request for the current instance. This will be raised if the update button is clicked
    /// </summary>
    public event EventHandler m_UpdateRequested;

    public InstanceSettings(Instance instance, List<string> usedTspIds)
    {
      InitializeComponent();

      m_Instance = instance;

      // The button starts disabled unless the instance is already out of sync.
      if(!instance.IsOutOfSyncWithSimon)
        m_UpdateNorbeNex.Enabled = false;

      var terminalInstance = new TabPage("Terminal settings");
      m_Tabs.TabPages.Add(terminalInstance);
      var terminalInstanceSettings = new TerminalInstanceSettings(instance, usedTspIds);
      MyUserControl tmpControl = terminalInstanceSettings;
      terminalInstance.Controls.Add(tmpControl);
      m_MyControlsList.Add(tmpControl);
      // A TSP id set while the terminal page was built raises no change event, because handlers
      // are not hooked yet; this flag records it for later.
      m_FormChangedDuringCreation = terminalInstanceSettings.m_NewTspIdWasSetDuringConstruction;

      var pkiInstance = new TabPage("P-KI settings");
      m_Tabs.TabPages.Add(pkiInstance);
      tmpControl = new SaciInstanceSettings(instance);
      pkiInstance.Controls.Add(tmpControl);
      m_MyControlsList.Add(tmpControl);


      var logInstance = new TabPage("Log settings");
      m_Tabs.TabPages.Add(logInstance);
      m_ElogSettings = new ElogSettings(instance);
      tmpControl = m_ElogSettings;
      logInstance.Controls.Add(tmpControl);
      m_MyControlsList.Add(tmpControl);

      // Must run after all pages are added. Controls added later would not be hooked, and values
      // loaded before this point raise no m_ControlChanged.
      SetFormStateChangeHandlers(this);
    }

    /// <summary>
    /// Returns the current state of the 'form'
    /// </summary>
    /// <returns></returns>
    public Instance GetInstanceData()
    {
      // Returns the same Instance the pages write into, not a copy.
      return m_Instance;
    }

    private void SetFormStateChangeHandlers(Control parent)
    {
      EventInfo e;
      foreach(Control child in parent.Controls)
      {
        // Reflection lets one loop hook any control type. A control that exposes more than one of
        // these events gets a handler for each, so it may signal more than once.
        e = child.GetType().GetEvent("TextChanged");
        if(e != null)
          e.AddEventHandler(child, new EventHandler(ControlStateChanged));
        e = child.GetType().GetEvent("ValueChanged");
        if(e != null)
          e.AddEventHandler(child, new EventHandler(ControlStateChanged));
        e = child.GetType().GetEvent("CheckedChanged");
        if(e != null)
          e.AddEventHandler(child, new EventHandler(ControlStateChanged));
        // Recurses into tab pages, group boxes and user controls so nested fields are hooked as
        // well.
        if(child.Controls.Count > 0)
          SetFormStateChangeHandlers(child);
      }
    }

    private void ControlStateChanged(object sender, EventArgs e)
    {
      FormHasChanged();
    }

    /// <summary>
    /// Toggles the update button and notify the MyForm
    /// </summary>
    private void FormHasChanged()
    {
      m_UpdateNorbeNex.Enabled = true;

      // Every page saves, not only the one that changed, so the Instance holds the current values
      // of all pages.
      foreach(MyUserControl control in m_MyControlsList)
        control.SaveToObject();

      EventHandler handle = m_ControlChanged;
      EventHelper.Raise(handle, this, EventArgs.Empty);
    }

    #region Events

    void m_UpdateNorbeNex_Click(object sender, EventArgs e)
    {
      EventHandler handle = m_UpdateRequested;
      // Disabled before the event is raised. It is enabled again only by a later change, or by
      // Refresh while the instance is out of sync.
      m_UpdateNorbeNex.Enabled = false;
      EventHelper.Raise(handle, this, EventArgs.Empty);
    }
    #endregion

    public override void Refresh()
    {
      if(!m_Instance.IsOutOfSyncWithSimon)
        m_UpdateNorbeNex.Enabled = false;
      else
        m_UpdateNorbeNex.Enabled = true;

      base.Refresh();
    }

    /// <summary>
    /// If the form was changed during construction method will
    /// set the state of the form to 'changed'.
    /// </summary>
    public void SignalIfFormChangedDuringCreation()
    {
      // Call after construction, once the owner has subscribed to m_ControlChanged; the
      // constructor runs before any subscriber exists.
      if(m_FormChangedDuringCreation == true)
        FormHasChanged();
    }

    #region Component Designer generated code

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
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.m_UpdateNorbeNex = new System.Windows.Forms.Button();
      this.m_Tabs = new System.Windows.Forms.TabControl();
      this.groupBox4.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox4
      // 
      this.groupBox4.Controls.Add(this.m_UpdateNorbeNex);
      this.groupBox4.Location = new System.Drawing.Point(17, 433);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Size = new System.Drawing.Size(366, 54);
      this.groupBox4.TabIndex = 4;
      this.groupBox4.TabStop = false;
      this.groupBox4.Text = "Transfer serttings";
      // 
      // m_UpdateNorbeNex
      // 
      this.m_UpdateNorbeNex.Location = new System.Drawing.Point(7, 20);
      this.m_UpdateNorbeNex.Name = "m_UpdateNorbeNex";
      this.m_UpdateNorbeNex.Size = new System.Drawing.Size(144, 23);
      this.m_UpdateNorbeNex.TabIndex = 0;
      this.m_UpdateNorbeNex.Text = "Update terminal instance";
      this.m_UpdateNorbeNex.UseVisualStyleBackColor = true;
      this.m_UpdateNorbeNex.Click += new System.EventHandler(this.m_UpdateNorbeNex_Click);
      // 
      // m_Tabs
      // 
      this.m_Tabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Tabs.Location = new System.Drawing.Point(17, 4);
      this.m_Tabs.Name = "m_Tabs";
      this.m_Tabs.SelectedIndex = 0;
      this.m_Tabs.Size = new System.Drawing.Size(366, 423);
      this.m_Tabs.TabIndex = 5;
      // 
      // InstanceSettings
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.Controls.Add(this.m_Tabs);
      this.Controls.Add(this.groupBox4);
      this.Name = "InstanceSettings";
      this.Size = new System.Drawing.Size(391, 498);
      this.groupBox4.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private GroupBox groupBox4;
    private Button m_UpdateNorbeNex;
    private TabControl m_Tabs;
  }
}
