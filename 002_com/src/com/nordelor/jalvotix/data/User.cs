/*
 * Builds a user profile from an XML element by using OrionXmlHelper to find a UC child and copying
 * twelve named sub-attribute values into string fields. Every value is read once, in the
 * constructor. Afterwards only the display name can be changed; the other properties are
 * read-only. If no UC element is found, every field keeps its empty-string default.
 */
using System.Xml;

namespace com.nordelor.jalvotix.data {
    public class User {
        private const string ELEM_UC = "UC";

        /// <summary>
        /// Sub-attribute names read from under the UC element, each feeding the field of the
        /// matching name below.
        /// </summary>
        private const string DISPLAY_NAME_USER = "DISPLAY_NAME_USER";
        private const string DISPLAY_TITLE = "DISPLAY_TITLE";
        private const string E164_HOME = "E164_HOME";
        private const string E164_MOBILE = "E164_MOBILE";
        private const string E164_WORK = "E164_WORK";
        private const string EMAIL = "EMAIL";
        private const string HOME_COUNTRY_CODE = "HOME_COUNTRY_CODE";
        private const string IETF_RFC4646 = "IETF_RFC4646";
        private const string ISO3166_3 = "ISO3166_3";
        private const string R2USER_GUID = "R2USER_GUID";
        private const string USER_STATUS_ID = "USER_STATUS_ID";
        private const string UFK_USER = "UFK_USER";

        /// <summary>
        /// Empty-string defaults mean that when UC is absent, callers get empty strings from the
        /// properties rather than null.
        /// </summary>
        private string displayNameUser = string.Empty;
        private string displayTitle = string.Empty;
        private string e164Home = string.Empty;
        private string e164Mobile = string.Empty;
        private string e164Work = string.Empty;
        private string email = string.Empty;
        private string homeCountryCode = string.Empty;
        private string ietfRfc4646 = string.Empty;
        private string iso3166_3 = string.Empty;
        private string r2UserGuid = string.Empty;
        private string userStatusId = string.Empty;
        private string ufkUser = string.Empty;

        /// <summary>
        /// The only settable property, so callers can replace the display name read from XML after
        /// construction.
        /// </summary>
        public string DisplayNameUser { get { return displayNameUser; } set { displayNameUser = value; } }
        public string DisplayTitle { get { return displayTitle; } }
        public string E164Home { get { return e164Home; } }
        public string E164Mobile { get { return e164Mobile; } }
        public string E164Work { get { return e164Work; } }
        public string Email { get { return email; } }
        public string HomeCountryCode { get { return homeCountryCode; } }
        public string IetfRfc4646 { get { return ietfRfc4646; } }
        public string Iso3166_3 { get { return iso3166_3; } }
        public string R2UserGuid { get { return r2UserGuid; } }
        public string UserStatusId { get { return userStatusId; } }
        public string UfkUser { get { return ufkUser; } }

        public User(XmlElement profileXmlElement) {
            // The helper takes a path of element names; here the path has one step, the UC
            // element.
            var ucXml = OrionXmlHelper.GetObjectElement(profileXmlElement, new string[] { ELEM_UC });
            // A missing UC element is not treated as an error: the constructor simply leaves all
            // defaults in place.
            if(ucXml != null) {
                // Each read overwrites the field's default with the helper's result. What a
                // missing sub-attribute yields therefore depends on the helper, not on the field
                // initialisers.
                displayNameUser = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, DISPLAY_NAME_USER);
                displayTitle = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, DISPLAY_TITLE);
                e164Home = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, E164_HOME);
                e164Mobile = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, E164_MOBILE);
                e164Work = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, E164_WORK);
                email = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, EMAIL);
                homeCountryCode = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, HOME_COUNTRY_CODE);
                ietfRfc4646 = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, IETF_RFC4646);
                iso3166_3 = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, ISO3166_3);
                r2UserGuid = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, R2USER_GUID);
                userStatusId = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, USER_STATUS_ID);
                ufkUser = OrionXmlHelper.GetSubAttributeElementStringValue(ucXml, UFK_USER);
            }
        }
    }
}
