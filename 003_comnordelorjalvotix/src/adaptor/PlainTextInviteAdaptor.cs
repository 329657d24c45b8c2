/*
 * Renders a conference invite template into plain text. The constructor scans the template for
 * tags written between << and >>, appends the literal text between them, and passes each tag to
 * processTag. processTag dispatches on the tag's leading word to a handler that appends conference
 * data such as fast-join URLs, a padded dial-in number table, a web-join link or the leader code.
 * All output builds up in InviteText through typeText and insertHyperlink, so the text follows the
 * order of those calls. Exceptions inside tag handling are logged and rendering goes on, and a
 * top-level failure keeps whatever text was already produced.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using com.nordelor.jalvotix;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;


namespace com.nordelor.jalvotix.adaptor
{
    /// <summary>
    /// Each instance renders one template during construction, and the caller reads the result from
    /// InviteText afterwards.
    /// </summary>
    class PlainTextInviteAdaptor
    {
        /// <summary>
        /// Extra spaces added after every table cell, so each column takes its widest entry plus
        /// two characters.
        /// </summary>
        private const int SPACES_BETWEEN_TABLE_COLS = 2;

        /// <summary>
        /// Stays null until the first non-null append, so a template that yields no text leaves it
        /// null.
        /// </summary>
        public string InviteText { get; private set; }

        internal PlainTextInviteAdaptor(Conference conference, string templateText)
        {
            try
            {
                // Index just past the last consumed tag, which is where the next literal segment
                // starts.
                int currentPosition = 0;
                // The lazy .*? stops at the first >>, so "<<A>> x <<B>>" gives two matches instead
                // of one spanning both. By default . does not match a newline, so a tag cannot
                // span lines.
                Regex tagRegEx = new Regex("<<.*?>>");
                MatchCollection tagMatches = tagRegEx.Matches(templateText);
                string textBeforeTag;
                foreach (Match tagMatch in tagMatches)
                {
                    // Example: for "Hi <<URL>>!" the match is at index 3 with length 7, so "Hi "
                    // is appended here, currentPosition becomes 10, and "!" is left for the
                    // trailing step.
                    textBeforeTag = templateText.Substring(currentPosition, tagMatch.Index - currentPosition);
                    // Adjacent tags give an empty segment, which is skipped.
                    if (String.Empty != Utils.NonNullString(textBeforeTag))
                    {
                        typeText(textBeforeTag);
                    }
                    processTag(conference, tagMatch.Value);
                    currentPosition = tagMatch.Index + tagMatch.Length;
                }
                // Appends any text after the last tag. With no tags at all, currentPosition is
                // still 0, so the whole template is appended here.
                if (currentPosition < templateText.Length)
                {
                    string remainingText = templateText.Substring(currentPosition);
                    if (String.Empty != Utils.NonNullString(remainingText))
                    {
                        typeText(remainingText);
                    }
                }
            }
            catch (Exception ex)
            {
                // A null template makes Matches throw, and that ends up here, leaving InviteText
                // null.
                Logger.LogException("Caught exception at top level when plain text previewing invite, stack trace follows:", ex);
            }
        }
        
        /********************************PRIVATE***********************/
        private void processTag(Conference conference, String tag)
        {
            string tagType = String.Empty;
            string paramsText = String.Empty;
            try
            {
                // Picks the first run of letters, digits, underscores or hyphens, with any
                // surrounding whitespace. For "<<LINK label=x>>" the first match is "LINK " at
                // index 2, so the remaining text is "label=x>>".
                Regex tagTypeRegEx = new Regex("\\s*[A-Za-z0-9_-]+\\s*");
                MatchCollection tagTypeMatches = tagTypeRegEx.Matches(tag);
                if (tagTypeMatches != null && tagTypeMatches.Count != 0)
                {
                    // The matched name may carry surrounding whitespace, which is removed further
                    // down.
                    tagType = tagTypeMatches[0].Value;
                    // params are then just the bit after the tagType
                    paramsText = tag.Substring(tagTypeMatches[0].Index + tagTypeMatches[0].Length);
                    // JALVOTIX Template compiler standard requires that unspecified paramNames are interpreted as 'text'
                    paramsText = " " + paramsText;
                }

                // Only space characters are removed. A name next to a tab or newline keeps that
                // character and falls through to the default case.
                tagType = tagType.Replace(" ", String.Empty);

                // If no name was found, tagType and paramsText both stay empty and the switch logs
                // the unknown-tag warning.
                Dictionary<string, string> paramNameValues = InviteTemplate.GetParamList(paramsText);
                // Names are matched exactly and case-sensitively.
                switch (tagType)
                {
                    case "FASTJOIN_LINK": processFastJoinLinkTag(conference, paramNameValues); break;
                    case "LINK": processLinkTag(conference, paramNameValues); break;
                    case "URL": processUrlTag(conference, paramNameValues); break;
                    case "DNR_TABLE": processDnrTableTag(conference, paramNameValues); break;
                    case "BT_WEBJOIN_LINK": processBtWebJoinLinkTag(conference, paramNameValues); break;
                    case "DELEGATED_LEADER_CODE": processDelegatedLeaderCodeTag(conference, paramNameValues); break;
                    // Formatting tags have no plain-text form, so they add nothing to the output.
                    case "IMAGE":
                    case "FONT":
                    case "STYLE":
                        Logger.Log("Tag skipped in plain text renderer: " + tag);
                        break;
                    default: Logger.LogWarning("Unknown tag could not be processed: " + tag); break;
                }
            }
            catch (Exception ex)
            {
                // Catching here means one bad tag does not stop the constructor from rendering the
                // later text and tags.
                Logger.LogException("Caught exception when processing tag:" + tag + ", stacktrace follows:", ex);
            }
        }

        /// <summary>
        /// The parameters are not read. The participant fast-join URL is always the link target.
        /// </summary>
        private void processFastJoinLinkTag(Conference conference, Dictionary<string, string> paramNameValues)
        {
            insertParticipantFastJoinLink(conference);
        }

        /// <summary>
        /// insertHyperlink appends only the trimmed target, so the label read here does not appear
        /// in the plain-text result.
        /// </summary>
        private void processLinkTag(Conference conference, Dictionary<string, string> paramNameValues)
        {
            string target = String.Empty;
            string label = String.Empty;
            
            string hrefType = InviteTemplate.GetParamValue(paramNameValues, "hrefType");

            label = InviteTemplate.GetParamValue(paramNameValues, "label");
            // Only the exact value "fastjoin" selects the conference URL. Any other value,
            // including a missing one, uses the href parameter.
            if ("fastjoin" == hrefType)
            {
                target = conference.ParticipantFastJoinUrl();
            }
            else
            {
                target = InviteTemplate.GetParamValue(paramNameValues, "href");
            }
            
            insertHyperlink(target, label);
        }

        /// <summary>
        /// Unlike LINK, the target is appended as-is, without trimming spaces.
        /// </summary>
        private void processUrlTag(Conference conference, Dictionary<string, string> paramNameValues)
        {
            string target = String.Empty;

            string hrefType = InviteTemplate.GetParamValue(paramNameValues, "hrefType");
            if ("fastjoin" == hrefType)
            {
                target = conference.ParticipantFastJoinUrl();
            }
            else
            {
                target = InviteTemplate.GetParamValue(paramNameValues, "href");
            }

            // Don't bother trying to insert a hyperlink, just write out the uri as plain text.
            typeText(target);
        }

        private void processDnrTableTag(Conference conference, Dictionary<string, string> paramNameValues)
        {
            List<DialIn> dnrList = null;

            try
            {
                string listChoice = InviteTemplate.GetParamValue(paramNameValues, "data");
                switch (listChoice)
                {
                    // Builds a list of at most two entries, primary first and then secondary. Find
                    // returns the first dial-in whose UfkDialin equals the id, and an id with no
                    // match is left out.
                    case "primary":
                        dnrList = new List<DialIn>();
                        DialIn primaryDnr = conference.AvailableDialInList.Find(delegate (DialIn dialIn) { return dialIn.UfkDialin == conference.PrimaryDialInId; });
                        if (primaryDnr != null)
                        {
                            dnrList.Add(primaryDnr);
                        }
                        DialIn secondaryDnr = conference.AvailableDialInList.Find(delegate (DialIn dialIn) { return dialIn.UfkDialin == conference.SecondaryDialInId; });
                        if (secondaryDnr != null)
                        {
                            dnrList.Add(secondaryDnr);
                        }
                        break;
                    case "available":
                        // Uses the conference's own list object. The table later keeps only the
                        // SELECTABLE entries from it.
                        dnrList = conference.AvailableDialInList;
                        break;
                    default:
                        // A missing or unrecognised data value leaves the list null, which leads
                        // to the warning below and no table.
                        dnrList = null;
                        break;
                }
                if (dnrList != null)
                {
                    insertDnrTableTag(dnrList, paramNameValues);
                }
                else
                {
                    Logger.LogWarning("Invite template contains unknown value for data parameter of DNR_TABLE tag");
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception when inserting DNR tag for conference " + conference.AccessCodeLeader + ", stack trace follows:", ex);
            }
        }

        private void insertDnrTableTag(List<DialIn> dnrList, Dictionary<string, string> paramNameValues)
        {
            // With data="primary", entries are shown whatever their selection status, because they
            // were picked by id rather than by availability.
            bool isPrimaryDialInsOnly = false;
            string listChoice = InviteTemplate.GetParamValue(paramNameValues, "data");
            if ("primary" == listChoice)
            {
                isPrimaryDialInsOnly = true;
            }

            // rendermode also counts the header rows: 1 means a heading line is printed, 0 means
            // none.
            int rendermode = 1;
            string rendermodeParamValue = InviteTemplate.GetParamValue(paramNameValues, "headings");
            if ("1" == rendermodeParamValue)
            {
                rendermode = 1;
            }
            else if ("0" == rendermodeParamValue)
            {
                rendermode = 0;
            }
            else
            {
                rendermode = 1;
                // Any value other than "1" or "0" falls back to printing headings.
                Logger.LogWarning("Could not parse font headings param value from:" + rendermodeParamValue + " so defaulting to using headings");
            }

            // Example: with headings=1 and three dial-ins of which two are SELECTABLE,
            // rowsRequired is 3. With headings=0 and none selectable, it is 0 and no table is
            // written.
            int rowsRequired = rendermode;
            foreach (DialIn dnr in dnrList)
            {
                if (DialInSelectionStatus.SELECTABLE == dnr.SelectionStatus || isPrimaryDialInsOnly)
                {
                    rowsRequired++;
                }
            }

            // The h1, h2 and h3 parameters override the default heading text. An empty or missing
            // value falls back to the default.
            string hdrLoc = InviteTemplate.GetParamValue(paramNameValues, "h1");
            if (String.IsNullOrEmpty(hdrLoc))
            {
                hdrLoc = "Location";
            }
            string hdrNumber = InviteTemplate.GetParamValue(paramNameValues, "h2");
            if (String.IsNullOrEmpty(hdrNumber))
            {
                hdrNumber = "Number";
            }
            string hdrNotes = InviteTemplate.GetParamValue(paramNameValues, "h3");
            if (String.IsNullOrEmpty(hdrNotes))
            {
                hdrNotes = "Notes";
            }

            // True only when at least one data row qualifies, so a heading line is never printed
            // on its own.
            if (rowsRequired > rendermode)
            {
                // colWidths index 0 is for Display Name, 1 is for Display Number, 2 is for Uf1Dnr
                List<int> colWidths = new List<int>() { 0, 0, 0 };

                // If column headings are to be rendered and theres at least one row with
                if (1 == rendermode)
                {
                    // Headings count toward the column widths only when they will be printed.
                    colWidths[0] = hdrLoc.Length;
                    colWidths[1] = hdrNumber.Length;
                    colWidths[2] = hdrNotes.Length;
                }
                // Each width becomes the longest entry in its column, with null values treated as
                // empty. Example: heading "Location" (8) and names "London" (6) and "Reading" (7)
                // give a width of 8, so each cell takes 10 characters.
                foreach (DialIn dnr in dnrList)
                {
                    if (DialInSelectionStatus.SELECTABLE == dnr.SelectionStatus || isPrimaryDialInsOnly)
                    {
                        int displayNameLength = Utils.NonNullString(dnr.DisplayName).Length;
                        if (displayNameLength > colWidths[0])
                        {
                            colWidths[0] = displayNameLength;
                        }
                        int displayNumberLength = Utils.NonNullString(dnr.DisplayNumber).Length;
                        if (displayNumberLength > colWidths[1])
                        {
                            colWidths[1] = displayNumberLength;
                        }
                        int uf1DnrLength = Utils.NonNullString(dnr.DnrVcfUf1).Length;
                        if (uf1DnrLength > colWidths[2])
                        {
                            colWidths[2] = uf1DnrLength;
                        }
                    }
                }

                // Prints the headings padded to the widths computed above, and the newline ends
                // the heading line.
                if (1 == rendermode)
                {
                    outputPaddedString(hdrLoc, colWidths[0]);
                    outputPaddedString(hdrNumber, colWidths[1]);
                    outputPaddedString(hdrNotes, colWidths[2]);
                    typeText("\n");
                }
                
                // This uses the same filter as the counting and width passes, so every printed row
                // fits the computed widths.
                foreach (DialIn dnr in dnrList)
                {
                    if (DialInSelectionStatus.SELECTABLE == dnr.SelectionStatus || isPrimaryDialInsOnly)
                    {
                        outputPaddedString(dnr.DisplayName, colWidths[0]);
                        outputPaddedString(dnr.DisplayNumber, colWidths[1]);
                        outputPaddedString(dnr.DnrVcfUf1, colWidths[2]);
                        typeText("\n");
                    }
                }
            }
            else
            {
                Logger.LogWarning("There were no rows in the dnrList so no DNR table was inserted");
            }
        }

        /// <summary>
        /// Pads to colWidth plus the column gap, with null text counted as length 0. Example:
        /// "London" with width 8 gets 4 trailing spaces. The last column is padded too, so every
        /// table line ends with spaces.
        /// </summary>
        private void outputPaddedString(string text, int colWidth)
        {
            typeText(text);
            int textLength = 0;
            if (text != null)
            {
                textLength = text.Length;
            }
            typeText(new String(' ', (colWidth - textLength + SPACES_BETWEEN_TABLE_COLS)));
        }

        // This method is used to trap any output that outputs text, 
        // this is so that all output can be written to a plain text version of the Invite
        private void typeText(String text)
        {
            // Rebuilds InviteText from its previous value plus the new text. A null or empty
            // previous value is skipped, so the first append starts from nothing.
            StringBuilder builder = new StringBuilder();
            if (String.Empty != Utils.NonNullString(this.InviteText))
            {
                builder.Append(this.InviteText);
            }
            builder.Append(text);
            this.InviteText = builder.ToString();
        }
        
        /// <summary>
        /// Plain text has no link markup, so only the URL, with leading and trailing spaces
        /// removed, is appended to InviteText.
        /// </summary>
        private void insertHyperlink(String url, String textToDisplay)
        {
            string trimmedUrl = url;
            trimmedUrl = Utils.StripLeadingSpaces(trimmedUrl);
            trimmedUrl = Utils.StripTrailingSpaces(trimmedUrl);

            StringBuilder stringBuilder = new StringBuilder();
            if (String.Empty != Utils.NonNullString(this.InviteText))
            {
                stringBuilder.Append(this.InviteText);
            }
            stringBuilder.Append(trimmedUrl);
            this.InviteText = stringBuilder.ToString();
        }
        
        /// <summary>
        /// The localized hover text falls back to the URL when it is null. Either way, the output
        /// is just the URL.
        /// </summary>
        private void insertParticipantFastJoinLink(Conference conference)
        {
            string linkTo = conference.ParticipantFastJoinUrl();
            String hoverText = UtilsUI.GetLocalizedValue("UI_FASTJOIN_HOVER_TEXT");
            if (hoverText == null)
            {
                hoverText = conference.ParticipantFastJoinUrl();
            }
            insertHyperlink(linkTo, hoverText);
        }

        /// <summary>
        /// When the feature is enabled, this writes textBefore, then the link, then textAfter. When
        /// it is disabled, nothing is appended and only a log line is written.
        /// </summary>
        private void processBtWebJoinLinkTag(Conference conference, Dictionary<string, string> paramNameValues)
        {
            string url = String.Empty;
            string label = String.Empty;
            string textBefore = String.Empty;
            string textAfter = String.Empty;
            string baseUrl = String.Empty;

            if (conference.IsBtWebjoinLinkEnabled())
            {
                label = InviteTemplate.GetParamValue(paramNameValues, "label");
                textBefore = InviteTemplate.GetParamValue(paramNameValues, "textBefore");
                textAfter = InviteTemplate.GetParamValue(paramNameValues, "textAfter");
                baseUrl = InviteTemplate.GetParamValue(paramNameValues, "baseUrl");
                
                // The link target is the baseUrl parameter followed directly by the participant
                // access code. For example, base "join/" and code "1234" give "join/1234".
                url = baseUrl + conference.AccessCodeParticipant;
                
                if (String.Empty != Utils.NonNullString(textBefore))
                {
                    typeText(textBefore);
                }                
                insertHyperlink(url, label);
                if (String.Empty != Utils.NonNullString(textAfter))
                {
                    typeText(textAfter);
                }                

                Logger.Log("Inserted BT Webjoin Link");
            }
            else
            {
                Logger.Log("Skipped insertion of BT Webjoin Link because it was disabled");
            }
        }

        // Code to Insert Delegated Leader Code tag
        private void processDelegatedLeaderCodeTag(Conference conference, Dictionary<string, string> paramNameValues)
        {
            string textBefore = String.Empty;
            string textAfter = String.Empty;
            string toBeInserted = String.Empty;           
            
            // Writes textBefore, the leader access code and textAfter as one piece. Null parts
            // concatenate as empty, and nothing is appended if the combined text is empty.
            if (conference.IsDelegatedLeaderCodeTagEnabled)
            {
                textBefore = InviteTemplate.GetParamValue(paramNameValues, "textBefore");
                textAfter = InviteTemplate.GetParamValue(paramNameValues, "textAfter");

                toBeInserted = textBefore + conference.AccessCodeLeader + textAfter;
              
                if (String.Empty != Utils.NonNullString(toBeInserted))
                {                    
                    // insert text
                    typeText(toBeInserted);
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
