/*
 * Presents a wizard step where the user picks a billing code for a conference from a list, and can
 * add, edit or delete their own saved codes. The conference's default project code, when defined,
 * is shown as a read-only first row, and the user's codes follow; readOnlyItemCount keeps the row
 * indexes and billingCodeList indexes in step. Each add, edit or delete changes billingCodeList,
 * writes it to the settings files as XML, then rebuilds the list view by reading the settings
 * back. Next checks the chosen row against the server's prompt setting and an optional regex
 * before setting DialogResult to OK. Back sets Ignore, and Skip falls back to the default code.
 * The remaining handlers swap button images and text colours for hover and press states, with some
 * colours varying by brand.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using com.nordelor.jalvotix.adaptor;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.forms
{
	/// <summary>
	/// Form prompting the user to choose a billing code.
	/// </summary>
	internal class FrmChooseBillingCode : Form
    {
        /// <summary>
        /// The user's editable codes in stored order. Entry i appears in the list view at row i +
        /// readOnlyItemCount. Each call to ReadBillingCodesFromSettingsFiles replaces it with a new
        /// list.
        /// </summary>
        private List<String> billingCodeList;

        /// <summary>
        /// Set only while the add or edit dialog is open. IsNewOrEditedBillingCode reads it, so it
        /// must be assigned before FindIndex runs. The finally blocks dispose it and reset it to
        /// null.
        /// </summary>
        private FrmAddOrEditBillingCode frmAddOrEditBillingCode = null;
       
        /// <summary>
        /// Number of rows at the top of the list view that are not backed by billingCodeList: 1
        /// when the default project code is shown, otherwise 0. Subtracting it turns a view row
        /// index into a list index.
        /// </summary>
        private int readOnlyItemCount = 0;

        /// <summary>
        /// Text colour of the add/edit/delete buttons as set up by the constructor.
        /// enableEditDeleteButton restores it after disableEditDeleteButton has greyed the text.
        /// </summary>
        private Color defaultAddEditDeleteButtonTextColor = new Color();

        
        /// <summary>
        /// Brand chosen by the caller. It drives layout, fonts, and the text colours in the mouse
        /// handlers, and it is passed on to the add/edit dialog.
        /// </summary>
        private Constants.BRANDING brand;
        private IContainer components;
        private Label labelInstructions;
        private ListView listViewBillingCodes;
        private Label labelInstructionsTitle;
        private PictureBox pictureBoxWizardBar;
        private Label labelConferenceName;
        private Label labelChooseABillingCode;
        private PictureBox pictureBoxRing2Logo;
        private JalvotixButton buttonBack;
        private JalvotixButton buttonNext;
        private JalvotixButton buttonAddNew;
        private JalvotixButton buttonEdit;
        private JalvotixButton buttonDelete;
        private JalvotixButton buttonSkip;
        private Panel panelWizardBar;
        private Panel panelMain;

        /// <summary>
        /// Exposes the conference passed to the constructor.
        /// </summary>
        internal Conference MyConf { 
            get
            {
                return this.conference;
            }
            }

        private Conference conference;
        /// <summary>
        /// The result for the caller. It is null after each list rebuild, String.Empty for a blank
        /// code, and otherwise the chosen row's text or the default code from Skip.
        /// </summary>
        private String selectedBillingCode;

        /// <summary>
        /// Read by the caller after the dialog returns. It is meaningful only when DialogResult is
        /// OK.
        /// </summary>
        internal string SelectedBillingCode
        {
            get { return selectedBillingCode; }
        }

        /// <summary>
        /// Lays out the controls for the brand, binds the conference, fills the list, and then
        /// makes room for a long conference name. The conference must be assigned before
        /// initialiseListOfBillingCodes, because that method reads DefaultProjectCode.
        /// </summary>
        internal FrmChooseBillingCode(Conference conference, Constants.BRANDING brands)
        {
            this.InitializeComponent();

            this.brand = brands;

            FormUtils.MakeButtonsBorderTransparent(this.Controls);
            FormUtils.PositionLogo(pictureBoxRing2Logo);
            labelConferenceName.ForeColor = BrandConstants.BRANDED_TEXT_COLOUR;
            labelInstructionsTitle.ForeColor = BrandConstants.BRANDED_TEXT_COLOUR;

            // For these three brands, the Back/Skip/Next buttons are aligned inside the wizard bar
            // image. The add/edit/delete group is spread from the list's left edge across the
            // three button widths plus 10 pixels between each pair. For example, three 80-pixel
            // buttons give an end of Left + 260.
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.LANDEDOR, Constants.BRANDING.IIC, Constants.BRANDING.WORLD_MEET))
            {
                FormUtils.setPositionForRightmostButtonInWizardBar(pictureBoxWizardBar, buttonBack, buttonSkip, buttonNext);
                FormUtils.AdjustVerticalButtonPosition(pictureBoxWizardBar.Top, pictureBoxWizardBar.Bottom, buttonBack, buttonSkip, buttonNext);

                int buttonGroupStartX1 = listViewBillingCodes.Left;
                int buttonGroupEndX1 = buttonGroupStartX1 + buttonAddNew.Width + 10 + buttonEdit.Width + 10 + buttonDelete.Width;
                FormUtils.AdjustHorizontalButtonPosition(buttonGroupStartX1, buttonGroupEndX1, buttonAddNew, buttonEdit, buttonDelete);

                if (brand == Constants.BRANDING.WORLD_MEET)
                    FormUtils.CentreControl(labelInstructions, pictureBoxRing2Logo);
            }

            // These brands use a bold 10-point font on the three list action buttons.
            if (Utils.IsBrandEquals(brand, Constants.BRANDING.LANDEDOR, Constants.BRANDING.IIC))
            {
                buttonAddNew.Font = new System.Drawing.Font("Trebuchet MS", 10, FontStyle.Bold);
                buttonEdit.Font = new System.Drawing.Font("Trebuchet MS", 10, FontStyle.Bold);
                buttonDelete.Font = new System.Drawing.Font("Trebuchet MS", 10, FontStyle.Bold);
            }
           
           

            // Runs after the brand-specific font and position changes, so the button images are
            // scaled and fitted to the final sizes.
            FormUtils.ScaleButtonBackgroundImage(this.Controls);
            FormUtils.MakeButtonFitSnuglyWithItsImage(this.Controls);
            FormUtils.ReduceButtonDistance(buttonSkip, buttonNext);
            FormUtils.ReduceButtonDistance(buttonBack, buttonSkip);
            // Centres the add/edit/delete buttons vertically in the space between the bottom of
            // the list and the bottom of the main panel.
            FormUtils.AdjustVerticalButtonPosition(listViewBillingCodes.Bottom, panelMain.Bottom, buttonAddNew, buttonEdit, buttonDelete);
            this.conference = conference;
            labelConferenceName.Text = conference.ConferenceName;


            // Reparents the wizard buttons onto the bar image only after the layout helpers above
            // have placed them in panel coordinates.
            makeChildOfWizardBar(buttonBack);
            makeChildOfWizardBar(buttonSkip);
            makeChildOfWizardBar(buttonNext);

            // Must run before initialiseListOfBillingCodes. That call may grey the edit/delete
            // text to LightGray, and capturing it afterwards would make LightGray the colour
            // restored on enable.
            defaultAddEditDeleteButtonTextColor = buttonAddNew.ForeColor;

            initialiseListOfBillingCodes();
            // Runs after the list is built. Any height added by a long name is taken from the
            // list's height, not added to the form.
            initialiseConferenceName();
        }

        /**
         * This method will check the size of the labelConferenceName and if the height of the 
         * label would exceed two lines and push the next two control that is below by
         * the height difference.
         */
        private void initialiseConferenceName()
        {
            // 33 pixels is the allowed name height. For example, a label of height 48 gives a
            // difference of 15, which moves the lower controls down by 15. At 33 or less nothing
            // moves.
            int maxNameHeightInPixels = 33;
            int heightDifference = this.labelConferenceName.Height - maxNameHeightInPixels;
           if (heightDifference > 0) {
                this.adjustControlHeightPosition(heightDifference);
            }
        }

        /// <summary>
        /// Shifts the "choose a billing code" label and the list down by the given amount and
        /// shrinks the list by the same amount. The list's bottom edge, and the buttons placed
        /// relative to it, stay where they were.
        /// </summary>
        private void adjustControlHeightPosition(int height)
        {
            
            labelChooseABillingCode.Location = new System.Drawing.Point(labelChooseABillingCode.Location.X, labelChooseABillingCode.Location.Y + height);
            listViewBillingCodes.Height = listViewBillingCodes.Height - height;
            listViewBillingCodes.Location = new System.Drawing.Point(listViewBillingCodes.Location.X, listViewBillingCodes.Location.Y + height);

        }

        /// <summary>
        /// Intended to be called on buttons within the WizardBar so they can be positioned relative
        /// to the WizardBar image
        /// </summary>
        private void makeChildOfWizardBar(Button button)
        {
            // Subtracting the bar's offset keeps the button at the same place on screen once its
            // coordinates become relative to the picture box. For example, Left 400 with the bar
            // at Left 10 becomes 390.
            if (button != null)
            {
                button.Parent = pictureBoxWizardBar;
                button.Left -= pictureBoxWizardBar.Left;
                button.Top -= pictureBoxWizardBar.Top;
            }
        }


        /// <summary>
        /// Rebuilds the whole list view from the conference and from a fresh read of the settings
        /// files. Any in-memory change to billingCodeList is therefore shown only after it has been
        /// written. Add, edit and delete call this after saving.
        /// </summary>
        private void initialiseListOfBillingCodes()
        {
            this.listViewBillingCodes.Items.Clear();
            this.listViewBillingCodes.Columns.Clear();

            // A single column as wide as the list. The header is hidden by the designer settings,
            // so the empty text is never shown.
            ColumnHeader longestColumn = new ColumnHeader();
            longestColumn.Text = null;
            longestColumn.Width = this.listViewBillingCodes.Width;
            this.listViewBillingCodes.Columns.Add(longestColumn);

            string noneToken = UtilsUI.GetLocalizedValue("BILLING_CODE_NONE");

            // The default code counts only when it is non-empty and not the literal "None". It
            // then becomes row 0, is selected, and sets readOnlyItemCount to 1.
            bool isDefaultProjectCodeDefined = !(String.IsNullOrEmpty(conference.DefaultProjectCode) || conference.DefaultProjectCode == "None");
            if (isDefaultProjectCodeDefined)
            {
                addBillingCodeToListView(conference.DefaultProjectCode);
                readOnlyItemCount = 1;
                listViewBillingCodes.Items[0].Selected = true;
            }

            ReadBillingCodesFromSettingsFiles();
            foreach (string billingCode in billingCodeList) 
            {
                addBillingCodeToListView(billingCode);
            }


            // When nothing is selected yet, for example when there is no default code, the first
            // user code is selected so that Next has a row to use.
            if (this.selectedBillingCodeInList() == null && this.listViewBillingCodes.Items.Count > 0) 
            {
                this.listViewBillingCodes.Items[0].Selected = true;
            }
           
            // Edit and delete stay disabled when the list is empty or the selected row's text
            // equals the default code. This also applies to a saved code with the same text as the
            // default.
            if ((this.listViewBillingCodes.Items.Count == 0) || (this.selectedBillingCodeInList().Text == this.conference.DefaultProjectCode)) {
                disableEditDeleteButton();
            } else {
                enableEditDeleteButton();
            }

            this.updateColumnWidths();
            // Clears any earlier result, so a rebuild never leaves a stale choice for the caller.
            this.selectedBillingCode = null;
        }

        /// <summary>
        /// Loads the user's codes from settings key "b" as XML and replaces billingCodeList. An
        /// empty or missing value leaves an empty list. Entries equal to the localised "none" token
        /// are dropped, and duplicates are kept in stored order.
        /// </summary>
        internal void ReadBillingCodesFromSettingsFiles()
        {
            billingCodeList = new List<string>();
            String noneToken = UtilsUI.GetLocalizedValue("BILLING_CODE_NONE");
            string billingCodesXml = String.Empty;

            billingCodesXml = Utils.ReadEncryptedBinaryValueFromSettingsFiles("b");
            if (!String.IsNullOrEmpty(billingCodesXml))
            {
                /* 
                 * Example:
                 *   <BillingCodes>
                 *       <BillingCode>Apple</BillingCode>
                 *       <BillingCode>Pear</BillingCode>
                 *   </BillingCodes>
                 */

                #region Process Billing codes in XML format

                XmlElement xmlBillingCodes = null;
                xmlBillingCodes = Utils.ToXmlElement(billingCodesXml);
                // A relative XPath from the root element selects only its direct BillingCode
                // children.
                XmlNodeList xmlBillingCodeNodes = xmlBillingCodes.SelectNodes("BillingCode");

                foreach (XmlElement xmlBillingCode in xmlBillingCodeNodes)
                {
                    string billingCode = xmlBillingCode.InnerText;

                    if (noneToken != billingCode)
                        this.billingCodeList.Add(billingCode);
                }

                #endregion
            }

            // Logs the raw XML that was read, including every code.
            Logger.Log("Read billing codes from user's settings files OK: " + billingCodesXml);
        }

        /// <summary>
        /// Serialises billingCodeList in its current order to BillingCodes/BillingCode XML and
        /// stores it under the same key "b" that the read uses. An empty list writes a root element
        /// with no children.
        /// </summary>
        internal void WriteBillingCodesToSettingsFiles()
        {
            XmlDocument xdoc = new XmlDocument();
            XmlElement xmlBillingCodes = xdoc.CreateElement("BillingCodes");
           
            foreach (String billingCode in billingCodeList)
            {
                XmlElement xmlBillingCode = xdoc.CreateElement("BillingCode");
                // Setting InnerText escapes markup characters, so a code containing "<" or "&"
                // survives the round trip through ReadBillingCodesFromSettingsFiles.
                xmlBillingCode.InnerText = billingCode;
                xmlBillingCodes.AppendChild(xmlBillingCode);
            }

            Utils.WriteEncryptedBinaryKeyValueToSettingsFiles("b", xmlBillingCodes.OuterXml);
            Logger.Log("Wrote billing codes to user's settings files OK: " + xmlBillingCodes.OuterXml);
        }

        /// <summary>
        /// Maps the server setting to whether Next may proceed with no row selected. "prompt" and
        /// "optional" allow a blank code. "skip", "required", and any other value, including null,
        /// require a selection.
        /// </summary>
        private bool isUserRequiredToSelectACode()
        {
            bool required = true;
            string promptForBillingCode = OrionAdaptor.PromptForBillingCode_Server;
            switch (promptForBillingCode)
            {
                case "skip":
                    required = true;
                    break;
                case "prompt":
                    required = false;
                    break;
                case "required":
                    required = true;
                    break;
                case "optional":
                    required = false;
                    break;
            }
            return required;
        }

        

        /// <summary>
        /// Appends one row whose text is the code. Rows are not linked back to list entries, so
        /// positions are the only connection to billingCodeList.
        /// </summary>
        private void addBillingCodeToListView(String displayName)
        {
            ListViewItem item = new ListViewItem(displayName);
            item.UseItemStyleForSubItems = true;

            listViewBillingCodes.Items.Add(item);
        }

        /// <summary>
        /// Keeps the view to a single selection on the focused row and updates edit/delete to
        /// match. It does nothing while no item has focus.
        /// </summary>
        private void listViewBillingCodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView senderListView = sender as ListView;

            if (senderListView.FocusedItem != null)
            {
                int numberOfSelectedBillingCodes = 0;

                foreach (ListViewItem billingCode in senderListView.Items)
                {
                    if (billingCode.Selected == true)
                    {
                        numberOfSelectedBillingCodes++;
                    }
                }

                // When more than one row is selected, every selection is cleared, and the next
                // line reselects only the focused row.
                if (numberOfSelectedBillingCodes > 1)
                {
                    foreach (ListViewItem billingCode in senderListView.Items)
                    {
                        billingCode.Selected = false;
                    }
                }

                senderListView.FocusedItem.Selected = true;

                // The focused row is read-only when its text equals the default project code, so
                // edit and delete are disabled for it.
                if (senderListView.FocusedItem.Text == this.conference.DefaultProjectCode)
                {
                    this.disableEditDeleteButton();
                }
                else
                {
                    this.enableEditDeleteButton();
                }
            }
        }

        /// <summary>
        /// Shows the inactive images, disables both buttons and greys their text. It is used when
        /// no editable row is selected.
        /// </summary>
        private void disableEditDeleteButton()
        {
            setImage(buttonEdit, com.nordelor.jalvotix.Properties.Resources.edit_inactive);
            this.buttonEdit.Enabled = false;
            buttonEdit.ForeColor = Color.LightGray;

            setImage(buttonDelete, com.nordelor.jalvotix.Properties.Resources.delete_inactive);
            this.buttonDelete.Enabled = false;
            buttonDelete.ForeColor = Color.LightGray;
        }

        /// <summary>
        /// Enables both buttons, restores the normal images, and resets the text to the colour
        /// captured in the constructor.
        /// </summary>
        private void enableEditDeleteButton()
        {
            this.buttonEdit.Enabled = true;
            setImage(buttonEdit, com.nordelor.jalvotix.Properties.Resources.edit);
            buttonEdit.ForeColor = this.defaultAddEditDeleteButtonTextColor;

            this.buttonDelete.Enabled = true;
            setImage(buttonDelete, com.nordelor.jalvotix.Properties.Resources.delete);
            buttonDelete.ForeColor = this.defaultAddEditDeleteButtonTextColor;
      
        }

        /// <summary>
        /// Scans every row and returns the last one that is selected, or null when none is
        /// selected.
        /// </summary>
        private ListViewItem selectedBillingCodeInList()
        {
            ListViewItem selectedItem = null;


            foreach (ListViewItem item in listViewBillingCodes.Items)
            {
                if (item.Selected)
                {
                    selectedItem = item;
                }
            }

            return selectedItem;
        }
        private void buttonAddNew_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is stored in a field so that IsNewOrEditedBillingCode, used by
                // FindIndex below, can read the entered text.
                this.frmAddOrEditBillingCode = new FrmAddOrEditBillingCode(this.brand);
                DialogResult addBillingCodeResult = frmAddOrEditBillingCode.ShowDialog();

                if (System.Windows.Forms.DialogResult.OK == addBillingCodeResult)
                {
                    // Checks the entered text for a duplicate only within the user's own codes;
                    // the default project code is not part of billingCodeList.
                    int index =
                        this.billingCodeList.FindIndex(IsNewOrEditedBillingCode);

                    if (index == -1)
                    {
                        // Inserting at index 0 puts the new code directly below any read-only row.
                        // After the save and rebuild it is therefore at row readOnlyItemCount,
                        // which the following lines select and scroll to.
                        this.billingCodeList.Insert(0, frmAddOrEditBillingCode.NewOrEditedBillingCode);
                        WriteBillingCodesToSettingsFiles();

                        initialiseListOfBillingCodes();

                        listViewBillingCodes.Focus();

                        ListViewItem newBillingCode = listViewBillingCodes.Items[readOnlyItemCount];
                        newBillingCode.Selected = true;
                        newBillingCode.Focused = true;
                        newBillingCode.EnsureVisible();
                    }
                    else
                    {
                        UiActions.ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_BILLING_CODE_DUPLICATED"), null);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught error when trying to add a new billing code", ex);
                UiActions.ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_ADD_BILLING_CODE"), null);
            }
            finally
            {
                // Runs on every path, so the dialog is disposed even after OK, Cancel or an
                // exception.
                if (this.frmAddOrEditBillingCode != null)
                {
                    try
                    {
                        this.frmAddOrEditBillingCode.Dispose();
                        this.frmAddOrEditBillingCode = null;
                    }
                    catch (Exception ex2)
                    {
                        Logger.LogException("Caught exception when trying to dispose of frmAddOreEditBillingCode: ", ex2);
                    }
                }
            }
        }

        /// <summary>
        /// Predicate for FindIndex. It compares with String.Equals, which is case-sensitive and
        /// ordinal, so "abc" and "ABC" count as different codes.
        /// </summary>
        private bool IsNewOrEditedBillingCode(String billingCode)
        {
            bool result = false;

            if (billingCode.Equals(frmAddOrEditBillingCode.NewOrEditedBillingCode) == true)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Deletes the single selected user code after a yes/no confirmation, saves, rebuilds, and
        /// reselects the row at the same position. Zero or multiple selections are only logged.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedIndexCollection selectedIndices;

            selectedIndices = this.listViewBillingCodes.SelectedIndices;
            if (selectedIndices.Count == 1)
            {
                var yesNoDialog = new FrmYesNoConfirm(UtilsUI.GetLocalizedValue("MESSAGE_CONFIRM_DELETION_BILLING_CODE"));
                bool userClickedYes = yesNoDialog.Confirm(this);
                if (userClickedYes)
                {
                    // Converts the view row to a list index. For example, with the default shown,
                    // row 3 is billingCodeList[2]. A negative result means the read-only default
                    // row, which is never removed.
                    int firstSelectedItemIndex = selectedIndices[0] - readOnlyItemCount;
                    if (firstSelectedItemIndex >= 0)
                    {
                        this.billingCodeList.RemoveAt(firstSelectedItemIndex);
                    }
                    else
                    {
                        Logger.LogWarning("Did not attempt to delete the billing code because firstSelectedItemIndex="+firstSelectedItemIndex+" which suggests that delete button should not have been enabled");
                    }

                    // A save failure is only logged. The rebuild that follows reads the settings
                    // files again.
                    try
                    {
                        WriteBillingCodesToSettingsFiles();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Exception when writing billing code list to file: ", ex);
                    }

                    this.initialiseListOfBillingCodes();

                    // Reselects the same position, clamped to the last row. For example, deleting
                    // row 3 of 4 leaves 3 rows, so 3 becomes 2. When the list is empty, Count - 1
                    // gives -1 and nothing is selected.
                    int listPos = firstSelectedItemIndex + readOnlyItemCount;
                    if (listPos >= this.listViewBillingCodes.Items.Count)
                    {
                        listPos = this.listViewBillingCodes.Items.Count - 1;
                    }
                    if (listPos != -1)
                    {
                        listViewBillingCodes.Items[listPos].Selected = true;
                        listViewBillingCodes.Items[listPos].Focused = true;
                        listViewBillingCodes.Items[listPos].EnsureVisible();
                        listViewBillingCodes.Focus();
                    }
                    else
                    {
                        Logger.LogWarning("Could not select another billing code after the delete action because listPos="+listPos);
                    }
                }
                    
            }
            else if (selectedIndices.Count == 0)
            {
                Logger.LogWarning("Delete was clicked when no items was selected - delete button should have been disabled");
            }
            else
            {
                Logger.LogWarning("Delete was clicked when multiple items were selected - delete button should have been disabled");
            }
        }

        /// <summary>
        /// Opens the add/edit dialog pre-filled with the selected user code and, on OK, replaces
        /// that entry in place, saves, rebuilds, and reselects the same row. Zero or multiple
        /// selections are only logged.
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedIndexCollection selectedIndices;

            selectedIndices = this.listViewBillingCodes.SelectedIndices;
            if (selectedIndices.Count == 1)
            {
                int firstSelectedIndex = selectedIndices[0];

                try
                {
                    this.frmAddOrEditBillingCode = new FrmAddOrEditBillingCode(this.brand);
                    // The view row minus readOnlyItemCount gives the entry in billingCodeList. For
                    // example, row 1 with the default shown maps to index 0.
                    this.frmAddOrEditBillingCode.InitForEdit(this.billingCodeList[firstSelectedIndex - readOnlyItemCount]);

                    DialogResult frmEditResult = frmAddOrEditBillingCode.ShowDialog();

                    if (System.Windows.Forms.DialogResult.OK == frmEditResult)
                    {
                        // Overwrites the entry in place, so the edited code keeps its position and
                        // the same row index is valid after the rebuild.
                        this.billingCodeList[firstSelectedIndex - readOnlyItemCount] = frmAddOrEditBillingCode.NewOrEditedBillingCode;

                        WriteBillingCodesToSettingsFiles();

                        this.initialiseListOfBillingCodes(); //refresh list view

                        if (firstSelectedIndex != -1)
                        {
                            listViewBillingCodes.Items[firstSelectedIndex].Selected = true;
                            listViewBillingCodes.Items[firstSelectedIndex].Focused = true;
                            listViewBillingCodes.Items[firstSelectedIndex].EnsureVisible();
                            listViewBillingCodes.Focus();
                        }
                        else
                        {
                            Logger.LogWarning("Could not select a billing code after the edit action because listPos=-1");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException("Caught error when trying to edit a new billing code", ex);
                    UiActions.ShowMessageDialog(UtilsUI.GetLocalizedValue("MESSAGE_CANNOT_EDIT_BILLING_CODE"), null);
                }
                finally
                {
                    // Runs on every path, so the edit dialog is disposed and the field cleared
                    // whether the dialog succeeded, was cancelled or threw.
                    if (this.frmAddOrEditBillingCode != null)
                    {
                        try
                        {
                            this.frmAddOrEditBillingCode.Dispose();
                            this.frmAddOrEditBillingCode = null;
                        }
                        catch (Exception ex2)
                        {
                            Logger.LogException("Caught exception when trying to dispose of frmAddOrEditBillingCode: ", ex2);
                        }
                    }
                }
            }
            else if (selectedIndices.Count == 0)
            {
                Logger.LogWarning("Edit was clicked when no items was selected - edit button should have been disabled");
            }
            else
            {
                Logger.LogWarning("Edit was clicked when multiple items were selected - edit button should have been disabled");
            }
        }

        /// <summary>
        /// Decides whether the chosen row, or the lack of one, is acceptable. On success it stores
        /// SelectedBillingCode and closes with OK; otherwise it shows a message and the form stays
        /// open.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            ListViewItem selectedListItem = selectedBillingCodeInList();
            bool proceed = false;
            String messageText = String.Empty;
           

            if (selectedListItem == null) 
            {
                // With nothing selected, the server setting decides between blocking with a
                // message and proceeding with an empty code.
                if (isUserRequiredToSelectACode())
                {
                    proceed = false;
                    messageText = UtilsUI.GetLocalizedValue("MESSAGE_MUST_SELECT_BILLING_CODE");
                }
                else
                {
                    this.selectedBillingCode = String.Empty;
                    proceed = true;
                    Logger.Log("No billing code was selected, so inferring blank billing code");
                }
                
            }
            else
            {
                // An optional client-pack pattern limits which codes are accepted. An empty value,
                // the default here, accepts any selected code.
                string projectCodeRegex = OrionAdaptor.CachedProfile.XpClientPack.GetOverridableStringValue("UI_FILTER_REGEX_PROJECT_CODE", String.Empty);
                if (String.IsNullOrEmpty(projectCodeRegex))
                {
                    this.selectedBillingCode = selectedListItem.Text;
                    proceed = true;
                }
                else
                {
                    try
                    {
                        Regex regex = new Regex(projectCodeRegex);
                        // Match succeeds if the pattern matches anywhere in the text unless the
                        // pattern is anchored. For example, "\d+" accepts "AB12".
                        System.Text.RegularExpressions.Match regexResult = regex.Match(selectedListItem.Text);
                        proceed = regexResult.Success;
                        if (proceed)
                        {
                            this.selectedBillingCode = selectedListItem.Text;
                        }
                        else
                        {
                            messageText = UtilsUI.GetLocalizedValue("MESSAGE_BILLING_CODE_ERROR");
                        }
                    }
                    catch (Exception ex)
                    {
                        // An invalid pattern is logged and blocks proceeding. messageText is left
                        // empty in this case, so the dialog shown below carries that empty text.
                        Logger.LogException("Caught exception when trying to process regex pattern UI_FILTER_REGEX_PROJECT_CODE=" + projectCodeRegex, ex);
                        proceed = false;
                    }
                }
            }

            if (proceed)
            {
                // Setting OK before hiding lets the caller read DialogResult and
                // SelectedBillingCode after the form disappears.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Hide();
            }
            else
            {
                UiActions.ShowMessageDialog(messageText, this);
            }
            
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            // Ignore tells the caller to go back a step. SelectedBillingCode keeps whatever value
            // it had, which is null after the constructor.
            this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.Hide();
        }

        /**
         * Sets the image for a button. 
         * 
         * Added prevention for a runtime error that crashes the program if the image has already been 
         * disposed of.
         */
        private static void setImage(Control control, Image image)
        {
            try
            {
                // Only Button and PictureBox controls get the background image; any other control
                // is left unchanged. Exceptions are logged with the control's name instead of
                // being thrown.
                if (control is System.Windows.Forms.Button) {
                    ((System.Windows.Forms.Button)control).BackgroundImage = image;
                } else if (control is System.Windows.Forms.PictureBox) {
                    ((System.Windows.Forms.PictureBox)control).BackgroundImage = image;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Problem setting image on button " + control.Name, ex);
            }
        }

        /// <summary>
        /// Thin wrapper that sets a button's text colour. The mouse handlers use it for
        /// brand-specific colours.
        /// </summary>
        private void setButtonFontColor(Button button, Color color)
        {
            button.ForeColor = color;
        }


        /// <summary>
        /// Hover shows the hover image. For the listed brands it also turns the text white, and the
        /// leave and up handlers turn it back.
        /// </summary>
        private void buttonAddNew_mouseEnter(object sender, EventArgs e)
        {
            setImage(this.buttonAddNew, Properties.Resources.add_new_hover);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO, Constants.BRANDING.LORMETOR,
                Constants.BRANDING.FENVOLIO, Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY,
                Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonAddNew, Color.White);
            }
        }

        /// <summary>
        /// Restores the normal image. The listed brands get black text, one brand gets a fixed RGB
        /// colour, and any other brand keeps its current colour.
        /// </summary>
        private void buttonAddNew_mouseLeave(object sender, EventArgs e)
        {
           setImage(this.buttonAddNew, Properties.Resources.add_new);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.LORMETOR, Constants.BRANDING.FENVOLIO,
                Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY, Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonAddNew, Color.Black);
            }
            else if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO))
            {
                this.setButtonFontColor(buttonAddNew, Color.FromArgb(0, 68, 95));
            }
            
        }

        /// <summary>
        /// Pressed state: shows the clicked image, with white text for the same brands as hover.
        /// </summary>
        private void buttonAddNew_mouseDown(object sender, MouseEventArgs e)
        {
           setImage(this.buttonAddNew, Properties.Resources.add_new_clicked); 
            
            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO, Constants.BRANDING.LORMETOR,
                Constants.BRANDING.FENVOLIO, Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY,
                Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonAddNew, Color.White);
            }
        }

        /// <summary>
        /// Release restores the normal image and the same per-brand text colour as mouse leave.
        /// </summary>
        private void buttonAddNew_mouseUp(object sender, MouseEventArgs e)
        {
            setImage(this.buttonAddNew, Properties.Resources.add_new);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.LORMETOR, Constants.BRANDING.FENVOLIO,
                Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY, Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonAddNew, Color.Black);
            }
            else if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO))
            {
                this.setButtonFontColor(buttonAddNew, Color.FromArgb(0, 68, 95));
            }
        }

        /// <summary>
        /// Same hover pattern as Add New, applied to the edit button with its own images.
        /// </summary>
        private void buttonEdit_mouseEnter(object sender, EventArgs e)
        {
            setImage(this.buttonEdit, Properties.Resources.edit_hover);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO, Constants.BRANDING.LORMETOR,
                Constants.BRANDING.FENVOLIO, Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY,
                Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonEdit, Color.White);
            }
        }

        /// <summary>
        /// Restores the normal edit image. The listed brands get black text, and one brand gets the
        /// fixed RGB colour.
        /// </summary>
        private void buttonEdit_mouseLeave(object sender, EventArgs e)
        {
            setImage(this.buttonEdit, Properties.Resources.edit);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.LORMETOR, Constants.BRANDING.FENVOLIO,
                Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY, Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonEdit, Color.Black);
            }
            else if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO))
            {
                this.setButtonFontColor(buttonEdit, Color.FromArgb(0, 68, 95));
            }
        }

        /// <summary>
        /// Pressed state for edit: shows the clicked image and white text for the listed brands.
        /// </summary>
        private void buttonEdit_mouseDown(object sender, MouseEventArgs e)
        {
            setImage(this.buttonEdit, Properties.Resources.edit_clicked);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO, Constants.BRANDING.LORMETOR,
                Constants.BRANDING.FENVOLIO, Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY,
                Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonEdit, Color.White);
            }
        }

        /// <summary>
        /// Release restores the edit image and the per-brand text colour.
        /// </summary>
        private void buttonEdit_mouseUp(object sender, MouseEventArgs e)
        {
            setImage(this.buttonEdit, Properties.Resources.edit);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.LORMETOR, Constants.BRANDING.FENVOLIO,
                Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY, Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonEdit, Color.Black);
            }
            else if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO))
            {
                this.setButtonFontColor(buttonEdit, Color.FromArgb(0, 68, 95));
            }
        }

        /// <summary>
        /// Same hover pattern as Add New, applied to the delete button.
        /// </summary>
        private void buttonDelete_mouseEnter(object sender, EventArgs e)
        {
            setImage(this.buttonDelete, Properties.Resources.delete_hover);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO, Constants.BRANDING.LORMETOR,
                Constants.BRANDING.FENVOLIO, Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY,
                Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonDelete, Color.White);
            }
        }

        /// <summary>
        /// Restores the normal delete image and the per-brand text colour.
        /// </summary>
        private void buttonDelete_mouseLeave(object sender, EventArgs e)
        {
            setImage(this.buttonDelete, Properties.Resources.delete);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.LORMETOR, Constants.BRANDING.FENVOLIO,
                Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY, Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonDelete, Color.Black);
            }
            else if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO))
            {
                this.setButtonFontColor(buttonDelete, Color.FromArgb(0, 68, 95));
            }
        }

        /// <summary>
        /// Pressed state for delete: shows the clicked image and white text for the listed brands.
        /// </summary>
        private void buttonDelete_mouseDown(object sender, MouseEventArgs e)
        {
            setImage(this.buttonDelete, Properties.Resources.delete_clicked);

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO, Constants.BRANDING.LORMETOR,
                Constants.BRANDING.FENVOLIO, Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY,
                Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonDelete, Color.White);
            }
        }

        /// <summary>
        /// Instead of always restoring the normal image, checks whether the list is empty or the
        /// default row is selected. In that case it greys out edit and delete again, because the
        /// normal image would otherwise show on a button that should look inactive.
        /// </summary>
        private void buttonDelete_mouseUp(object sender, MouseEventArgs e)
        {
            if ((this.listViewBillingCodes.Items.Count == 0) ||
               (this.selectedBillingCodeInList().Text == this.conference.DefaultProjectCode))
            {
                this.disableEditDeleteButton();
            }
            else
            {
                setImage(this.buttonDelete, Properties.Resources.delete);
            }

            if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.LORMETOR, Constants.BRANDING.FENVOLIO,
                Constants.BRANDING.UPC, Constants.BRANDING.ZALRIMEX_FERRY, Constants.BRANDING.SAP, Constants.BRANDING.GM))
            {
                this.setButtonFontColor(buttonDelete, Color.Black);
            }
            else if (Utils.IsBrandEquals(this.brand, Constants.BRANDING.ZENMETRO))
            {
                this.setButtonFontColor(buttonDelete, Color.FromArgb(0, 68, 95));
            }
        }

        /// <summary>
        /// Back, Next and Skip only swap images for hover, press and release; their text colour is
        /// never changed.
        /// </summary>
        private void buttonBack_mouseEnter(object sender, EventArgs e)
        {
            setImage(this.buttonBack, Properties.Resources.back_hover);
        }

        private void buttonBack_mouseLeave(object sender, EventArgs e)
        {
            setImage(this.buttonBack, Properties.Resources.back);
        }

        private void buttonBack_mouseDown(object sender, MouseEventArgs e)
        {
            setImage(this.buttonBack, Properties.Resources.back_clicked);
        }

        private void buttonBack_mouseUp(object sender, MouseEventArgs e)
        {
            setImage(this.buttonBack, Properties.Resources.back);
        }

        private void buttonNext_mouseEnter(object sender, EventArgs e)
        {
            setImage(this.buttonNext, Properties.Resources.next_hover);
        }

        private void buttonNext_mouseLeave(object sender, EventArgs e)
        {
            setImage(this.buttonNext, Properties.Resources.next);
        }

        private void buttonNext_mouseDown(object sender, MouseEventArgs e)
        {
            setImage(this.buttonNext, Properties.Resources.next_clicked);
        }

        private void buttonNext_mouseUp(object sender, MouseEventArgs e)
        {
            setImage(this.buttonNext, Properties.Resources.next);
        }

        private void listViewBillingCodes_ClientSizeChanged(object sender, EventArgs e)
        {
            this.updateColumnWidths();
        }

        /// <summary>
        /// Gives a second column, when present, the client width left after the first. For example,
        /// a client width of 300 with a first column of 220 gives 80. With one column it only logs
        /// the count.
        /// </summary>
        private void updateColumnWidths()
        {
            Logger.Log("Number of columns="+listViewBillingCodes.Columns.Count);
            if (1 < listViewBillingCodes.Columns.Count)
            {
                listViewBillingCodes.Columns[1].Width = listViewBillingCodes.ClientSize.Width -
                    listViewBillingCodes.Columns[0].Width;
            }
        }

        /// <summary>
        /// A double click uses the same checks as Next, so a double-clicked code is accepted only
        /// if it passes the prompt setting and the regex.
        /// </summary>
        private void listViewBillingCodes_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.buttonNext_Click(sender, e);
        }

        /// <summary>
        /// Uses the default project code when it is non-empty, including the literal "None", and
        /// otherwise an empty code. It sets DialogResult to OK without calling Hide, unlike Next
        /// and Back.
        /// </summary>
        private void buttonSkip_Click(object sender, EventArgs e)
        {
            selectedBillingCode = string.Empty;
            if (!String.IsNullOrEmpty(conference.DefaultProjectCode))
                selectedBillingCode = conference.DefaultProjectCode;

            DialogResult = DialogResult.OK;
        }

        private void buttonSkip_MouseDown(object sender, MouseEventArgs e)
        {
            setImage(buttonSkip, Properties.Resources.skip_clicked);
        }

        private void buttonSkip_MouseEnter(object sender, EventArgs e)
        {
            setImage(buttonSkip, Properties.Resources.skip_hover);
        }

        private void buttonSkip_MouseLeave(object sender, EventArgs e)
        {
            setImage(buttonSkip, Properties.Resources.skip);
        }

        private void buttonSkip_MouseUp(object sender, MouseEventArgs e)
        {
            setImage(buttonSkip, Properties.Resources.skip);
        }

        /// <summary>
        /// Releases the designer's component container when disposing, then lets Form release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies localised layout from resources by control name, and wires
        /// every event handler used above. The list is set to details view with no header, single
        /// selection, full-row select, and a selection that stays visible without focus. Layout is
        /// suspended until all the settings are applied.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmChooseBillingCode));
            this.labelInstructions = new Label();
            this.listViewBillingCodes = new ListView();
            this.labelInstructionsTitle = new Label();
            this.pictureBoxWizardBar = new PictureBox();
            this.labelConferenceName = new Label();
            this.labelChooseABillingCode = new Label();
            this.pictureBoxRing2Logo = new PictureBox();
            this.panelWizardBar = new Panel();
            this.buttonNext = new JalvotixButton();
            this.buttonSkip = new JalvotixButton();
            this.buttonBack = new JalvotixButton();
            this.panelMain = new Panel();
            this.buttonDelete = new JalvotixButton();
            this.buttonEdit = new JalvotixButton();
            this.buttonAddNew = new JalvotixButton();
            ((ISupportInitialize)this.pictureBoxWizardBar).BeginInit();
            ((ISupportInitialize)this.pictureBoxRing2Logo).BeginInit();
            this.panelWizardBar.SuspendLayout();
            this.panelMain.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.labelInstructions, "labelInstructions");
            this.labelInstructions.BackColor = Color.Transparent;
            this.labelInstructions.Name = "labelInstructions";
            resources.ApplyResources(this.listViewBillingCodes, "listViewBillingCodes");
            this.listViewBillingCodes.FullRowSelect = true;
            this.listViewBillingCodes.HeaderStyle = ColumnHeaderStyle.None;
            this.listViewBillingCodes.HideSelection = false;
            this.listViewBillingCodes.MultiSelect = false;
            this.listViewBillingCodes.Name = "listViewBillingCodes";
            this.listViewBillingCodes.UseCompatibleStateImageBehavior = false;
            this.listViewBillingCodes.View = View.Details;
            this.listViewBillingCodes.SelectedIndexChanged += this.listViewBillingCodes_SelectedIndexChanged;
            this.listViewBillingCodes.ClientSizeChanged += this.listViewBillingCodes_ClientSizeChanged;
            this.listViewBillingCodes.MouseDoubleClick += this.listViewBillingCodes_MouseDoubleClick;
            resources.ApplyResources(this.labelInstructionsTitle, "labelInstructionsTitle");
            this.labelInstructionsTitle.BackColor = Color.Transparent;
            this.labelInstructionsTitle.Name = "labelInstructionsTitle";
            resources.ApplyResources(this.pictureBoxWizardBar, "pictureBoxWizardBar");
            this.pictureBoxWizardBar.BackColor = Color.Transparent;
            this.pictureBoxWizardBar.Image = Properties.Resources.main_bg_bottom;
            this.pictureBoxWizardBar.Name = "pictureBoxWizardBar";
            this.pictureBoxWizardBar.TabStop = false;
            resources.ApplyResources(this.labelConferenceName, "labelConferenceName");
            this.labelConferenceName.AutoEllipsis = true;
            this.labelConferenceName.BackColor = Color.Transparent;
            this.labelConferenceName.Name = "labelConferenceName";
            resources.ApplyResources(this.labelChooseABillingCode, "labelChooseABillingCode");
            this.labelChooseABillingCode.AutoEllipsis = true;
            this.labelChooseABillingCode.BackColor = Color.Transparent;
            this.labelChooseABillingCode.ForeColor = Color.FromArgb(51, 51, 51);
            this.labelChooseABillingCode.Name = "labelChooseABillingCode";
            resources.ApplyResources(this.pictureBoxRing2Logo, "pictureBoxRing2Logo");
            this.pictureBoxRing2Logo.BackColor = Color.Transparent;
            this.pictureBoxRing2Logo.Image = Properties.Resources.bg_logo;
            this.pictureBoxRing2Logo.Name = "pictureBoxRing2Logo";
            this.pictureBoxRing2Logo.TabStop = false;
            resources.ApplyResources(this.panelWizardBar, "panelWizardBar");
            this.panelWizardBar.Controls.Add(this.buttonNext);
            this.panelWizardBar.Controls.Add(this.buttonSkip);
            this.panelWizardBar.Controls.Add(this.buttonBack);
            this.panelWizardBar.Controls.Add(this.pictureBoxWizardBar);
            this.panelWizardBar.Name = "panelWizardBar";
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.BackColor = Color.Transparent;
            this.buttonNext.BackgroundImage = Properties.Resources.next;
            this.buttonNext.FlatAppearance.BorderSize = 0;
            this.buttonNext.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonNext.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonNext.ForeColor = Color.White;
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += this.buttonNext_Click;
            this.buttonNext.MouseDown += this.buttonNext_mouseDown;
            this.buttonNext.MouseEnter += this.buttonNext_mouseEnter;
            this.buttonNext.MouseLeave += this.buttonNext_mouseLeave;
            this.buttonNext.MouseUp += this.buttonNext_mouseUp;
            resources.ApplyResources(this.buttonSkip, "buttonSkip");
            this.buttonSkip.BackColor = Color.Transparent;
            this.buttonSkip.BackgroundImage = Properties.Resources.skip;
            this.buttonSkip.FlatAppearance.BorderSize = 0;
            this.buttonSkip.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonSkip.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonSkip.ForeColor = Color.White;
            this.buttonSkip.Name = "buttonSkip";
            this.buttonSkip.UseVisualStyleBackColor = false;
            this.buttonSkip.Click += this.buttonSkip_Click;
            this.buttonSkip.MouseDown += this.buttonSkip_MouseDown;
            this.buttonSkip.MouseEnter += this.buttonSkip_MouseEnter;
            this.buttonSkip.MouseLeave += this.buttonSkip_MouseLeave;
            this.buttonSkip.MouseUp += this.buttonSkip_MouseUp;
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.BackColor = Color.Transparent;
            this.buttonBack.BackgroundImage = Properties.Resources.back;
            this.buttonBack.FlatAppearance.BorderSize = 0;
            this.buttonBack.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonBack.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonBack.ForeColor = Color.White;
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += this.buttonBack_Click;
            this.buttonBack.MouseDown += this.buttonBack_mouseDown;
            this.buttonBack.MouseEnter += this.buttonBack_mouseEnter;
            this.buttonBack.MouseLeave += this.buttonBack_mouseLeave;
            this.buttonBack.MouseUp += this.buttonBack_mouseUp;
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = Color.Transparent;
            this.panelMain.BackgroundImage = Properties.Resources.main_bg_top;
            this.panelMain.Controls.Add(this.pictureBoxRing2Logo);
            this.panelMain.Controls.Add(this.labelConferenceName);
            this.panelMain.Controls.Add(this.labelChooseABillingCode);
            this.panelMain.Controls.Add(this.labelInstructionsTitle);
            this.panelMain.Controls.Add(this.listViewBillingCodes);
            this.panelMain.Controls.Add(this.labelInstructions);
            this.panelMain.Controls.Add(this.buttonDelete);
            this.panelMain.Controls.Add(this.buttonEdit);
            this.panelMain.Controls.Add(this.buttonAddNew);
            this.panelMain.Name = "panelMain";
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.BackColor = Color.Transparent;
            this.buttonDelete.BackgroundImage = Properties.Resources.delete;
            this.buttonDelete.FlatAppearance.BorderSize = 0;
            this.buttonDelete.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonDelete.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += this.buttonDelete_Click;
            this.buttonDelete.MouseDown += this.buttonDelete_mouseDown;
            this.buttonDelete.MouseEnter += this.buttonDelete_mouseEnter;
            this.buttonDelete.MouseLeave += this.buttonDelete_mouseLeave;
            this.buttonDelete.MouseUp += this.buttonDelete_mouseUp;
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.BackColor = Color.Transparent;
            this.buttonEdit.BackgroundImage = Properties.Resources.edit;
            this.buttonEdit.FlatAppearance.BorderSize = 0;
            this.buttonEdit.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonEdit.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = false;
            this.buttonEdit.Click += this.buttonEdit_Click;
            this.buttonEdit.MouseDown += this.buttonEdit_mouseDown;
            this.buttonEdit.MouseEnter += new EventHandler(this.buttonEdit_mouseEnter);
            this.buttonEdit.MouseLeave += this.buttonEdit_mouseLeave;
            this.buttonEdit.MouseUp += this.buttonEdit_mouseUp;
            resources.ApplyResources(this.buttonAddNew, "buttonAddNew");
            this.buttonAddNew.BackColor = Color.Transparent;
            this.buttonAddNew.BackgroundImage = Properties.Resources.add_new;
            this.buttonAddNew.FlatAppearance.BorderSize = 0;
            this.buttonAddNew.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonAddNew.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonAddNew.Name = "buttonAddNew";
            this.buttonAddNew.UseVisualStyleBackColor = false;
            this.buttonAddNew.Click += this.buttonAddNew_Click;
            this.buttonAddNew.MouseDown += this.buttonAddNew_mouseDown;
            this.buttonAddNew.MouseEnter += this.buttonAddNew_mouseEnter;
            this.buttonAddNew.MouseLeave += this.buttonAddNew_mouseLeave;
            this.buttonAddNew.MouseUp += this.buttonAddNew_mouseUp;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.panelMain);
            base.Controls.Add(this.panelWizardBar);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FrmChooseBillingCode";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            ((ISupportInitialize)this.pictureBoxWizardBar).EndInit();
            ((ISupportInitialize)this.pictureBoxRing2Logo).EndInit();
            this.panelWizardBar.ResumeLayout(false);
            this.panelWizardBar.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
