/*
 * Keeps the user's own join numbers in one static list of entries that cannot change, and moves
 * that list to and from the encrypted settings store as XML. Each entry holds a display name, a
 * country code and the rest of the number, and joins the last two into E164. Read parses the
 * stored XML into a fresh list and swaps it in. Write saves whatever the list holds, in its
 * current order. Clear empties both the list and the stored value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.data {
    /// <summary>
    /// A join number the user added by hand. The list of them is kept in the encrypted settings
    /// files, sorted by display name, and compared by value.
    /// </summary>
    public class EditableJoinNumber : IComparable<EditableJoinNumber> {

        /// <summary>
        /// Read and Clear replace this reference rather than changing the list, so code that kept
        /// the old list object goes on seeing the old entries.
        /// </summary>
        public static List<EditableJoinNumber> ManuallyAddedNumberList = new List<EditableJoinNumber>();

        private string displayName = string.Empty;
        public string DisplayName {
            get { return displayName; }
        }

        // the country's dial code without "+", or "local:" for On-Net
        private string countryCode = string.Empty;
        public string CountryCode {
            get { return countryCode; }
        }

        private string areaCodeAndNumber = string.Empty;
        public string AreaCodeAndNumber {
            get { return areaCodeAndNumber; }
        }

        // the number without its "+", e.g. "441234567890" or "local:1234"
        public string E164 {
            // Plain concatenation with no separator, so an empty country code yields just the area
            // code and number.
            get { return countryCode + areaCodeAndNumber; }
        }

        public EditableJoinNumber(string displayName, string countryCode, string areaCodeAndNumber) {
            this.displayName = Utils.NonNullString(displayName);
            this.countryCode = Utils.NonNullString(countryCode);
            this.areaCodeAndNumber = Utils.NonNullString(areaCodeAndNumber);
        }

        public int CompareTo(EditableJoinNumber other) {
            // Sorts by name first, ignoring case under the current culture. Only when the names
            // tie are the joined numbers compared ordinally, so "441..." sorts before "49..."
            // because '4' is less than '9' at the second character.
            int result = string.Compare(displayName, other.displayName, StringComparison.CurrentCultureIgnoreCase);
            if (0 == result) {
                result = string.CompareOrdinal(E164, other.E164);
            }
            return result;
        }

        public override bool Equals(object obj) {
            var other = obj as EditableJoinNumber;
            return other != null && displayName == other.displayName && countryCode == other.countryCode
                && areaCodeAndNumber == other.areaCodeAndNumber;
        }

        public override int GetHashCode() {
            // Built from the same fields that Equals compares, because E164 is just countryCode
            // plus areaCodeAndNumber, so equal entries always share a hash.
            return (displayName + "|" + E164).GetHashCode();
        }

        /// <summary>
        /// Replaces ManuallyAddedNumberList with what the settings files hold; nothing stored gives
        /// an empty list.
        /// </summary>
        public static void ReadManuallyAddedNumbersFromSettingsFiles() {
            var numbers = new List<EditableJoinNumber>();
            try {
                // A null or empty value means nothing is stored, for example after Clear, which
                // writes the empty string.
                string joinNumbersXml = Utils.ReadEncryptedBinaryValueFromSettingsFiles(Constants.REG_KEY_PERSONAL_JOIN_NUMBERS);
                if (!string.IsNullOrEmpty(joinNumbersXml)) {
                    XmlElement xmlJoinNumbers = Utils.ToXmlElement(joinNumbersXml);
                    // Each matching child becomes one entry. XmlElement.GetAttribute gives an
                    // empty string for a missing attribute. E164 is not read back; it is rebuilt
                    // from the two parts.
                    foreach (XmlElement xmlJoinNumber in xmlJoinNumbers.SelectNodes(Constants.JOIN_NUMBER_XML_ELEMENT_JOIN_NUMBER)) {
                        numbers.Add(new EditableJoinNumber(xmlJoinNumber.GetAttribute(Constants.JOIN_NUMBER_XML_ATTR_DISPLAY_NAME),
                            xmlJoinNumber.GetAttribute(Constants.JOIN_NUMBER_XML_ATTR_COUNTRY_CODE),
                            xmlJoinNumber.GetAttribute(Constants.JOIN_NUMBER_XML_ATTR_AREA_CODE_AND_NUMBER)));
                    }
                }
                Logger.Log("Read " + numbers.Count + " manually added join numbers from the user's settings files");
            } catch (Exception e) {
                // The exception is only logged. Entries parsed before it stay in numbers and are
                // still installed below.
                Logger.LogException("Could not read manually added join numbers", e);
            }
            // Runs after success or failure alike, so the list is always replaced, at worst by an
            // empty one.
            ManuallyAddedNumberList = numbers;
        }

        public static void WriteManuallyAddedNumbersToSettingsFiles() {
            XmlDocument xdoc = new XmlDocument();
            // An empty list still writes this root with no children, which Read turns back into an
            // empty list.
            XmlElement xmlJoinNumbers = xdoc.CreateElement(Constants.JOIN_NUMBER_XML_ELEMENT_PERSONAL_NUMBERS);
            foreach (EditableJoinNumber joinNumber in ManuallyAddedNumberList) {
                XmlElement xmlJoinNumber = xdoc.CreateElement(Constants.JOIN_NUMBER_XML_ELEMENT_JOIN_NUMBER);
                xmlJoinNumber.SetAttribute(Constants.JOIN_NUMBER_XML_ATTR_DISPLAY_NAME, joinNumber.DisplayName);
                xmlJoinNumber.SetAttribute(Constants.JOIN_NUMBER_XML_ATTR_E164, joinNumber.E164);
                xmlJoinNumber.SetAttribute(Constants.JOIN_NUMBER_XML_ATTR_COUNTRY_CODE, joinNumber.CountryCode);
                xmlJoinNumber.SetAttribute(Constants.JOIN_NUMBER_XML_ATTR_AREA_CODE_AND_NUMBER, joinNumber.AreaCodeAndNumber);
                xmlJoinNumbers.AppendChild(xmlJoinNumber);
            }
            // Not wrapped in a try, unlike Read and Clear, so a failing write reaches the caller.
            Utils.WriteEncryptedBinaryKeyValueToSettingsFiles(Constants.REG_KEY_PERSONAL_JOIN_NUMBERS, xmlJoinNumbers.OuterXml);
            Logger.Log("Wrote " + ManuallyAddedNumberList.Count + " manually added join numbers to the user's settings files");
        }

        public static void ClearManuallyAddedNumbersFromSettingsFiles() {
            try {
                // Reset before the write, so the list in memory is empty even if the write then
                // fails and is only logged.
                ManuallyAddedNumberList = new List<EditableJoinNumber>();
                Utils.WriteEncryptedBinaryKeyValueToSettingsFiles(Constants.REG_KEY_PERSONAL_JOIN_NUMBERS, string.Empty);
            } catch (Exception e) {
                Logger.LogException("Could not clear manually added join numbers", e);
            }
        }
    }
}
