using System;
using System.Collections.Generic;
using System.Xml;
using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.adaptor
{
	/// <summary>
	/// OrionUserDelegateList wraps the user delegate list as sent from
	/// the Orion MOA. 
	/// </summary>
    public class OrionUserDelegateList
    {
        private const string DELEGATE_LIST_COUNT = "DELEGATE_LIST_COUNT";
        private const string ELEM_DELEGATE_LIST = "DELEGATE_LIST";
        private const string DELEGATE_R2USER_GUID = "DELEGATE_R2USER_GUID";
        private const string DISPLAY_NAME_USER = "DISPLAY_NAME_USER";
        private string httpPayload = string.Empty;
        private int status = -1;
        private string statusMsg = string.Empty;
        private int delegateListCount = 0;
        private List<string> delegatedR2UserGuidList = new List<string>();
        private List<string> displayNameUserList = new List<string>();
        private string lastRefreshTs = string.Empty;

        public string HttpPayload
        {
            get
            {
                return httpPayload;
            }
        }

        public int Status
        {
            get
            {
                return status;
            }
        }

        public string StatusMsg
        {
            get
            {
                return statusMsg;
            }
        }

        public int DelegateListCount
        {
            get
            {
                return delegateListCount;
            }
        }

        public List<string> DelegatedR2UserGuidList
        {
            get
            {
                return delegatedR2UserGuidList;
            }
        }
        public List<string> DisplayNameUserList
        {
            get
            {
                return displayNameUserList;
            }
        }

        public string LastRefreshTs
        {
            get
            {
                return lastRefreshTs;
            }
        }

        /// <summary>
        /// OrionUserDelegateList constructor parses the httpPayload and initializes its fields.
        /// </summary>
        /// <param name="httpPayload">The http response from an xml request for user delegate list.</param>
		public OrionUserDelegateList(string httpPayload)
        {
            try
            {
                 // Stored before parsing so the raw reply stays available even if parsing throws.
                 this.httpPayload = httpPayload;
				 if(!string.IsNullOrEmpty(httpPayload))
				 {
						string[] xPathArray = new string[]{};
						XmlElement responseXml = Utils.ToXmlElement(this.httpPayload);
						XmlElement rootElement = OrionXmlHelper.GetObjectElement(responseXml, xPathArray);
						// Status -1 means the reply had no readable STATUS element.
						this.status = OrionXmlHelper.GetSubAttributeElementIntValue(rootElement, "STATUS", -1);
						this.statusMsg = OrionXmlHelper.GetSubAttributeElementStringValue(rootElement, "STATUSMSG");
						this.delegateListCount = OrionXmlHelper.GetSubAttributeElementIntValue(rootElement, DELEGATE_LIST_COUNT, 0);
						this.lastRefreshTs = OrionXmlHelper.GetSubAttributeElementStringValue(rootElement, "____LAST_REFRESH_TS");
						// Must run after delegateListCount is read, since the loop bound comes
						// from it.
						parseDelegatedR2UserGuidList(responseXml);
				 }
            }
            catch(Exception ex)
            {
				Logger.LogException("Problem creating an OrionUserDelegateList from the httpPayload", ex);
            }
        }

        /// <summary>
        /// Constructor that only sets the status code.
        /// </summary>
        /// <param name="status">The status code that we set in the properties for class.</param>.
        public OrionUserDelegateList(int status)
        {
            // Used for the shared sentinel instances; payload stays empty and the lists stay
            // empty.
            this.status = status;
        }

        /// <summary>
        /// NoResponse is a delegate list carrying the status -1.
        /// </summary>
        public static OrionUserDelegateList NoResponse
        {
            get
            {
                return noResponse;
            }
        }

        /// <summary>
        /// DelegateDownloadProblem is a delegate list carrying the status -13.
        /// </summary>
        public static OrionUserDelegateList DelegateDownloadProblem
        {
            get
            {
                return delegateDownloadProblem;
            }
        }
        
        /// <summary>
        /// The CIR response has a varabile number of delegates, we need to select them and parse them out.
        /// </summary>
        /// <param name="userDelegateListXmlElement">XmlElment returned from the MOA</param>
        private void parseDelegatedR2UserGuidList(XmlElement userDelegateListXmlElement)
        {
            // Only the GUID list is recreated; the display name list keeps any earlier entries.
            this.delegatedR2UserGuidList = new List<string>(this.delegateListCount);

			if(this.delegateListCount > 0)
			{
					// XPath positions are 1-based, so DELEGATE_LIST[1] is the first delegate; a
					// count of 3 probes [1], [2] and [3].
					for (int i = 1; i <= this.delegateListCount; i++)
					{
							string[] xPathArray = new string[] { "DELEGATE_LIST[" + i + "]" };

							XmlNode userDelgateListElement = OrionXmlHelper.GetObjectElement(userDelegateListXmlElement,
									xPathArray);

							// Missing entries are skipped, so the lists can be shorter than
							// DelegateListCount, but both lists grow together and stay
							// index-aligned.
							if (userDelgateListElement != null)
							{
									string r2UserGuid = OrionXmlHelper.GetSubAttributeElementStringValue(userDelgateListElement,
											DELEGATE_R2USER_GUID);
									this.delegatedR2UserGuidList.Add(r2UserGuid);

									string displayName = OrionXmlHelper.GetSubAttributeElementStringValue(userDelgateListElement,
											DISPLAY_NAME_USER);
									this.displayNameUserList.Add(displayName);
							}
					}
			}
        }

        #region Class variables
        /// <summary>
        /// Shared instances: their mutable lists are returned by reference, so changing them
        /// changes every later use.
        /// </summary>
        private static OrionUserDelegateList noResponse = new OrionUserDelegateList(OrionAdaptor.FAKE_RESPONSE_NO_RESPONSE);
        private static OrionUserDelegateList delegateDownloadProblem = new OrionUserDelegateList(OrionAdaptor.FAKE_RESPONSE_DELEGATE_DOWNLOAD_PROBLEM);
        #endregion
    }
}
