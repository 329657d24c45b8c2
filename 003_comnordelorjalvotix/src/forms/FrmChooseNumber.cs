/*
 * Shows a modal dialog where the user picks the phone number a conference should call them on, and
 * can add, edit or delete their own numbers. The list is rebuilt in a fixed order from three
 * sources. First come the work, home and mobile numbers, taken from settings with the cached
 * profile as fallback. Then come the profile's company numbers, and last the manually added
 * numbers held in the shared EditableJoinNumber list. Add, edit and delete change that shared list
 * or the settings, write it out, rebuild the list and reselect the affected row through the
 * row/index mapping helpers. Join checks the chosen number against configurable deny patterns
 * before closing with OK.
 */
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using com.nordelor.jalvotix.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace com.nordelor.jalvotix.forms
{
	/// <summary>
	/// The caller reads MyConf, JoinDisplayName and JoinE164 once the dialog ends. DialogResult is
	/// OK after a successful Join and Ignore after Back, and in both cases the form is hidden
	/// rather than closed.
	/// </summary>
	class FrmChooseNumber : Form
    {
        /// <summary>
        /// Both group objects are replaced on every rebuild, so the edit/delete checks compare a
        /// row's Group by reference against these current instances.
        /// </summary>
        private ListViewGroup lvgMyNumbers;
        private ListViewGroup lvgCompanyNumbers;
        /// <summary>
        /// Stays -1 until the first list build. After that, a row index below it is a my-number or
        /// profile company row, and a row at or above it is a manual row.
        /// </summary>
        private int serverNumbersCount = -1;
        /// <summary>
        /// Holds the add/edit dialog only while Add or Edit runs, so IsNewOrEditedJoinNumber can
        /// read its result. The finally blocks dispose it and set it back to null.
        /// </summary>
        private FrmAddOrEditNumber frmAddOrEditNumber;

        /// <summary>
        /// Set by Join from the chosen row and read through JoinDisplayName; it stays empty until
        /// then.
        /// </summary>
        private string displayName = "";
        /// <summary>
        /// Holds the row's displayed number text, such as "+441234567" or "On-Net:1234", not a
        /// digits-only value.
        /// </summary>
        private string displayNumber = "";
        /// <summary>
        /// Chosen by the caller. It drives the layout in the constructor and the button text
        /// colours in the mouse handlers, and it is passed to each FrmAddOrEditNumber.
        /// </summary>
        private Constants.BRANDING brand;

        /// <summary>
        /// Only the conference name is shown; the object itself is handed back unchanged through
        /// MyConf.
        /// </summary>
        private Conference conference;

        private System.ComponentModel.IContainer components;

        internal Conference MyConf
        {
            get
            {
                return conference;
            }
        }

        internal string JoinDisplayName
        {
            get { return displayName; }
        }

        /// <summary>
        /// Returns the displayed number text stored by Join, including the "+" or "On-Net:" prefix
        /// that addNumberToListView put there.
        /// </summary>
        internal string JoinE164
        {
            get { return displayNumber; }
        }

        /// <summary>
        /// Layout is adjusted per brand first. Then the conference name is shown, the action
        /// buttons are placed below the list, Back and Join are moved into the wizard bar image,
        /// and finally the list is built. A brand outside both listed groups keeps the designer
        /// layout and the resource text.
        /// </summary>
        internal FrmChooseNumber(Conference conference, Constants.BRANDING brands)
		{
			InitializeComponent();
            brand = brands;
            FormUtils.MakeButtonsBorderTransparent(this.Controls);
            FormUtils.PositionLogo(pictureBoxRing2Logo);
            labelConferenceName.ForeColor = BrandConstants.BRANDED_TEXT_COLOUR;
            labelInstructionsTitle.ForeColor = BrandConstants.BRANDED_TEXT_COLOUR;
            // MISALIN, ESP and NO_BRAND rearrange the wizard bar and the action buttons. The
            // second group of brands swaps the instructions text and fits the buttons to their
            // images.
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.MISALIN, Constants.BRANDING.ESP, Constants.BRANDING.NO_BRAND))
            {
                FormUtils.setPositionForRightmostButtonInWizardBar(pictureBoxWizardBar, new Button[] { buttonBack, buttonJoin });
                FormUtils.ReduceButtonDistance(buttonBack, buttonJoin);
                FormUtils.AdjustVerticalButtonPosition(pictureBoxWizardBar.Top, pictureBoxWizardBar.Bottom, new Button[] { buttonBack, buttonJoin });
                var listViewleft = listViewJoinNumbers.Left;
                // Right edge for the three action buttons is their total width plus two 10-pixel
                // gaps, measured from the list's left edge. With 80-pixel buttons and the list at
                // x=20 this gives 20+80+10+80+10+80 = 280.
                var listViewright = listViewleft + buttonAddNew.Width + 10 + buttonEdit.Width + 10 + buttonDelete.Width;
                FormUtils.AdjustHorizontalButtonPosition(listViewleft, listViewright, new Button[] { buttonAddNew, buttonEdit, buttonDelete });
                if (Utils.IsBrandEquals(brand, Constants.BRANDING.NO_BRAND))
                {
                    // With no brand, the instructions label is centred against the logo picture
                    // box.
                    FormUtils.CentreControl(labelInstructions,pictureBoxRing2Logo);
                }
                if (Utils.IsBrandEquals(brand, Constants.BRANDING.MISALIN, Constants.BRANDING.ESP))
                {
                  buttonAddNew.Font = new Font("Trebuchet MS", 10, FontStyle.Bold);
                  buttonEdit.Font = new Font("Trebuchet MS", 10, FontStyle.Bold);
                  buttonDelete.Font = new Font("Trebuchet MS", 10, FontStyle.Bold);
                 }
                if (Utils.IsBrandEquals(brand, Constants.BRANDING.MISALIN))
                {
                    // Only the phrase "the add-in" is replaced; if the resource text does not
                    // contain it, the text stays as it was.
                    labelInstructions.Text = labelInstructions.Text.Replace("the add-in", "MisaLin");
                }
            }
            else if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.TLS, Constants.BRANDING.OTE, Constants.BRANDING.SK))
            {
                // These brands replace the resource instructions with this fixed text.
                string labelText = "Select the number you would like the add-in to call you into the conference, then click 'Join'.\r\n\r\nYou can add a new number by clicking 'Add New', or edit any of these numbers by clicking 'Edit'.\r\n";
                labelInstructions.Text = labelText;
                FormUtils.MakeButtonFitSnuglyWithItsImage(this.Controls);
                FormUtils.ReduceButtonDistance(buttonBack, buttonJoin);
            }

            this.conference = conference;
            labelConferenceName.Text = conference.ConferenceName;

            // Centres the three action buttons vertically in the gap between the list's bottom
            // edge and the main panel's bottom edge.
            FormUtils.AdjustVerticalButtonPosition(listViewJoinNumbers.Bottom, panelMain.Bottom, new Control[] {  buttonAddNew, buttonEdit, buttonDelete} );
            // Reparenting comes after all position changes, because those positions were computed
            // in the coordinates of the buttons' original parent.
            makeChildOfWizardBar(buttonBack);
            makeChildOfWizardBar(buttonJoin);

            // The list is built before the conference-name adjustment. That adjustment resizes the
            // list, and the resulting client size change recomputes the second column's width.
            initialiseListOfNumbers();
            initialiseConferenceName();
        }

        /// <summary>
        /// When the conference name label is taller than 33 pixels, the controls below it are
        /// pushed down by the excess. For example, a 50-pixel label gives an adjustment of 17; a
        /// label of 33 pixels or less changes nothing.
        /// </summary>
        private void initialiseConferenceName()
        {
            int nameHeightInPixels = 33;

            int heightAdjustment = labelConferenceName.Height - nameHeightInPixels;
            if (heightAdjustment > 0)
            {
                adjustControlHeightPosition(heightAdjustment);
            }
           

        }

        /// <summary>
        /// Moves the choose-a-number label and the list down by height pixels and shrinks the list
        /// by the same amount. The list's bottom edge, and the buttons placed under it, therefore
        /// stay where they were.
        /// </summary>
        private void adjustControlHeightPosition(int height)
        {
            labelChooseANumber.Location = new Point(labelChooseANumber.Location.X, labelChooseANumber.Location.Y + height);
            listViewJoinNumbers.Height -= height;
            listViewJoinNumbers.Location = new Point(listViewJoinNumbers.Location.X, listViewJoinNumbers.Location.Y + height);


        }

        /// <summary>
        /// Moves a button into the wizard bar image so it draws over it. Subtracting the bar's
        /// offset turns the button's position in the shared parent panel into a position inside the
        /// bar. For example, a button at (300, 20) over a bar at (0, 10) ends up at (300, 10)
        /// within the bar. Null buttons are skipped.
        /// </summary>
        private void makeChildOfWizardBar(Button button)
        {
            if (button != null)
            {
                button.Parent = pictureBoxWizardBar;
                button.Left -= pictureBoxWizardBar.Left;
                button.Top -= pictureBoxWizardBar.Top;
            }
        }

        /// <summary>
        /// Rebuilds the whole list from scratch. Add, Edit and Delete all call it after changing
        /// data, so the row order must come out the same on every build for their row calculations
        /// to hold.
        /// </summary>
        private void initialiseListOfNumbers()
        {
            // Items, columns and groups are all cleared, so a rebuild creates new groups and the
            // old group objects no longer match any row.
            listViewJoinNumbers.Items.Clear();
            listViewJoinNumbers.Columns.Clear();
            listViewJoinNumbers.Groups.Clear();

            ColumnHeader chDisplayName = new ColumnHeader();
            chDisplayName.Text = null;
            // The name column is fixed at half the list's width at build time; updateColumnWidths
            // gives the number column the rest.
            chDisplayName.Width = listViewJoinNumbers.Width / 2;
            listViewJoinNumbers.Columns.Add(chDisplayName);

            ColumnHeader chNumber = new ColumnHeader();
            chNumber.Text = null;
            listViewJoinNumbers.Columns.Add(chNumber);

            lvgMyNumbers = new ListViewGroup(UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_GROUP_MY_NUMBERS"));
            listViewJoinNumbers.Groups.Add(lvgMyNumbers);

            lvgCompanyNumbers = new ListViewGroup(UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_GROUP_COMPANY_NUMBERS"));
            listViewJoinNumbers.Groups.Add(lvgCompanyNumbers);

            // Order matters: my-number rows first, then profile company rows, then manual rows.
            // addCustomNumbersToList records serverNumbersCount between the last two steps. Row 0
            // always exists because three my-number rows are added even when their numbers are
            // blank.
            addWorkMobileHomeNumbersToList();
            addCompanyNumbersToList(OrionAdaptor.CachedProfile.JoinFromList);
            addCustomNumbersToList();

            //tick the first item
            listViewJoinNumbers.Items[0].Selected = true;
            // Column widths are recomputed after every rebuild, since the columns were just
            // recreated.
            updateColumnWidths();
        }

        /// <summary>
        /// Each of the three numbers comes from the settings first. Only a value that is exactly
        /// the empty string falls back to the cached profile user. For example, an empty work
        /// setting with a profile work number of "441234" shows "+441234", while a null setting is
        /// not replaced.
        /// </summary>
        private void addWorkMobileHomeNumbersToList()
        {
            string numberHome = AppSettings.E164Home,
                   numberWork = AppSettings.E164Work,
                   numberMobile = AppSettings.E164Mobile;

            User cachedUser = OrionAdaptor.CachedProfile.User;
            //there will be no user object on the very first login, when settings file is not written yet
            if (null != cachedUser)
            {
                if (string.Empty == numberHome)
                {
                    numberHome = cachedUser.E164Home;
                }
                if (string.Empty == numberWork)
                {
                    numberWork = cachedUser.E164Work;
                }
                if (string.Empty == numberMobile)
                {
                    numberMobile = cachedUser.E164Mobile;
                }
            }

            // Rows are always added in the order work, home, mobile. Row 0 is therefore the work
            // number, and each of these rows keeps the same index across rebuilds.
            addNumberToListView(UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_WORK"), numberWork, lvgMyNumbers);
            addNumberToListView(UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_HOME"), numberHome, lvgMyNumbers);
            
            addNumberToListView(UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_MOBILE"), numberMobile, lvgMyNumbers);
        }

        /// <summary>
        /// Appends each profile company number to the company group in list order; the list passed
        /// in must not be null.
        /// </summary>
        private void addCompanyNumbersToList(List<JoinFrom> joinFromList)
        {
            foreach (JoinFrom jf in joinFromList)
            {
                addNumberToListView(jf.DisplayName, jf.E164, lvgCompanyNumbers);
            }
        }

        private void addCustomNumbersToList()
        {
            // This count covers every row added so far: the three my-number rows plus the
            // profile's company numbers. Edit, delete and selection code converts a list index to
            // a ManuallyAddedNumberList index by counting the shown manual entries after it. That
            // only works while the manual rows are appended after all server rows, in the same
            // order as the manual list.
            this.serverNumbersCount = listViewJoinNumbers.Items.Count;
            // A rebuild reads the manual numbers from the settings files before listing them. That
            // is why Add, Edit and Delete write the shared list out before calling
            // initialiseListOfNumbers.
            EditableJoinNumber.ReadManuallyAddedNumbersFromSettingsFiles();
            foreach (EditableJoinNumber ejn in EditableJoinNumber.ManuallyAddedNumberList)
            {
                // Hidden numbers get no row but keep their place in ManuallyAddedNumberList, which
                // is why the row/index helpers below count only shown entries.
                bool showNumber = true;
                if (!isManualNumberShown(ejn))
                {
                    showNumber = false;
                }
                if (showNumber)
                {
                    addNumberToListView(ejn.DisplayName, ejn.E164, lvgCompanyNumbers);
                }
            }
        }

        /// <summary>
        /// Whether a manually added number gets a row in the list.
        /// </summary>
        private static bool isManualNumberShown(EditableJoinNumber ejn)
        {
            // A number is hidden only when its E164 starts with "local:" and the cached profile's
            // DialoutOnNet value is 0; every other manual number is shown.
            return !(ejn.E164.StartsWith("local:") && OrionAdaptor.CachedProfile.XpUserCap.DialoutOnNet == 0);
        }

        /// <summary>
        /// Converts a list row to a ManuallyAddedNumberList index; negative for server rows.
        /// </summary>
        private int manualIndexForRow(int listPos)
        {
            // Walks the manual list, advancing the row counter only for shown entries, until the
            // counter reaches listPos. With serverNumbersCount 5 and a list [hidden local number,
            // B, C], row 5 maps to index 1 and row 6 to index 2.
            var list = EditableJoinNumber.ManuallyAddedNumberList;
            int row = this.serverNumbersCount;
            for (int i = 0; i < list.Count; i++)
            {
                if (isManualNumberShown(list[i]))
                {
                    if (row == listPos)
                    {
                        return i;
                    }
                    row++;
                }
            }
            // No shown entry matched. For a server row such as row 2 with serverNumbersCount 5
            // this yields -3, which callers treat as not a manual row.
            return listPos - this.serverNumbersCount;
        }

        /// <summary>
        /// Converts a ManuallyAddedNumberList index to a list row; -1 when it has no row.
        /// </summary>
        private int rowForManualIndex(int manualIndex)
        {
            // Counts the shown entries before manualIndex and adds serverNumbersCount. With
            // serverNumbersCount 5 and [hidden, B, C], index 2 maps to row 6.
            var list = EditableJoinNumber.ManuallyAddedNumberList;
            // All of these give -1, which callers check before selecting a row: an index of -1
            // from a failed FindIndex, an index past the end, or a hidden entry.
            if (manualIndex < 0 || manualIndex >= list.Count || !isManualNumberShown(list[manualIndex]))
            {
                return -1;
            }
            int row = this.serverNumbersCount;
            for (int i = 0; i < manualIndex; i++)
            {
                if (isManualNumberShown(list[i]))
                {
                    row++;
                }
            }
            return row;
        }

        /// <summary>
        /// Add number to a list view
        /// </summary>
        private void addNumberToListView(string displayName, string e164, ListViewGroup listViewGroup)
        {
            // The item's text fills the name column; the number goes into a sub-item as the second
            // column.
            ListViewItem lvi = new ListViewItem(displayName);
            // Sub-items use the item's font and colours, so both columns look the same.
            lvi.UseItemStyleForSubItems = true;

            ListViewItem.ListViewSubItem lvsi = new ListViewItem.ListViewSubItem();
            // e164 must not be null, since Replace is called on it. A value that is empty or only
            // spaces leaves the number cell empty, but the row is still added, which keeps the
            // three my-number rows in place.
            if (!string.IsNullOrEmpty(e164.Replace(" ", String.Empty)))
            {
                if (e164.StartsWith("local:"))
                {
                    // An on-net number is shown with the "On-Net:" label in place of its "local:"
                    // prefix, so "local:1234" becomes "On-Net:1234". Join recognises on-net rows
                    // by this displayed label.
                    string modifiedNumber = e164.Substring("local:".Length);
                    modifiedNumber = "On-Net:" + modifiedNumber;
                    lvsi.Text = modifiedNumber;
                }
                else
                {
                    // Any other number gets a leading "+", so "441234567" becomes "+441234567";
                    // Join strips non-digits again before checking it.
                    lvsi.Text = "+" + e164;
                }
            }

            lvi.SubItems.Add(lvsi);
            lvi.Group = listViewGroup;
            this.listViewJoinNumbers.Items.Add(lvi);
        }

        /// <summary>
        /// enable/disable the edit and delete buttons whenever the selection in the listview changes
        /// </summary>
        private void listViewJoinNumbers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null result, meaning nothing is selected, disables both buttons. Each button's
            // image is switched with its enabled state, so a disabled button shows its inactive
            // picture.
            var lvi = selectedNumberInList();
            if (isThisNumberDeletable(lvi))
            {
                buttonDelete.Enabled = true;
                setImage(buttonDelete, Resources.delete);
            }
            else
            {
                buttonDelete.Enabled = false;
                setImage(buttonDelete, Resources.delete_inactive);
            }
            if (isThisNumberEditable(lvi))
            {
                buttonEdit.Enabled = true;
                setImage(buttonEdit, Resources.edit);
            }
            else
            {
                buttonEdit.Enabled = false;
                setImage(buttonEdit, Resources.edit_inactive);
            }
        }

        private bool isThisNumberDeletable(ListViewItem selectedItem)
        {
            return determineEditDeleteAbility(selectedItem, "delete");
        }

        private bool isThisNumberEditable(ListViewItem selectedItem)
        {
            return determineEditDeleteAbility(selectedItem, "edit");
        }

        /// <summary>
        /// Decides by group and position. My-number rows can be edited but not deleted, and profile
        /// company rows (index below serverNumbersCount) can be neither. Manual rows can be both. A
        /// null item, an item in neither group, or any flag other than "edit" or "delete" gives
        /// false.
        /// </summary>
        private bool determineEditDeleteAbility(ListViewItem selectedItem, string flag)
        {
            var answer = false;
            if (null == selectedItem)
            {
                if (flag == "delete" || flag == "edit")
                {
                    answer = false;
                }
            }
            else if (selectedItem.Group == lvgMyNumbers)
            {
                if (flag == "edit")
                {
                    answer = true;
                }
                else if (flag == "delete") 
                {
                    answer = false;
                }
            }
            else if (selectedItem.Group == lvgCompanyNumbers)
            {
                //the server set numbers occupy the first part of the company group
                if (selectedItem.Index < serverNumbersCount)
                {
                    if (flag == "delete" || flag == "edit") 
                    {
                        answer = false;
                    }
                }
                else
                {
                    if (flag == "delete" || flag == "edit") 
                    {
                        answer = true;
                    }
                }
            }
            else
            {
                if (flag == "delete" || flag == "edit")
                {
                    answer = false;
                    // Logged because every row built by initialiseListOfNumbers belongs to one of
                    // the two groups.
                    Logger.Log("selected item in list did not fall into expected categories, so edit and delete buttons were disabled");
                }
            }
            return answer;
        }

        /// <summary>
        /// return the selected number in the list
        /// </summary>
        private ListViewItem selectedNumberInList()
        {
            // MultiSelect is off, so at most one item is selected; null means nothing is selected.
            ListViewItem answer = null;
            ListView.SelectedListViewItemCollection c = this.listViewJoinNumbers.SelectedItems;
            if (0 != c.Count)
            {
                answer = c[0];
            }
            return answer;
        }

        /// <summary>
        /// Shows the add dialog modally. On OK it appends the new number to the shared manual list,
        /// sorts the list, writes it out, rebuilds the list and selects the new row. Any other
        /// result leaves everything unchanged.
        /// </summary>
        private void buttonAddNew_Click(object sender, EventArgs e)
        {
            try
            {
                // Kept in a field rather than a local so IsNewOrEditedJoinNumber can compare
                // against its result during FindIndex.
                this.frmAddOrEditNumber = new FrmAddOrEditNumber(this.brand);
                DialogResult dr = this.frmAddOrEditNumber.ShowDialog();
                if (DialogResult.OK == dr)
                {
                    EditableJoinNumber.ManuallyAddedNumberList.Add(this.frmAddOrEditNumber.NewOrEditedJoinNumber);

                    //sort the manualy added numbers - and then calc the newly selected index in the list - this is not very efficient on large lists...
                    EditableJoinNumber.ManuallyAddedNumberList.Sort();
                    // After sorting, the new number's position is found through Equals; with
                    // duplicates FindIndex returns the first equal entry.
                    int listPos = EditableJoinNumber.ManuallyAddedNumberList.FindIndex(this.IsNewOrEditedJoinNumber);
                    //adjust for preceding server set numbers in total list
                    listPos = rowForManualIndex(listPos);

                    // The write must come before initialiseListOfNumbers, which reads the manual
                    // numbers back from the settings files.
                    EditableJoinNumber.WriteManuallyAddedNumbersToSettingsFiles();

                    initialiseListOfNumbers();

                    // listPos is -1 when the new number is hidden (an on-net number with
                    // DialoutOnNet 0) or could not be found, and then nothing is selected.
                    if (-1 != listPos)
                    {
                        this.listViewJoinNumbers.Focus();
                        // The row was computed with serverNumbersCount from before the rebuild. It
                        // still matches because the rebuild produces the same my-number and
                        // profile rows.
                        ListViewItem lvi = this.listViewJoinNumbers.Items[listPos];
                        lvi.Selected = true;
                        lvi.Focused = true;
                        lvi.EnsureVisible();
                    }
                    else
                    {
                        Logger.LogWarning("Could not select a number after the Add action because listPos=-1");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while adding, including writing the settings, is logged and reported
                // to the user.
                Logger.LogException("Caught error when trying to add a new join number", ex);
                UiActions.ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ADD_JOIN_NUMBER"),null);
            }
            finally
            {
                // Runs after OK, cancel or an error. Because the field is cleared here,
                // IsNewOrEditedJoinNumber can only be used while the dialog is still alive.
                if (null != this.frmAddOrEditNumber)
                {
                    try
                    {
                        this.frmAddOrEditNumber.Dispose();
                        this.frmAddOrEditNumber = null;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when trying to dispose of frmAddOreEditNumber: ", ex);
                    }
                }
            }
        }

        /// <summary>
        /// FindIndex predicate that matches entries Equal to the dialog's new or edited number. It
        /// reads frmAddOrEditNumber, so it is only valid before the finally block disposes and
        /// clears that field.
        /// </summary>
        private bool IsNewOrEditedJoinNumber(EditableJoinNumber editableJoinNumber)
        {
            bool answer = false;
            if (editableJoinNumber.Equals(this.frmAddOrEditNumber.NewOrEditedJoinNumber))
            {
                answer = true;
            }
            else
            {
                answer = false;
            }
            return answer;
        }

        /// <summary>
        /// Deletes the selected manual number after confirmation, then rebuilds the list and
        /// selects the row that took its place.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection lsc = this.listViewJoinNumbers.SelectedIndices;
            // Exactly one row must be selected; the other counts are only logged.
            if (1 == lsc.Count)
            {
                FrmYesNoConfirm yesNoForm = new FrmYesNoConfirm(UtilsUI.GetLocalizedValue("MESSAGE_CONFIRM_DELETION_NUMBER"));
                bool delete = yesNoForm.Confirm(this);
                if (delete)
                {
                    int listPos = lsc[0];
                    // A negative index means the row is not a manual one. Nothing is removed in
                    // that case, but the list is still written out and rebuilt.
                    int manuallyAddedNumberIndex = manualIndexForRow(listPos);
                    if (manuallyAddedNumberIndex >= 0)
                    {
                        EditableJoinNumber element = EditableJoinNumber.ManuallyAddedNumberList[manuallyAddedNumberIndex];
                        EditableJoinNumber.ManuallyAddedNumberList.RemoveAt(manuallyAddedNumberIndex);
                    }
                    else
                    {
                        Logger.LogWarning("Did not attempt to delete the number because manuallyAddedlNumberIndex=" + manuallyAddedNumberIndex + " which suggests that delete button should not have been enabled");
                    }
                    try
                    {
                        // A failed write is only logged; the removal from the in-memory list has
                        // already happened.
                        EditableJoinNumber.WriteManuallyAddedNumbersToSettingsFiles();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Exception when writing Manually Added Number list to file: ", ex);
                    }

                    initialiseListOfNumbers();

                    //set the selection to the number after the one we deleted - unless we deleted the last one, then set selection to last one
                    int selectAfterIndex = listPos;
                    // The same row index now shows the following number, clamped when the last row
                    // was deleted. With 7 rows, deleting row 6 leaves 6 rows, so row 5 is
                    // selected.
                    if (selectAfterIndex >= this.listViewJoinNumbers.Items.Count)
                    {
                        selectAfterIndex = this.listViewJoinNumbers.Items.Count - 1;
                    }
                    if (-1 != selectAfterIndex)
                    {
                        //editable numbers come after non-editable numbers
                        this.listViewJoinNumbers.Items[selectAfterIndex].Selected = true;
                        this.listViewJoinNumbers.Items[selectAfterIndex].Focused = true;
                        this.listViewJoinNumbers.Items[selectAfterIndex].EnsureVisible();
                        this.listViewJoinNumbers.Focus();
                    }
                    else
                    {
                        Logger.LogWarning("Could not select another number after the delete action because listPos=-1");
                    }
                }
            }
            else if (0 == lsc.Count)
            {
                Logger.LogWarning("Delete was clicked when no items was selected - delete button should have been disabled");
            }
            else
            {
                Logger.LogWarning("Delete was clicked when multiple items were selected - delete button should have been disabled");
            }
        }

        /// <summary>
        /// Edits the selected row in a modal FrmAddOrEditNumber. Rows below serverNumbersCount are
        /// rebuilt into an EditableJoinNumber from their displayed text and saved back into the
        /// home, work or mobile setting. Manual rows are edited in the shared list, which is then
        /// sorted and written out.
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection lsc = this.listViewJoinNumbers.SelectedIndices;
            if (1 == lsc.Count)
            {
                int listPos = lsc[0];
                ListViewItem lvi = this.listViewJoinNumbers.Items[listPos];

                EditableJoinNumber selectedJoinNumber;
                bool isServerSet = false;
                //if it is server set - the join number will have a number assigned and display name to edit
                if (listPos < this.serverNumbersCount)
                {
                    //is server set number
                    isServerSet = true;
                    // The number sits in the last sub-item, the second column.
                    int lastIndex = lvi.SubItems.Count - 1;
                    string numberWithLeadingPlusSign = lvi.SubItems[lastIndex].Text;
                   //needs stripping because "On-Net:" has an additional leading space
                    numberWithLeadingPlusSign = Utils.StripLeadingSpaces(numberWithLeadingPlusSign);
                    //remove leading +
                    if (numberWithLeadingPlusSign.StartsWith("+"))
                    {
                        numberWithLeadingPlusSign = numberWithLeadingPlusSign.Substring(1);
                    }
                    //needs stripping because "On-Net:" has an additional leading space
                    numberWithLeadingPlusSign = Utils.StripLeadingSpaces(numberWithLeadingPlusSign);

                    //must remove and find country code
                    string countryCode = string.Empty;
                    // The country is found from the number string. If no country is found,
                    // countryCode and prefix stay empty and the whole string is kept as the
                    // significant digits.
                    Country country = Country.ParseCountryFromDisplayNumber(numberWithLeadingPlusSign);
                    if (null != country)
                    {
                        countryCode = country.CountryCode;
                    }
                    //remove country code
                    string prefix = string.Empty;
                    //test for local user number first
                    if (null != country && string.Equals(country.CountryCode,"local:"))
                    {
                        prefix = "On-Net:";
                    }
                    else
                    {
                        prefix = countryCode;
                    }
                    // For example, "441234567" with a country whose CountryCode is "44" leaves
                    // "1234567". The prefix must not be longer than the string, or Substring
                    // throws.
                    string significantNumberDigits = numberWithLeadingPlusSign.Substring(prefix.Length);

                    //needs stripping because "On-Net:" has an additional leading space
                    significantNumberDigits = Utils.StripLeadingSpaces(significantNumberDigits);

                    // lvi.Text is the name column, such as the localised Home label, which later
                    // decides which setting is updated.
                    selectedJoinNumber = new EditableJoinNumber(lvi.Text, countryCode, significantNumberDigits);
                }
                else
                {
                    isServerSet = false;
                    // Manual rows are edited in place in the shared list, at the manual index for
                    // the row.
                    selectedJoinNumber = EditableJoinNumber.ManuallyAddedNumberList[manualIndexForRow(listPos)];
                }
                try
                {
                    this.frmAddOrEditNumber = new FrmAddOrEditNumber(this.brand);
                    // isServerSet tells the dialog that the number came from a row below
                    // serverNumbersCount rather than from the manual list.
                    frmAddOrEditNumber.InitForEdit(selectedJoinNumber, isServerSet);

                    // These labels are compared with the edited display name to pick which setting
                    // receives the new number.
                    string homeNumber = UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_HOME");
                    string workNumber = UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_WORK");
                    string mobileNumber = UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_MOBILE");
                    DialogResult dr = this.frmAddOrEditNumber.ShowDialog();
                    if (DialogResult.OK == dr)
                    {
                        // Stays -1 only if the edited manual number cannot be mapped back to a
                        // shown row.
                        int listPosAfterEdit = -1;
                        //if it is server set - must be mine and home/work/mobile - write into the XML settings
                        if (listPos < this.serverNumbersCount)
                        {
                            // The only editable server rows are my-number rows, and they keep
                            // their position across rebuilds, so the same row is reselected.
                            listPosAfterEdit = listPos;
                            if (string.Equals(frmAddOrEditNumber.NewOrEditedJoinNumber.DisplayName, homeNumber))
                            {
                                // Saved to settings; the rebuild shows the new value because
                                // settings take priority over the profile in
                                // addWorkMobileHomeNumbersToList.
                                AppSettings.E164Home = frmAddOrEditNumber.NewOrEditedJoinNumber.E164;
                            }
                            else if (string.Equals(frmAddOrEditNumber.NewOrEditedJoinNumber.DisplayName, workNumber))
                            {
                                AppSettings.E164Work = frmAddOrEditNumber.NewOrEditedJoinNumber.E164;
                            }
                            else if (string.Equals(frmAddOrEditNumber.NewOrEditedJoinNumber.DisplayName, mobileNumber))
                            {
                                AppSettings.E164Mobile = frmAddOrEditNumber.NewOrEditedJoinNumber.E164;
                            }
                            else
                            {
                                // A display name matching none of the three labels updates no
                                // setting, and the list shows the old number after the rebuild.
                                Logger.Log("Edited number had unexpected displayName of " + frmAddOrEditNumber.NewOrEditedJoinNumber.DisplayName + " rather than home work or mobile");
                            }
                        }
                        else //if the selected item was manually set then update the XML settings first, then the list, and set the selection after the edit - to the changed number
                        {
                            // The manual index is computed from the row before sorting, so the
                            // replaced entry is the one the user selected.
                            EditableJoinNumber.ManuallyAddedNumberList[manualIndexForRow(listPos)] = frmAddOrEditNumber.NewOrEditedJoinNumber;
                            //sort the manualy added numbers - and then calc the newly selected index in the list - this is not very efficient on large lists...
                            EditableJoinNumber.ManuallyAddedNumberList.Sort();
                            EditableJoinNumber.WriteManuallyAddedNumbersToSettingsFiles();

                            // The entry's new position after sorting is mapped back to its row.
                            listPosAfterEdit = EditableJoinNumber.ManuallyAddedNumberList.FindIndex(this.IsNewOrEditedJoinNumber);
                            //adjust for preceding server set numbers in total list
                            listPosAfterEdit = rowForManualIndex(listPosAfterEdit);
                        }

                        initialiseListOfNumbers();

                        if (-1 != listPosAfterEdit)
                        {
                            this.listViewJoinNumbers.Items[listPosAfterEdit].Selected = true;
                            this.listViewJoinNumbers.Items[listPosAfterEdit].Focused = true;
                            this.listViewJoinNumbers.Items[listPosAfterEdit].EnsureVisible();
                            this.listViewJoinNumbers.Focus();
                        }
                        else
                        {
                            Logger.LogWarning("Could not select a number after the edit action because listPos=-1");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException("Caught error when trying to edit a new join number", ex);
                    UiActions.ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_EDIT_JOIN_NUMBER"),null);
                }
                finally
                {
                    if (null != this.frmAddOrEditNumber)
                    {
                        try
                        {
                            this.frmAddOrEditNumber.Dispose();
                            this.frmAddOrEditNumber = null;
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException("Caught exception when trying to dispose of frmAddOrEditNumber: ", ex);
                        }
                    }
                }
            }
            else if (0 == lsc.Count)
            {
                Logger.LogWarning("Edit was clicked when no items was selected - edit button should have been disabled");
            }
            else
            {
                Logger.LogWarning("Edit was clicked when multiple items were selected - edit button should have been disabled");
            }
        }

        /// <summary>
        /// Validates the selected row and, if allowed, closes with OK. If nothing is selected, or
        /// the number has no digits, a message is shown and the dialog stays open.
        /// </summary>
        private void buttonJoin_Click(object sender, EventArgs e)
        {
            ListViewItem lvi = selectedNumberInList();
            if (lvi == null) {
                UiActions.ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_NO_NUMBER_SELECTED"),this);
            }
            else{
                //Get the E164 number from the sub item and strip it of non-digit characters
                string displayNumberWithNonDigits = lvi.SubItems[1].Text;
                // Only digits remain: "+44 123" becomes "44123" and "On-Net:1234" becomes "1234".
                // Both deny patterns are matched against this form.
                string displayNumberDigitsOnly = Utils.StripDisallowedChars(displayNumberWithNonDigits, "1234567890");
                //param checks - start
                SetDisplayName(lvi.SubItems[0].Text);
                displayNumber = lvi.SubItems[1].Text;
                if (displayNumberDigitsOnly != string.Empty)
                {
                    // On-net rows are recognised by their displayed label and skip both deny
                    // checks.
                    bool isOnNetCall = displayNumberWithNonDigits.StartsWith("On-Net:");
                    //global deny check
                    bool blockDial = false;
                    // The empty-string default turns the check off when no pattern is configured.
                    string dialRegex = XpClientPack.GetCachedOverridableStringValue("DIALOUT_GLOBAL_DENY_REGEX", string.Empty);
                    if (!isOnNetCall && string.Empty != dialRegex)
                    {
                        try
                        {
                            // An invalid pattern throws here; the error is logged and this check
                            // then blocks nothing.
                            Regex globalDenyRegex = new Regex(dialRegex);
                            // IsMatch finds the pattern anywhere in the digits unless the pattern
                            // is anchored. With "^900", "900123" is blocked while "44900" is not.
                            blockDial = globalDenyRegex.IsMatch(displayNumberDigitsOnly);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException("Could not use DIALOUT_GLOBAL_DENY_REGEX to check callback number", ex);
                        }
                    }
                    //callback deny check
                    bool blockCallback = false;
                    // Same rules as the global check, using the callback pattern.
                    string callbackRegex = XpClientPack.GetCachedOverridableStringValue("DIALOUT_CALLBACK_DENY_REGEX", string.Empty);
                    if (!isOnNetCall && string.Empty != callbackRegex)
                    {
                        try
                        {
                            Regex callbackDenyRegex = new Regex(callbackRegex);
                            blockCallback = callbackDenyRegex.IsMatch(displayNumberDigitsOnly);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException("Could not use DIALOUT_CALLBACK_DENY_REGEX to check callback number", ex);
                        }
                    }

                    if (blockDial || blockCallback)
                    {
                        // A refused number shows a message and the dialog stays open for another
                        // choice.
                        System.Windows.Forms.MessageBox.Show(com.nordelor.jalvotix.util.UtilsUI.GetLocalizedValue("MESSAGE_CALLBACK_DENIED_CAPTION"), com.nordelor.jalvotix.util.UtilsUI.GetLocalizedValue("MESSAGE_CALLBACK_DENIED_TITLE"), MessageBoxButtons.OK);
                    }
                    else
                    {
                        // Setting DialogResult ends a modal ShowDialog. Hide keeps the form object
                        // alive so the caller can still read the Join properties.
                        DialogResult = DialogResult.OK;
                        this.Hide();
                        //param checks - end
                    }
                }
                else
                {
                    UiActions.ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_NO_NUMBER_SELECTED"),this);
                }
            }
        }

        /// <summary>
        /// If the displayName is one of the three (local we know) values for my numbers, then set it to the locale we know
        /// otherwise use the value we got -probably a manually set number display name - and we would want to show that properly
        /// </summary>
        private void SetDisplayName(string displayName)
        {
            // Each branch stores a localised label equal to the one it was compared with, so the
            // stored name equals the row's name text in every case.
            string homeNumber = UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_HOME");
            string workNumber = UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_WORK");
            string mobileNumber = UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_MOBILE");
            if (string.Equals(displayName, homeNumber))
            {
                this.displayName = UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_HOME");
            }
            else if (string.Equals(displayName, workNumber))
            {
                this.displayName = UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_WORK");
            }
            else if (string.Equals(displayName, mobileNumber))
            {
                this.displayName = UtilsUI.GetLocalizedValue("JOIN_NUMBER_FORM_LABEL_MOBILE");
            }
            else
            {
                this.displayName = displayName;
            }
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            // Ignore marks the Back choice, distinct from the OK that Join returns.
            DialogResult = DialogResult.Ignore;
            this.Hide();
        }

        #region utility methods to set images and text colors in hover/leave/up/down events
        /// <summary>
        /// Only buttons and picture boxes get the image; other controls are left as they are.
        /// Errors are logged, not thrown, so a failed image swap never breaks a mouse event.
        /// </summary>
        private static void setImage(Control control, Image image)
        {
            try
            {
                if (control is Button)
                {
                    ((Button)control).BackgroundImage = image;
                }
                else if (control is PictureBox)
                {
                    ((PictureBox)control).BackgroundImage = image;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Problem setting image on button " + control.Name, ex);
            }
        }

        private void setButtonFontColor(Button button, Color color)
        {
            button.ForeColor = color;
        }
        #endregion

        /// <summary>
        /// On hover the listed brands use white text over the hover image; other brands keep their
        /// text colour.
        /// </summary>
        private void buttonAddNew_mouseEnter(object sender, EventArgs e)
        {
            setImage(buttonAddNew, Resources.add_new_hover);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.TLS, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonAddNew, Color.White);
            }
        }

        private void buttonAddNew_mouseLeave(object sender, EventArgs e)
        {
            setImage(buttonAddNew, Resources.add_new);
            // On leave the image returns to normal. The TLS brand uses its own RGB text colour,
            // and the other listed brands use black.
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonAddNew, Color.Black);
            }
            else if (Utils.IsBrandEquals(brand, Constants.BRANDING.TLS))
            {
                this.setButtonFontColor(buttonAddNew, Color.FromArgb(0, 68, 95));
            }
        }

        private void buttonAddNew_mouseDown(object sender, MouseEventArgs e)
        {
            // Pressing shows the clicked image with white text for the listed brands; mouse-up
            // restores the same colours as mouse-leave.
            setImage(buttonAddNew, Resources.add_new_clicked);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.TLS, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonAddNew, Color.White);
            }
        }

        private void buttonAddNew_mouseUp(object sender, MouseEventArgs e)
        {
            setImage(buttonAddNew, Resources.add_new);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonAddNew, Color.Black);
            }
            else if (Utils.IsBrandEquals(brand, Constants.BRANDING.TLS))
            {
                this.setButtonFontColor(buttonAddNew, Color.FromArgb(0, 68, 95));
            }
        }

        private void buttonEdit_mouseEnter(object sender, EventArgs e)
        {
            setImage(buttonEdit, Resources.edit_hover);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.TLS, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonEdit, Color.White);
            }
        }

        private void buttonEdit_mouseLeave(object sender, EventArgs e)
        {
            setImage(buttonEdit, Resources.edit);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonEdit, Color.Black);
            }
            else if (Utils.IsBrandEquals(brand, Constants.BRANDING.TLS))
            {
                this.setButtonFontColor(buttonEdit, Color.FromArgb(0, 68, 95));
            }
        }

        private void buttonEdit_mouseDown(object sender, MouseEventArgs e)
        {
            setImage(buttonEdit, Resources.edit_clicked);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.TLS, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonEdit, Color.White);
            }
        }

        private void buttonEdit_mouseUp(object sender, MouseEventArgs e)
        {
            setImage(buttonEdit, Resources.edit);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonEdit, Color.Black);
            }
            else if (Utils.IsBrandEquals(brand, Constants.BRANDING.TLS))
            {
                this.setButtonFontColor(buttonEdit, Color.FromArgb(0, 68, 95));
            }
        }

        private void buttonDelete_mouseEnter(object sender, EventArgs e)
        {
            setImage(buttonDelete, Resources.delete_hover);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.TLS, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonDelete, Color.White);
            }
        }

        private void buttonDelete_mouseLeave(object sender, EventArgs e)
        {
            setImage(buttonDelete, Resources.delete);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonDelete, Color.Black);
            }
            else if (Utils.IsBrandEquals(brand, Constants.BRANDING.TLS))
            {
                this.setButtonFontColor(buttonDelete, Color.FromArgb(0, 68, 95));
            }
        }

        private void buttonDelete_mouseDown(object sender, MouseEventArgs e)
        {
            setImage(buttonDelete, Resources.delete_clicked);
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.TLS, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonDelete, Color.White);
            }
        }

        private void buttonDelete_mouseUp(object sender, MouseEventArgs e)
        {
            // The normal image is restored only for a deletable row, so a disabled Delete button
            // keeps its inactive image after a click.
            ListViewItem lvi = selectedNumberInList();
            if (isThisNumberDeletable(lvi))
            {
                setImage(buttonDelete, Resources.delete);
            }
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.BRAVELOR, Constants.BRANDING.DTAG, Constants.BRANDING.DT, Constants.BRANDING.OTE, Constants.BRANDING.SK, Constants.BRANDING.WLS))
            {
                this.setButtonFontColor(buttonDelete, Color.Black);
            }
            else if (Utils.IsBrandEquals(brand, Constants.BRANDING.TLS))
            {
                this.setButtonFontColor(buttonDelete, Color.FromArgb(0, 68, 95));
            }
        }

        /// <summary>
        /// Back and Join only swap images; their text colour does not change.
        /// </summary>
        private void buttonBack_mouseEnter(object sender, EventArgs e)
        {
            setImage(buttonBack, Resources.back_hover);
        }

        private void buttonBack_mouseLeave(object sender, EventArgs e)
        {
            setImage(buttonBack, Resources.back);
        }

        private void buttonBack_mouseDown(object sender, MouseEventArgs e)
        {
            setImage(buttonBack, Resources.back_clicked);
        }

        private void buttonBack_mouseUp(object sender, MouseEventArgs e)
        {
            setImage(buttonBack, Resources.back);
        }

        private void buttonJoin_mouseEnter(object sender, EventArgs e)
        {
            setImage(buttonJoin, Resources.join_hover);
        }

        private void buttonJoin_mouseLeave(object sender, EventArgs e)
        {
            setImage(buttonJoin, Resources.join);
        }

        private void buttonJoin_mouseDown(object sender, MouseEventArgs e)
        {
            setImage(buttonJoin, Resources.join_clicked);
        }

        private void buttonJoin_mouseUp(object sender, MouseEventArgs e)
        {
            setImage(buttonJoin, Resources.join);
        }

        /// <summary>
        /// the second column is made as wide as the remaining client width of the list
        /// </summary>
        private void listViewJoinNumbers_ClientSizeChanged(object sender, EventArgs e)
        {
            updateColumnWidths();
        }

        /// <summary>
        /// Keep the white space between the columns small
        /// </summary>
        private void updateColumnWidths()
        {
            // Logs the column count on every call.
            Logger.Log("Number of columns=" + this.listViewJoinNumbers.Columns.Count);
            // ClientSizeChanged can fire before initialiseListOfNumbers has created both columns,
            // so the second column is only sized once it exists.
            if (1 < this.listViewJoinNumbers.Columns.Count)
            {
                // For a list with 380 pixels of client width and a 200-pixel first column, the
                // number column gets 180 pixels.
                this.listViewJoinNumbers.Columns[1].Width = this.listViewJoinNumbers.ClientSize.Width - this.listViewJoinNumbers.Columns[0].Width;
            }

        }

        /// <summary>
        /// A double click acts as Join on the selected row, including the messages when nothing
        /// usable is selected.
        /// </summary>
        private void listViewNumbers_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            buttonJoin_Click(sender, e);
        }
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on an explicit Dispose, not from a
			// finaliser.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmChooseNumber));
            this.labelInstructions = new System.Windows.Forms.Label();
            this.listViewJoinNumbers = new System.Windows.Forms.ListView();
            this.labelInstructionsTitle = new System.Windows.Forms.Label();
            this.pictureBoxWizardBar = new System.Windows.Forms.PictureBox();
            this.labelConferenceName = new System.Windows.Forms.Label();
            this.labelChooseANumber = new System.Windows.Forms.Label();
            this.pictureBoxRing2Logo = new System.Windows.Forms.PictureBox();
            this.panelWizardBar = new System.Windows.Forms.Panel();
            this.buttonBack = new com.nordelor.jalvotix.forms.JalvotixButton();
            this.buttonJoin = new com.nordelor.jalvotix.forms.JalvotixButton();
            this.panelMain = new System.Windows.Forms.Panel();
            this.buttonDelete = new com.nordelor.jalvotix.forms.JalvotixButton();
            this.buttonEdit = new com.nordelor.jalvotix.forms.JalvotixButton();
            this.buttonAddNew = new com.nordelor.jalvotix.forms.JalvotixButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWizardBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).BeginInit();
            this.panelWizardBar.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInstructions
            // 
            this.labelInstructions.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelInstructions, "labelInstructions");
            this.labelInstructions.Name = "labelInstructions";
            // 
            // listViewJoinNumbers
            // 
            resources.ApplyResources(this.listViewJoinNumbers, "listViewJoinNumbers");
            this.listViewJoinNumbers.FullRowSelect = true;
            this.listViewJoinNumbers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewJoinNumbers.HideSelection = false;
            this.listViewJoinNumbers.MultiSelect = false;
            this.listViewJoinNumbers.Name = "listViewJoinNumbers";
            this.listViewJoinNumbers.UseCompatibleStateImageBehavior = false;
            this.listViewJoinNumbers.View = System.Windows.Forms.View.Details;
            this.listViewJoinNumbers.SelectedIndexChanged += new System.EventHandler(this.listViewJoinNumbers_SelectedIndexChanged);
            this.listViewJoinNumbers.ClientSizeChanged += new System.EventHandler(this.listViewJoinNumbers_ClientSizeChanged);
            this.listViewJoinNumbers.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewNumbers_MouseDoubleClick);
            // 
            // labelInstructionsTitle
            // 
            this.labelInstructionsTitle.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelInstructionsTitle, "labelInstructionsTitle");
            this.labelInstructionsTitle.Name = "labelInstructionsTitle";
            // 
            // pictureBoxWizardBar
            // 
            this.pictureBoxWizardBar.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBoxWizardBar, "pictureBoxWizardBar");
            this.pictureBoxWizardBar.Image = global::com.nordelor.jalvotix.Properties.Resources.main_bg_bottom;
            this.pictureBoxWizardBar.Name = "pictureBoxWizardBar";
            this.pictureBoxWizardBar.TabStop = false;
            // 
            // labelConferenceName
            // 
            this.labelConferenceName.AutoEllipsis = true;
            resources.ApplyResources(this.labelConferenceName, "labelConferenceName");
            this.labelConferenceName.BackColor = System.Drawing.Color.Transparent;
            this.labelConferenceName.Name = "labelConferenceName";
            // 
            // labelChooseANumber
            // 
            this.labelChooseANumber.AutoEllipsis = true;
            this.labelChooseANumber.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelChooseANumber, "labelChooseANumber");
            this.labelChooseANumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.labelChooseANumber.Name = "labelChooseANumber";
            // 
            // pictureBoxRing2Logo
            // 
            resources.ApplyResources(this.pictureBoxRing2Logo, "pictureBoxRing2Logo");
            this.pictureBoxRing2Logo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxRing2Logo.Image = global::com.nordelor.jalvotix.Properties.Resources.bg_logo;
            this.pictureBoxRing2Logo.Name = "pictureBoxRing2Logo";
            this.pictureBoxRing2Logo.TabStop = false;
            // 
            // panelWizardBar
            // 
            resources.ApplyResources(this.panelWizardBar, "panelWizardBar");
            this.panelWizardBar.Controls.Add(this.buttonBack);
            this.panelWizardBar.Controls.Add(this.buttonJoin);
            this.panelWizardBar.Controls.Add(this.pictureBoxWizardBar);
            this.panelWizardBar.Name = "panelWizardBar";
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.BackColor = System.Drawing.Color.Transparent;
            this.buttonBack.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.back;
            this.buttonBack.FlatAppearance.BorderSize = 0;
            this.buttonBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonBack.ForeColor = System.Drawing.Color.White;
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            this.buttonBack.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonBack_mouseDown);
            this.buttonBack.MouseEnter += new System.EventHandler(this.buttonBack_mouseEnter);
            this.buttonBack.MouseLeave += new System.EventHandler(this.buttonBack_mouseLeave);
            this.buttonBack.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonBack_mouseUp);
            // 
            // buttonJoin
            // 
            resources.ApplyResources(this.buttonJoin, "buttonJoin");
            this.buttonJoin.BackColor = System.Drawing.Color.Transparent;
            this.buttonJoin.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.join;
            this.buttonJoin.FlatAppearance.BorderSize = 0;
            this.buttonJoin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonJoin.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonJoin.ForeColor = System.Drawing.Color.White;
            this.buttonJoin.Name = "buttonJoin";
            this.buttonJoin.UseVisualStyleBackColor = false;
            this.buttonJoin.Click += new System.EventHandler(this.buttonJoin_Click);
            this.buttonJoin.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonJoin_mouseDown);
            this.buttonJoin.MouseEnter += new System.EventHandler(this.buttonJoin_mouseEnter);
            this.buttonJoin.MouseLeave += new System.EventHandler(this.buttonJoin_mouseLeave);
            this.buttonJoin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonJoin_mouseUp);
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.Color.Transparent;
            this.panelMain.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.main_bg_top;
            this.panelMain.Controls.Add(this.pictureBoxRing2Logo);
            this.panelMain.Controls.Add(this.labelConferenceName);
            this.panelMain.Controls.Add(this.labelChooseANumber);
            this.panelMain.Controls.Add(this.labelInstructionsTitle);
            this.panelMain.Controls.Add(this.listViewJoinNumbers);
            this.panelMain.Controls.Add(this.labelInstructions);
            this.panelMain.Controls.Add(this.buttonDelete);
            this.panelMain.Controls.Add(this.buttonEdit);
            this.panelMain.Controls.Add(this.buttonAddNew);
            this.panelMain.Name = "panelMain";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.BackColor = System.Drawing.Color.Transparent;
            this.buttonDelete.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.delete;
            this.buttonDelete.FlatAppearance.BorderSize = 0;
            this.buttonDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonDelete.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            this.buttonDelete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonDelete_mouseDown);
            this.buttonDelete.MouseEnter += new System.EventHandler(this.buttonDelete_mouseEnter);
            this.buttonDelete.MouseLeave += new System.EventHandler(this.buttonDelete_mouseLeave);
            this.buttonDelete.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonDelete_mouseUp);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.BackColor = System.Drawing.Color.Transparent;
            this.buttonEdit.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.edit;
            this.buttonEdit.FlatAppearance.BorderSize = 0;
            this.buttonEdit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonEdit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = false;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            this.buttonEdit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonEdit_mouseDown);
            this.buttonEdit.MouseEnter += new System.EventHandler(this.buttonEdit_mouseEnter);
            this.buttonEdit.MouseLeave += new System.EventHandler(this.buttonEdit_mouseLeave);
            this.buttonEdit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonEdit_mouseUp);
            // 
            // buttonAddNew
            // 
            resources.ApplyResources(this.buttonAddNew, "buttonAddNew");
            this.buttonAddNew.BackColor = System.Drawing.Color.Transparent;
            this.buttonAddNew.BackgroundImage = global::com.nordelor.jalvotix.Properties.Resources.add_new;
            this.buttonAddNew.FlatAppearance.BorderSize = 0;
            this.buttonAddNew.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonAddNew.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonAddNew.Name = "buttonAddNew";
            this.buttonAddNew.UseVisualStyleBackColor = false;
            this.buttonAddNew.Click += new System.EventHandler(this.buttonAddNew_Click);
            this.buttonAddNew.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonAddNew_mouseDown);
            this.buttonAddNew.MouseEnter += new System.EventHandler(this.buttonAddNew_mouseEnter);
            this.buttonAddNew.MouseLeave += new System.EventHandler(this.buttonAddNew_mouseLeave);
            this.buttonAddNew.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonAddNew_mouseUp);
            // 
            // FrmChooseNumber
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelWizardBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmChooseNumber";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWizardBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRing2Logo)).EndInit();
            this.panelWizardBar.ResumeLayout(false);
            this.panelWizardBar.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        private System.Windows.Forms.Label labelInstructions;
        /// <summary>
        /// Designer settings: details view without headers, one selection at a time, whole-row
        /// selection, and the selection stays visible when focus moves to a button.
        /// </summary>
        private System.Windows.Forms.ListView listViewJoinNumbers;
        private System.Windows.Forms.Label labelInstructionsTitle;
        private System.Windows.Forms.PictureBox pictureBoxWizardBar;
        private System.Windows.Forms.Label labelConferenceName;
        private System.Windows.Forms.Label labelChooseANumber;
        private System.Windows.Forms.PictureBox pictureBoxRing2Logo;
        private System.Windows.Forms.Panel panelWizardBar;
        private System.Windows.Forms.Panel panelMain;
        /// <summary>
        /// Back and Join start in panelWizardBar; the constructor moves them into
        /// pictureBoxWizardBar.
        /// </summary>
        private JalvotixButton buttonBack;
        private JalvotixButton buttonJoin;
        /// <summary>
        /// AddNew, Edit and Delete sit on panelMain under the list; their images follow the mouse
        /// handlers and the current selection.
        /// </summary>
        private JalvotixButton buttonAddNew;
        private JalvotixButton buttonEdit;
        private JalvotixButton buttonDelete;
        #endregion
    }
}
