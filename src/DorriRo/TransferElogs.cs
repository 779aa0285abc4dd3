/*
 * Dialog that lists one TspId's logs and asks SimonCom to transfer or fetch the selected ones.
 * MyShowDialog sends the list request before opening modally. Replies come in through
 * DisplayAvailableLogs, DisplayTransferLogResult and ViewFileData, which report progress in the
 * status box. Transfer and view requests share one XML shape: FileTransfer holding TspId and a
 * Filenames list with one FileName per selected item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;

namespace DorriRo
{
    public partial class TransferElogs : Form
    {
        private string m_TspId;
        /// <summary>
        /// One window per filename, so several fetched chunks of the same file append to the same
        /// window.
        /// </summary>
        private Dictionary<string, LogViewWindow> m_LogViews = new Dictionary<string, LogViewWindow>();
        private SimonCom m_SimonCom;

        public TransferElogs( string tspId, SimonCom simonCom )
        {
            InitializeComponent();
			m_TspId = tspId;
			m_SimonCom = simonCom;
        }

        private void m_CloseButton_Click( object sender, EventArgs e )
        {
            Close();
        }

        private void m_TransferButton_Click( object sender, EventArgs e )
        {
			if( m_AvalibleLogs.SelectedItems.Count == 0 )
			{
				m_CurrentStatus.AppendText( "No log file selected. Please select one or more logs and try again\n" );
				return;
			}

            m_CurrentStatus.AppendText( "Transferring log(s) to server...\n" );
            XElement transferLogsElement = new XElement( "FileTransfer" );
            transferLogsElement.Add( new XElement( "TspId", m_TspId ) );
            XElement filenames = new XElement( "Filenames" );
            // Item Name holds the file name set in DisplayAvailableLogs.
            foreach( ListViewItem lvi in m_AvalibleLogs.SelectedItems )
            {
                filenames.Add( new XElement( "FileName", lvi.Name ) );
            }
            transferLogsElement.Add( filenames );
            m_SimonCom.SendTransferLogsToServerCommand( transferLogsElement );
        }

        internal void MyShowDialog( MainForm mainForm )
        {
            // Sent before ShowDialog, which blocks until the dialog closes. Meanwhile the status
            // box shows the designer's fetching text.
            m_SimonCom.SendGetAvailableLogsCommand( m_TspId );
            ShowDialog( ( IWin32Window )mainForm );
        }

        internal void DisplayAvailableLogs( List<string> logList )
        {
			// Clearing first means a repeated reply replaces the list rather than adding
			// duplicates.
			m_AvalibleLogs.Items.Clear();
            foreach( string logFile in logList )
            {
                ListViewItem item = new ListViewItem();
				item.Text = logFile;
                item.Name = logFile;
				m_AvalibleLogs.Items.Add( item );
            }
            m_CurrentStatus.AppendText( "Available log files fetched\n" );
        }

        internal void DisplayTransferLogResult( List<TransferLogResult> results )
        {
            foreach( var result in results )
            {
                // Only the exact string OK counts as success; any other value prints the Error
                // text.
                if( result.Result == "OK" )
                {
                    m_CurrentStatus.AppendText( result.Filename + " transferred OK\n" );
                }
                else
                {
                    m_CurrentStatus.AppendText( result.Filename + " failed to transfer (" + result.Error + ")\n" );
                }
            }
        }

        private void m_ViewLogButton_Click( object sender, EventArgs e )
        {
			// Emptying the map on each request makes the coming chunks open fresh windows, even
			// for files already shown.
			m_LogViews.Clear();
			if( m_AvalibleLogs.SelectedItems.Count == 0 )
			{
				m_CurrentStatus.AppendText( "No log file selected. Please select one or more log files and try again\n" );
				return;
			}
			m_CurrentStatus.AppendText( "Viewing log(s)\n" );

			XElement fetchFilesElement = new XElement( "FileTransfer" );
			fetchFilesElement.Add( new XElement( "TspId", m_TspId ) );
			XElement filenames = new XElement( "Filenames" );
			foreach( ListViewItem lvi in m_AvalibleLogs.SelectedItems )
			{
				filenames.Add( new XElement( "FileName", lvi.Name ) );
			}
			fetchFilesElement.Add( filenames );

			m_SimonCom.SendFetchFilesCommand( fetchFilesElement );
			
        }

        /// <summary>
        /// Handles one reply chunk, and a reply without TextFile/Filename is dropped. For example,
        /// a first chunk for a.log opens and shows a window and appends its Line values, and a
        /// later chunk whose Eof is exactly true reports completion and calls SetEof.
        /// </summary>
        internal void ViewFileData( XElement element )
        {
			string filename = XElementHelper.GetElementValue( element, new List<string> { "TextFile", "Filename" }, "" );
			if( filename == "" )
			{
				return;
			}
			if( !m_LogViews.ContainsKey( filename ) )
			{
				m_LogViews.Add( filename, new LogViewWindow( filename ) );
				m_LogViews[ filename ].Show();
			}
            var logView = m_LogViews[ filename ];
			if( XElementHelper.Exist( element, new List<string> { "TextFile", "FileData" } ) )
			{
				foreach( XElement line in ( element.Element( "TextFile" ).Element( "FileData" ).Elements( "Line" ) ) )
				{
					logView.AppendLine( line.Value );
				}
				logView.UpdateView();

			}

			// A missing Eof defaults to false, so only chunks that carry Eof true end the file.
			string eof = XElementHelper.GetElementValue( element, new List<string> { "TextFile", "Eof" }, "false" );
			if( eof == "true" )
			{
				m_CurrentStatus.AppendText( filename + " is retrieved in full\n" );
				logView.SetEof();
			}
        }
    }
}
