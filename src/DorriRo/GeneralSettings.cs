/*
 * Edits a shared GeneralSettingData object's Elog IP, Elog port and working directory. The
 * constructor loads the data into the text boxes, then hooks the nested controls so each later
 * edit copies all three fields back, flags the data OutOfSyncWithSimon, enables the update button
 * and raises m_ControlChanged. Clicking that button disables it and raises m_UpdateRequested. The
 * field handlers only recolor the boxes, so invalid text is still saved.
 */
using System.Windows.Forms;
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;
using DorriRo.Source.Client.Common;

namespace DorriRo
{
    public partial class GeneralSettings : MyUserControl
    {
        /// <summary>
        /// Stays false until the constructor ends, which keeps SaveToObject a no-op while the
        /// initial values are loaded.
        /// </summary>
        bool m_Initialized;

        GeneralSettingData m_Settingdata;

        public event EventHandler m_ControlChanged;
        public event EventHandler m_UpdateRequested;
        /// <summary>
        /// Data is loaded before the change handlers are attached, so the first load neither saves
        /// nor flags the data. The button stays enabled only if the data is already out of sync.
        /// </summary>
        public GeneralSettings( GeneralSettingData SettingData )
        {
            InitializeComponent();
            m_Settingdata = SettingData;
            LoadFromObject();
            SetFormStateChangeHandlers( this );
            m_Initialized = true;
            if( !m_Settingdata.OutOfSyncWithSimon )
            {
                m_UpdateGeneralSettings.Enabled = false;
            }
        }

        /// <summary>
        /// Recurses depth first, so text boxes inside tab pages and group boxes are reached. Every
        /// Control has TextChanged, so each visited control gets that handler, added after the
        /// designer-wired ones.
        /// </summary>
        void SetFormStateChangeHandlers( Control parent )
        {
            foreach( Control control in parent.Controls )
            {
                var textChangedEvent = control.GetType().GetEvent( "TextChanged" );
                if( textChangedEvent != null )
                {
                    textChangedEvent.AddEventHandler( control, new EventHandler( ControlStateChanged ) );
                }
                var valueChangedEvent = control.GetType().GetEvent( "ValueChanged" );
                if( valueChangedEvent != null )
                {
                    valueChangedEvent.AddEventHandler( control, new EventHandler( ControlStateChanged ) );
                }
                var checkChangedEvent = control.GetType().GetEvent( "CheckedChanged" );
                if( checkChangedEvent != null )
                {
                    checkChangedEvent.AddEventHandler( control, new EventHandler( ControlStateChanged ) );
                }
                if( control.Controls.Count > 0 )
                {
                    SetFormStateChangeHandlers( control );
                }
            }
        }

        private void ControlStateChanged( object sender, EventArgs e)
        {
            m_UpdateGeneralSettings.Enabled = true;
            SaveToObject();
            EventHelper.Raise( m_ControlChanged, this, EventArgs.Empty );
        }


        private void m_ElogIp_TextChanged( object sender, System.EventArgs e )
        {
            Regex ipPattern = new Regex( @"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$" );
            UpdateColors( ipPattern, m_ElogIp );
        }

        public override void Refresh()
        {
            if( !m_Settingdata.OutOfSyncWithSimon )
            {
                m_UpdateGeneralSettings.Enabled = false;
            }
            else
            {
                m_UpdateGeneralSettings.Enabled = true;
            }
            base.Refresh();
        }

        public override void SaveToObject()
        {
            if( !m_Initialized )
            {
                return;
            }

            m_Settingdata.ElogData.Ip = m_ElogIp.Text;
            m_Settingdata.ElogData.Port = m_ElogPort.Text;
            m_Settingdata.WorkingDirectory = m_WorkingDirectory.Text;
            m_Settingdata.OutOfSyncWithSimon = true;
        }

        public override void LoadFromObject()
        {
            m_ElogIp.Text = m_Settingdata.ElogData.Ip;
            m_ElogPort.Text = m_Settingdata.ElogData.Port;
            m_WorkingDirectory.Text = m_Settingdata.WorkingDirectory;
        }


        private void m_ElogPort_TextChanged( object sender, System.EventArgs e )
        {
            // Accepts 1 to 65535 with no leading zero. For example, 65535 matches the first
            // branch, 65536 fails every branch, and 0 and 080 fail because the first digit must be
            // 1 to 9.
            Regex port = new Regex( @"^(6553[0-5]|655[0-2]\d|65[0-4]\d{2}|6[0-4]\d{3}|[1-5]\d{4}|[1-9]\d{0,3})$" );
            UpdateColors( port, m_ElogPort );
        }

        private void m_UpdateGeneralSettings_Click( object sender, System.EventArgs e )
        {
            // Disabled before raising the event. Only the next edit or Refresh enables it again.
            m_UpdateGeneralSettings.Enabled = false;
            EventHelper.Raise( m_UpdateRequested, this, EventArgs.Empty );
        }

        private void m_PickWorkingDir_Click( object sender, System.EventArgs e )
        {
            if( m_DirPicker.ShowDialog() == DialogResult.OK )
            {
                m_WorkingDirectory.Text = m_DirPicker.SelectedPath;
            }
        }

        /// <summary>
        /// Empty text contains no invalid characters and shows white. The first invalid character
        /// found turns the box orange-red and ends the scan.
        /// </summary>
        private void m_WorkingDirectory_TextChanged( object sender, System.EventArgs e )
        {
            char[] invalidChars = Path.GetInvalidPathChars();
            foreach( char c in invalidChars )
            {
                if( m_WorkingDirectory.Text.Contains( c ) )
                {
                    UpdateColors( false, m_WorkingDirectory );
                    return;
                }
            }
            UpdateColors( true, m_WorkingDirectory );

        }
    }
}
