using System;
using System.Xml;

using com.nordelor.jalvotix.adaptor;

namespace com.nordelor.jalvotix.data
{
	/// <summary>
	/// Account represents the user's account data fetched from XML CON and Orion.
	/// </summary>
	public class Account
	{
		/// <summary>
		/// Element name holding account data in the XML.
		/// </summary>
		private const string ELEM_AC = "AC";

		/// <summary>
		/// Attribute key names holding values we're interested in.
		/// </summary>
		private const string ACCOUNT_DEFAULT_IETF_RFC4646	= "ACCOUNT_DEFAULT_IETF_RFC4646";
		private const string ACCOUNT_STATUS_ID				= "ACCOUNT_STATUS_ID";
		private const string DISPLAY_NAME_ACCOUNT			= "DISPLAY_NAME_ACCOUNT";
		private const string ISO3166_3						= "ISO3166_3";
		private const string PARTNER_URI					= "PARTNER_URI";
		private const string R2ACCOUNT_GUID					= "R2ACCOUNT_GUID";
		private const string UFK_ACCOUNT					= "UFK_ACCOUNT";

		private string accountDefaultIetfRfc4646	= string.Empty;
		private string accountStatusId				= string.Empty;
		private string displayNameAccount			= string.Empty;
		private string iso3166_3					= string.Empty;
		private string partnerUri					= string.Empty;
		private string r2AccountGuid				= string.Empty;
		/// <summary>
		/// Unlike the other fields this starts null, but becomes empty, never null, once the AC
		/// branch is found; without that branch it stays null.
		/// </summary>
		private string ufkAccount;

		#region Properties
		public string AccountDefaultIetfRfc4646
		{
			get { return accountDefaultIetfRfc4646; }
		}

		public string AccountStatusId
		{
			get { return accountStatusId; }
		}

		public string DisplayNameAccount
		{
			get { return displayNameAccount; }
		}

		public string Iso3166_3
		{
			get { return iso3166_3; }
		}

		public string PartnerUri
		{
			get { return partnerUri; }
		}

		public string R2AccountGuid
		{
			get { return r2AccountGuid; }
		}

		public string UfkAccount
		{
			get { return ufkAccount; }
		}
		#endregion


		/// <summary>
		/// Account constructor parses the profile XML and initializes its fields.
		/// </summary>
		/// <param name="profileXmlElement">The http response from an xml request for user account, device code, + more.</param>
		public Account(XmlElement profileXmlElement)
		{
			string[] xPathArray = new string[]{ELEM_AC};

			// Resolved from the document root, regardless of which element of the document is
			// passed.
			XmlElement account = OrionXmlHelper.GetObjectElement(profileXmlElement, xPathArray);
			if(account != null)
			{
				// Each missing key reads as empty string, so a present but empty value and an
				// absent key look the same.
				this.accountDefaultIetfRfc4646	= OrionXmlHelper.GetSubAttributeElementStringValue(account, ACCOUNT_DEFAULT_IETF_RFC4646);
				this.accountStatusId			= OrionXmlHelper.GetSubAttributeElementStringValue(account, ACCOUNT_STATUS_ID);
				this.displayNameAccount			= OrionXmlHelper.GetSubAttributeElementStringValue(account, DISPLAY_NAME_ACCOUNT);
				this.iso3166_3					= OrionXmlHelper.GetSubAttributeElementStringValue(account, ISO3166_3);
				this.partnerUri					= OrionXmlHelper.GetSubAttributeElementStringValue(account, PARTNER_URI);
				this.r2AccountGuid				= OrionXmlHelper.GetSubAttributeElementStringValue(account, R2ACCOUNT_GUID);
				this.ufkAccount					= OrionXmlHelper.GetSubAttributeElementStringValue(account, UFK_ACCOUNT);
			}
		}
	}
}
