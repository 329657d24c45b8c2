using System;
using System.Windows.Forms;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.forms
{
    // Class containing various static utility functions which are useful for forms
    internal static class FormUtils
    {
        // Resize a logo if needed
        internal static void PositionLogo(PictureBox logo)
        {
            // STEP 1: store the original the position
            int oldX = logo.Location.X;
            int oldY = logo.Location.Y;

            // STEP 2: figure out the amount of logo spacing:
            // top of logo space = middle of logo space - (height of logo / 2), so difference between top of logo and standard top = (standardHeight - height) / 2
            // left of logo space = middle of logo space - (width of logo / 2), so difference between top of logo and standard left = (standardWidth - width) / 2

            int deltaLogoWidth = logo.Width - STANDARD_WIDTH_PX;
            // The two deltas run opposite ways: the width delta is logo minus standard, the height
            // delta is standard minus logo. With the subtract and add below, both move the logo so
            // it stays centred on the standard space. For example, a 145x45 logo moves 10px left
            // and 10px down.
            int deltaLogoHeight = STANDARD_HEIGHT_PX - logo.Height;

            int newX = oldX - deltaLogoWidth / 2;
            int newY = oldY + deltaLogoHeight / 2;

            // Clamps the left edge so the logo's right edge stays 20px inside the form width.
            // FindForm() must not be null, so the logo has to be on a form already.
            int maxX = logo.FindForm().Size.Width - logo.Size.Width - 20; // 20 is the SIZE of the vertical scroll bar

            if (newX > maxX)
            {
                newX = maxX;
            }


            // STEP 4: reposition the logo 
            logo.Location = new System.Drawing.Point(newX, newY);

            // Dereferences logo.Parent, so the logo must have a parent here.
            Logger.Log("For branded logo in dialog " + logo.Parent.Name + ", oldX=" + oldX + ", oldY=" + oldY + ", newX=" + newX + ", newY=" + newY);
        }

        // Centre a logo horizontally
        internal static void CentreLogo(Form frm, PictureBox logo)
        {
            CentreControlHorizontallyWithinForm(frm, logo);
        }

        // Centre a control within a form
        internal static void CentreControlHorizontallyWithinForm(Form frm, Control control)
        {
            // Uses the client width, which excludes borders. Integer division rounds any odd
            // leftover pixel to the right side.
            int newX = (frm.ClientRectangle.Width - control.Width) / 2;
            int newY = control.Location.Y;

            control.Location = new System.Drawing.Point(newX, newY);
        }

        // Centre a control relative to another one
        internal static void CentreControl(Control control, Control controlToCenter)
        {
            // Centres controlToCenter on control's horizontal midpoint and keeps its own Y. For
            // example, with a 100px-wide control at X=50 and an 60px-wide target, the target moves
            // to X=70.
            int delta = (control.Width - controlToCenter.Width) / 2;
            int newX = control.Location.X + delta;
            int newY = controlToCenter.Location.Y;

            controlToCenter.Location = new System.Drawing.Point(newX, newY);
        }

        // Make buttons' borders invisible
        internal static void MakeButtonsBorderTransparent(Control.ControlCollection argControls)
        {
            foreach (Control ctrl in argControls)
            {
                if (ctrl is Button)
                {
                    Button btn = (Button)ctrl;
                    // Alpha 0 makes the colour invisible whatever its RGB; this only shows when
                    // FlatStyle is Flat.
                    btn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255); // 0 alpha makes them transparent. fff is the background colour
                }

                // Recurse for child controls
                MakeButtonsBorderTransparent(ctrl.Controls);
            }
        }

        internal static void MakeButtonsBorderTransparent(Button btn)
        {
            btn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255); // 0 alpha makes them transparent. fff is the background colour
        }

        // Make buttons fit their background/foreground images
        internal static void MakeButtonFitSnuglyWithItsImage(Control.ControlCollection argControls)
        {
            foreach (Control ctrl in argControls)
            {
                if (ctrl is Button)
                {
                    Button btn = (Button)ctrl;

                    // Foreground image
                    if (btn.Image != null)
                    {
                        int imgWidth = btn.Image.Width;
                        // Only shrinks the button, never widens it. Zero-width images are ignored.
                        // When both images are set, the background image is checked last and can
                        // shrink the button further.
                        if (btn.Width > imgWidth && imgWidth > 0)
                        {
                            btn.Width = imgWidth;
                        }
                    }

                    // background image
                    if (btn.BackgroundImage != null)
                    {
                        int imgWidth = btn.BackgroundImage.Width;
                        if (btn.Width > imgWidth && imgWidth > 0)
                        {
                            btn.Width = imgWidth;
                        }
                    }

                }

                // Recurse for child controls
                MakeButtonFitSnuglyWithItsImage(ctrl.Controls);
            }
        }

        // Display two buttons as closer to each other (in the case of two buttons being evenly spread to create space)
        internal static void ReduceButtonDistance(Button buttonA, Button buttonB)
        {
            Button buttonLeft, buttonRight;
            if (buttonA.Location.X > buttonB.Location.X)
            {
                buttonLeft = buttonB;
                buttonRight = buttonA;
            }
            else
            {
                buttonLeft = buttonA;
                buttonRight = buttonB;
            }

            // Moves only the left button, so its right edge ends 5px before the right button. The
            // right button stays where it is.
            buttonLeft.Location = new System.Drawing.Point(1 * (buttonRight.Location.X - buttonLeft.Width - 5), buttonLeft.Location.Y);
        }

        // Set a fixed gap between two check boxes
        internal static void SetGapBetweenCheckBoxes(CheckBox cbxA, CheckBox cbxB)
        {
            CheckBox cbxLeft, cbxRight;
            if (cbxA.Location.X > cbxB.Location.X)
            {
                cbxLeft = cbxB;
                cbxRight = cbxA;
            }
            else
            {
                cbxLeft = cbxA;
                cbxRight = cbxB;
            }

            // Same as ReduceButtonDistance but with a 10px gap; only the left check box moves.
            cbxLeft.Location = new System.Drawing.Point(1 * (cbxRight.Location.X - cbxLeft.Width - 10), cbxLeft.Location.Y);
        }

        // Horizontally align buttons
        internal static void AdjustHorizontalButtonPosition(int leftBoundary, int rightBoundary, params Control[] controls)
        {
            // STEP 1: work out area available for buttons
            int totalAvailableWidth = rightBoundary - leftBoundary;

            // STEP 2: Work out the total width of buttons - remember to account for padding between buttons
            int totalButtonWidth = 0;
            foreach (Control ctrl in controls)
            {
                totalButtonWidth += ctrl.Width;
                // 10px between neighbours; the extra gap added after the last control is taken off
                // below. An empty array leaves the total at -10, and the loop below then places
                // nothing.
                totalButtonWidth += 10; // padding
            }
            totalButtonWidth -= 10; // padding inside box

            // STEP 3: use the free space to work out where the buttons should start
            int buttonStartPosition = (totalAvailableWidth - totalButtonWidth) / 2;

            // STEP 4: position the buttons
            int position = leftBoundary + buttonStartPosition;
            for (int i = 0; i < controls.Length; i++)
            {
                controls[i].Left = position;
                position += controls[i].Width + 10;
            }
        }

        // Vertically align buttons
        internal static void AdjustVerticalButtonPosition(int topBoundary, int bottomBoundary, params Control[] controls)
        {
            // STEP 1: work out area available for buttons
            int totalAvailableHeight = bottomBoundary - topBoundary;

            // STEP 2: position the buttons after having worked out what height the buttons must start at to centre
            foreach (Control ctrl in controls)
            {
                // Each control is centred on its own, so controls of different heights still share
                // one centre line.
                int buttonPosition = (totalAvailableHeight - ctrl.Height) / 2;
                ctrl.Top = topBoundary + buttonPosition;
            }
        }

        // Align (at least) two buttons in the bottom-right corner of a parent control
        internal static void setPositionForRightmostButtonInWizardBar(Control parent, params Button[] buttons)
        {
            // STEP 1: Work out which button is the rightmost one
            Button rightmostButton = null;
            foreach (Button btn in buttons)
            {
                if (rightmostButton == null)
                {
                    rightmostButton = btn;
                }
                else
                {
                    // Work out which button is furthest right
                    double rightmostX = rightmostButton.Location.X;
                    double newX = btn.Location.X;

                    // On a tie the earlier button wins. Only the rightmost button moves, to 25px
                    // from the parent's right edge.
                    if (rightmostX < newX)
                    {
                        // The new button is further right so make it the first button
                        rightmostButton = btn;
                    }
                }
            }

            // STEP 2: position that rightmost button next to the parent control
            int paddingForRightButton = 25;
            if (rightmostButton != null)
            {
                rightmostButton.Location = new System.Drawing.Point(parent.Width - paddingForRightButton - rightmostButton.Width, rightmostButton.Location.Y);
            }
        }

        // Scale the size of the button background images (but not the foreground one)
        internal static void ScaleButtonBackgroundImage(Control.ControlCollection argControls)
        {
            foreach (Control ctrl in argControls)
            {
                if (ctrl is Button)
                {
                    Button btn = (Button)ctrl;

                    if (btn.BackgroundImage != null)
                    {
                        // Scales to the button height while keeping the aspect ratio; the width
                        // may exceed the button. Every call replaces the image with a new bitmap
                        // scaled from the current one.
                        float scaleFactor = ((float)btn.Height / (float)btn.BackgroundImage.Height);

                        System.Drawing.Size size = new System.Drawing.SizeF(btn.BackgroundImage.Width * scaleFactor, btn.BackgroundImage.Height * scaleFactor).ToSize();
                        System.Drawing.Bitmap scaledImage = new System.Drawing.Bitmap(btn.BackgroundImage, size);
                        btn.BackgroundImage = scaledImage;
                    }
                }

                // Recurse for child controls
                ScaleButtonBackgroundImage(ctrl.Controls);
            }
        }

        // Add clickable text to a specific part of a LinkLabel
        internal static void AddClickableText(LinkLabel linkLabelControl, string clickableText, string linkName)
        {
            if (linkLabelControl == null)
            {
                Logger.LogWarning("Could not add link to linkLabelControl:  linkLabelControl was null");
                return;
            }

            // A null or empty text or link name is refused, since an empty link would be
            // zero-length.
            if ((String.Empty == Utils.NonNullString(clickableText)) || (String.Empty == Utils.NonNullString(linkName)))
            {
                Logger.LogWarning("Could not add link to linkLabelControl:  linkLabel.text=" + linkLabelControl.Text + ", clickableText=" + clickableText + ", linkName=" + linkName);
                return;
            }

            // Only the first match gets a link. The length comes from clickableText, which matches
            // the found text because the comparison is ordinal, ignoring case.
            int start = linkLabelControl.Text.IndexOf(clickableText, StringComparison.OrdinalIgnoreCase); // Disregard the case of the text we are searching for
            if (start != -1)
            {
                // Start and length go in through the constructor: Mono's Start and Length setters
                // need the link to belong to a LinkLabel already.
                LinkLabel.Link link = new LinkLabel.Link(start, clickableText.Length);
                link.Name = linkName;
                linkLabelControl.Links.Add(link);
            }
            else
            {
                Logger.LogWarning("Could not add link to linkLabelControl:  clickableText '" + clickableText + "' was not found within linkLabelControl.Text ('" + linkLabelControl.Text + "')");
            }
        }

        // Resize a control at runtime
        internal static void AdjustRuntimeHeight(Control ctr)
        {
            try
            {
                //get the parent form to find the designer size of the control
                Form parent = GetContainingForm(ctr);
                if (parent == null)
                {
                    Logger.LogException(new Exception("Could not determine the parent form for control: " + ctr.Name + " so runtime height adjustment failed"));
                    return;
                }
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(parent.GetType());
                // Reads the size the designer stored in the form's resources under "<name>.Size".
                // If the entry is missing, the cast throws, and the catch below logs it.
                object desingSizeObj = resources.GetObject(ctr.Name + ".Size", System.Globalization.CultureInfo.InvariantCulture);
                int designHeight = ((System.Drawing.Size)desingSizeObj).Height;
                int heightDiff = ctr.Size.Height - designHeight;
                // Only growth is handled; a control that shrank leaves the layout as it is.
                if (heightDiff > 0)
                {
                    UpdateFormForChangedControlHeight(ctr, parent, heightDiff);
                }
            }
            catch (Exception e)
            {
                Logger.LogException("Caught exception when trying to adjust form for increased height of " + ctr.Name
                  + ", exception follows: ", e);
                return;
            }
        }

        // Move a control up if it is too big at runtime (so it is not partially below the form border)
        internal static void MoveUpAtRuntimeIfTaller(Control ctr)
        {
            try
            {
                //get the parent form to find the designer size of the control
                Form parent = GetContainingForm(ctr);
                if (parent == null)
                {
                    Logger.LogException(new Exception("Could not determine the parent form for control: " + ctr.Name + " so runtime height adjustment failed"));
                    return;
                }
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(parent.GetType());
                object desingSizeObj = resources.GetObject(ctr.Name + ".Size", System.Globalization.CultureInfo.InvariantCulture);
                int designHeight = ((System.Drawing.Size)desingSizeObj).Height;
                int heightDiff = ctr.Size.Height - designHeight;
                if (heightDiff > 0)
                {

                    // Moves the control up by the amount it grew, so its bottom edge stays where
                    // the designer put it.
                    ctr.Location = new System.Drawing.Point(ctr.Location.X, ctr.Location.Y - heightDiff);
                }
            }
            catch (Exception e)
            {
                Logger.LogException("Caught exception when trying to adjust form for increased height of " + ctr.Name
                  + ", exception follows: ", e);
                return;
            }
        }

        // Get access to the containing form for any control
        internal static Form GetContainingForm(Control theControl)
        {
            Form result = null;
            Control parent = theControl.Parent;

            if (parent != null)
            {
                Type parentType = parent.GetType();

                Type formType = typeof(Form);
                // IsSubclassOf is false for a plain Form instance itself, so only derived form
                // types end the search. Returns null once there are no more parents.
                if (parentType.IsSubclassOf(formType))
                {
                    result = (Form)parent;
                }
                else
                {
                    result = GetContainingForm(parent);
                }
            }

            return result;
        }

        // Align the right-hand side of a control against another control at runtime
        internal static void RightAlignControlAtRuntime(Control controlToAlign, Control relativeToControl)
        {
            try
            {
                int alignRight = relativeToControl.Location.X + relativeToControl.Width;
                int newPosition = alignRight - controlToAlign.Width;

                controlToAlign.Location = new System.Drawing.Point(newPosition, controlToAlign.Location.Y);
            }
            catch (Exception e)
            {
                Logger.LogException("Caught exception when trying to re-position control " + controlToAlign.Name
                  + ", exception follows: ", e);
                return;
            }
        }

        // When a controlled is resized, adjust the location of the others below it and update the size of the form
        internal static void UpdateFormForChangedControlHeight(Control paramControl, Form theForm, int heightDifference)
        {
            int paramControlPosition = paramControl.Location.Y;

            foreach (Control ctr in paramControl.Parent.Controls)
            {
                // Only siblings whose top is strictly below this control's top move; those level
                // with it stay where they are.
                if (ctr.Location.Y > paramControlPosition)
                {
                    ctr.Location = new System.Drawing.Point(ctr.Location.X, ctr.Location.Y + heightDifference);
                }
            }

            Control parent = paramControl.Parent;
            if (parent != null)
            {
                // Grows each container up the chain, then the form itself, and stops once the form
                // has been resized. theForm must be an ancestor, or this climbs until Parent is
                // null.
                parent.Height += heightDifference;
                if (parent != theForm)
                {
                    UpdateFormForChangedControlHeight(parent, theForm, heightDifference);
                }
            }
        }

        // Resize a label
        internal static void ChangeLabelCaptionWithAutoResize(Label theLabel, string newCaption)
        {
            // Relies on AutoSize updating Height as soon as Text is set; without it, the
            // difference is zero and nothing moves.
            int origHeight = theLabel.Height;
            theLabel.Text = newCaption;

            int heightDiff = theLabel.Height - origHeight;
            if (heightDiff != 0)
            {
                Form parent = GetContainingForm(theLabel);
                if (parent == null)
                {
                    Logger.LogException(new Exception("Could not determine the parent form for label: " + theLabel.Name + " so runtime position adjustment failed"));
                    return;
                }
                // Negative differences are passed on too, so a shorter caption pulls the controls
                // below it up and shrinks the form.
                UpdateFormForChangedControlHeight(theLabel, parent, heightDiff);
            }
        }

        // Standard width of the logo space. This input is arbitrary - just a reasonable width
        internal static int STANDARD_WIDTH_PX = 125;

        // Standard height of the logo space. This input is arbitrary - just a reasonable height
        internal static int STANDARD_HEIGHT_PX = 65;
    }
}
