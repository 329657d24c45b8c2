using System;
using System.Collections.Generic;
using System.Windows.Forms;

using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.forms
{
    /// <summary>
    /// Contains the UI implementation of choosing delegate's confernce on JALVOTIX's UI.
    /// </summary>
    public class FrmChooseMyConference : Form
    {
        /// <summary>
        /// Default conference index.
        /// </summary>
        internal static int DEFAULT_CONF_INDEX
        {
            // -1 means no conference was chosen. It is never a valid ConferenceList index.
            get { return -1; }
        }

        /// <summary>
        /// Initializes form instance with default values.
        /// </summary>
        /// <param name="brands">Constant field.</param>
        public FrmChooseMyConference(Constants.BRANDING brands)
        {
            // The culture is set on the whole UI thread before InitializeComponent, so the
            // resource lookups made by ApplyResources load strings and layout for that culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();

            InitializeComponent();
            brand = brands;

            FormUtils.MakeButtonsBorderTransparent(this.Controls);
            labelTitle.ForeColor = BrandConstants.BRANDED_TEXT_COLOUR;
        }

        /// <summary>
        /// Internal for show dialog.
        /// </summary>
        internal void ShowModal()
        {
            ShowDialog();
        }

        /// <summary>
        /// Specifies choose confererence mode.
        /// </summary>
        /// <param name="mode">Constant field.</param>
        internal void SetAction(ConferenceAction mode)
        {
            action = mode;
            // This is reset so ConfIndex reports no choice until the action button picks a
            // conference.
            confIndex = DEFAULT_CONF_INDEX;
            switch (action)
            {
                case ConferenceAction.JoinConference:
                case ConferenceAction.ManageConference:
                case ConferenceAction.MonitorConference:
                case ConferenceAction.CreateConference:
                    buttonAction.Text = UtilsUI.GetLocalizedValue("CHOOSE_CONFERENCE_ACTION_BUTTON_NEXT");
                    break;

                case ConferenceAction.CopyLink:
                    buttonAction.Text = UtilsUI.GetLocalizedValue("CHOOSE_CONFERENCE_ACTION_BUTTON_COPY_LINK");
                    break;

                default:
                    // An unsupported mode keeps whatever text the button already had.
                    Logger.LogWarning("The 'Choose conference' form does not support mode \"" + action.ToString() + "\"");
                    break;
            }
            // Update the form layout to use the new label size.
            FormUtils.RightAlignControlAtRuntime(buttonAction, listViewConferences);
            FormUtils.ReduceButtonDistance(buttonAction, buttonCancel);
        }
    
        /// <summary>
        /// Initialise the form fields at runtime.
        /// </summary>
        internal void InitialiseConferencesAndOwners()
        {
            // ConfIndex refers to positions in this profile's ConferenceList.
            workingProfile = OrionAdaptor.CachedProfile;

            // This must run before initialiseFilterDropDown and refreshConferencesAndOwners, since
            // both read isDelegateConferenceAvailable.
            findIfDelegateConferenceAvailable();
            DialogResult = DialogResult.Cancel;
            // The list is cleared so repeated calls do not add a second column.
            listViewConferences.Columns.Clear();
 
            // The drop-down must be filled before listing, because IsOwnerVisible reads its
            // SelectedIndex.
            initialiseFilterDropDown();

            ColumnHeader column = new ColumnHeader();
            column.Text = null;
            // The single header-less column spans the list so the full-row highlight covers its
            // width.
            column.Width = listViewConferences.ClientSize.Width;
            listViewConferences.Columns.Add(column);

            refreshConferencesAndOwners();
        }

        /// <summary>
        /// Find if delegate conference is available in the conference list.
        /// </summary>
        internal void findIfDelegateConferenceAvailable()
        {
            bool isDelegateConferenceAvailable = false;

            // When delegates are not allowed the flag stays false, even if conferences are marked
            // as delegated. The list is then shown flat, with no headings or filter.
            if (workingProfile.IsDelegatesAllowed)
            {
                foreach (Conference conf in workingProfile.ConferenceList)
                {
                    if (conf.IsDelegatedToMe)
                    {
                        isDelegateConferenceAvailable = true;
                        break;
                    }
                }
            }

            this.isDelegateConferenceAvailable = isDelegateConferenceAvailable;
        }

        /// <summary>
        /// Initialializes drop down references.
        /// </summary>
        private void initialiseFilterDropDown()
        {
            try
            {
                if (isDelegateConferenceAvailable)
                {
                    conferenceOwnerList = new List<string>();

                    // UX: first entry is "all hosts", then me, then the delegators
                    string all = UtilsUI.GetLocalizedValue("CONFERENCE_GROUP_HEADING_ALL_HOSTS");
                    
                    // Positions must line up with ownerIndex in ListConferencesAndOwners: 0 = all
                    // hosts, 1 = the user, 2 onward = DelegateList order.
                    conferenceOwnerList.Add(all);
                    
                    string me = workingProfile.User.DisplayNameUser;
                    conferenceOwnerList.Add(me);
                    
                    foreach (string displayName in workingProfile.DelegateList.DisplayNameUserList)
                    {
                        conferenceOwnerList.Add(displayName);
                    }

                    // Binding the list selects its first entry, so the dialog opens on all hosts.
                    comboBoxShowWhat.DataSource = conferenceOwnerList;
                    
                    comboBoxShowWhat.Visible = true;
                    labelShowWhat.Visible = true;
                }
                else
                {
                    comboBoxShowWhat.Visible = false;
                    labelShowWhat.Visible = false;
                }
            }
            catch(Exception ex)
            {
                // The exception is only logged. With no entries bound, SelectedIndex is -1, which
                // matches no owner, so the grouped list shows nothing.
                Logger.LogException(ex);    
            }
        }

        /// <summary>
        /// Lists all the conferences, headings etc.
        /// </summary>
        private void refreshConferencesAndOwners()
        {
            listViewConferences.Items.Clear();
            
            ListConferencesAndOwners();

            updateColumnWidths();

            int selIndex = 0;
            if(isDelegateConferenceAvailable)
            {
                // In grouped mode row 0 is a heading. A heading is only added just before a listed
                // conference, so row 1 is a conference whenever the list is not empty.
                selIndex = 1;
            }
            else
            {
                selIndex = 0;
            }

            // The list can be empty when no conference passes the filter.
            if (selIndex < listViewConferences.Items.Count)
            {
                listViewConferences.Items[selIndex].Selected = true;
            }
            // Focus goes to the list so the keyboard acts on the selected row.
            listViewConferences.Select();
        }

        /// <summary>
        /// Init the conferences to be choosen from during my (or delegate) joining/monitoring the conference.
        /// This method does not need any synchronization as being main thread.
        /// </summary>
        internal void ListConferencesAndOwners()
        {
            try
            {
                List<Conference> conferenceList = workingProfile.ConferenceList;
                string conferenceOwner = string.Empty;
                int ownerIndex = 0;

                for (int conferenceIndex = 0; conferenceIndex < conferenceList.Count; conferenceIndex++)
                {
                    Conference conference = conferenceList[conferenceIndex];

                    // This check comes before the owner check, so a skipped conference never opens
                    // a heading by itself.
                    if (action == ConferenceAction.MonitorConference && !conference.AllowMonitor)
                    {
                        continue;
                    }

                    // A heading is added each time the owner GUID differs from the previous listed
                    // conference. One owner's conferences must be adjacent to share a heading.
                    // ownerIndex is the owner's drop-down position (1 = me, then delegators) and is
                    // compared with the drop-down selection.
                    if (conference.OwnerR2UserGuid != conferenceOwner && isDelegateConferenceAvailable)
                    {
                        conferenceOwner = conference.OwnerR2UserGuid;
                        ownerIndex = conference.IsDelegatedToMe ? conferenceOwnerList.IndexOf(conference.OwnerDisplayName, 2) : 1;

                        string heading = labelShowWhat.Text + "  " + conference.OwnerDisplayName;
                        addOwnerHeadingToListView(heading, conferenceIndex, ownerIndex);
                    }
                    addConferenceToListView(conference, conferenceIndex, ownerIndex);
                }
            }
            catch (Exception ex)
            {
                // On failure the rows added so far remain in the list.
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Add owner heading to the List view.
        /// </summary>
        /// <param name="heading">Constant field.</param>
        /// <param name="conferenceIndex">Value needed for conference index.</param>
        /// <param name="ownerIndex">Value needed for owner index.</param>
        private void addOwnerHeadingToListView(string heading, int conferenceIndex, int ownerIndex)
        {
            if (!isDelegateConferenceAvailable)
            {
                return;
            }

            if (!IsOwnerVisible(ownerIndex))
            {
                return;
            }

            ListViewItem item = new ListViewItem(heading);
            item.Checked = false;
            item.Font = new System.Drawing.Font(item.Font, System.Drawing.FontStyle.Bold);
            // A heading's Tag is the ConferenceList index of its group's first conference.
            item.Tag = conferenceIndex;
            listViewConferences.Items.Add(item);
        }

        /// <summary>
        /// Add conference item into list view.
        /// </summary>
        /// <param name="conference">Constant field.</param>
        /// <param name="conferenceIndex">N/A.</param>
        /// <param name="ownerIndex">N/A.</param>
        private void addConferenceToListView(Conference conference, int conferenceIndex, int ownerIndex)
        {
            // Without delegate conferences ownerIndex stays 0, so every conference is listed
            // through the second condition.
            if (IsOwnerVisible(ownerIndex) || !isDelegateConferenceAvailable)
            {
                string indent = string.Empty;
                if (isDelegateConferenceAvailable)
                {
                    // The indent places conferences under their bold owner heading.
                    indent = "  ";
                }
                ListViewItem item = new ListViewItem(indent + conference.ConferenceName);
                // Checked marks a row as a selectable conference. Heading rows stay unchecked.
                item.Checked = true;
                item.Tag = conferenceIndex;
                listViewConferences.Items.Add(item);
            }
        }

        /// <summary>
        /// Gets owner visible.
        /// </summary>
        /// <param name="ownerIndex">N/A.</param>
        /// <returns>true if success.</returns>
        private bool IsOwnerVisible(int ownerIndex)
        {
            bool isVisible = false;
            if (isDelegateConferenceAvailable)
            {
                int selectedIndex = comboBoxShowWhat.SelectedIndex;
                // Index 0 is the all hosts entry and shows every group.
                if (selectedIndex == 0)
                {
                    isVisible = true;
                }
                else if (ownerIndex == selectedIndex)
                {
                    isVisible = true;
                }
                else
                {
                    isVisible = false;
                }
            }
            else
            {
                if (1 == ownerIndex)
                {
                    isVisible = true;
                }
            }
            return isVisible;
        }

        /// <summary>
        /// Cancel button click event handler.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes the modal dialog with Cancel. ConfIndex keeps its current value.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Done button click event handler.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void buttonAction_Click(object sender, EventArgs e)
        {
            try
            {
                int rowIndex = selectedRowIndex();
                if (DEFAULT_CONF_INDEX != rowIndex)
                {
                    // The row index differs from the conference index because of headings,
                    // filtering and skipped conferences. Tag holds the index into
                    // workingProfile.ConferenceList. For rows [heading(0), A(0), B(1), heading(2),
                    // C(2)], picking row 4 gives ConfIndex 2.
                    ListViewItem item = listViewConferences.Items[rowIndex];
                    confIndex = (int)item.Tag;
                    // Setting DialogResult on a modal form closes it. With no selection the dialog
                    // stays open.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    confIndex = DEFAULT_CONF_INDEX;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Get selected conference index.
        /// </summary>
        /// <returns>Selected Conference index.</returns>
        private int selectedRowIndex()
        {
            int rowIndex = DEFAULT_CONF_INDEX;

            ListView.SelectedIndexCollection indexCollection = listViewConferences.SelectedIndices;
            if (indexCollection.Count != 0)
            {
                // MultiSelect is off, so there is at most one selected index.
                rowIndex = indexCollection[0];
            }
            return rowIndex;
        }

        /// <summary>
        /// List view's client size changed event handler.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void listViewConferences_ClientSizeChanged(object sender, EventArgs e)
        {
            updateColumnWidths();
        }

        /// <summary>
        /// Update list view's column width to cover the all conference names.
        /// </summary>
        private void updateColumnWidths()
        {
            Logger.Log("Number of columns=" + listViewConferences.Columns.Count);
            // ClientSizeChanged can fire before InitialiseConferencesAndOwners adds the column, so
            // an empty column collection is skipped.
            if (listViewConferences.Columns.Count > 0)
            {
                // Calc the new width and set it.
                listViewConferences.Columns[0].Width = listViewConferences.ClientSize.Width;
            }
        }

        /// <summary>
        /// Mouse enter event handler for cancel button.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void buttonCancel_mouseEnter(object sender, EventArgs e)
        {
            buttonCancel.ForeColor = System.Drawing.Color.FromArgb(94, 142, 56);
        }

        /// <summary>
        /// Mouse leave event handler for cancel button.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void buttonCancel_mouseLeave(object sender, EventArgs e)
        {
            buttonCancel.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
        }

        /// <summary>
        /// Mouse enter event handler for done button.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void buttonAction_mouseEnter(object sender, EventArgs e)
        {
            buttonAction.ForeColor = System.Drawing.Color.FromArgb(94, 142, 56);
        }

        /// <summary>
        /// Mouse leave event handler for done button.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void buttonAction_mouseLeave(object sender, EventArgs e)
        {
            buttonAction.ForeColor = System.Drawing.Color.FromArgb(118, 178, 70);
        }

        /// <summary>
        /// Mouse double click event handler for list view.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void listViewConferences_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click acts like the action button. On a heading nothing happens, because
            // headings are deselected.
            buttonAction_Click(sender, e);
        }

        /// <summary>
        /// Selection changed committed event handler for combo box.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void comboBoxShowWhat_SelectionChangeComitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted is raised only for user changes, not when the DataSource is
            // bound.
            refreshConferencesAndOwners();
        }

        /// <summary>
        /// List view's selected index has chanhed event handler.
        /// </summary>
        /// <param name="sender">Object of the caller.</param>
        /// <param name="e">N/A.</param>
        private void listViewConferences_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selCollection = listViewConferences.SelectedItems;

            foreach (ListViewItem item in selCollection)
            {
                // Headings are added with Checked false, so they are deselected as soon as they
                // are picked. This fires the event again with an empty selection.
                if (item != null && !item.Checked)
                {
                    item.Selected = false;
                }
            }
        }

        /// <summary>
        /// Dispose off resources.
        /// </summary>
        /// <param name="disposing">bool parameter.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmChooseMyConference));
            this.labelTitle = new System.Windows.Forms.Label();
            this.listViewConferences = new System.Windows.Forms.ListView();
            this.pictureBoxRing2Logo = new System.Windows.Forms.PictureBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new com.nordelor.jalvotix.forms.JalvotixButton();
            this.comboBoxShowWhat = new System.Windows.Forms.ComboBox();
            this.buttonAction = new com.nordelor.jalvotix.forms.JalvotixButton();
            this.labelShowWhat = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.labelTitle.Name = "labelTitle";
            // 
            // listViewConferences
            // 
            resources.ApplyResources(this.listViewConferences, "listViewConferences");
            this.listViewConferences.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.listViewConferences.FullRowSelect = true;
            this.listViewConferences.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewConferences.HideSelection = false;
            this.listViewConferences.MultiSelect = false;
            this.listViewConferences.Name = "listViewConferences";
            this.listViewConferences.UseCompatibleStateImageBehavior = false;
            this.listViewConferences.View = System.Windows.Forms.View.Details;
            this.listViewConferences.SelectedIndexChanged += new System.EventHandler(this.listViewConferences_SelectedIndexChanged);
            this.listViewConferences.ClientSizeChanged += new System.EventHandler(this.listViewConferences_ClientSizeChanged);
            this.listViewConferences.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewConferences_MouseDoubleClick);
            // 
            // pictureBoxRing2Logo
            // 
            resources.ApplyResources(this.pictureBoxRing2Logo, "pictureBoxRing2Logo");
            this.pictureBoxRing2Logo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxRing2Logo.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxRing2Logo.Name = "pictureBoxRing2Logo";
            this.pictureBoxRing2Logo.TabStop = false;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.panelMain.Controls.Add(this.panelBottom);
            this.panelMain.Controls.Add(this.buttonCancel);
            this.panelMain.Controls.Add(this.comboBoxShowWhat);
            this.panelMain.Controls.Add(this.buttonAction);
            this.panelMain.Controls.Add(this.pictureBoxRing2Logo);
            this.panelMain.Controls.Add(this.listViewConferences);
            this.panelMain.Controls.Add(this.labelTitle);
            this.panelMain.Controls.Add(this.labelShowWhat);
            this.panelMain.Name = "panelMain";
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.panelBottom.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.buttonCancel.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(69)))));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.MouseEnter += new System.EventHandler(this.buttonCancel_mouseEnter);
            this.buttonCancel.MouseLeave += new System.EventHandler(this.buttonCancel_mouseLeave);
            // 
            // comboBoxShowWhat
            // 
            this.comboBoxShowWhat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxShowWhat, "comboBoxShowWhat");
            this.comboBoxShowWhat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.comboBoxShowWhat.FormattingEnabled = true;
            this.comboBoxShowWhat.Name = "comboBoxShowWhat";
            this.comboBoxShowWhat.SelectionChangeCommitted += new System.EventHandler(this.comboBoxShowWhat_SelectionChangeComitted);
            // 
            // buttonAction
            // 
            resources.ApplyResources(this.buttonAction, "buttonAction");
            this.buttonAction.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.buttonAction.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.transparent1x1;
            this.buttonAction.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonAction.FlatAppearance.BorderSize = 0;
            this.buttonAction.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonAction.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonAction.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(118)))), ((int)(((byte)(178)))), ((int)(((byte)(69)))));
            this.buttonAction.Name = "buttonAction";
            this.buttonAction.UseVisualStyleBackColor = false;
            this.buttonAction.Click += new System.EventHandler(this.buttonAction_Click);
            this.buttonAction.MouseEnter += new System.EventHandler(this.buttonAction_mouseEnter);
            this.buttonAction.MouseLeave += new System.EventHandler(this.buttonAction_mouseLeave);
            // 
            // labelShowWhat
            // 
            resources.ApplyResources(this.labelShowWhat, "labelShowWhat");
            this.labelShowWhat.BackColor = System.Drawing.Color.Transparent;
            this.labelShowWhat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.labelShowWhat.Name = "labelShowWhat";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmChooseMyConference";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.ListView listViewConferences;
        private System.Windows.Forms.PictureBox pictureBoxRing2Logo;
        private System.Windows.Forms.Panel panelMain;
        private JalvotixButton buttonCancel;
        private JalvotixButton buttonAction;
        private System.Windows.Forms.ComboBox comboBoxShowWhat;
        private System.Windows.Forms.Label labelShowWhat;
        private System.Windows.Forms.Panel panelBottom;

        /// <summary>
        /// The <code>ConferenceAction</code>selected by the user when clicking OK.
        /// </summary>
        private com.nordelor.jalvotix.data.ConferenceAction action = com.nordelor.jalvotix.data.ConferenceAction.JoinConference;

        /// <summary>
        /// The conference selected by the user when clicking OK.
        /// </summary>
        private int confIndex = DEFAULT_CONF_INDEX;

        /// <summary>
        /// The action to produce or the conference index related to it. React on OK button.
        /// </summary>
        internal com.nordelor.jalvotix.data.ConferenceAction Action
        {
            get { 
                return this.action;
            }
        }

        /// <summary>
        /// Interested with the Conference Index.
        /// </summary>
        public int ConfIndex
        {
            get 
            { 
                return this.confIndex; 
            }
        }
        /// <summary>
        /// Branding the form was created for.
        /// </summary>
        private Constants.BRANDING brand;

        /// <summary>
        /// The profile being handled by the form.
        /// </summary>
        private OrionProfile workingProfile;

        /// <summary>
        /// Whether any conference is delegated to the user.
        /// </summary>
        private bool isDelegateConferenceAvailable = false;

        /// <summary>
        /// List of conference owner groups.
        /// </summary>
        private List<string> conferenceOwnerList = new List<string>();
        
    }
}
