/*
 * Saves and restores per-conference dial-in choices: each dial-in's checked state, plus which
 * dial-in is primary and which is secondary. They are kept as one XML document under the settings
 * key "s", read and written through Utils' encrypted settings calls. Loading resets each
 * Conference to defaults taken from PrimaryDialInList and DefaultDialInList, then overlays any
 * saved Conference element whose id equals R2ConfGuid. Saving rewrites only one conference's
 * element inside the whole document, writes the document back, then reloads it onto that same
 * object. All three public methods log exceptions instead of throwing them.
 */
using com.nordelor.jalvotix.util;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;

namespace com.nordelor.jalvotix.data
{
    public class DialInSelection
    {
        /// <summary>
        /// Stored layout: a Root element holds Conference elements keyed by id, and each holds
        /// DialIn elements with id, selectionStatus and the two boolean flag attributes.
        /// </summary>
        private const string TAG_ROOT = "Root";
        private const string TAG_CONFERENCE = "Conference";
        private const string TAG_DIAL_IN = "DialIn";
        private const string ATTR_ID = "id";
        private const string ATTR_SELECTION_STATUS = "selectionStatus";
        private const string ATTR_IS_PRIMARY_DIAL_IN = "isPrimaryDialIn";
        private const string ATTR_IS_SECONDARY_DIAL_IN = "isSecondaryDialIn";

        /// <summary>
        /// Mutates the given conferences in place, and nothing is written back. A missing or empty
        /// stored value leaves every conference with defaults only.
        /// </summary>
        public static void ApplyDialInSelectionStatusesFromSettingsFiles(List<Conference> conferenceList)
        {
            var savedSelectionsXmlDocument = new XmlDocument();
            try
            {
                XmlElement rootElement;
                var savedSelectionsXml = Utils.ReadEncryptedBinaryValueFromSettingsFiles("s");
                // An empty value builds an in-memory Root with no children, so every lookup below
                // returns null and only defaults are applied.
                if (string.IsNullOrEmpty(savedSelectionsXml))
                {
                    rootElement = savedSelectionsXmlDocument.CreateElement(TAG_ROOT);
                    savedSelectionsXmlDocument.AppendChild(rootElement);
                }
                else
                {
                    savedSelectionsXmlDocument.LoadXml(savedSelectionsXml);
                    // If the stored XML has no top-level Root, the cast yields null and each
                    // conference's lookup throws; the inner catch logs it and leaves that
                    // conference as it was, defaults not applied.
                    rootElement = (XmlElement)savedSelectionsXmlDocument.SelectSingleNode(TAG_ROOT);
                }
                foreach (var conference in conferenceList)
                {
                    // Per-conference try, so one failing conference does not stop the rest of the
                    // list.
                    try
                    {
                        var conferenceId = conference.R2ConfGuid;
                        // Builds a path relative to Root, e.g. guid "abc" gives
                        // Conference[@id='abc'].
                        var conferenceXpath = TAG_CONFERENCE + "[@" + ATTR_ID + "='" + conferenceId + "']";
                        var conferenceSavedSelections = rootElement.SelectSingleNode(conferenceXpath);
                        // Defaults go first so the saved record only overrides what it actually
                        // holds.
                        applyDefaultSelections(conference);
                        if (conferenceSavedSelections != null)
                        {
                            // Secondary is cleared before the overlay so a saved record with no
                            // secondary flag does not keep the default second entry. Primary is
                            // not cleared, so it keeps its default when no saved entry is flagged
                            // primary.
                            conference.SecondaryDialInId = string.Empty;
                            applySavedSelections(conference, conferenceSavedSelections);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogException("Caught exception at the conference level: ", e);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogException("Caught exception at the top level: ", e);
            }
        }

        /// <summary>
        /// The primary and secondary ids do not depend on the loop variable, so each pass assigns
        /// the same values. If AvailableDialInList is empty, neither id is touched. Example:
        /// PrimaryDialInList [A, B, C] gives primary A and secondary B; [A] gives primary A and
        /// secondary empty.
        /// </summary>
        private static void applyDefaultSelections(Conference conference)
        {
            foreach (var availableDialIn in conference.AvailableDialInList)
            {
                if (conference.PrimaryDialInList.Count > 0)
                {
                    conference.PrimaryDialInId = conference.PrimaryDialInList[0].UfkDialin;
                } else
                {
                    conference.PrimaryDialInId = string.Empty;
                }

                if (conference.PrimaryDialInList.Count > 1)
                {
                    conference.SecondaryDialInId = conference.PrimaryDialInList[1].UfkDialin;
                } else
                {
                    conference.SecondaryDialInId = string.Empty;
                }
                // Matched by UfkDialin: checked only if the dial-in also appears in
                // DefaultDialInList.
                var defaultDialIn = conference.DefaultDialInList.Find(dialIn => dialIn.UfkDialin == availableDialIn.UfkDialin);
                if (null == defaultDialIn)
                {
                    availableDialIn.SelectionStatus = DialInSelectionStatus.Unchecked;
                } else
                {
                    availableDialIn.SelectionStatus = DialInSelectionStatus.Checked;
                }
            }
        }

        /// <summary>
        /// Overlays one saved Conference element onto the conference. DialInDeleted ends true if
        /// any saved DialIn id is no longer in AvailableDialInList.
        /// </summary>
        private static void applySavedSelections(Conference conference, XmlNode conferenceSavedSelections)
        {
            var savedDialInNodes = conferenceSavedSelections.SelectNodes(TAG_DIAL_IN);
            conference.DialInDeleted = false;
            foreach (XmlElement savedSelection in savedDialInNodes)
            {
                try
                {
                    // A missing id or selectionStatus attribute, or a status name that is not a
                    // DialInSelectionStatus member, throws here. The catch below then skips only
                    // this DialIn entry.
                    var dialInId = savedSelection.Attributes[ATTR_ID].InnerText;
                    var selectionStatusInXml = savedSelection.Attributes[ATTR_SELECTION_STATUS].InnerText;
                    var selectionStatus = (DialInSelectionStatus)Enum.Parse(typeof(DialInSelectionStatus), selectionStatusInXml);
                    var foundDialIn = conference.AvailableDialInList.Find(dialIn => dialIn.UfkDialin == dialInId);
                    if (null != foundDialIn)
                    {
                        foundDialIn.SelectionStatus = selectionStatus;
                        var isPrimaryDialInInXml = string.Empty;
                        var isPrimaryDialIn = false;
                        // Each flag is parsed on its own. A missing or unparsable attribute logs
                        // and leaves the flag false, while the selection status set above still
                        // stands. bool.Parse accepts the "True"/"False" text that bool.ToString
                        // writes.
                        try
                        {
                            isPrimaryDialInInXml = savedSelection.Attributes[ATTR_IS_PRIMARY_DIAL_IN].InnerText;
                            isPrimaryDialIn = bool.Parse(isPrimaryDialInInXml);
                        } catch (Exception e)
                        {
                            Logger.LogException("Could not parse true/false from XML isPrimaryDialIn attribute for conferenceId="
                                + conference.R2ConfGuid + ", foundDialIn.hashcode=" + foundDialIn.GetHashCode() + ", UfkDialin=" + foundDialIn.UfkDialin, e);
                        }
                        // If several saved entries are flagged primary, the last one in document
                        // order wins; the same holds for secondary below.
                        if (isPrimaryDialIn)
                        {
                            conference.PrimaryDialInId = foundDialIn.UfkDialin;
                            Logger.Log("stored primary dialIn for conferenceId=" + conference.R2ConfGuid
                                + ", dialIn.hashcode=" + foundDialIn.GetHashCode()
                                + ", UfkDialin=" + foundDialIn.UfkDialin
                                + ", dialIn name=" + foundDialIn.DisplayName);
                        }
                        var isSecondaryDialInInXml = string.Empty;
                        var isSecondaryDialIn = false;
                        try
                        {
                            isSecondaryDialInInXml = savedSelection.Attributes[ATTR_IS_SECONDARY_DIAL_IN].InnerText;
                            isSecondaryDialIn = bool.Parse(isSecondaryDialInInXml);
                        }
                        catch (Exception e)
                        {
                            Logger.LogException("Could not parse true/false from XML isSecondaryDialIn attribute for conferenceId="
                                + conference.R2ConfGuid + ", foundDialIn.hashcode=" + foundDialIn.GetHashCode()
                                + ", UfkDialin=" + foundDialIn.UfkDialin, e);
                        }
                        if (isSecondaryDialIn)
                        {
                            conference.SecondaryDialInId = foundDialIn.UfkDialin;
                            Logger.Log("stored secondary dialIn for conferenceId=" + conference.R2ConfGuid 
                                + ", dialIn.hashcode=" + foundDialIn.GetHashCode()
                                + ", UfkDialin=" + foundDialIn.UfkDialin
                                + ", dialIn name=" + foundDialIn.DisplayName);
                        }

                        Logger.Log("conferenceId=" + conference.R2ConfGuid + ", foundDialIn.hashcode=" + foundDialIn.GetHashCode()
                            + ", UfkDialin=" + foundDialIn.UfkDialin + ", status=" + foundDialIn.SelectionStatus);
                    }
                    else
                    {
                        // The saved entry names a dial-in the conference no longer offers; its
                        // status is dropped.
                        conference.DialInDeleted = true;
                        Logger.Log("could not find dialIn " + dialInId);
                    }
                } catch (Exception e)
                {
                    Logger.LogException("Caught exception at the dialIn level: ", e); 
                }

            }
        }

        /// <summary>
        /// The whole stored document is read first so other conferences' entries survive the
        /// rewrite.
        /// </summary>
        public static void WriteDialInSelectionStatusesToSettingsFiles(Conference conferenceToSave)
        {
            var savedSelectionsXmlDocument = new XmlDocument();
            try
            {
                XmlElement rootElement;
                var savedSelectionsXml = Utils.ReadEncryptedBinaryValueFromSettingsFiles("s");
                if (string.IsNullOrEmpty(savedSelectionsXml))
                {
                    rootElement = savedSelectionsXmlDocument.CreateElement(TAG_ROOT);
                    savedSelectionsXmlDocument.AppendChild(rootElement);
                }
                else
                {
                    savedSelectionsXmlDocument.LoadXml(savedSelectionsXml);
                    rootElement = (XmlElement)savedSelectionsXmlDocument.SelectSingleNode(TAG_ROOT);
                }
                var conferenceId = conferenceToSave.R2ConfGuid;
                var conferenceXpath = TAG_CONFERENCE + "[@" + ATTR_ID + "='" + conferenceId + "']";
                var conferenceSavedSelections = rootElement.SelectSingleNode(conferenceXpath);
                XmlElement conferenceElement;
                // No prior record for this conference, so a new element is appended under Root.
                if (null == conferenceSavedSelections)
                {
                    conferenceElement = savedSelectionsXmlDocument.CreateElement(TAG_CONFERENCE);
                    rootElement.AppendChild(conferenceElement);
                }
                else
                {
                    conferenceElement = (XmlElement)conferenceSavedSelections;
                }
                // RemoveAll drops both the child DialIn elements and the attributes, which is why
                // id is set again right after. Entries for dial-ins no longer available vanish.
                conferenceElement.RemoveAll();
                conferenceElement.SetAttribute(ATTR_ID, conferenceToSave.R2ConfGuid);
                // One DialIn element per available dial-in, so the saved record mirrors the
                // current list exactly.
                foreach (var dialIn in conferenceToSave.AvailableDialInList)
                {
                    XmlElement dialInElement = savedSelectionsXmlDocument.CreateElement(TAG_DIAL_IN);
                    dialInElement.SetAttribute(ATTR_ID, dialIn.UfkDialin);
                    dialInElement.SetAttribute(ATTR_SELECTION_STATUS, dialIn.SelectionStatus.ToString());
                    var isPrimaryDialIn = false;
                    // A dial-in whose id equals both PrimaryDialInId and SecondaryDialInId gets
                    // both flags true.
                    if (dialIn.UfkDialin == conferenceToSave.PrimaryDialInId)
                    {
                        isPrimaryDialIn = true;
                    }
                    dialInElement.SetAttribute(ATTR_IS_PRIMARY_DIAL_IN, isPrimaryDialIn.ToString());
                    var isSecondaryDialIn = false;
                    if (dialIn.UfkDialin == conferenceToSave.SecondaryDialInId)
                    {
                        isSecondaryDialIn = true;
                    }
                    dialInElement.SetAttribute(ATTR_IS_SECONDARY_DIAL_IN, isSecondaryDialIn.ToString());
                    conferenceElement.AppendChild(dialInElement);
                    Logger.Log("conferenceId=" + conferenceToSave.R2ConfGuid + ", UfkDialin=" + dialIn.UfkDialin
                        + ", isPrimaryDialIn=" + isPrimaryDialIn.ToString()
                        + ", isSecondaryDialIn=" + isSecondaryDialIn.ToString());
                }
                // The full document, with every conference's record, replaces the stored value.
                Utils.WriteEncryptedBinaryKeyValueToSettingsFiles("s", savedSelectionsXmlDocument.OuterXml);
                Logger.Log("Wrote dialInSelections to user's setings files OK for conference " + conferenceToSave.R2ConfGuid + ": " + savedSelectionsXmlDocument.OuterXml);
                // Apply to profile 
                ApplyDialInSelectionStatusesFromSettingsFiles(new List<Conference>() { conferenceToSave });
                Logger.Log("Re-appyling saved selections to equivalent conf in cached profile");
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Writes an empty string, which both readers treat as a fresh Root, so the next load gives
        /// every conference its defaults.
        /// </summary>
        public static void ClearDialInSelectionStatusesFromSettingsFiles()
        {
            try
            {
                Utils.WriteEncryptedBinaryKeyValueToSettingsFiles("s", string.Empty);
            }
            catch (Exception e)
            {
                Logger.LogException("Could not clear manual dial-in selections", e);
            }
        }
    }
}
