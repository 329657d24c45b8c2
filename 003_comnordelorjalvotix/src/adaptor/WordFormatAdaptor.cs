/*
 * Expands an invite template into the document at the current selection by making late-bound
 * reflection calls on the Word object model (window, document, selection, font, tables,
 * hyperlinks). InsertInviteIntoCurrentWordDoc splits the template on <<...>> tags and types the
 * plain text between them. It hands each tag to processTag, which reads the tag name and
 * parameters and dispatches to a handler that types text, adds a hyperlink, image or dial-in
 * table, or changes the selection's font or style. Every insertion happens at the selection, so
 * call order decides document order. The starting font is captured in static fields before any tag
 * runs and written back after the last one.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Reflection;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using System.Drawing.Imaging;



namespace com.nordelor.jalvotix.adaptor
{
    class WordFormatAdaptor
    {
        internal const Int32 WdUnits_wdCharacter = 1; // mirrors Word.WdUnits.wdCharacter
        internal const Int32 WdUnits_wdLine = 5; // mirrors Word.WdUnits.wdLine
        internal const Int32 WdUnits_wdCell = 12; // mirrors Word.WdUnits.wdCell
        internal const Int32 WdSaveFormat_wdFormatRtf = 6; // mirrors Word.WdSaveFormat.wdFormatRtf

        /// <summary>
        /// Font values read from the selection at the start of each invite insertion. A FONT tag
        /// parameter of "default" takes its value from these, and applyDefaultFontSettings writes
        /// them back when the invite is finished. They are static, so every call shares them, and
        /// they keep the last captured values until the next capture overwrites them.
        /// </summary>
        static object defaultName = null;
        static object defaultSize = null;
        static object defaultColor = null;
        static object defaultBold = null;
        static object defaultItalic = null;
        static object defaultUnderline = null;

        //----------------------------------------------------------------------------
        internal static void InsertInviteIntoCurrentWordDoc(object wordWin, object wordDoc, Conference conference, string inviteBody)
        {
            // Any exception that escapes the loop is logged by the catch below. In that case the
            // closing applyDefaultFontSettings call is skipped, and the selection keeps whatever
            // font the last FONT tag set.
            try
            {
                // parse the field and create appropriate tags
                // replace the field with tags properties
                saveDefaultFontSettings(wordWin);
                // Start of the template text not yet typed; it advances past each tag so the gaps
                // between tags are typed exactly once.
                int substringStartingIndex = 0;
                // The lazy quantifier makes each match stop at the first ">>", so adjacent tags
                // match separately. Because "." does not match a newline here, a tag that spans
                // lines is not matched and is typed as plain text. Example: "Hi <<URL href=x>>
                // bye" matches at index 3 with length 14. "Hi " is typed, the tag is processed,
                // the start moves to 17, and " bye" is typed after the loop.
                Regex myRegex = new Regex("<<.*?>>");
                MatchCollection myMatches = myRegex.Matches(inviteBody);
                foreach (Match m in myMatches)
                {
                    // extract text we just skipped over and type it
                    string preTagText = inviteBody.Substring(substringStartingIndex, m.Index - substringStartingIndex);
                    // Empty gaps, such as two tags back to back or a tag at index 0, produce no
                    // TypeText call.
                    if (String.Empty != Utils.NonNullString(preTagText))
                    {
                        typeText(preTagText, wordWin);
                    }
                    // process the tag
                    processTag(wordWin, wordDoc, conference, m.Value);
                    // remember where we left off
                    substringStartingIndex = m.Index + m.Length;
                }
                // type the remaining text
                if (substringStartingIndex < inviteBody.Length)
                {
                    // Text after the final tag, or the whole body when it holds no tags, is typed
                    // here.
                    string postTagText = inviteBody.Substring(substringStartingIndex);
                    if (String.Empty != Utils.NonNullString(postTagText))
                    {
                        typeText(postTagText, wordWin);
                    }
                }

                // Restores the font captured at the start, so text typed after the invite does not
                // inherit formatting from the last FONT tag.
                applyDefaultFontSettings(wordWin);
            }
            catch (Exception e)
            {
                Logger.LogException("Caught exception at top level when inserting invite into current word doc, stack trace follows:", e);
            }
        }


        //----------------------------------------------------------------------------
        private static void saveDefaultFontSettings(object wordWin)
        {
            object selection = null;
            object font = null;

            try
            {
                // Each property is read separately. If one read fails, the fields already assigned
                // keep their new values and the rest keep the values from the previous invite, or
                // null if none was captured.
                selection = wordWin.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, wordWin, null);
                font = selection.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, selection, null);

                // The values are stored exactly as the object model returns them, boxed.
                // processFontTag later unboxes them to string, Single and Int32.
                defaultName = font.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, font, null);
                defaultSize = font.GetType().InvokeMember("Size", BindingFlags.GetProperty, null, font, null);
                defaultColor = font.GetType().InvokeMember("Color", BindingFlags.GetProperty, null, font, null);
                defaultBold = font.GetType().InvokeMember("Bold", BindingFlags.GetProperty, null, font, null);
                defaultItalic = font.GetType().InvokeMember("Italic", BindingFlags.GetProperty, null, font, null);
                defaultUnderline = font.GetType().InvokeMember("Underline", BindingFlags.GetProperty, null, font, null);
            }
            catch (System.Exception e)
            {
                Logger.LogException("Could not save default font settings", e);
            }
        }

        //----------------------------------------------------------------------------
        private static void applyDefaultFontSettings(object wordWin)
        {
            object selection = null;
            object font = null;

            try
            {
                // The selection and font are fetched fresh because tables, hyperlinks and typing
                // have moved the selection since the values were saved.
                selection = wordWin.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, wordWin, null);
                font = selection.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, selection, null);

                // If any property assignment throws, the remaining ones are skipped, and the
                // single log entry covers all of them.
                font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { defaultName });
                font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { defaultSize });
                font.GetType().InvokeMember("Color", BindingFlags.SetProperty, null, font, new object[] { defaultColor });
                font.GetType().InvokeMember("Bold", BindingFlags.SetProperty, null, font, new object[] { defaultBold });
                font.GetType().InvokeMember("Italic", BindingFlags.SetProperty, null, font, new object[] { defaultItalic });
                font.GetType().InvokeMember("Underline", BindingFlags.SetProperty, null, font, new object[] { defaultUnderline });
            }
            catch (System.Exception e)
            {
                Logger.LogException("Could not save default font settings", e);
            }
        }


        //----------------------------------------------------------------------------
        private static void processTag(object wordWin, object wordDoc, Conference conference, string tag)
        {
            String tagName = string.Empty;
            String tagParams = string.Empty;

            try
            {
                // The first run of letters, digits, underscores or hyphens is the tag name; "<" is
                // outside the class, so the leading "<<" is skipped. For "<<FONT name=Arial b=1>>"
                // the first match is "FONT " with its trailing space. Everything after that match,
                // including the closing ">>", becomes the parameter text.
                Regex myRegex = new Regex(@"\s*[A-Za-z0-9_-]+\s*");
                MatchCollection myMatches = myRegex.Matches(tag);
                if (null != myMatches && 0 < myMatches.Count)
                {
                    // When nothing matches, tagName stays empty and the switch below falls to the
                    // unknown-tag warning.
                    tagName = myMatches[0].Value;
                    tagParams = tag.Substring(myMatches[0].Index + myMatches[0].Length);
                    tagParams = " " + tagParams; // parser requires a leading space in front of "some text"
                }

                // Removes the spaces the regex may capture on either side of the name, so "FONT "
                // compares equal to "FONT".
                tagName = tagName.Replace(" ", string.Empty);
                Dictionary<string, string> paramNameValues = InviteTemplate.GetParamList(tagParams);

                // Names are compared case-sensitively, so "font" is reported as unknown. Each
                // handler receives the same window, document and conference, plus the parsed
                // parameters.
                switch (tagName)
                {
                    case "FASTJOIN_LINK":
                        processFastJoinLinkTag(wordWin, wordDoc, conference, paramNameValues);
                        break;
                    case "LINK":
                        processLinkTag(wordWin, wordDoc, conference, paramNameValues);
                        break;
                    case "URL":
                        processUrlTag(wordWin, wordDoc, conference, paramNameValues);
                        break;
                    case "FONT":
                        processFontTag(wordWin, wordDoc, conference, paramNameValues);
                        break;
                    case "DNR_TABLE":
                        processDnrTableTag(wordWin, wordDoc, conference, paramNameValues);
                        break;
                    case "IMAGE":
                        processImageTag(wordWin, wordDoc, conference, paramNameValues);
                        break;
                    case "STYLE":
                        processStyleTag(wordWin, wordDoc, conference, paramNameValues);
                        break;
                    case "BT_WEBJOIN_LINK":
                        processBtWebJoinLinkTag(wordWin, wordDoc, conference, paramNameValues);
                        break;
                    case "DELEGATED_LEADER_CODE":
                        processDelegatedLeaderCodeTag(wordWin, wordDoc, conference, paramNameValues);
                        break;
                    default:
                        Logger.LogWarning("Unknown tag could not be processed: " + tag);
                        break;
                }
            }
            catch (System.Exception e)
            {
                // Catching here keeps one failing tag from aborting the invite;
                // InsertInviteIntoCurrentWordDoc carries on with the text and tags that follow.
                Logger.LogException("Caught exception when processing tag:" + tag + ", stacktrace follows:", e);
            }
        }


        //----------------------------------------------------------------------------
        private static void processFastJoinLinkTag(object wordWin, object wordDoc, Conference conference, Dictionary<string, string> paramNameValues)
        {
            // ignoring tag params because we can only do one thing which is insert a FASTJOIN link
            insertParticipantFastJoinLink(wordDoc, wordWin, conference);
        }

        //----------------------------------------------------------------------------
        private static void processLinkTag(object wordWin, object wordDoc, Conference conference, Dictionary<string, string> paramNameValues)
        {
            // Type.Missing marks optional hyperlink arguments as omitted, so the object model
            // applies its own defaults for them.
            object oSubAddress = Type.Missing;
            object oScreenTip = Type.Missing;
            object oTarget = Type.Missing;

            object oAddress = String.Empty;
            object oTextToDisplay = String.Empty;

            String oHrefType = InviteTemplate.GetParamValue(paramNameValues, "hrefType");
            oTextToDisplay = InviteTemplate.GetParamValue(paramNameValues, "label");
            // The "fastjoin" href type takes the address from the conference instead of the href
            // parameter. Any other value, including an absent one, uses href. The label parameter
            // becomes the visible link text.
            if ("fastjoin" == oHrefType)
            {
                oAddress = conference.ParticipantFastJoinUrl();
            }
            else
            {
                oAddress = InviteTemplate.GetParamValue(paramNameValues, "href");
            }

            insertHyperlink(wordDoc, wordWin, oAddress, oSubAddress, oScreenTip, oTextToDisplay, oTarget);
        }

        //----------------------------------------------------------------------------
        private static void processUrlTag(object wordWin, object wordDoc, Conference conference, Dictionary<string, string> paramNameValues)
        {
            // Same address choice as processLinkTag, but the address is typed as plain text rather
            // than inserted as a hyperlink.
            object oAddress = String.Empty;

            String oHrefType = InviteTemplate.GetParamValue(paramNameValues, "hrefType");
            if ("fastjoin" == oHrefType)
            {
                oAddress = conference.ParticipantFastJoinUrl();
            }
            else
            {
                oAddress = InviteTemplate.GetParamValue(paramNameValues, "href");
            }

            typeText((String)oAddress, wordWin);
        }

        //----------------------------------------------------------------------------
        private static void processFontTag(object wordWin, object wordDoc, Conference conference, Dictionary<string, string> paramNameValues)
        {
            object selection = null;
            object font = null;

            // The selection's font is fetched outside any try block. If it fails, the exception
            // reaches processTag's catch, and none of the attributes below are applied.
            selection = wordWin.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, wordWin, null);
            font = selection.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, selection, null);

            string name = string.Empty;
            string size = string.Empty;
            string color = string.Empty;
            string bold = string.Empty;
            string italic = string.Empty;
            string underline = string.Empty;

            // Each attribute is handled on its own. An empty parameter leaves that attribute
            // unchanged, "default" restores the value captured by saveDefaultFontSettings, and a
            // bad value is logged without stopping the other attributes.
            name = InviteTemplate.GetParamValue(paramNameValues, "name");
            size = InviteTemplate.GetParamValue(paramNameValues, "size");
            color = InviteTemplate.GetParamValue(paramNameValues, "color");
            bold = InviteTemplate.GetParamValue(paramNameValues, "b");
            italic = InviteTemplate.GetParamValue(paramNameValues, "i");
            underline = InviteTemplate.GetParamValue(paramNameValues, "u");

            if (string.Empty != name)
            {
                // If no name was captured, "default" is not replaced and is passed to the object
                // model literally as a font name.
                if ("default" == name && null != defaultName)
                {
                    name = (string)defaultName;
                }

                try
                {
                    font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { name });
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Could not set font name to:" + name, e);
                }
            }

            // Stays null when the size is "default" with nothing captured, or when parsing fails;
            // in both cases the size is left as it is.
            Nullable<Single> fontSize = null;
            if(string.Empty != size)
            {
                if("default" == size)
                {
                    if(null != defaultSize)
                    {
                        fontSize = (Single)defaultSize;
                    }
                }
                else
                {
                    try
                    {
                        // NumberStyles.Float accepts decimals and exponents, so "10.5" gives 10.5.
                        // The current culture decides the decimal separator.
                        fontSize = Single.Parse(size, System.Globalization.NumberStyles.Float);
                    }
                    catch (System.Exception e)
                    {
                        Logger.LogException("Could not parse font size from:" + size, e);
                    }
                }

                if (null != fontSize)
                {
                    try
                    {
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { fontSize });
                    }
                    catch (System.Exception e)
                    {
                        Logger.LogException("Could not set font size to:" + size, e);
                    }
                }
            }

            // Color follows the same rules as size: "default" uses the captured value, otherwise
            // the parameter is read as six hex digits in RRGGBB order.
            Nullable<Int32> fontColor = null;
            if(string.Empty != color)
            {
                if("default" == color)
                {
                    if (null != defaultColor)
                    {
                        fontColor = (Int32)defaultColor;
                    }
                }
                else
                {
                    try
                    {
                        // convert hex->decimal and swap RGB byte ordering
                        color = hexRgbToBgr(color);
                        // Example: "FF8000" is reordered to "0080FF" and parsed as hex to 33023. A
                        // value that is not six characters is passed through unchanged: "F00"
                        // parses to 3840, while "#FF8000" fails on "#" and leaves the color
                        // unchanged.
                        fontColor = Int32.Parse(color, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch (System.Exception e)
                    {
                        Logger.LogException("Could not parse font color from:" + color, e);
                    }
                }

                if(null != fontColor)
                {
                    try
                    {
                        font.GetType().InvokeMember("Color", BindingFlags.SetProperty, null, font, new object[] { fontColor });
                    }
                    catch (System.Exception e)
                    {
                        Logger.LogException("Could not set font color to:" + color, e);
                    }
                }
            }

            // Bold, italic and underline use the same flag rules. "1" and "0" map to fixed values,
            // and "default" unboxes the captured value. Any other non-empty text logs a warning
            // and leaves the attribute untouched. For bold, "1" maps to 600, while italic and
            // underline map it to 1.
            Nullable<Int32> fontBold = null;
            if ("1" == bold)
            {
                fontBold = 600; //MSWORD_BOLD_FONT_INT;
            }
            else if("0" == bold)
            {
                fontBold = 0; //MSWORD_NOT_BOLD_FONT_INT;
            }
            else if ("default" == bold)
            {
                // Unboxes the captured value with no null check, unlike the name, size and color
                // branches. The set is attempted only after this cast succeeds.
                fontBold = (Int32)defaultBold;
            }
            else if(Utils.NonNullString(bold) != String.Empty)
            {
                Logger.LogWarning("Could not parse the font bold param value from:" + bold);
            }

            if (null != fontBold)
            {
                try
                {
                    font.GetType().InvokeMember("Bold", BindingFlags.SetProperty, null, font, new object[] { fontBold });
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Could not set font bold param to:" + bold, e);
                }
            }

            // Italic follows the bold pattern, with "1" mapping to 1.
            Nullable<Int32> fontItalic = null;
            if ("1" == italic)
            {
                fontItalic = 1;
            }
            else if ("0" == italic)
            {
                fontItalic = 0;
            }
            else if ("default" == italic)
            {
                fontItalic = (Int32)defaultItalic;
            }
            else if (Utils.NonNullString(italic) != String.Empty)
            {
                Logger.LogWarning("Could not parse the font italic param value from:" + italic);
            }

            if (null != fontItalic)
            {
                try
                {
                    font.GetType().InvokeMember("Italic", BindingFlags.SetProperty, null, font, new object[] { fontItalic });
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Could not set font italic param to:" + italic, e);
                }
            }

            // Underline follows the bold pattern, with "1" mapping to 1.
            Nullable<Int32> fontUnderline = null;
            if ("1" == underline)
            {
                fontUnderline = 1;
            }
            else if ("0" == underline)
            {
                fontUnderline = 0;
            }
            else if ("default" == underline)
            {
                fontUnderline = (Int32)defaultUnderline;
            }
            else if (Utils.NonNullString(underline) != String.Empty)
            {
                Logger.LogWarning("Could not parse the font underline param value from:" + underline);
            }

            if (null != fontUnderline)
            {
                try
                {
                    font.GetType().InvokeMember("Underline", BindingFlags.SetProperty, null, font, new object[] { fontUnderline });
                }
                catch (System.Exception e)
                {
                    Logger.LogException("Could not set font underline param to:" + underline, e);
                }
            }
        }

        //----------------------------------------------------------------------------
        private static String hexRgbToBgr(string color)
        {
            String result = color;
            // Swaps the first and last byte pairs: "RRGGBB" becomes "BBGGRR", the byte order the
            // font Color property takes. Input of any other length is returned unchanged after a
            // warning.
            if (6 == color.Length)
            {
                result = color.Substring(4, 2) + color.Substring(2, 2) + color.Substring(0, 2);
            }
            else
            {
                Logger.LogWarning("Ignoring invalid color value:" + color);
            }
            return result;
        }

        //----------------------------------------------------------------------------
        private static void processDnrTableTag(object wordWin, object wordDoc, Conference conference, Dictionary<string, string> paramNameValues)
        {
            // check what we were supposed to insert
            List<DialIn> dnrList = null;
            try
            {
                String oData = InviteTemplate.GetParamValue(paramNameValues, "data");
                // The data parameter selects which dial-ins go into the table. "primary" builds a
                // list of at most two entries, "available" uses the conference's whole list, and
                // any other value, including an absent one, inserts nothing.
                switch (oData)
                {
                    case "primary":
                        dnrList = new List<DialIn>();
                        // Find returns null when no entry has the primary id, so a missing primary
                        // is skipped and the list may hold only the secondary, or nothing.
                        DialIn primaryDnr = conference.AvailableDialInList.Find(delegate(DialIn dialIn) { return dialIn.UfkDialin == conference.PrimaryDialInId; });
                        if(null != primaryDnr)
                        {
                            dnrList.Add(primaryDnr);
                        }
                        DialIn secondaryDnr = conference.AvailableDialInList.Find(delegate(DialIn dialIn) { return dialIn.UfkDialin == conference.SecondaryDialInId; });
                        if(null != secondaryDnr)
                        {
                            dnrList.Add(secondaryDnr);
                        }
                        break;
                    case "available":
                        // This is the conference's own list object, not a copy. insertDnrTableTag
                        // later keeps only the entries whose status is SELECTED.
                        dnrList = conference.AvailableDialInList;
                        break;
                    default:
                        dnrList = null;
                        break;
                }


                if (null != dnrList)
                {
                    insertDnrTableTag(wordWin, wordDoc, dnrList, paramNameValues);
                }
                else
                {
                    Logger.LogWarning("Invite template contains unknown value for data parameter of DNR_TABLE tag");
                }
            }
            catch (System.Exception e)
            {
                Logger.LogException("Caught exception when inserting DNR tag for conference " + conference.AccessCodeLeader + ", stack trace follows:", e);
            }
        }

        //----------------------------------------------------------------------------
        private static void insertDnrTableTag(object wordWin, object wordDoc, List<DialIn> dnrList, Dictionary<string, string> paramNameValues)
        {
            object defaultTableBehavior = Type.Missing;
            object autoFitBehavior = Type.Missing;

            object selection = null;
            object tables = null;
            object newTable = null;
            object range = null;
            object[] args = null;
            bool showPrimaryOnly = false;

            // Reads the data parameter again because insertDnrTableTag decides row filtering
            // itself. With "primary", every entry in the list is shown regardless of its selection
            // status.
            String oData = InviteTemplate.GetParamValue(paramNameValues, "data");
            if ("primary" == oData)
            {
                showPrimaryOnly = true;
            }

            String hdr = InviteTemplate.GetParamValue(paramNameValues, "headings");
            // Only "0" turns off the heading row. "1", any other value and an absent parameter all
            // give one heading row, and every value except "0" and "1" also logs a warning.
            int numHeadingRows = 1;
            if ("1" == hdr)
            {
                numHeadingRows = 1;
            }
            else if("0" == hdr)
            {
                numHeadingRows = 0;
            }
            else
            {
                numHeadingRows = 1;
                Logger.LogWarning("Could not parse font headings param value from:" + hdr + " so defaulting to using headings");
            }

            int numColumns = 3;
            // The row count must match the rows filled below, so both loops use the same filter.
            // Example: one heading row and three dial-ins, two of them SELECTED, with data
            // "available" gives a three-row table with dial-ins in rows 2 and 3.
            int numRows = numHeadingRows;
            foreach (DialIn dnr in dnrList)
            {
                if (DialInSelectionStatus.SELECTED == dnr.SelectionStatus || showPrimaryOnly)
                {
                    numRows++;
                }
            }

            String oStyle = InviteTemplate.GetParamValue(paramNameValues, "style");
            String col1HdrText = InviteTemplate.GetParamValue(paramNameValues, "h1");
            // Headings h1 to h3 default to "Location", "Number" and "Notes" when missing or empty.
            if (String.IsNullOrEmpty(col1HdrText)) { col1HdrText = "Location"; }
            String col2HdrText = InviteTemplate.GetParamValue(paramNameValues, "h2");
            if (String.IsNullOrEmpty(col2HdrText)) { col2HdrText = "Number"; }
            String col3HdrText = InviteTemplate.GetParamValue(paramNameValues, "h3");
            if (String.IsNullOrEmpty(col3HdrText)) { col3HdrText = "Notes"; }

            try
            {
                // only bother with table if it has atleast one row (MSWORD won't let you insert empty tables)
                if (numRows > numHeadingRows)
                {
                    // The table is anchored at the selection's range, so it appears where the tag
                    // stood in the template.
                    tables = wordDoc.GetType().InvokeMember("Tables", BindingFlags.GetProperty, null, wordDoc, null);
                    selection = wordWin.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, wordWin, null);
                    range = selection.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, selection, null);

                    // The last two arguments are Type.Missing, so table behavior and autofit use
                    // the object model defaults.
                    args = new object[] { range, numRows, numColumns, defaultTableBehavior, autoFitBehavior };
                    newTable = tables.GetType().InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, null, tables, args);

                    // A style name that does not exist only logs a warning; the table is still
                    // filled.
                    if (String.Empty != oStyle)
                    {
                        try
                        {
                            newTable.GetType().InvokeMember("Style", System.Reflection.BindingFlags.SetProperty, null, newTable, new object[] { oStyle });
                        }
                        catch (System.Exception e)
                        {
                            Logger.LogWarning("Could not apply table style to dnr table: " + oStyle + ", stack trace follows:", e);
                        }
                    }

                    if (null != newTable)
                    {
                        // Cell coordinates are 1-based. The heading occupies row 1, so data rows
                        // start at row 2, or at row 1 when headings are off.
                        if (1 == numHeadingRows)
                        {
                            insertTextIntoTableCell(newTable, 1, 1, col1HdrText);
                            insertTextIntoTableCell(newTable, 1, 2, col2HdrText);
                            insertTextIntoTableCell(newTable, 1, 3, col3HdrText);
                        }

                        int rowNum = numHeadingRows + 1;

                        foreach (DialIn dnr in dnrList)
                        {
                            if (DialInSelectionStatus.SELECTED == dnr.SelectionStatus || showPrimaryOnly)
                            {
                                // The three columns hold the display name, display number and
                                // DnrVcfUf1 value of each included dial-in, in list order.
                                insertTextIntoTableCell(newTable, rowNum, 1, dnr.DisplayName);
                                insertTextIntoTableCell(newTable, rowNum, 2, dnr.DisplayNumber);
                                insertTextIntoTableCell(newTable, rowNum, 3, dnr.DnrVcfUf1);
                                rowNum++;
                            }
                        }

                        // Selecting the whole table and then calling MoveRight collapses the
                        // selection past it. The typing that follows continues after the table
                        // instead of landing in or over it.
                        newTable.GetType().InvokeMember("Select", System.Reflection.BindingFlags.InvokeMethod, null, newTable, null);
                        selection = wordWin.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, wordWin, null);
                        selection.GetType().InvokeMember("MoveRight", System.Reflection.BindingFlags.InvokeMethod, null, selection, null);
                    }
                }
                else
                {
                    Logger.LogWarning("There were no rows in the dnrList so no DNR table was inserted");
                }
            }
            catch (System.Exception e)
            {
                Logger.LogException("Exception when inserting DNR table", e);
            }
            finally
            {
                // release the COM component when done! otherwise word stahys open and locked on the user's machine.
                Utils.SafeReleaseComObject(range);
                range = null;
                Utils.SafeReleaseComObject(newTable);
                newTable = null;
                Utils.SafeReleaseComObject(tables);
                tables = null;
                Utils.SafeReleaseComObject(selection);
                selection = null;
            }
        }


        //----------------------------------------------------------------------------
        internal static void insertTextIntoTableCell(object oTable, int row, int column, string text)
        {
            object oCell = null;
            object oRange = null;

            try
            {
                // Cell(row, column) is called as a method. The text is then written through the
                // cell's Range, which replaces any text already in that cell.
                oCell = oTable.GetType().InvokeMember("Cell", System.Reflection.BindingFlags.InvokeMethod, null, oTable, new object[] { row, column });
                oRange = oCell.GetType().InvokeMember("Range", System.Reflection.BindingFlags.GetProperty, null, oCell, null);
                oCell.GetType().InvokeMember("Text", System.Reflection.BindingFlags.SetProperty, null, oRange, new object[] { text });
            }
            catch (System.Exception e)
            {
                Logger.LogException("Caught exception when trying to insert text into table cell (" + row + "," + column + "):" + text, e);
            }
            finally
            {
                // release the COM component when done! otherwise word stahys open and locked on the user's machine.
                Utils.SafeReleaseComObject(oRange);
                oRange = null;
                Utils.SafeReleaseComObject(oCell);
                oCell = null;
            } 
        }

        //----------------------------------------------------------------------------
        private static void processImageTag(object wordWin, object wordDoc, Conference conference, Dictionary<string, string> paramNameValues)
        {
            object hyperlinks = null;
            object selection = null;
            object inlineShapes = null;
            object inlineShape = null;

            // The src parameter is a file name relative to a fixed image-cache folder under the
            // user's roaming application-data folder, not a full path or URL.
            string imageFile = InviteTemplate.GetParamValue(paramNameValues, "src");

            String imageCachePath = "Nordelor\\Conferencing Add-in for Microsoft Outlook\\imagecache\\" + imageFile;
            String imageFullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), imageCachePath);

            String oAddress = string.Empty;
            string href = InviteTemplate.GetParamValue(paramNameValues, "href");
            String oHrefType = InviteTemplate.GetParamValue(paramNameValues, "hrefType");
            // Trailing spaces are stripped before the comparison, so "fastjoin " also selects the
            // conference address.
            oHrefType = Utils.StripTrailingSpaces(oHrefType);
            if ("fastjoin" == oHrefType)
            {
                oAddress = conference.ParticipantFastJoinUrl();
            }
            else
            {
                oAddress = href;
            }

            try
            {
                // Hyperlinks get lost on outbound email, so apply COM operations in same for images as we do with hyperlinks
                selection = wordWin.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, wordWin, null);
                inlineShapes = selection.GetType().InvokeMember("InlineShapes", BindingFlags.GetProperty, null, selection, null);
                // AddPicture inserts the image at the selection and returns the new inline shape.
                // That shape then serves as the hyperlink anchor, making the picture itself
                // clickable.
                inlineShape = inlineShapes.GetType().InvokeMember("AddPicture", BindingFlags.InvokeMethod, null, inlineShapes, new Object[] { imageFullPath });

                hyperlinks = wordDoc.GetType().InvokeMember("Hyperlinks", BindingFlags.GetProperty, null, wordDoc, null);
                // Hyperlinks.Add is given only the anchor and address, so the image keeps no
                // display-text override.
                hyperlinks.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, hyperlinks, new Object[] { inlineShape, oAddress });


            }
            catch (System.Exception e)
            {
                Logger.LogException("Could not insert image, stack trace follows:", e);
            }
            finally
            {
                // release the COM component when done! otherwise word stahys open and locked on the user's machine.
                Utils.SafeReleaseComObject(hyperlinks);
                hyperlinks = null;
                Utils.SafeReleaseComObject(inlineShape);
                inlineShape = null;
                Utils.SafeReleaseComObject(inlineShapes);
                inlineShapes = null;
                Utils.SafeReleaseComObject(selection);
                selection = null;
            }
        }


        //----------------------------------------------------------------------------
        private static void processStyleTag(object wordWin, object wordDoc, Conference conference, Dictionary<string, string> paramNameValues)
        {
            // The name parameter is assigned directly to the selection's Style. A name the
            // document does not define makes the call throw, and the exception is logged.
            String style = InviteTemplate.GetParamValue(paramNameValues, "name");
            object selection = null;
            try
            {
                selection = wordWin.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, wordWin, null);
                selection.GetType().InvokeMember("Style", BindingFlags.SetProperty, null, selection, new object[] { style });
            }
            catch (System.Exception e)
            {
                Logger.LogException("Could not insert image, stack trace follows:", e);
            }
            finally
            {
                // release the COM component when done! otherwise word stahys open and locked on the user's machine.
                Utils.SafeReleaseComObject(selection);
                selection = null;
            }
        }

        //----------------------------------------------------------------------------
        private static void typeText(string text, object wordWin)
        {
            object selection = null;
            try
            {
                // The text is typed at the selection, and the selection is left after it, so
                // consecutive calls append in order.
                selection = wordWin.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, wordWin, null);
                selection.GetType().InvokeMember("TypeText", System.Reflection.BindingFlags.InvokeMethod, null, selection, new object[] { text });
            }
            catch (System.Exception e)
            {
                Logger.LogException("Could not type text:" + text, e);
            }
            finally
            {
                // release the COM component when done! otherwise word stahys open and locked on the user's machine.
                Utils.SafeReleaseComObject(selection);
                selection = null;
            }
        }

        //----------------------------------------------------------------------------
        private static void insertHyperlink(object wordDoc, object wordWin, object oAddress, object oSubAddress, object oScreenTip, object oTextToDisplay, object oTarget)
        {
            object hyperlinks = null;
            object selection = null;
            object selectionRange = null;
            object selectionFont = null;
            object selectionFontSizeVal = null;
            object newHyperlink = null;
            object newHyperlinkRange = null;
            object newHyperlinkFont = null;
            object[] hyperlinkArgs = null;

            // Leading and trailing spaces are removed so that template spacing around href values
            // does not reach the link address.
            string address = oAddress.ToString();
            address = Utils.StripLeadingSpaces(address);
            address = Utils.StripTrailingSpaces(address);

            try
            {
                hyperlinks = wordDoc.GetType().InvokeMember("Hyperlinks", BindingFlags.GetProperty, null, wordDoc, null);
                selection = wordWin.GetType().InvokeMember("Selection", BindingFlags.GetProperty, null, wordWin, null);
                selectionRange = selection.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, selection, null);

                address = Utils.StripLeadingSpaces(address);
                address = Utils.StripTrailingSpaces(address);
                // Argument order follows Hyperlinks.Add: anchor range, address, sub-address,
                // screen tip, display text and target.
                hyperlinkArgs = new object[] { selectionRange, address, oSubAddress, oScreenTip, oTextToDisplay, oTarget };

                selectionFont = selection.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, selection, null);
                // The font size is read before the link is added, while the selection still
                // reflects the surrounding text.
                selectionFontSizeVal = selectionFont.GetType().InvokeMember("Size", BindingFlags.GetProperty, null, selectionFont, null);

                newHyperlink = hyperlinks.GetType().InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, null, hyperlinks, hyperlinkArgs);
                // this is a workaround for a bug where MSWord hyperlinks don't inherit the font size of the surrounding text
                newHyperlinkRange = newHyperlink.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, newHyperlink, null);
                newHyperlinkFont = newHyperlinkRange.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, newHyperlinkRange, null);
                // Applies the saved size to the whole hyperlink range, so the link text matches
                // the text around it.
                newHyperlinkFont.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, newHyperlinkFont, new object[] { selectionFontSizeVal });
            }
            catch (System.Exception e)
            {
                Logger.LogException("Could not insert hyperlink:" + oTextToDisplay.ToString() + "->" + oAddress.ToString(), e);
            }
            finally
            {
                // release the COM component when done! otherwise word stahys open and locked on the user's machine.
                Utils.SafeReleaseComObject(newHyperlinkFont);
                newHyperlinkFont = null;
                Utils.SafeReleaseComObject(newHyperlinkRange);
                newHyperlinkRange = null;
                Utils.SafeReleaseComObject(newHyperlink);
                newHyperlink = null;
                Utils.SafeReleaseComObject(selectionRange);
                selectionRange = null;
                Utils.SafeReleaseComObject(selection);
                selection = null;
                Utils.SafeReleaseComObject(hyperlinks);
                hyperlinks = null;
            }
        }

        //----------------------------------------------------------------------------
        private static void insertParticipantFastJoinLink(object wordDoc, object wordWin, Conference conference)
        {
            // The address and the fallback display text both come from the conference's
            // participant fast-join URL.
            object oAddress = conference.ParticipantFastJoinUrl();
            object oTextToDisplay = UtilsUI.GetLocalizedValue("UI_FASTJOIN_HOVER_TEXT");
            // A null localized value makes the URL itself the visible link text.
            if (null == oTextToDisplay)
            {
                // work around bug where empty string is evaluated as null in localization schenanigans in case
                // the resource file somehow doesn't contain the key we're looking up
                oTextToDisplay = conference.ParticipantFastJoinUrl();
            }
            object oSubAddress = Type.Missing;
            object oScreenTip = Type.Missing;
            object oTarget = Type.Missing;
            try
            {
                // insertHyperlink already logs its own failures, so this catch only sees
                // exceptions raised before or outside its try block.
                insertHyperlink(wordDoc, wordWin, oAddress, oSubAddress, oScreenTip, oTextToDisplay, oTarget);
            }
            catch (System.Exception e)
            {
                Logger.LogException("Could not insert participant fastjoin link:" + oTextToDisplay.ToString() + "->" + oAddress.ToString(), e);
            }
        }

        //----------------------------------------------------------------------------
        private static void processBtWebJoinLinkTag(object wordWin, object wordDoc, Conference conference, Dictionary<string, string> paramNameValues)
        {
            object oSubAddress = Type.Missing;
            object oScreenTip = Type.Missing;
            object oTarget = Type.Missing;

            object oAddress = String.Empty;
            object oTextToDisplay = String.Empty;
            String oTextBefore = String.Empty;
            String oTextAfter = String.Empty;
            String oBaseUrl = String.Empty;

            // When the conference has this link disabled, no parameter is read and nothing is
            // inserted, including textBefore and textAfter.
            if (conference.IsBtWebjoinLinkEnabled())
            {
                oTextToDisplay = InviteTemplate.GetParamValue(paramNameValues, "label");
                oTextBefore = InviteTemplate.GetParamValue(paramNameValues, "textBefore");
                oTextAfter = InviteTemplate.GetParamValue(paramNameValues, "textAfter");
                oBaseUrl = InviteTemplate.GetParamValue(paramNameValues, "baseUrl");

                // The address is the baseUrl parameter with the participant access code appended.
                // For example, baseUrl "J/" and code "42" give "J/42".
                oAddress = oBaseUrl + conference.AccessCodeParticipant;

                // Text before and after is typed around the link in this order, because every
                // insertion happens at the selection.
                if (String.Empty != Utils.NonNullString(oTextBefore))
                {
                    typeText(oTextBefore, wordWin);
                }

                insertHyperlink(wordDoc, wordWin, oAddress, oSubAddress, oScreenTip, oTextToDisplay, oTarget);

                if (String.Empty != Utils.NonNullString(oTextAfter))
                {
                    typeText(oTextAfter, wordWin);
                }

                Logger.Log("Inserted BT Webjoin Link");
            }
            else
            {
                Logger.Log("Skipped insertion of BT Webjoin Link because it was disabled");
            }
        }

        //----------------------------------------------------------------------------
        private static void processDelegatedLeaderCodeTag(object wordWin, object wordDoc, Conference conference, Dictionary<string, string> paramNameValues)
        {
            String oTextBefore = String.Empty;
            String oTextAfter = String.Empty;
            String leaderCodeText = String.Empty;

            if (conference.IsDelegatedLeaderCodeTagEnabled)
            {
                oTextBefore = InviteTemplate.GetParamValue(paramNameValues, "textBefore");
                oTextAfter = InviteTemplate.GetParamValue(paramNameValues, "textAfter");

                // The leader code is concatenated with the surrounding text and typed in one call,
                // with no hyperlink or formatting change.
                leaderCodeText = oTextBefore + conference.AccessCodeLeader + oTextAfter;

                // The check guards the typing call against an empty combined text.
                if (String.Empty != Utils.NonNullString(leaderCodeText))
                {
                    typeText(leaderCodeText, wordWin);
                }

                Logger.Log("Inserted delegated leader code tag");
            }
            else
            {
                Logger.Log("Skipped insertion of delegated leader code tag because it was disabled");
            }
        }
    }
}
