/*
 * Lists the names of products still to install and records whether the user chose Install. A
 * caller fills the list with setPrerequisitesList, shows the form, then reads getResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EldeTix
{
    /// <summary>
    ///  Asks whether to install the listed prerequisites. getResult() is true when the user chose install.
    /// </summary>
    public partial class CustomDialog : Form
    {
        /// <summary>
        /// Starts false, so closing the window any way other than Install reads as a refusal.
        /// </summary>
        private bool result = false;

        public CustomDialog()
        {
            InitializeComponent();
        }

        public void setPrerequisitesList(List<string> argProductNames)
        {
            // Clearing first makes a repeated call replace the list instead of adding to it.
            listBoxPrerequisites.Items.Clear();
            foreach (string productName in argProductNames)
            {
                listBoxPrerequisites.Items.Add(productName);
            }
        }

        public bool getResult()
        {
            return result;
        }

        private void buttonInstall_Click(object sender, EventArgs e)
        {
            result = true;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            result = false;
            Close();
        }
    }
}
