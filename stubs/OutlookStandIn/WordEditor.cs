// Stands in for the Word editor that Outlook uses for items (Inspector.WordEditor, a Word Document),
// which the add-in drives late-bound through Type.InvokeMember. Without COM, InvokeMember binds to these
// classes' public members by name: Document.Windows (enumerated through GetEnumerator), Window.Selection,
// Selection.Font/TypeText/Range/InlineShapes/Style/MoveRight, Document.Hyperlinks/Tables, Table.Cell/
// Style/Select, InlineShapes.AddPicture. Arguments passed as Type.Missing need optional parameters. The document is the item's body as plain text, as Outlook shows
// it as text: a hyperlink reads "label <address>", a table one line a row with its cells tab-separated,
// a picture "[picture: file]".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OutlookStandIn
{
    public class WordDocument
    {
        internal readonly OutlookItem Item;
        internal readonly WordWindow Window;

        public WordDocument(OutlookItem item)
        {
            Item = item;
            Window = new WordWindow(this);
            Hyperlinks = new WordHyperlinks(this);
            Tables = new WordTables(this);
        }

        /// <summary>The document's windows: one, the inspector's.</summary>
        public WordWindows Windows { get { return new WordWindows(Window); } }
        public WordHyperlinks Hyperlinks { get; }
        public WordTables Tables { get; }
    }

    public class WordWindows
    {
        private readonly WordWindow window;

        internal WordWindows(WordWindow window)
        {
            this.window = window;
        }

        public IEnumerator GetEnumerator()
        {
            return new[] { window }.GetEnumerator();
        }
    }

    public class WordWindow
    {
        internal WordWindow(WordDocument document)
        {
            Selection = new WordSelection(document);
        }

        public WordSelection Selection { get; }
    }

    /// <summary>The caret, or a selected table; typing goes in at the caret.</summary>
    public class WordSelection
    {
        private readonly WordDocument document;
        private WordTable selectedTable;

        internal WordSelection(WordDocument document)
        {
            this.document = document;
            InlineShapes = new WordInlineShapes(document);
        }

        public WordFont Font { get; } = new WordFont();
        public WordInlineShapes InlineShapes { get; }
        public string Style { get; set; } = "Normal";

        public WordRange Range
        {
            get { return new WordRange(document, document.Item.Caret, document.Item.Caret); }
        }

        public void TypeText(string Text)
        {
            selectedTable = null;
            document.Item.InsertAtCaret(Text);
        }

        internal void SelectTable(WordTable table)
        {
            selectedTable = table;
        }

        /// <summary>Collapses the selection to its end: after a selected table, past it.</summary>
        public void MoveRight()
        {
            if (selectedTable != null)
            {
                document.Item.Caret = selectedTable.End;
                selectedTable = null;
            }
            else if (document.Item.Caret < document.Item.Body.Length)
            {
                document.Item.Caret++;
            }
        }
    }

    public class WordFont
    {
        public string Name { get; set; } = "Calibri";
        public float Size { get; set; } = 11f;
        public int Color { get; set; } = 0;
        public int Bold { get; set; } = 0;
        public int Italic { get; set; } = 0;
        public int Underline { get; set; } = 0;
    }

    public class WordRange
    {
        internal readonly WordDocument Document;
        internal int Start;
        internal int End;

        internal WordRange(WordDocument document, int start, int end)
        {
            Document = document;
            Start = start;
            End = end;
        }

        public WordFont Font { get; } = new WordFont();

        public string Text
        {
            get { return Document.Item.Body.Substring(Start, End - Start); }
        }
    }

    public class WordHyperlinks
    {
        private readonly WordDocument document;
        internal readonly List<WordHyperlink> Links = new List<WordHyperlink>();

        internal WordHyperlinks(WordDocument document)
        {
            this.document = document;
        }

        /// <summary>A link on a picture just inserted: its address follows the picture.</summary>
        public WordHyperlink Add(object Anchor, object Address)
        {
            var shape = (WordInlineShape)Anchor;
            string text = string.IsNullOrEmpty(Address as string) ? "" : " <" + Address + ">";
            document.Item.ReplaceRange(shape.End, 0, text);
            return add(shape.Start, shape.End + text.Length, (string)Address);
        }

        /// <summary>A link at a range: its text, then its address, replace the range.</summary>
        public WordHyperlink Add(object Anchor, object Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null, object Target = null)
        {
            var range = (WordRange)Anchor;
            string label = TextToDisplay as string;
            string text = (string.IsNullOrEmpty(label) ? "" : label + " ") + "<" + Address + ">";
            document.Item.Caret = range.Start;
            document.Item.ReplaceRange(range.Start, range.End - range.Start, "");
            document.Item.InsertAtCaret(text);
            return add(range.Start, range.Start + text.Length, (string)Address);
        }

        private WordHyperlink add(int start, int end, string address)
        {
            var link = new WordHyperlink(new WordRange(document, start, end), address);
            Links.Add(link);
            return link;
        }
    }

    public class WordHyperlink
    {
        internal WordHyperlink(WordRange range, string address)
        {
            Range = range;
            Address = address;
        }

        public WordRange Range { get; }
        public string Address { get; }
    }

    public class WordInlineShapes
    {
        private readonly WordDocument document;

        internal WordInlineShapes(WordDocument document)
        {
            this.document = document;
        }

        /// <summary>Inserts the picture at the caret; a missing file is an error, as in Word.</summary>
        public WordInlineShape AddPicture(string FileName)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException("The picture file was not found", FileName);
            }
            int start = document.Item.Caret;
            document.Item.InsertAtCaret("[picture: " + Path.GetFileName(FileName) + "]");
            return new WordInlineShape(start, document.Item.Caret, FileName);
        }
    }

    public class WordInlineShape
    {
        internal readonly int Start;
        internal readonly int End;

        internal WordInlineShape(int start, int end, string fileName)
        {
            Start = start;
            End = end;
            FileName = fileName;
        }

        public string FileName { get; }
    }

    public class WordTables
    {
        private readonly WordDocument document;
        internal readonly List<WordTable> All = new List<WordTable>();

        internal WordTables(WordDocument document)
        {
            this.document = document;
        }

        public WordTable Add(object Range, int NumRows, int NumColumns, object DefaultTableBehavior = null, object AutoFitBehavior = null)
        {
            var range = (WordRange)Range;
            var table = new WordTable(document, range.Start, NumRows, NumColumns);
            All.Add(table);
            return table;
        }
    }

    /// <summary>A table shown in the body at its start, re-drawn as its cells are filled.</summary>
    public class WordTable
    {
        private readonly WordDocument document;
        private readonly WordCell[,] cells;
        private readonly int start;
        private int length;

        internal WordTable(WordDocument document, int start, int rows, int columns)
        {
            this.document = document;
            this.start = start;
            cells = new WordCell[rows, columns];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < columns; c++)
                    cells[r, c] = new WordCell(this);
            document.Item.Caret = start;
            Redraw();
        }

        public string Style { get; set; } = "";
        internal int End { get { return start + length; } }

        /// <summary>Rows and columns count from 1.</summary>
        public WordCell Cell(int Row, int Column)
        {
            return cells[Row - 1, Column - 1];
        }

        public void Select()
        {
            document.Window.Selection.SelectTable(this);
        }

        internal void Redraw()
        {
            var lines = Enumerable.Range(0, cells.GetLength(0)).Select(r =>
                string.Join("\t", Enumerable.Range(0, cells.GetLength(1)).Select(c => cells[r, c].Text)));
            string text = string.Join("\n", lines) + "\n";
            int caret = document.Item.Caret;
            document.Item.ReplaceRange(start, length, text);
            document.Item.Caret = caret <= start ? caret : start + text.Length;
            length = text.Length;
        }
    }

    /// <summary>
    /// A table cell. The add-in sets the cell's text through its Range, looking the Text property up
    /// on the cell's type: so a cell's Range is the cell itself.
    /// </summary>
    public class WordCell
    {
        private readonly WordTable table;
        private string text = "";

        internal WordCell(WordTable table)
        {
            this.table = table;
        }

        public WordCell Range { get { return this; } }

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; table.Redraw(); }
        }
    }
}
