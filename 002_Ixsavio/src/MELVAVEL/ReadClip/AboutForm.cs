/* *******************************************************************
 * 
 * AboutForm
 * 
 * -------------------------------------------------------------------
 * 
 * Change History
 * 
 * 15/02/2013  Changed release version number from 1.5 to 1.6
 * 
 * 04/04/2013  Changed release version number from 1.6 to 1.7
 * 
 * 13/05/2013  Changed release version number from 1.7 to 1.8
 * 
 * 23/11/2013  Changed release version number from 1.8 to 1.9
 * 
 * 17/03/2014  Changed release version number from 1.9 to 1.10
 * 
 * 14/05/2014  Changed release version number from 1.10 to 1.11
 * 
 * 10/06/2014  Changed release version number from 1.11 to 1.12
 * 
 * *******************************************************************/

using System;
using System.Windows.Forms;

namespace MELVAVEL.ReadClip
{
    public partial class AboutForm : Form
    {
        const string strVersion      = "Version ";
        /// <summary>
        /// Bump this and strSoftwareDate together for each release.
        /// </summary>
        const string strSoftwareNumber = "1.12";
        const string strSoftwareDate = "10/06/2014";

        public AboutForm()
        {
            InitializeComponent();
            // Overwrites the designer's placeholder text, so the constants here are what the
            // dialog shows; the literal repeats strVersion, so changing only that constant changes
            // nothing on screen.
            labelVersion.Text = "Version " + strSoftwareNumber;
            labelSWdate.Text = strSoftwareDate;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // OK only closes the form; no DialogResult is set.
            Close();
        }
    }
}
