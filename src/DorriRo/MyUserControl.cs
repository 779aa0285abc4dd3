/*
 * Base for settings controls: empty Save and Load hooks to override, and helpers that paint a
 * control white when valid and orange-red otherwise.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;

namespace DorriRo
{

    public class MyUserControl : UserControl {

        public virtual void SaveToObject () {

        }

        public virtual void LoadFromObject () {

        }

        /// <summary>
        /// IsMatch is unanchored, so the pattern itself needs ^ and $ to test the whole text.
        /// </summary>
        protected void UpdateColors( Regex pattern, Control guiControl ) {
            UpdateColors( pattern.IsMatch( guiControl.Text ), guiControl );
        }

        protected void UpdateColors( bool condition, Control guiControl ) {
            if( condition ) {
                guiControl.BackColor = Color.White;
            } else {
                guiControl.BackColor = Color.OrangeRed;
            }
        }
    }
}
