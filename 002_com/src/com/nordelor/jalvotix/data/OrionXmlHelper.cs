using System;
using System.Xml;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.data
{
	/// <summary>
	/// OrionXmlHelper provides hep for walking XmlNode DOM's in the
	/// CON HTTP responses to Orion.
	/// </summary>
    internal class OrionXmlHelper
    {
        /**
		 * These are where you give it the leaf path element name,
		 * for example: if you want /root/databag[@name='.']/elem[@name='DELEGATE_LIST_COUNT']
		 * then you call this routine with just DELEGATE_LIST_COUNT, see DELEGATE_LIST_COUNT
		 */
        public static string GetSubElementXpathName(string key)
        {
            // The key is pasted into the XPath literal unescaped, so a key containing a single
            // quote yields an invalid expression.
            return "elem[@name='" + key + "']";
        }

        /**
		 * These are where you give it the leaf path element name,
		 * for example: if you want /root/databag[@name='.']/databag[@name='DELEGATE_LIST']
		 * then you call this routine with just DELEGATE_LIST, see DELEGATE_LIST
		 */
        public static string GetSubBranchXpathName(string key)
        {
            // Each branch step is an elem wrapper plus a databag of the same name, e.g. "AC"
            // becomes elem[@name='AC']/databag[@name='AC'].
            return "elem[@name='" + key + "']" + "/databag[@name='" + key + "']";
        }

		/// <summary>
		/// GetObjectElement finds an element in the XML document that has been constructed by a call
		/// to Utils.ToXmlElement. This is usually done routinely in the some base class using Utils.ToXmlElement
		/// after construction.
		/// For example:
		/// SERVICE_RESPONSE_DOC = Utils.ToXmlElement(this.httpPayload);
		/// you can now call GetObjectElement with this SERVICE_RESPONSE_DOC element to get the
		/// results you need.ROL_USER//USER_API_MANAGEMENT_ROOT/USER_DETAILS_QUERY//ROOT/UPDATED_USER/ALSO_AVAILABLE_ON_NET_CODE/DEVICE[1]/ALSO_AVAILABLE_ON_NET_CODE/VALUE
		///
		/// GetObjectElement(SERVICE_RESPONSE_DOC, new string[] {"ROL_USER", "USER_API_MANAGEMENT_ROOT", "USER_DETAILS_QUERY",
		/// "UPDATED_USER", "ALSO_AVAILABLE_ON_NET_CODE", "DEVICE[1]", "ALSO_AVAILABLE_ON_NET_CODE", "VALUE"});
		///
		/// </summary>
		/// <param name="xmlElement">
		/// xmlElement usually comes from a call to Utils.ToXmlElement 
		/// </param>
		/// <param name="xPathArray">
		/// xPathArray is just a list of the names of elements, without the XPath qualifiers,
		/// that are required to get down to the element you need.
		/// </param>
		/// <returns></returns>
		public static XmlElement GetObjectElement(XmlElement xmlElement, string[] xPathArray)
		{
                XmlElement xmlNode = null;

                // Every lookup is anchored at the document root, so the result is the same
                // whichever element of the document is passed in.
                String  xPath = "/root/databag[@name='.']";
				try
				{
						// An empty array selects the root databag itself; a null array throws here
						// and is caught, returning null.
						for(int i = 0; i < xPathArray.Length; i++)
						{
								xPath += "/" + GetSubBranchXpathName(xPathArray[i]);
						}
						// A miss returns null rather than throwing, so callers must null-check.
						xmlNode = (XmlElement)xmlElement.SelectSingleNode(xPath);
				}
				catch(Exception ex)
				{
						// Array ToString prints only the type name, not the path segments.
						Logger.LogException("Problem finding xmlElement " + xPathArray.ToString(), ex);
				}
                return xmlNode;
		}


		/// <summary>
		/// Finds an element using a string query with "elem[@name=" synthetic xpath string as an element path and
		/// return elemName's value as a string type.
		/// </summary>
		/// <param name="xmlNode">The elem XML node with which to search from.</param>
		/// <param name="elemName">The element name to search for.</param>
		/// <returns>The element name's value as a string type.</returns>
		///
		public static String GetSubAttributeElementStringValue(System.Xml.XmlNode xmlNode, String elemName)
		{
			String ret = String.Empty;

			try
			{
				// A null node yields String.Empty, so missing branches read as empty values
				// downstream.
				if (xmlNode != null)
				{
					// The path is relative, so only direct elem children of xmlNode are matched.
					XmlNode node = xmlNode.SelectSingleNode(GetSubElementXpathName(elemName));
					if (node != null)
					{
						ret = Utils.NonNullString(node.InnerText);
					}
				}
			}
			catch(Exception ex)
			{
				Logger.LogException("Caught exception when parsing string value from element with name " + elemName + " from xmlNode", ex);
			}

			return ret;
		}

		/// <summary>
		/// Finds an element using a synthetic xpath string as an element path and
		/// return elemName's value as a int type.
		/// </summary>
		/// <param name="xmlNode">The element XmlNode to search from.</param>
		/// <param name="elemName">The element name to search for.</param>
		/// <param name="defaultValue">Default value before parsing.</param>
		/// <returns>The element name's value as a int type</returns>
		///
		public static int GetSubAttributeElementIntValue(XmlNode xmlNode,
			string elemName,
			int defaultValue)
		{
			int intValue = defaultValue;

			string intStr = GetSubAttributeElementStringValue(xmlNode, elemName);

			try
			{
				// Empty or missing text keeps the default without logging; non-numeric text such
				// as "12a" is logged and also falls back to the default.
				if(String.Empty != intStr)
				{
					intValue = int.Parse(intStr);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException("Could not parse an int from element " + elemName, ex);
			}

			return intValue;
		}
        }
}
