/*
 * Lets the user pick a primary and a secondary dial-in number from two drop-downs and tick which
 * of a conference's available dial-in numbers are selected. The constructor loads localized layout
 * and adjusts styling and positions; InitialiaseConferenceDetails must then be called before
 * ShowModal, because both read the conference field, which starts as null. initialiseListOfNumbers
 * fills both drop-downs and the list view from AvailableDialInList in one pass, keeping list row i
 * tied to list entry i, and records the values that "Select Default" restores. Next writes the
 * chosen ids and tick states back to the conference and saves them, while Back leaves them alone,
 * and ShowModal compares before and after snapshots to report whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.nordelor.jalvotix.util;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;

namespace com.nordelor.jalvotix.forms {
    internal partial class FrmAddRemoveDialIns : Form {

        // Variable shared across all forms, which tracks the conference contents 
        private Conference conference = null;

        // Variable shared across all forms, which tracks the current brands settings 
        private Brand brands = new Brand();

        /// <summary>
        /// Filled by addDialInsToLists and applied by revertToDefaultSelections;
        /// defaultCheckedStatuses holds one flag per list-view row, in row order.
        /// </summary>
        private int defaultPrimaryDropDownIndex = 0;
        private int defaultSecondaryDropDownIndex = 0;
        private List<Boolean> defaultCheckedStatuses = new List<Boolean>();

        /// <summary>
        /// Reset to false by InitialiaseConferenceDetails and at the start of ShowModal, and set to
        /// true only by ShowModal when the dial-in snapshot differs after the dialog closes.
        /// </summary>
        private bool isEditDialInNumbersFeatureUsed;
        public bool IsEditDialInNumbersFeatureUsed {
            get {
                return isEditDialInNumbersFeatureUsed; 
            }
            private set {
                isEditDialInNumbersFeatureUsed = value; 
            }
        }

        public FrmAddRemoveDialIns(Brand brandToApply) {
            brands = brandToApply;
            String brandId = brands.Name.ToString();

            // The UI culture must be set before InitializeComponent, because ApplyResources there
            // reads text and layout for the current UI culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            InitializeComponent();

            // Apply branding fore color to form components
            labelConferenceName.ForeColor = BrandConstants.BRANDED_TEXT_COLOUR;

            //Set link label colours
            setLinkLabelColours(linkLabelSelectAll);
            setLinkLabelColours(linkLabelSelectNone);
            setLinkLabelColours(linkLabelSelectDefault);

            // Make the button borders transparent 
            FormUtils.MakeButtonsBorderTransparent(Controls);

            // If brand doesn't require the DNR dropdowns, remove them 
            setDnrDropdownVisibility();

            // Dynamically resize the top banner label, based on how many lines it requires 
            FormUtils.AdjustRuntimeHeight(labelConferenceName);

            //Position the linklabels to the left on the Dialins screen
            int distanceBetweenItems = 15;
            // Lays the three links out left to right, each 15 pixels after the previous one, with
            // each pipe centred in the gap before a link; e.g. SelectAll at X=20 with width 60
            // puts SelectNone at 95, and a 6-wide pipe at 95-7-3=85, because 15/2 is 7 in integer
            // division.
            int itemY = linkLabelSelectAll.Location.Y;
            linkLabelSelectNone.Location = new Point(linkLabelSelectAll.Location.X + linkLabelSelectAll.Width + distanceBetweenItems, itemY);
            labelPipeDivider1.Location = new Point(linkLabelSelectNone.Location.X - distanceBetweenItems / 2 - labelPipeDivider1.Width / 2, itemY); 
            linkLabelSelectDefault.Location = new Point(linkLabelSelectNone.Location.X + linkLabelSelectNone.Width + distanceBetweenItems, itemY);
            labelPipeDivider2.Location = new Point(linkLabelSelectDefault.Location.X - distanceBetweenItems / 2 - labelPipeDivider2.Width / 2, itemY);

            //Position the Next button at the right of page
            FormUtils.RightAlignControlAtRuntime(buttonNext, listViewDialIns);
            
            //Reduce distance between back and next buttons
            FormUtils.ReduceButtonDistance(buttonNext, buttonBack);
        }

        /// <summary>
        /// Copying the fore colour to the active and disabled colours keeps the link the same
        /// colour while clicked or disabled.
        /// </summary>
        private void setLinkLabelColours(LinkLabel linkLabel) {
            Color colour = linkLabel.ForeColor;
            linkLabel.ActiveLinkColor = colour;
            linkLabel.DisabledLinkColor = colour;
        }

        private void setDnrDropdownVisibility() {
            try {
                // If this call throws, the exception is only logged and the drop-downs and their
                // labels stay visible.
                bool isDnrDropDownEnabled = OrionAdaptor.IsDnrDropdownsEnabled();
                if (!isDnrDropDownEnabled) {
                    labelPrimaryDialin.Visible = false;
                    labelSecondaryDialin.Visible = false;
                    comboBoxPrimaryDialIn.Visible = false;
                    comboBoxSecondaryDialIn.Visible = false;

                    // Expand the listview down to where the DNR primary/secondary labels were 
                    listViewDialIns.Height += (listViewDialIns.Location.Y - labelPrimaryDialin.Location.Y);
                    // The height grows first, using the old Y, and only then is the list moved up,
                    // so its bottom edge stays put; e.g. list Y=200 with height 150 and label
                    // Y=160 gives height 190 at Y=160, bottom still 350.
                    listViewDialIns.Location = new Point(listViewDialIns.Location.X, labelPrimaryDialin.Location.Y);
                }
            }
            // No dictionary parameters set up 
            catch (Exception exception) {
                Logger.LogException("Caught exception when setting DNR dropdown visibility", exception);
            }
        }

        /// <summary>
        /// Blocks until the form is hidden; any change to the primary id, the secondary id or any
        /// selection status between the two snapshots sets IsEditDialInNumbersFeatureUsed, which is
        /// why Back, which writes nothing, leaves it false.
        /// </summary>
        internal void ShowModal() {
            
            IsEditDialInNumbersFeatureUsed = false; 
            String dialInSelectionBeforeEdits = selectedDnrIdList(conference);
            ShowDialog(); 
            String dialInSelectionAfterEdits = selectedDnrIdList(conference);
            if (dialInSelectionBeforeEdits != dialInSelectionAfterEdits) {
                IsEditDialInNumbersFeatureUsed = true; 
            }
        }

        /// <summary>
        /// Builds a comparable string such as "pri=A,sec=B,dnr0=X,dnr2=Y," when entries 0 and 2 are
        /// selected; index counts every entry, so the same ids at different positions give a
        /// different string.
        /// </summary>
        private string selectedDnrIdList(Conference conference) {
            string value = "";            

            value += "pri=" + conference.PrimaryDialInId + ",";            
            value += "sec=" + conference.SecondaryDialInId + ",";             
            int index = 0;
            foreach (DialIn dialIn in conference.AvailableDialInList) {
                if (dialIn.SelectionStatus == DialInSelectionStatus.Selected) {
                    value += "dnr" + index + "=" + dialIn.UfkDialin + ","; 
                }
                ++index; 
            } 
            return value;
        }

        /// <summary>
        /// Rebuilds every list from scratch on each call, so the same form instance can be reused
        /// for another conference.
        /// </summary>
        internal void InitialiaseConferenceDetails(Conference conference) {
            this.conference = conference;
            initialiseListOfNumbers();
            IsEditDialInNumbersFeatureUsed = false; 
            
            // Set focus in window 
            Focus();
        }

        private void initialiseListOfNumbers() {
            // The secondary drop-down gets a localized "none" entry at index 0, so its dial-in
            // entries sit one index higher than in the primary drop-down and the list view.
            comboBoxPrimaryDialIn.Items.Clear();
            comboBoxSecondaryDialIn.Items.Clear();
            comboBoxSecondaryDialIn.Items.Add(UtilsUI.GetLocalizedValue("DIAL_IN_NUMBER_NONE")); 
            listViewDialIns.Items.Clear();
            listViewDialIns.Columns.Clear();

            // Defaults fall back to index 0 when no dial-in matches a default id: the first
            // primary entry and "none" for the secondary.
            defaultPrimaryDropDownIndex = 0;
            defaultSecondaryDropDownIndex = 0;
            defaultCheckedStatuses.Clear();

            // The first column takes half the list width; the second is stretched over the rest by
            // updateColumnWidths.
            ColumnHeader column1 = new ColumnHeader();
            column1.Text = null;
            column1.Width = listViewDialIns.Width / 2;
            listViewDialIns.Columns.Add(column1);

            ColumnHeader column2 = new ColumnHeader();
            column2.Text = null; 
            listViewDialIns.Columns.Add(column2);
            listViewDialIns.CheckBoxes = true;

            addDialInsToLists(conference.AvailableDialInList);

            // When no dial-in matched the conference's current id, the drop-down still has no
            // selection, so the first entry is chosen; for the secondary this is always "none",
            // which keeps its count above zero.
            if (comboBoxPrimaryDialIn.Items.Count > 0 && comboBoxPrimaryDialIn.SelectedIndex == -1) {
                comboBoxPrimaryDialIn.SelectedIndex = 0;
            }

            if (comboBoxSecondaryDialIn.Items.Count > 0 && comboBoxSecondaryDialIn.SelectedIndex == -1) {
                comboBoxSecondaryDialIn.SelectedIndex = 0;
            }

            updateColumnWidths(); 
        }
        
        /// <summary>
        /// Adds each dial-in to both drop-downs and the list view in one loop, which keeps list row
        /// i equal to AvailableDialInList[i], as saveDialInSelectionStatuses relies on.
        /// </summary>
        private void addDialInsToLists(List<DialIn> dialInList) {
            bool isOddRow = false;
            foreach (DialIn dialIn in dialInList) {
                if (brands.Environment == Constants.Environment.test) {
                    Logger.Log("dialIn.UfkDialin=" + dialIn.UfkDialin + ", status=" + dialIn.SelectionStatus); 
                }
                comboBoxPrimaryDialIn.Items.Add(dialIn);
                // SelectedItem is set for every match, so if several entries share the id the last
                // one stays selected.
                if (dialIn.UfkDialin == conference.PrimaryDialInId) {
                    comboBoxPrimaryDialIn.SelectedItem = dialIn;
                }

                comboBoxSecondaryDialIn.Items.Add(dialIn);
                if (dialIn.UfkDialin == conference.SecondaryDialInId) {
                    comboBoxSecondaryDialIn.SelectedItem = dialIn;
                }

                ListViewItem item = new ListViewItem(dialIn.DisplayName);
                ListViewItem.ListViewSubItem listViewSubItem = new ListViewItem.ListViewSubItem();
                listViewSubItem.Text = dialIn.DisplayNumber;
                item.SubItems.Add(listViewSubItem);

                // Set the check box state 
                if (dialIn.SelectionStatus == DialInSelectionStatus.Selected) {
                    item.Checked = true;
                } else {
                    item.Checked = false;
                }

                // Highlight every other row, for readability purposes 
                if (isOddRow) {
                    // Rows alternate colours starting with the highlighted colour on the first
                    // row.
                    item.BackColor = BrandConstants.LIST_VIEW_BACKGROUND_COLOUR_NORMAL;
                } else {
                    item.BackColor = BrandConstants.LIST_VIEW_BACKGROUND_COLOUR_HIGHLIGHTED;
                }
                isOddRow = !isOddRow;
                
                listViewDialIns.Items.Add(item);

                defaultCheckedStatuses.Add(dialIn.IsInDefaultDialInList);
                
                // When a DNR is in the default DNR dropdown list, remember the dropdown index for use by the "Select Default" checkbox. 
                if (dialIn.UfkDialin == conference.DefaultPrimaryDialInId) {
                    // Items.Count - 1 is the index of the entry just added; for the third dial-in
                    // that is 2 in the primary drop-down but 3 in the secondary because of the
                    // leading "none" entry.
                    defaultPrimaryDropDownIndex = comboBoxPrimaryDialIn.Items.Count - 1;
                }
                
                // When a DNR is in the default DNR dropdown list, remember the dropdown index for use by the "Select Default" checkbox. 
                if (dialIn.UfkDialin == conference.DefaultSecondaryDialInId) {
                    defaultSecondaryDropDownIndex = comboBoxSecondaryDialIn.Items.Count - 1;
                }                
            }
        }

        private void checkAllDialIns() {
            foreach (ListViewItem item in listViewDialIns.Items) {
                item.Checked = true;
            }
        }

        private void uncheckAllDialIns() {
            foreach (ListViewItem item in listViewDialIns.Items) {
                item.Checked = false;
            }
        }

        private void revertToDefaultSelections() {
            try {
                // With an empty primary drop-down, index 0 is out of range and throws, as does a
                // row without a matching default flag; the catch then shows the message, and any
                // selections already applied remain.
                comboBoxPrimaryDialIn.SelectedIndex = defaultPrimaryDropDownIndex;
                comboBoxSecondaryDialIn.SelectedIndex = defaultSecondaryDropDownIndex;
                for (int i = 0; i < listViewDialIns.Items.Count; i++) {
                    listViewDialIns.Items[i].Checked = defaultCheckedStatuses[i];
                }
            }
            // Failure to read default DNR settings from a dictionary file would generate this exception 
            catch (System.Exception) { 
                UiActions.ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_SELECT_DEFAULT_DNRS"), this);
            }
        }

        /// <summary>
        /// Maps each row back by index into AvailableDialInList, stores its tick as the selection
        /// status, then saves the whole conference; only Next calls this.
        /// </summary>
        private void saveDialInSelectionStatuses() {
            foreach (ListViewItem item in listViewDialIns.Items) {
                int rowIndex = item.Index;
                DialIn dialIn = conference.AvailableDialInList[rowIndex];

                // Change the status of this dial in based on the tickbox setting 
                if (item.Checked) {
                    dialIn.SelectionStatus = DialInSelectionStatus.Selected;
                } else {
                    dialIn.SelectionStatus = DialInSelectionStatus.Deselected;
                }
                if (brands.Environment == Constants.Environment.test) { 
                    Logger.Log("dialIn.hashcode=" + dialIn.GetHashCode() + ", status=" + dialIn.SelectionStatus);
                }
            }
            DialInSelection.WriteDialInSelectionStatusesToSettingsFiles(conference);
        }
        
        /// <summary>
        /// Returns the first selected row, or null when none is selected; MultiSelect is off, so
        /// there is at most one.
        /// </summary>
        private ListViewItem selectedNumberInList() {
            ListViewItem selectedItem = null;
            ListView.SelectedListViewItemCollection selectedListViewItems = listViewDialIns.SelectedItems;

            if (selectedListViewItems.Count > 0) {
                selectedItem = selectedListViewItems[0];
            }

            return selectedItem;
        }

        #region EVENT HANDLERS
        /// <summary>
        /// Back changes neither the conference ids nor the selection statuses; setting DialogResult
        /// ends ShowDialog in ShowModal.
        /// </summary>
        private void buttonBack_Click(Object sender, EventArgs e) {
            // The dialog result Ignore indicates that the user clicked the back button; use to navigate back to FrmConferenceOptions 
            DialogResult = DialogResult.Ignore;
            Hide(); 
        }

        /// <summary>
        /// Copies the primary choice only when one is selected, casting the item back to DialIn.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e) {
            // Record the selected dial in ids 
            if (comboBoxPrimaryDialIn.Items.Count > 0 && comboBoxPrimaryDialIn.SelectedIndex != -1) {
                DialIn dialIn = (DialIn) comboBoxPrimaryDialIn.SelectedItem;
                conference.PrimaryDialInId = dialIn.UfkDialin;
            }

            // Secondary dial-in drop-down begins with the NONE option, do handle this gracefully 
            if (comboBoxSecondaryDialIn.Items.Count > 1) {
                // More than one item means at least one real dial-in after "none"; index 0 clears
                // the secondary id to an empty string, and with only "none" present the existing
                // secondary id is kept.
                if (comboBoxSecondaryDialIn.SelectedIndex == 0) {
                    conference.SecondaryDialInId = string.Empty;
                } else if (comboBoxSecondaryDialIn.SelectedIndex > 0) {
                    DialIn dialIn = (DialIn) comboBoxSecondaryDialIn.SelectedItem; 
                    conference.SecondaryDialInId = dialIn.UfkDialin;
                }
            }
            // Runs after the ids are written, so the saved conference carries both the new ids and
            // the new tick states.
            saveDialInSelectionStatuses();
            DialogResult = DialogResult.OK;
            Hide();
        }

        private void setButtonFontColor(Button button, Color color) {
            button.ForeColor = color;
        }

        private void linkLabelSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            checkAllDialIns();
        }

        private void linkLabelSelectNone_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            uncheckAllDialIns();
        }

        private void linkLabelSelectDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            revertToDefaultSelections();
        }

        /// <summary>
        /// Hovering darkens the button text; leaving sets it back to the lighter green.
        /// </summary>
        private void buttonBack_mouseEnter(object sender, EventArgs e) {
            buttonBack.ForeColor = Color.FromArgb(94, 142, 56);  
        }

        private void buttonBack_mouseLeave(object sender, EventArgs e) {
            buttonBack.ForeColor = Color.FromArgb(118, 178, 70); 
        }

        private void buttonNext_mouseEnter(object sender, EventArgs e) {
            buttonNext.ForeColor = Color.FromArgb(94, 142, 56); 
        }

        private void buttonNext_mouseLeave(object sender, EventArgs e) {
            buttonNext.ForeColor = Color.FromArgb(118, 178, 70); 
        }

        /// <summary>
        /// Keeps the second column filling the list whenever its client area changes size.
        /// </summary>
        private void listViewDialIns_ClientSizeChanged(object sender, EventArgs e) {
            updateColumnWidths();    
        }

        // Resize the 2nd column to be as wide as the whole ListView 
        private void updateColumnWidths() { 
            // The guard covers size changes raised before initialiseListOfNumbers has added both
            // columns; e.g. a client width of 400 with the first column at 200 leaves the second
            // at 200.
            Logger.Log("Number of columns=" + listViewDialIns.Columns.Count); 
            if (listViewDialIns.Columns.Count > 1) {                                         
                listViewDialIns.Columns[1].Width = (listViewDialIns.ClientSize.Width - listViewDialIns.Columns[0].Width);                
            }    
        }
        #endregion
    }
}
