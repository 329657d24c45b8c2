namespace com.nordelor.jalvotix.forms
{
    using com.nordelor.jalvotix.adaptor;
    using com.nordelor.jalvotix.cfg;
    using com.nordelor.jalvotix.data;
    using com.nordelor.jalvotix.util;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Invite Preview form
    ///
    /// Invite text which has been prepared by client will be previewed in this form
    /// this form will also allow cnanging of the invite text, re-preview and
    /// finally to insert in the outlook for saving
    /// </summary>
    internal partial class FrmPreview : Form
    {
        /// <summary>
        /// The caller reads this after the dialog closes, to know whether dial-ins were edited.
        /// </summary>
        public bool IsEditDialInNumbersFeatureUsed { get => isEditDialInNumbersFeatureUsed; set => isEditDialInNumbersFeatureUsed = value; }

        public bool IsHideAllDialinNumbersChecked { get => isHideAllDialinNumbersChecked; }

        /// <summary>
        /// This is a dropdown entry. Text is the shown label and Value is the template language
        /// tag. Sorting orders entries by label.
        /// </summary>
        private class ComboBoxLanguageItem : IComparable<ComboBoxLanguageItem>
        {
            public string Text { get; set; }
            public string Value { get; set; }
            public ComboBoxLanguageItem(string text, string value)
            {
                Text = text;
                Value = value;
            }
            public override string ToString()
            {
                return Text;
            }

            public int CompareTo(ComboBoxLanguageItem otherItem)
            {
                int compareResult = 0;
                // NonNullString makes a null Text compare as the empty string instead of throwing.
                string lhsComparable = Utils.NonNullString(this.Text).ToLower();
                string rhsComparable = Utils.NonNullString(otherItem.Text).ToLower();
                compareResult = lhsComparable.CompareTo(rhsComparable);
                return compareResult;
            }
        }

        #region Private Members

        private com.nordelor.jalvotix.data.Conference conference;
        private object oWordApp;
        private ConferenceAction action;
        private Constants.BRANDING brand;
        private bool isEditDialInNumbersFeatureUsed = false;
        private bool isHideAllDialinNumbersChecked = false;
        private bool isLanguageDropdownSetToBeVisible = true;

        #endregion Private Members

        /// <summary>
        /// Constructor
        /// </summary>
        public FrmPreview(Constants.BRANDING brands)
        {
            // The UI culture is set before InitializeComponent because the designer code loads
            // localized captions and layout through ComponentResourceManager, which reads
            // CurrentUICulture at that moment. Moving this line below would build the controls in
            // the previous culture.
            Thread.CurrentThread.CurrentUICulture = Utils.GetCurrentCultureInfo();
            InitializeComponent();
            this.brand = brands;
            labelConferenceName.ForeColor = BrandConstants.BRANDED_TEXT_COLOUR;
            labelWarning.ForeColor = BrandConstants.LOGIN_MESSAGE_HIGHLIGHT_COLOUR;
            
            // This reads the designer default, before any conference has been loaded.
            isHideAllDialinNumbersChecked = checkBoxHideDialInNumbers.Checked;

            // Right-align various controls to the edge of the preview area
            FormUtils.RightAlignControlAtRuntime(pictureBoxRing2Logo, rtbInviteBody);
            // Needed for the label for the deleted text warning 
            FormUtils.RightAlignControlAtRuntime(labelWarning, rtbInviteBody);

            // specific to deleted label
            FormUtils.MoveUpAtRuntimeIfTaller(labelWarning);


            // The Insert button is aligned last, and then Back is placed relative to it.
            FormUtils.RightAlignControlAtRuntime(buttonInsert, rtbInviteBody);
            FormUtils.ReduceButtonDistance(buttonBack, buttonInsert);
        }

        /// <summary>
        /// Show the form
        /// </summary>
        internal void ShowModal()
        {
            // The flag is reset on every showing, so it only reflects use during this session of
            // the dialog.
            isEditDialInNumbersFeatureUsed = false; // Start with false, becomes true if user clicks the feature
            this.ShowDialog();
        }


        internal void InitialiaseConferenceDetails(Conference conf, ConferenceAction action)
        {
            // Save the conference and action in local fields
            conference = conf;
            this.action = action;

            // Display conference details at the top
            FormUtils.ChangeLabelCaptionWithAutoResize(labelConferenceName, conference.ConferenceName);

            // If there are no dial-ins, display a warning
            labelWarning.Visible = conference.DialInDeleted;

            //Setting the Checkbox alwqys enabled
            checkBoxHideDialInNumbers.Enabled = true;
            checkBoxIncludeLeaderCode.Enabled = true;
            // Setting Checked here raises the checkbox handlers. Those handlers read the
            // conference, so the conference must be assigned first.
            checkBoxIncludeLeaderCode.Checked = false; // start with unchecked each time a meeting is inserted/updated to avoid accidentally taking the last state of a differnet meeting

            bool showHideDNRsCheckbox = calcHideDialInNumbersVisibility();
            // Hide is only pre-checked when the templates can support it. The leader code option
            // is then disabled, because the two options exclude each other.
            if (showHideDNRsCheckbox && conference.HideDialInNumbers)
            {
                checkBoxHideDialInNumbers.Checked = true;
                checkBoxIncludeLeaderCode.Enabled = false;
            }
            else
            {
                checkBoxHideDialInNumbers.Checked = false;
            }

            setHideDialInNumbersVisibility();

            setIncludeLeaderCodeVisibility();

            dynamicallyPositionControls();

            // The language list is filled after the layout pass, which has already shown or hidden
            // the dropdown.
            initInviteTemplateLanguage();

            // Preview the conference invite
            this.showPreview();

            // reset keyboard focus away from the Insert button - if the user accidentally triggers a scroll e.g.
            // using a scroll wheel, which is normal behavior, it would otherwise erroneously click the button
            this.Focus();
        }

        private void dynamicallyPositionControls()
        {
            int dialInNumbersLeftX = rtbInviteBody.Location.X;
            int dialInNumbersWidth = rtbInviteBody.Width;

            // Only delegated meetings show the leader code checkbox. In that case it takes the
            // right edge and the hide checkbox is spaced from it. Otherwise the hide checkbox
            // takes the right edge.
            if (conference.IsDelegatedToMe)
            {
                Logger.Log(" delegate meeting, so right-aligning checkBoxIncludeLeaderCode/checkBoxHideDialInNumbers to the edge of the preview area");
                FormUtils.RightAlignControlAtRuntime(checkBoxIncludeLeaderCode, rtbInviteBody);
                FormUtils.SetGapBetweenCheckBoxes(checkBoxHideDialInNumbers, checkBoxIncludeLeaderCode);
            }
            else
            {
                Logger.Log("non-delegate meeting, so right-aligning checkBoxIncludeLeaderCode to the edge of the preview area");
                FormUtils.RightAlignControlAtRuntime(checkBoxHideDialInNumbers, rtbInviteBody);
            }

            #region Language Dropdown
            bool spaceOccupiedByLangDropdownIsCurrentlyShown = this.isLanguageDropdownSetToBeVisible;
            Logger.Log("isLanguageDropDownCurrentlyShown=" + spaceOccupiedByLangDropdownIsCurrentlyShown);
            bool isLanguageDropDownNeeded = OrionAdaptor.CachedProfile.InviteTemplateList.Count > 1;
            Logger.Log("filtered template list contains " + OrionAdaptor.CachedProfile.InviteTemplateList.Count + " templates");
            Logger.Log("isLanguageDropDownNeeded=" + isLanguageDropDownNeeded);

            // This resizes only when the wanted visibility differs from the recorded one.
            // InitialiaseConferenceDetails runs again after every add/remove of dial-ins, so
            // without this check the height would be added or taken away each time. The recorded
            // flag starts as true because the designer layout includes the panel.
            if (spaceOccupiedByLangDropdownIsCurrentlyShown != isLanguageDropDownNeeded)
            {
                Logger.Log("we need to show/hide the language dropdown/label");

                int onOrOffMultiplierForLangDropDownHeight = 0;
                if (isLanguageDropDownNeeded)
                {
                    onOrOffMultiplierForLangDropDownHeight = 1;
                }
                else
                {
                    onOrOffMultiplierForLangDropDownHeight = -1;
                }

                // +ve or -ve difference based on whether we are showing or hiding the dropdown:
                int heightDifferenceForShowingOrHidingLangDropDown = onOrOffMultiplierForLangDropDownHeight * panelLanguageDropdownAndLabel.Height;

                Logger.Log("heightDifference for showing/hiding dropdown/label=" + heightDifferenceForShowingOrHidingLangDropDown);
                FormUtils.UpdateFormForChangedControlHeight(panelLanguageDropdownAndLabel, this, heightDifferenceForShowingOrHidingLangDropDown);
                Logger.Log("applied heightDifference for dropdown/label OK");
                ShowOrHideLanguageDropDown(isLanguageDropDownNeeded);
                return;
            }
            else
            {
                Logger.Log("no need to show/hide the language dropdown/label as they are already in the correct visibility state");
            }
            #endregion Language Dropdown
        }

        private void ShowOrHideLanguageDropDown(bool visibilityValue)
        {
            this.comboBoxLanguage.Visible = visibilityValue;
            this.labelLanguage.Visible = visibilityValue;
            this.isLanguageDropdownSetToBeVisible = visibilityValue;
            Logger.Log("language dropdown and label's visibility set to: " + visibilityValue);
        }

        private void initInviteTemplateLanguage()
        {

            Logger.Log("initInviteTemplateLanguage called, template count=" + OrionAdaptor.CachedProfile.InviteTemplateList.Count);
            // Only setup the template language drop-down if there is more than one template language in the profile
            if (OrionAdaptor.CachedProfile.InviteTemplateList.Count > 1)
            {
                Logger.Log("multiple templates available, so re-populating the dropdown from the cached profile");

                List<ComboBoxLanguageItem> languageList = new List<ComboBoxLanguageItem>();

                // Multiple templates exist to allow multiple language to be available for user selection.
                // All templates contribute to a single language list, so language codes are used as unique keys.
                // means that if multiple templates of same language exist, only one will be present in the language list.

                List<System.Globalization.CultureInfo> matchingCultures = new List<System.Globalization.CultureInfo>();

                OrionProfile profile = OrionAdaptor.CachedProfile;
                foreach (InviteTemplate template in profile.InviteTemplateList)
                {
                    // The label depends on how many templates share the tag's parent language,
                    // which is counted in the profile.
                    string templateDropDownLabel = displayNameForTemplateLanguage(template.IetfRfc4646);
                    Logger.Log("for template with language tag " + template.IetfRfc4646 +
                        ", templateDropDownLabel=" + templateDropDownLabel);

                    // Entries whose label comes back empty are left out of the dropdown.
                    if (string.Empty != templateDropDownLabel)
                    {
                        var item = new ComboBoxLanguageItem(templateDropDownLabel, template.IetfRfc4646);
                        languageList.Add(item);
                        Logger.Log("added dropdown item, label=" + item.Text + ", value=" + item.Value);
                    }
                }

                Logger.Log("sorting the list of " + languageList.Count + " dropdown items");
                // The sort uses CompareTo, so items are ordered by display text, case-insensitive.
                languageList.Sort();

                // Assigning the list as data source of combo box 
                comboBoxLanguage.DataSource = languageList;

                determineSelectedInviteTemplateLanguage(languageList);

            }
        }


        private string displayNameForTemplateLanguage(string templateLanguageName)
        {
            Logger.Log("displayNameForTemplateLanguage called for templateLanguageName=" + templateLanguageName);

            string displayNameForTemplateLanguage = string.Empty;
            string langNameToUseToLookupDropDownLabel = templateLanguageName;

            string parentLanguageName = Utils.ParentCultureName(templateLanguageName);
            Logger.Log("parentLanguageName=" + parentLanguageName);

            var templateCountForParentLanguage = 0;
            try
            {
                templateCountForParentLanguage = OrionAdaptor.CachedProfile.InviteTemplateCountByLanguage[parentLanguageName];
                Logger.Log("templateCountForParentLanguage=" + templateCountForParentLanguage);
            }
            catch (System.Exception ex)
            {
                Logger.LogException("Could not find count so far for parent language name '" + parentLanguageName + " (this is expected for the first template in each language)", ex);
            }

            // If there is more than one template for the parent language, use the full language name in the lookup, otherwise the parent language e.g. "en" instead of "en-au" for better display
            if (1 < templateCountForParentLanguage)
            {
                langNameToUseToLookupDropDownLabel = templateLanguageName;
            }
            else
            {
                langNameToUseToLookupDropDownLabel = parentLanguageName;
            }

            Logger.Log("langNameToUseToLookupDropDownLabel=" + langNameToUseToLookupDropDownLabel);

            // IgnoreCase lets "en-us" and "en-US" find the same resource key. It is set on the
            // shared ResourceManager, so other lookups through it are affected too.
            com.nordelor.jalvotix.Properties.LanguageNames.ResourceManager.IgnoreCase = true;
            displayNameForTemplateLanguage = com.nordelor.jalvotix.Properties.LanguageNames.ResourceManager.GetString(langNameToUseToLookupDropDownLabel, Utils.GetCurrentCultureInfo());

            Logger.Log("1st attempt to label:  looking up label in LanguageNames, result=" + displayNameForTemplateLanguage);

            if (string.Empty == Utils.NonNullString(displayNameForTemplateLanguage))
            {
                if (langNameToUseToLookupDropDownLabel != parentLanguageName)
                {
                    // didn't find it based on langNameToUseToLookupDropDownLabel, so lookup the parent langauge instead:
                    displayNameForTemplateLanguage = com.nordelor.jalvotix.Properties.LanguageNames.ResourceManager.GetString(parentLanguageName, Utils.GetCurrentCultureInfo());

                    if (string.Empty != Utils.NonNullString(displayNameForTemplateLanguage))
                    {
                        // The full tag is appended so that variants sharing a parent label can
                        // still be told apart, for example the parent's label followed by "
                        // (en-AU)".
                        displayNameForTemplateLanguage = displayNameForTemplateLanguage + " (" + templateLanguageName + ")";

                        Logger.Log("2nd attempt to label,  result=" + displayNameForTemplateLanguage);
                    }
                }

                if (string.Empty == Utils.NonNullString(displayNameForTemplateLanguage))
                {
                    try
                    {
                        // The CultureInfo constructor throws for names .NET does not know. In that
                        // case the raw tag itself is shown.
                        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(langNameToUseToLookupDropDownLabel);
                        displayNameForTemplateLanguage = ci.DisplayName;
                        Logger.Log("3rd attempt to label:  using .NET displayname, result=" + displayNameForTemplateLanguage);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when trying to instantiate CultureInfo from name '" + langNameToUseToLookupDropDownLabel + "' as fallback for dropdown language name", ex);
                        displayNameForTemplateLanguage = langNameToUseToLookupDropDownLabel;

                        Logger.Log("4th attempt to label:  falling back to language name itself:  result=" + displayNameForTemplateLanguage);
                    }
                }
            }

            return displayNameForTemplateLanguage;
        }


        /// <summary>
        /// Based on the last used language, and/or the culture name of the language
        /// that the UI is using, determine which language to select in the invite template language drop-down.
        /// 
        /// Tries, in order:
        /// 1. the language that was used last time, if it is in the list
        /// 2. an exact match with the UI language
        /// 3. a match with the UI language or one of its parent cultures
        /// 4. the fixed fallback language en-US
        /// otherwise the first item in the list is selected.
        /// </summary>
        /// <param name="languageList"></param>
        private void determineSelectedInviteTemplateLanguage(List<ComboBoxLanguageItem> languageList)
        {
            // Index 0 is the default if none of the searches below finds a match.
            this.comboBoxLanguage.SelectedIndex = 0; // initialize to 1st item in the list, the searches below override this if required 

            // try to short-circuit the below with the language used last time that we found to be usable:
            // (but it still needs to be in our filtered dropdown list in case the profile we were previously
            // using with this language name no longer has a variant usable for the current meeting/request)

            // Sentinal fallback to always find something to initialize the dropdown:
            ComboBoxLanguageItem selectedItem = null;
            CultureInfo detectedJALVOTIXLanguage = Utils.GetCurrentCultureInfo();

            Logger.Log("detectedJALVOTIXLanguage=" + detectedJALVOTIXLanguage);

            Logger.Log("last used language is: " + AppSettings.SelectedInviteTemplateLanguage);

            // try selection caching first:
            if (!string.IsNullOrEmpty(AppSettings.SelectedInviteTemplateLanguage))
            {
                foreach (var item in languageList)
                {
                    // The saved language only counts if it is still in the current list, since the
                    // profile may no longer offer it. The comparison ignores case.
                    if (string.Equals(AppSettings.SelectedInviteTemplateLanguage, item.Value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        selectedItem = item;
                        Logger.Log("found match in dropdown for last used language:" + item.Value);
                        break;
                    }
                }
            }

            if (selectedItem == null)
            {
                // No cached value, try to find a perfect match of detected JALVOTIX language in the list from the profile
                foreach (var item in languageList)
                {
                    if (string.Equals(detectedJALVOTIXLanguage.Name, item.Value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        selectedItem = item;
                        Logger.Log("found match in dropdown for detected JALVOTIX UI language: " + item.Value);
                        break;
                    }
                }
            }
            if (selectedItem == null)
            {
                // Still nothing, look further afield with recursive parent culture matching of the JALVOTIX's detected UI language against the available dropdown's list contents:
                foreach (var item in languageList)
                {
                    // This matches the detected UI language, or a parent culture of it, against
                    // each entry's tag.
                    if (Utils.checkRecursiveCultureName(detectedJALVOTIXLanguage, item.Value))
                    {
                        selectedItem = item;
                        Logger.Log("found match in dropdown for detected JALVOTIX UI language (or parent): " + item.Value);
                        break;
                    }
                }
            }

            // Still nothing, look at fixed unbranded fallback
            if (selectedItem == null)
            {
                foreach (var item in languageList)
                {
                    // Unlike the earlier searches, this comparison is exact and case-sensitive.
                    if ("en-US" == item.Value)
                    {
                        selectedItem = item;
                        Logger.Log("found match in dropdown for harcoded fallback language:  en-US");
                        break;
                    }
                }
            }

            //nothing found, apply sentinel fallback:
            if (null == selectedItem)
            {
                this.comboBoxLanguage.SelectedIndex = 0;
                Logger.Log("no match found for language, so selecting 1st template in dropdown");
            }
            else
            {
                // Found something we know will work
                this.comboBoxLanguage.SelectedIndex = languageList.IndexOf(selectedItem);
                Logger.Log("selected item "  + selectedItem + " in dropdown");
            }
        }
            

        /// <summary>
        /// Calls different functions for populating preview textbox.
        /// </summary>
        private void showPreview()
        {
            Logger.Log("showPreview was called");
            // Clear the preview text-box
            rtbInviteBody.Clear();

            // The body text is chosen from the profile's templates for the conference's current
            // settings. It is rebuilt whenever one of them changes.
            string inviteTemplateText = conference.InviteBodyText(OrionAdaptor.CachedProfile.InviteTemplateList);

            this.insertPlaintextPreview(inviteTemplateText);
        }


        /// <summary>
        /// Calls JALVOTIX's own plaintext preview processor
        /// </summary>
        private void insertPlaintextPreview(string inviteTemplateText)
        {
            try
            {
                PlainTextInviteAdaptor adaptor =
                    new PlainTextInviteAdaptor(conference, inviteTemplateText);

                // Display the preview text in the preview box
                rtbInviteBody.Text = adaptor.InviteText;
                Logger.Log("inserted preview of invite body");

            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception when inserting plaintext preview, stack trace follows:", ex);
            }

        }

        /// <summary>
        /// Add Remove button click event handler
        /// Lets the user add or remove dial in numbers for the conference.
        /// 
        /// If dial in numbers were changed, the preview is refreshed and the selected language is kept.
        /// If the user declined to continue, nothing happens.
        /// Otherwise the preview form is closed with DialogResult Cancel.
        /// </summary>
        private void buttonAddRemove_Click(object sender, EventArgs e)
        {
            int selectedLanguageIndex = this.comboBoxLanguage.SelectedIndex;

            // OK means dial-ins changed, and the dialog reloads. Ignore means the user stays on
            // this dialog. Any other result closes the preview as Cancel.
            DialogResult addRemoveDialInsResult = UiActions.AddRemoveDialins(conference);

            if (addRemoveDialInsResult == DialogResult.OK)
            {
                // User added or removed dial in numbers:
                // Refresh UI, applying any changes this made to the current conference, and ajusting layout smoothly as required

                // this will otherwise reset to 1st item in the dropdown, which is probably a different langugage than what the
                // user was looking at - this causes disconcerting random changes of dropdown language setting if
                // the user is then only interested in the hidden dials change.
                InitialiaseConferenceDetails(conference, action);
                // The index is captured before InitialiaseConferenceDetails because that call
                // rebinds the dropdown and selects a language again. Restoring it here raises
                // SelectedIndexChanged, which stores that language on the conference and refreshes
                // the preview in it.
                this.comboBoxLanguage.SelectedIndex = selectedLanguageIndex;
            }
            else if (addRemoveDialInsResult == DialogResult.Ignore)
            {
                // user declined to continue, so do nothing except go back to the same dialog as before:
                return;
            }
            else
            {
                // Otherwise close the preview form
                this.DialogResult = DialogResult.Cancel;
                // Under ShowDialog, Hide ends the modal loop without disposing the form. The
                // caller can still read DialogResult and the public properties afterwards.
                this.Hide();
            }
        }

        /// <summary>
        /// Insert button click event handler
        /// Close the form keeping DialogResult as OK
        /// </summary>
        private void buttonInsert_Click(object sender, EventArgs e)
        {
            // Save the delegate leader code choice in conference
            conference.IsDelegatedLeaderCodeTagEnabled = checkBoxIncludeLeaderCode.Checked;

            // Save the hide-dial-in-number choice in conference
            conference.HideDialInNumbers = checkBoxHideDialInNumbers.Checked;
            // The cache is keyed by R2ConfGuid, and it stores the bool as its ToString text.
            Conference.CachedConferenceHideAllDialinsState[conference.R2ConfGuid] = conference.HideDialInNumbers.ToString();
            Conference.CacheHideAllDNRsChecked();
            // The value cached here is the one the dropdown's change handler last stored on the
            // conference. The lines below then set SelectedCultureName again from the current
            // selection.
            AppSettings.SelectedInviteTemplateLanguage = conference.SelectedCultureName;//cache the ongoing selection so that when we create other new meelitng we remebr the previous selection
            if (this.comboBoxLanguage.Items.Count > 0)
            {
                // The cast holds because the dropdown is bound to ComboBoxLanguageItem entries.
                conference.SelectedCultureName = (this.comboBoxLanguage.SelectedItem as ComboBoxLanguageItem).Value;
            }
            else
            {
                // The dropdown is only filled when the profile has more than one template. With no
                // items, the invariant culture's name is stored instead of a selected tag.
                conference.SelectedCultureName = CultureInfo.InvariantCulture.Name;// default culture name
            }

            // This is only updated on Insert. Back leaves the value from the last Insert.
            isHideAllDialinNumbersChecked = checkBoxHideDialInNumbers.Checked;
            DialogResult = DialogResult.OK;
            this.Hide();
        }

        /// <summary>
        /// Back button click event handler
        /// Close the form keeping DialogResult as Ignore
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Ignore;
            this.Hide();
        }

        /// <summary>
        /// Change button's font color
        /// </summary>
        private void setButtonFontColor(Button button, Color color)
        {
            button.ForeColor = color;
        }

        /// <summary>
        /// Change button's border color
        /// </summary>
        private void setButtonBorderColor(Button button, Color color)
        {
            button.FlatAppearance.BorderColor = color;
        }

        /// <summary>
        /// Event handler for mouse entering Insert button area
        /// </summary>
        private void buttonInsert_mouseEnter(object sender, EventArgs e)
        {
            setButtonFontColor(buttonInsert, Color.FromArgb(94, 142, 56));
        }

        /// <summary>
        /// Event handler for mouse leaving Insert button area
        /// </summary>
        private void buttonInsert_mouseLeave(object sender, EventArgs e)
        {
            setButtonFontColor(buttonInsert, Color.FromArgb(118, 178, 70));
        }

        /// <summary>
        /// Event handler for mouse entering Back button area
        /// </summary>
        private void buttonBack_MouseEnter(object sender, EventArgs e)
        {
            setButtonFontColor(buttonBack, Color.FromArgb(94, 142, 56));
        }

        /// <summary>
        /// Event handler for mouse leaving Back button area
        /// </summary>
        private void buttonBack_MouseLeave(object sender, EventArgs e)
        {
            setButtonFontColor(buttonBack, Color.FromArgb(118, 178, 70));
        }

        /// <summary>
        /// Event handler for mouse entering Add Remove button area
        /// </summary>
        private void buttonAddRemove_MouseEnter(object sender, EventArgs e)
        {
            // On hover the text and border darken. Leaving the button restores the designer
            // colours.
            setButtonFontColor(buttonAddRemove, Color.FromArgb(51, 51, 51));
            setButtonBorderColor(buttonAddRemove, Color.FromArgb(51, 51, 51));
        }

        /// <summary>
        /// Event handler for mouse leaving Add Remove button area
        /// </summary>
        private void buttonAddRemove_MouseLeave(object sender, EventArgs e)
        {
            setButtonFontColor(buttonAddRemove, Color.FromArgb(92, 92, 92));
            setButtonBorderColor(buttonAddRemove, Color.FromArgb(92, 92, 92));
        }

        /// <summary>
        /// This handler only logs the size. Layout is changed elsewhere.
        /// </summary>
        private void frmPreview_SizeChanged(object sender, EventArgs e)
        {
            Logger.Log("Form size changed, now " + Width + "w X " + Height + "h");
        }

        private void frmPreview_Activated(object sender, EventArgs e)
        {
            Logger.Log("Form activated, size is " + Width + "w X " + Height + "h");
        }

        private void checkBoxIncludeLeaderCode_CheckedChanged(object sender, EventArgs e)
        {
            // Both checkboxes are wired to each other. Setting the other box's Checked raises its
            // handler first, and that handler may re-enable this box. The Enabled change that
            // follows then runs last, so it wins. The preview may be rebuilt twice on one click.
            if (checkBoxHideDialInNumbers.Visible) // if deletion of hidden DNR option is available then it is linked with the Leader Code Option

            {
                if (checkBoxIncludeLeaderCode.Checked) // If Leader Code is checked then it is required to show DNRs always, so disable the deletion feature
                {
                    checkBoxHideDialInNumbers.Checked = false;
                    checkBoxHideDialInNumbers.Enabled = false;
                }
                else
                {
                    checkBoxHideDialInNumbers.Enabled = true;
                }
            }

            // The tag is only enabled while the box is both checked and enabled.
            conference.IsDelegatedLeaderCodeTagEnabled = checkBoxIncludeLeaderCode.Checked && checkBoxIncludeLeaderCode.Enabled;
            showPreview();
        }

        private void checkBoxHideDialInNumbers_CheckedChanged(object sender, EventArgs e)
        {
            // The conference is updated before the linked checkbox is changed, so the nested
            // handler sees the new value.
            conference.HideDialInNumbers = checkBoxHideDialInNumbers.Checked;
            if (checkBoxIncludeLeaderCode.Visible) // if delegate Leader Code option is available then it is linked with the hide dial in numbers selection

            {
                if (checkBoxHideDialInNumbers.Checked) // If user has opted for Hide DNRs then disable the Leader Code option as they can not work together
                {
                    checkBoxIncludeLeaderCode.Checked = false;
                    checkBoxIncludeLeaderCode.Enabled = false;
                }
                else
                {
                    checkBoxIncludeLeaderCode.Enabled = true;
                }
            }
            showPreview();
        }

        private void comboBoxLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This is read before the visibility is recalculated, so the test below sees the state
            // the user last chose.
            bool isHideAllDNRsChecked = checkBoxHideDialInNumbers.Checked;
            conference.SelectedCultureName = (this.comboBoxLanguage.SelectedItem as ComboBoxLanguageItem).Value;

            setHideDialInNumbersVisibility();
            // The newly chosen language's templates may have no snip tag, which hides the option.
            // If so, it is unchecked so that no hidden setting stays active. Unchecking raises its
            // handler, which clears HideDialInNumbers on the conference.
            if (isHideAllDNRsChecked && !checkBoxHideDialInNumbers.Visible)
            {
                checkBoxHideDialInNumbers.Checked = false;
            }

            showPreview();
        }

        private void setHideDialInNumbersVisibility()
        {
            checkBoxHideDialInNumbers.Visible = calcHideDialInNumbersVisibility();
        }

        private bool calcHideDialInNumbersVisibility()
        {
            // The hide option depends only on whether the templates support the snip tag.
            return conference.SnipTagIsAvailable(OrionAdaptor.CachedProfile.InviteTemplateList);
        }

        private void setIncludeLeaderCodeVisibility()
        {
            // The leader code option is only offered for meetings delegated to the current user.
            checkBoxIncludeLeaderCode.Visible = conference.IsDelegatedToMe;
        }
    }
}
