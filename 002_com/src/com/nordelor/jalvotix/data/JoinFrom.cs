using System.Xml;

namespace com.nordelor.jalvotix.data {
    /// <summary>
    /// One of the company's join-from numbers, read from a "JF" node in the profile XML.
    /// </summary>
    public class JoinFrom {

        public const string ELEM_JF = "JF";

        private const string _JOIN_FROM_COUNT = "_JOIN_FROM_COUNT";
        private const string DISPLAY_NAME = "DISPLAY_NAME";
        private const string E164_CONST = "E164";

        private string displayName = string.Empty;
        public string DisplayName {
            get { return displayName; }
        }

        private string e164 = string.Empty;
        public string E164 {
            get { return e164; }
        }

        // Retrieve the number of join-from numbers from the XML, 0 if it is not there.
        public static int ParseJoinFromCount(XmlElement profileXmlElement) {
            XmlElement jfElement = OrionXmlHelper.GetObjectElement(profileXmlElement, new string[] { ELEM_JF });
            return OrionXmlHelper.GetSubAttributeElementIntValue(jfElement, _JOIN_FROM_COUNT, 0);
        }

        /// <summary>
        /// The index is 1-based. If there is no entry at it, both strings stay empty.
        /// </summary>
        public JoinFrom(XmlElement profileXmlElement, int joinFromIndex) {
            XmlNode jfElement = OrionXmlHelper.GetObjectElement(profileXmlElement, new string[] { ELEM_JF + "[" + joinFromIndex + "]" });
            if (jfElement != null) {
                displayName = OrionXmlHelper.GetSubAttributeElementStringValue(jfElement, DISPLAY_NAME);
                e164 = OrionXmlHelper.GetSubAttributeElementStringValue(jfElement, E164_CONST);
            }
        }
    }
}
