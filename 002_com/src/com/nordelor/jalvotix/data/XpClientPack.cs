/*
 * Reads optional override values from the CLIENTPACK element under XP in a profile XML element,
 * falling back to defaults the caller supplies. The constructor locates that element once, and the
 * instance getters query its child elements, with the int getter built on the string getter. The
 * static getters do the same through CachedXpClientPack, which stays null until some code assigns
 * it and returns the default until then.
 */
using System;
using System.Xml;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.data
{
    public class XpClientPack
	{
		private const string ELEM_XP = "XP";
		private const string ELEM_CLIENTPACK = "CLIENTPACK";
		private const string ORION_PRIMARY = "ORION_PRIMARY";
		private const string ORION_BACKUP = "ORION_BACKUP";

        private XmlElement xpClientPackElement;

		public static XpClientPack CachedXpClientPack;


		public XpClientPack(XmlElement profileXmlElement)
		{
			string[] nodeTree = new string[]{ELEM_XP, ELEM_CLIENTPACK};
			this.xpClientPackElement = OrionXmlHelper.GetObjectElement(profileXmlElement, nodeTree);
		}

		
		/// <summary>
		/// Only exactly one matching child counts, and its text is returned. Zero or several
		/// matches, a missing CLIENTPACK element, or an exception all log and leave defaultValue.
		/// </summary>
		public String GetOverridableStringValue(String key, String defaultValue)
		{
			String result = defaultValue;

			try
			{
				if (this.xpClientPackElement != null)
				{
					XmlNodeList valueNodes = this.xpClientPackElement.SelectNodes(OrionXmlHelper.GetSubElementXpathName(key));
					if (valueNodes != null && 1 == valueNodes.Count)
					{
						result = valueNodes[0].InnerText;
						result = Utils.NonNullString(result);
					} else if (valueNodes == null || valueNodes != null && valueNodes.Count == 0)
					{
						Logger.LogWarning("The XpClientPack had no values so returning " + key + "'s default value of:" + result);
					} else if (valueNodes != null && 1 < valueNodes.Count)
					{
						Logger.LogWarning("The XpClientPack returned " + valueNodes.Count + " values for " + key + " rather than the expected single value");
					}
				} else
				{
					Logger.Log("The XpClientPack.xpClientPackElement object was null so returning the default value of " + key + "=" + result);
				}
			} catch (Exception e)
			{
				Logger.LogException("Problem looking up a string value for  key " + key + " from the XpClientPack", e);
			}

			return result;
		}
		
		
		public int GetOverridableIntValue(String key, int defaultValue)
		{
			int result = defaultValue;
			
			// An empty string marks "no override", so an element whose text is empty also yields
			// defaultValue.
			String keyValue = GetOverridableStringValue(key, String.Empty);
			
			if (string.Empty != keyValue)
			{
				try
				{
					// For example, "30" gives 30, while "abc" or a value beyond int range is
					// logged and defaultValue is kept.
					result = int.Parse(keyValue);

				} catch (Exception e)
				{
					Logger.LogException("Problem parsing an int value for key " + key + " from the XpClientPack value of " + keyValue, e);

				}
			}
			
			return result;
		}

		
		public static String GetCachedOverridableStringValue(String key, String defaultValue)
		{
			String value = defaultValue;

			try
			{
				// While no pack is cached, defaultValue is returned without logging.
				if (CachedXpClientPack != null)
				{
					value = CachedXpClientPack.GetOverridableStringValue(key, defaultValue);
				}
			} catch (Exception e)
			{
				Logger.LogException("Caught exception when looking up string value for " + key + " from XpClientPack, but ignoring it and using default instead", e);
			}
			
			return value;
		}
		
		
		public static int GetCachedOverridableIntValue(String key, int defaultValue)
		{
			int value = defaultValue;
			
			try
			{
				if (CachedXpClientPack != null)
				{
					value = CachedXpClientPack.GetOverridableIntValue(key, defaultValue);
				}
			} catch (Exception e)
			{
				Logger.LogException("Caught exception when looking up  value for " + key + " from XpClientPack, but ignoring it and using default instead", e);
			}

			return value;
		}

	}
}
