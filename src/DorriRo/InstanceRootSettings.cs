/*
 * Lists instances by tree name and turns button clicks into events that listeners receive through
 * EventHelper. Each list item stores its instance uid as a string in Name. The delete, diagnose
 * and maintenance handlers copy the Names of the selected items into the request's UidList and
 * pass the request as the event argument. The add event carries EventArgs.Empty. The control keeps
 * the caller's list object, so Refresh rebuilds the view from whatever that list holds at the
 * time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorriRo.Source.Client.Common;

namespace DorriRo
{
   public class InstanceRootSettings : UserControl
   {
      public event EventHandler m_AddNewInstanceEvent;
      public event EventHandler m_DeleteInstancesEvent;
      public event EventHandler m_DiagnoseInstancesEvent;
      public event EventHandler m_MaintenanceInstancesEvent;

      /// <summary>
      /// Same list object the constructor received, not a copy, so changes made by the caller show
      /// up on the next Refresh.
      /// </summary>
      List<Instance> m_AllInstances;

      private IContainer components;
      private Button m_AddNewInstance;
      private Button m_RemoveInstances;
      private ListView m_InstanceSelector;
      private Button m_Diagnose;
      private Button m_Maintenance;

      public InstanceRootSettings(List<Instance> allInstances)
      {
         InitializeComponent();

         m_AllInstances = allInstances;

         PopulateInstanceSelector();
      }

      private void PopulateInstanceSelector()
      {
         // Clearing first lets repeated calls rebuild the list without duplicate rows.
         m_InstanceSelector.Clear();

         foreach (Instance instance in m_AllInstances)
         {
            ListViewItem item = new ListViewItem();
            item.Text = instance.GetTreeName();
            // The handlers read the uid back from Name, so this string is what listeners receive.
            item.Name = instance.GetUid().ToString();
            m_InstanceSelector.Items.Add(item);
         }
      }

      private void m_AddNewInstance_Click(object sender, EventArgs e)
      {
         EventHelper.Raise(m_AddNewInstanceEvent, this, EventArgs.Empty);
      }

      private void m_RemoveInstances_Click(object sender, EventArgs e)
      {
         // Only delete checks for an empty selection and asks for confirmation; diagnose and
         // maintenance raise their events even with an empty UidList.
         if (m_InstanceSelector.SelectedItems.Count == 0)
         {
            MessageBox.Show("No instances selected");
            return;
         }

         DialogResult Ok = MessageBox.Show("Are you sure you wish to delete the selected instances. This operation cannot be undone",
                              "Confirm delete", MessageBoxButtons.OKCancel);

         if (Ok == DialogResult.Cancel)
         {
            return;
         }

         DeleteRequest request = new DeleteRequest();

         foreach (ListViewItem item in m_InstanceSelector.SelectedItems)
         {
            request.UidList.Add(item.Name);
         }

         EventHelper.Raise(m_DeleteInstancesEvent, this, request);
      }

      public override void Refresh()
      {
         // The list is rebuilt before the base redraw so the repaint shows the current instances.
         PopulateInstanceSelector();
         base.Refresh();
      }

      private void m_Diagnose_Click(object sender, EventArgs e)
      {
         DiagnoseRequest request = new DiagnoseRequest();

         foreach (ListViewItem item in m_InstanceSelector.SelectedItems)
         {
            request.UidList.Add(item.Name);
         }

         EventHelper.Raise(m_DiagnoseInstancesEvent, this, request);
      }

      private void m_Maintenance_Click(object sender, EventArgs e)
      {
         // The maintenance button is visible, while the diagnose button starts hidden in
         // InitializeComponent.
         MaintenanceRequest request = new MaintenanceRequest();

         foreach (ListViewItem item in m_InstanceSelector.SelectedItems)
         {
            request.UidList.Add(item.Name);
         }

         EventHelper.Raise(m_MaintenanceInstancesEvent, this, request);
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
         this.m_AddNewInstance = new System.Windows.Forms.Button();
         this.m_RemoveInstances = new System.Windows.Forms.Button();
         this.m_InstanceSelector = new System.Windows.Forms.ListView();
         this.m_Diagnose = new System.Windows.Forms.Button();
         this.m_Maintenance = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // m_AddNewInstance
         // 
         this.m_AddNewInstance.Location = new System.Drawing.Point(4, 307);
         this.m_AddNewInstance.Name = "m_AddNewInstance";
         this.m_AddNewInstance.Size = new System.Drawing.Size(116, 23);
         this.m_AddNewInstance.TabIndex = 0;
         this.m_AddNewInstance.Text = "Add new instance";
         this.m_AddNewInstance.UseVisualStyleBackColor = true;
         this.m_AddNewInstance.Click += new System.EventHandler(this.m_AddNewInstance_Click);
         // 
         // m_RemoveInstances
         // 
         this.m_RemoveInstances.Location = new System.Drawing.Point(3, 278);
         this.m_RemoveInstances.Name = "m_RemoveInstances";
         this.m_RemoveInstances.Size = new System.Drawing.Size(116, 23);
         this.m_RemoveInstances.TabIndex = 1;
         this.m_RemoveInstances.Text = "Remove instance(s)";
         this.m_RemoveInstances.UseVisualStyleBackColor = true;
         this.m_RemoveInstances.Click += new System.EventHandler(this.m_RemoveInstances_Click);
         // 
         // m_InstanceSelector
         // 
         this.m_InstanceSelector.FullRowSelect = true;
         this.m_InstanceSelector.HideSelection = false;
         this.m_InstanceSelector.Location = new System.Drawing.Point(4, 3);
         this.m_InstanceSelector.Name = "m_InstanceSelector";
         this.m_InstanceSelector.ShowGroups = false;
         this.m_InstanceSelector.Size = new System.Drawing.Size(115, 269);
         this.m_InstanceSelector.TabIndex = 2;
         this.m_InstanceSelector.UseCompatibleStateImageBehavior = false;
         this.m_InstanceSelector.View = System.Windows.Forms.View.List;
         // 
         // m_Diagnose
         // 
         this.m_Diagnose.Location = new System.Drawing.Point(5, 365);
         this.m_Diagnose.Name = "m_Diagnose";
         this.m_Diagnose.Size = new System.Drawing.Size(115, 23);
         this.m_Diagnose.TabIndex = 3;
         this.m_Diagnose.Text = "Diagnose...";
         this.m_Diagnose.UseVisualStyleBackColor = true;
         this.m_Diagnose.Visible = false;
         this.m_Diagnose.Click += new System.EventHandler(this.m_Diagnose_Click);
         // 
         // m_Maintenance
         // 
         this.m_Maintenance.Location = new System.Drawing.Point(5, 336);
         this.m_Maintenance.Name = "m_Maintenance";
         this.m_Maintenance.Size = new System.Drawing.Size(115, 23);
         this.m_Maintenance.TabIndex = 4;
         this.m_Maintenance.Text = "Maintenace...";
         this.m_Maintenance.UseVisualStyleBackColor = true;
         this.m_Maintenance.Click += new System.EventHandler(this.m_Maintenance_Click);
         // 
         // InstanceRootSettings
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.m_Maintenance);
         this.Controls.Add(this.m_Diagnose);
         this.Controls.Add(this.m_InstanceSelector);
         this.Controls.Add(this.m_RemoveInstances);
         this.Controls.Add(this.m_AddNewInstance);
         this.Name = "InstanceRootSettings";
         this.Size = new System.Drawing.Size(298, 403);
         this.ResumeLayout(false);
      }
   }
}
