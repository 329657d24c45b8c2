using System.Xml;
using com.nordelor.jalvotix.adaptor;

namespace com.nordelor.jalvotix.data
{
	/// <summary>
	/// OrionXpUserCap wraps the experience pack for the user .
	/// </summary>
	public class XpUserCap
	{
		/// <summary>
		/// Xlementxml name
		/// </summary>
		private const string ELEM_XP		= "XP";
		/// <summary>
		/// Path is XP then USERCAP below the root databag.
		/// </summary>
		private const string ELEM_USERCAP	= "USERCAP";

		/// <summary>
		/// Edge case country brazil properties.
		/// </summary>
		public const string FEATURE_PROJECT_CODE_PROMPT = "FEATURE_PROJECT_CODE_PROMPT";
		public const string DIALOUT_ONNET		      = "DIALOUT_ONNET";

		/// <summary>
		/// Brazil requirement
		/// </summary>
		private string featureProjectCodePrompt = string.Empty;
		
		/// <summary>
		/// Dialout(old CLI project) On Net
		/// </summary>
		private int dialoutOnNet;

		
		public string FeatureProjectCodePrompt
		{
			get{ return featureProjectCodePrompt; }
		}

		public int DialoutOnNet
		{
			get{ return dialoutOnNet; }
		}

		/// <summary>
		/// xpUserCap constructor parses the httpPayload and initializes its fields.
		/// </summary>
		/// <param name="profileXmlElement">The http response from an xml request for user account, device code, + more.</param>
		public XpUserCap(XmlElement profileXmlElement)
		{
			string[] xPathArray = new string[]{ELEM_XP, ELEM_USERCAP};

			XmlElement xpUserCap = OrionXmlHelper.GetObjectElement(profileXmlElement, xPathArray);;
			// When the branch is absent, the prompt stays empty and DialoutOnNet stays 0, the same
			// as an explicit 0.
			if(xpUserCap != null)
			{
				this.featureProjectCodePrompt	= OrionXmlHelper.GetSubAttributeElementStringValue(xpUserCap, FEATURE_PROJECT_CODE_PROMPT );
				// Missing or non-numeric values fall back to 0.
				this.dialoutOnNet				= OrionXmlHelper.GetSubAttributeElementIntValue(xpUserCap, DIALOUT_ONNET, 0 );
			}
		}
	}
}
