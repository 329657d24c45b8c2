/*
 * Reads the partner's display name, URI and R2PARTNER_GUID from the PC object element of a profile
 * XML tree into read-only properties.
 */
using System.Xml;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.data {
    public class Partner {
        const string PARTNER_DISPLAY_NAME = "PARTNER_DISPLAY_NAME";
        const string PARTNER_URI          = "PARTNER_URI";
        const string R2PARTNER_GUID       = "R2PARTNER_GUID";
        private const string ELEM_PC      = "PC";

        string partnerDisplayName = string.Empty;
        string partnerUri = string.Empty;
        string r2PartnerGuid = string.Empty;

        public string PartnerDisplayName {
            get { return partnerDisplayName; }
        }

        public string PartnerUri {
            get { return partnerUri; }
        }

        public string R2PartnerGuid {
            get { return r2PartnerGuid; }
        }

        public Partner(XmlElement profileXmlElement) {
            // The lookup uses the single token PC against the element passed in.
            string[] tokens = new string[]{ELEM_PC};
            XmlElement objectXmlElement =OrionXmlHelper.GetObjectElement(profileXmlElement, tokens);

            // When no PC element is found, all three properties stay empty strings rather than
            // null.
            if (objectXmlElement != null) {
                partnerDisplayName = OrionXmlHelper.GetSubAttributeElementStringValue(objectXmlElement, PARTNER_DISPLAY_NAME);
                partnerUri = OrionXmlHelper.GetSubAttributeElementStringValue(objectXmlElement, PARTNER_URI);
                r2PartnerGuid = OrionXmlHelper.GetSubAttributeElementStringValue(objectXmlElement, R2PARTNER_GUID);
			}
		}
	}
}
