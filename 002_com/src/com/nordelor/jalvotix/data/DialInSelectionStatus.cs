namespace com.nordelor.jalvotix.data
{
    public enum DialInSelectionStatus
    {
        /// <summary>
        /// Checked is 0, so a zero default value means Checked.
        /// </summary>
        Checked = 0,
        Unchecked = 1,

        // names the add-in's forms use for the same states
        Selected = Checked,
        SELECTED = Checked,
        SELECTABLE = Checked,
        Deselected = Unchecked
    }
}
