using com.nordelor.jalvotix.cfg;
using System.Xml;

namespace com.nordelor.jalvotix.data {
    /// <summary>
    /// One dial-in number read from a "DI" node in the server XML, plus a selection state that the
    /// UI can change.
    /// </summary>
    public class DialIn {

        public const string ELEM_DI = "DI";

        /// <summary>
        /// Begins with an underscore, so it cannot be confused with any of the field names below.
        /// </summary>
        public const string DIALIN_COUNT = "_DIALIN_COUNT";

        private const string UFK_DIALIN = "UFK_DIALIN";
        private const string DISPLAY_NAME = "DISPLAY_NAME";
        private const string DISPLAY_NUMBER = "DISPLAY_NUMBER";
        private const string E164_CONST = "E164";
        private const string COUNTRY_CODE = "COUNTRY_CODE";
        private const string IETF_RFC4646 = "IETF_RFC4646";
        /// <summary>
        /// The four leading underscores are part of the server field name and must be matched
        /// exactly.
        /// </summary>
        private const string CREATE_TS = "____CREATE_TS";

        private const string DNR_VCF_UF1 = "DNR_VCF_UF1"; // Available number added to dial-in list for SYRIVO SAP

        private const string DNRG_TYPE_ID = "DNRG_TYPE_ID";

        public const int DNRG_TYPE_UNDEFINED = 0;
        /// <summary>
        /// Pool type codes from DNRG_TYPE_ID: 100 means available, 110 primary and 120 default. A
        /// missing value falls back to 0, which is undefined.
        /// </summary>
        public const int DNRG_TYPE_AVAILABLE_POOL = 100;
        public const int DNRG_TYPE_PRIMARY_POOL = 110;
        public const int DNRG_TYPE_DEFAULT_POOL = 120;

        // a dial-in with this status is shown in the invite's dial-in list
        public const DialInSelectionStatus DNR_SELECTION_STATUS_SHOW = DialInSelectionStatus.Checked;

        private int dnrgTypeId;
        public bool IsInDefaultDialInList;

        private string ufkDialin = string.Empty;
        public string UfkDialin {
            get { return ufkDialin; }
        }

        private string displayName = string.Empty;
        public string DisplayName {
            get { return displayName; }
        }

        private string displayNumber = string.Empty;
        public string DisplayNumber {
            get { return displayNumber; }
        }

        private string e164 = string.Empty;
        public string E164 {
            get { return e164; }
        }

        private string countryCode = string.Empty; //ISO-3166-1
        public string CountryCode {
            get { return countryCode; }
        }

        private string ietfRfc4646 = string.Empty;
        public string IetfRfc4646 {
            get { return ietfRfc4646; }
        }

        private string createTs = string.Empty;
        public string CreateTs {
            get { return createTs; }
        }

        private string dnrVcfUf1 = string.Empty;
        public string DnrVcfUf1 {
            get { return dnrVcfUf1; }
        }

        public int DnrgTypeId {
            get { return dnrgTypeId; }
        }

        private DialInSelectionStatus selectionStatus = DialInSelectionStatus.Unchecked;
        public DialInSelectionStatus SelectionStatus {
            get { return selectionStatus;}
            set { selectionStatus = value; }
        }

        /// <summary>
        /// If the node is null, every string stays empty and the type stays 0 (undefined), so the
        /// object is still usable.
        /// </summary>
        public DialIn(XmlNode dialInNode){

            if (dialInNode != null) {
                ufkDialin = OrionXmlHelper.GetSubAttributeElementStringValue(dialInNode, UFK_DIALIN);
                displayName = OrionXmlHelper.GetSubAttributeElementStringValue(dialInNode, DISPLAY_NAME);
                displayNumber = OrionXmlHelper.GetSubAttributeElementStringValue(dialInNode, DISPLAY_NUMBER);
                e164 = OrionXmlHelper.GetSubAttributeElementStringValue(dialInNode, E164_CONST);
                countryCode = OrionXmlHelper.GetSubAttributeElementStringValue(dialInNode, COUNTRY_CODE);
                ietfRfc4646 = OrionXmlHelper.GetSubAttributeElementStringValue(dialInNode, IETF_RFC4646);
                createTs = OrionXmlHelper.GetSubAttributeElementStringValue(dialInNode, CREATE_TS);
                dnrVcfUf1 = OrionXmlHelper.GetSubAttributeElementStringValue(dialInNode, DNR_VCF_UF1);
                // Defaults to DNRG_TYPE_UNDEFINED when the element is missing.
                dnrgTypeId = OrionXmlHelper.GetSubAttributeElementIntValue(dialInNode, DNRG_TYPE_ID, DialIn.DNRG_TYPE_UNDEFINED);
            }
        }

        public override string ToString() {
            return DisplayName + ": " + displayNumber;
        }

        /// @brief This method returns Subject text portion of dial-in number, including the label,
        /// plus colon and the number to dial.
        /// @param indented indicates if there should be any indentation.
        /// @return the subject text portion of dial-in number (is a single line of text)
        public string InviteSubjectText(bool indented) {
            string prefixSpaces = string.Empty;

            if (indented) {
                // The indent comes from the override key when one is set, and otherwise from
                // DEFAULT_DIALIN_LIST_INDENT_SPACES, which is 0. A negative value would make the
                // string constructor throw.
                int indentSpaces = XpClientPack.GetCachedOverridableIntValue(Constants.XP_CLIENTPACK_KEY_DIALIN_LIST_INDENT_SPACES, Constants.DEFAULT_DIALIN_LIST_INDENT_SPACES);
                prefixSpaces = new string(' ', indentSpaces);
            }

            // For example, with an indent of 2, "London: +44 20 1234" becomes "  London: +44 20
            // 1234". The subject line never includes dnrVcfUf1.
            string displayText = prefixSpaces + DisplayName + ": " + displayNumber;

            return displayText;
        }

        /// @brief This method returns Body text portion of dial-in number, including the label,
        /// plus colon and the number to dial.  It also handles spacing before the Dial In list
        /// rows.  Typically this is used for an inline Email body invite.
        /// @return the body text portion of dial-in number (a single line of text)
        public string InviteBodyText {
            get {
                // Unlike the subject text, this is always indented.
                int indentSpaces = XpClientPack.GetCachedOverridableIntValue(Constants.XP_CLIENTPACK_KEY_DIALIN_LIST_INDENT_SPACES, Constants.DEFAULT_DIALIN_LIST_INDENT_SPACES);
                string prefixSpaces = new string(' ', indentSpaces);
                string displayText = prefixSpaces + DisplayName + ": " + displayNumber;
                // The available number is added only when it is present, after four spaces, for
                // example "  London: 123    456".
                if (string.Empty != dnrVcfUf1) {
                    displayText = displayText + "    " + dnrVcfUf1;
                }

                return displayText;
            }
        }
    }
}
