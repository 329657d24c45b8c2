using System.Windows.Forms;

namespace com.nordelor.jalvotix.forms
{
    /// <summary>
    /// The forms' flat image button: it has no border and no focus rectangle, and its look comes
    /// from its background image, which the forms swap on hover and click. The image is stretched
    /// over the whole button.
    /// </summary>
    public class JalvotixButton : Button
    {
        public JalvotixButton()
        {
            this.FlatStyle = FlatStyle.Flat;
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }

        protected override bool ShowFocusCues
        {
            get { return false; }
        }
    }
}
