using System;

namespace com.nordelor.jalvotix.util
{
	/// <summary>
	/// Creates an object representing a URL with its separate components.
	/// Typical usage would be:
	/// <pre>
	/// Url baseURL = new Url("http","www.example.com","/cgi-bin/retrieve");
	/// baseURL.AddNameValue("keyName","keyValue");
	/// baseURL.AddNameValue("keyName2","keyValue2");
	/// Response.Redirect(baseURL.UrlString);
	/// </pre>
	/// This serves as an easy mechanism to build a URL.
	/// </summary>
	public class Url
	{
		private string urlString = string.Empty;
		private bool hasParams;

		public string UrlString
		{
			get { return this.urlString; }
		}

		public override string ToString()
		{
			return(this.urlString);
		}

		// Create w/o params
		public Url(string wholeUrl)
		{
			// hasParams starts false even if wholeUrl already has a query string, so the first
			// AddNameValue always adds "?".
			this.urlString = wholeUrl;
		}

		// Create with params
		public Url(string protocol, string hostname, string uri)
		{
			// Ensures exactly one leading slash, so "cgi-bin/x" becomes "/cgi-bin/x". Only one
			// trailing "?" is stripped, because AddNameValue adds its own.
			if (!uri.StartsWith("/"))
			{
				uri = "/" + uri;
			}

			if (uri.EndsWith("?"))
			{
				uri = uri.Substring(0, uri.Length - 1);
			}

			// So that we can call this with either "http" or "http://":
			if (!protocol.EndsWith("://"))
			{
				protocol = protocol + "://";
			}

			// hostname is joined as given. A trailing slash on it produces "//" before the path.
			this.urlString = protocol + hostname + uri;
		}

		public void AddNameValue(string name, string value)
		{
			if (this.hasParams)
			{
				this.urlString = this.urlString + "&";
			}
			else
			{
				this.urlString = this.urlString + "?";
			}

			// Only the value is escaped, for example "a b" becomes "a%20b". The name is appended
			// as is, and a null value gives "name=".
			this.urlString = this.urlString + name + "=" + (value == null ? string.Empty : Uri.EscapeDataString(value));
			this.hasParams = true;
		}
	}
}
