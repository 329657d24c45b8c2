// Stands in for the HTML editor of an item window (Inspector.HTMLEditor, an mshtml HTMLDocument): its
// selection gives a text range at the caret, and setting the range's text puts that text in the body.
using mshtml;

namespace OutlookStandIn
{
    public class HtmlEditorDocument : HTMLDocument, IHTMLSelectionObject
    {
        private readonly OutlookItem item;

        public HtmlEditorDocument(OutlookItem item)
        {
            this.item = item;
        }

        public IHTMLSelectionObject selection { get { return this; } }

        public object createRange()
        {
            return new HtmlTextRange(item);
        }
    }

    /// <summary>An empty range at the caret, as when nothing is selected.</summary>
    public class HtmlTextRange : IHTMLTxtRange
    {
        private readonly OutlookItem item;
        private readonly int start;
        private int length;

        public HtmlTextRange(OutlookItem item)
        {
            this.item = item;
            start = item.Caret;
        }

        public string text
        {
            get { return item.Body.Substring(start, length); }
            set
            {
                item.Caret = start;
                item.ReplaceRange(start, length, "");
                item.InsertAtCaret(value ?? "");
                length = (value ?? "").Length;
            }
        }
    }
}
