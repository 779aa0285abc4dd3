/*
 * Shows log lines in a virtual-mode ListView. Callers feed lines one at a time through AppendLine
 * and finish with SetEof. Each line is stored as a LogItem in m_Items, and the list view builds
 * rows on demand by calling RetrieveItemForView with an index into that list. A file name
 * containing "PCILog.log" selects a six-column audit layout and makes each LogItem parse itself as
 * an audit record; any other name gets a single column. VirtualListSize trails m_Items while
 * loading and catches up in batches, through UpdateView or through SetEof. SetEof also adds an
 * end-of-file row and enables saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DorriRo
{
   public class LogViewWindow : Form
   {
      private List<LogItem> m_Items = new List<LogItem>();
      private string filename;
      /// <summary>
      /// Set once in the constructor; both the column layout and how each LogItem is built depend
      /// on it.
      /// </summary>
      private bool m_IsAuditLog;

      private IContainer components;
      private ListView m_ListView;
      private Button m_SaveButton;
      private SaveFileDialog saveFileDialog1;

      public LogViewWindow(string filename)
      {
         InitializeComponent();

         this.filename = filename;
         this.Text = filename;

         // Case-sensitive substring test on the full name, so a path ending in PCILog.log matches
         // but a lower-case "pcilog.log" does not.
         if (filename.Contains("PCILog.log"))
         {
            // Set up audit log columns.
            ColumnHeader Column1 = new ColumnHeader();
            Column1.Text = "Time";
            Column1.Name = "Time";
            Column1.Width = 100;
            m_ListView.Columns.Add(Column1);

            Column1 = new ColumnHeader();
            Column1.Text = "Module";
            Column1.Name = "Module";
            Column1.Width = 60;
            m_ListView.Columns.Add(Column1);

            Column1 = new ColumnHeader();
            Column1.Text = "Action";
            Column1.Name = "Action";
            Column1.Width = 100;
            m_ListView.Columns.Add(Column1);

            Column1 = new ColumnHeader();
            Column1.Text = "Type";
            Column1.Name = "Type";
            Column1.Width = 60;
            m_ListView.Columns.Add(Column1);

            Column1 = new ColumnHeader();
            Column1.Text = "Result";
            Column1.Name = "Result";
            Column1.Width = 60;
            m_ListView.Columns.Add(Column1);

            Column1 = new ColumnHeader();
            Column1.Text = "File";
            Column1.Name = "File";
            Column1.Width = 300;
            m_ListView.Columns.Add(Column1);
            
            m_IsAuditLog = true;
         }
         else
         {
            // Normal log.
            // Set up normal log columns.
            ColumnHeader Column1 = new ColumnHeader();
            Column1.Text = "Log data";
            Column1.Name = "Log";
            Column1.Width = 800;
            m_ListView.Columns.Add(Column1);
         }
        
         
         // With VirtualMode on, this handler is the list view's only source of rows.
         m_ListView.RetrieveVirtualItem += RetrieveItemForView;
      }
      
      public void AppendLine(string line)
      {
         m_Items.Add(new LogItem(line, m_IsAuditLog));

         // Resizes only after more than 100 lines have arrived since the last resize, e.g. at size
         // 0 the 101st line gives 101 - 0 > 100 and the size becomes 101. Up to 100 lines can stay
         // hidden until UpdateView or SetEof runs.
         if (m_Items.Count - m_ListView.VirtualListSize > 100)
         {
            m_ListView.VirtualListSize = m_Items.Count;
         }
      }

      public void SetEof()
      {
         // One extra row past the data: with 50 items the size becomes 51, and index 50 is drawn
         // as the end-of-file marker.
         m_ListView.VirtualListSize = m_Items.Count;
         m_ListView.VirtualListSize += 1;
         // Saving is enabled only here; the button starts disabled.
         m_SaveButton.Enabled = true;
      }

      private void RetrieveItemForView(object sender, RetrieveVirtualItemEventArgs e)
      {
         int index = e.ItemIndex;

         // Only the extra row added by SetEof reaches this branch.
         if (index >= m_Items.Count)
         {
            e.Item = new ListViewItem("[End of file]");

            if (m_IsAuditLog)
            {
               // Five blank sub-items fill the remaining audit columns, so the marker row has six
               // cells like the data rows.
               e.Item.SubItems.AddRange(new string[] { "", "", "", "", "" });
            }

            return;
         }

         LogItem item = m_Items[index];

         if (m_IsAuditLog)
         {
            e.Item = new ListViewItem(item.m_AuditLogParts.Time);
            e.Item.SubItems.Add(item.m_AuditLogParts.Module);
            e.Item.SubItems.Add(item.m_AuditLogParts.Action);
            e.Item.SubItems.Add(item.m_AuditLogParts.Type);
            e.Item.SubItems.Add(item.m_AuditLogParts.Result);
            e.Item.SubItems.Add(item.m_AuditLogParts.File);
            // Only audit rows get a background colour from the item.
            e.Item.BackColor = item.GetColor();
         }
         else
         {
            e.Item = new ListViewItem(item.m_LogRecord);
         }
      }

      private void m_SaveButton_Click(object sender, EventArgs e)
      {
         saveFileDialog1.FileName = filename;
         if (saveFileDialog1.ShowDialog() != DialogResult.OK)
         {
            return;
         }
         string saveToFile = saveFileDialog1.FileName;

         // Overwrites any existing file, and ASCII encoding writes '?' for characters outside
         // ASCII.
         using (StreamWriter sw = new StreamWriter(saveToFile, false, Encoding.ASCII))
         {
            // Writes from m_Items rather than the view, so it includes lines not yet shown and
            // never writes the end-of-file marker.
            foreach (LogItem item in m_Items)
            {
               sw.WriteLine(item.GetStringForFile());
            }

            sw.Flush();
         }
      }


      internal void UpdateView()
      {
         // Sets the size to exactly the stored count, so no end-of-file row appears after this
         // call.
         m_ListView.VirtualListSize = m_Items.Count;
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
         this.m_ListView = new System.Windows.Forms.ListView();
         this.m_SaveButton = new System.Windows.Forms.Button();
         this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
         this.SuspendLayout();
         // 
         // m_ListView
         // 
         this.m_ListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.m_ListView.FullRowSelect = true;
         this.m_ListView.Location = new System.Drawing.Point(12, 12);
         this.m_ListView.Name = "m_ListView";
         this.m_ListView.Size = new System.Drawing.Size(1015, 451);
         this.m_ListView.TabIndex = 0;
         this.m_ListView.UseCompatibleStateImageBehavior = false;
         this.m_ListView.View = System.Windows.Forms.View.Details;
         this.m_ListView.VirtualMode = true;
         // 
         // m_SaveButton
         // 
         this.m_SaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.m_SaveButton.Enabled = false;
         this.m_SaveButton.Location = new System.Drawing.Point(12, 469);
         this.m_SaveButton.Name = "m_SaveButton";
         this.m_SaveButton.Size = new System.Drawing.Size(75, 23);
         this.m_SaveButton.TabIndex = 1;
         this.m_SaveButton.Text = "Save to file";
         this.m_SaveButton.UseVisualStyleBackColor = true;
         this.m_SaveButton.Click += new System.EventHandler(this.m_SaveButton_Click);
         // 
         // saveFileDialog1
         // 
         this.saveFileDialog1.DefaultExt = "txt";
         this.saveFileDialog1.Filter = "Log files (*.log)|*.log";
         // 
         // LogViewWindow
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(1039, 503);
         this.Controls.Add(this.m_SaveButton);
         this.Controls.Add(this.m_ListView);
         this.Name = "LogViewWindow";
         this.Text = "LogViewWindow";
         this.ResumeLayout(false);
      }
   }
}
