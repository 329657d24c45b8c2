using System;
using System.Collections.Generic;
using System.IO;
using com.nordelor.jalvotix.util;

namespace com.nordelor.jalvotix.data
{
    /// <summary>
    /// A country and its dial code, as listed in the countrylist resource ("name,code" a line).
    /// The code is the one the join numbers start with, without the leading "+"; "local:" stands
    /// for On-Net numbers.
    /// </summary>
    public class Country
    {
        private const string ON_NET_CODE = "local:";
        private const string ON_NET_PREFIX = "On-Net:";

        /// <summary>
        /// The countries offered in the add or edit number form; that form fills it.
        /// </summary>
        public static List<Country> Countries = new List<Country>();

        private string name = string.Empty;
        private string countryCode = string.Empty;

        public Country(string name, string countryCode)
        {
            this.name = name;
            this.countryCode = countryCode;
        }

        public string Name
        {
            get { return name; }
        }

        public string CountryCode
        {
            get { return countryCode; }
        }

        /// <summary>
        /// What the country list shows: "United Kingdom (+44)", or the name alone when there is no
        /// dial code to show.
        /// </summary>
        public string DisplayMember
        {
            get
            {
                if (string.IsNullOrEmpty(countryCode) || ON_NET_CODE == countryCode)
                {
                    return name;
                }
                return name + " (+" + countryCode + ")";
            }
        }

        /// <summary>
        /// The country whose dial code begins a displayed number (given without its "+"), for
        /// example "441234567890" gives United Kingdom (44). The longest matching code wins, so
        /// "18761234567" gives Jamaica (1876) rather than Canada (1). "On-Net:1234" gives the
        /// On-Net entry. Returns null when no code matches.
        /// </summary>
        public static Country ParseCountryFromDisplayNumber(string displayNumber)
        {
            if (string.IsNullOrEmpty(displayNumber))
            {
                return null;
            }
            if (displayNumber.StartsWith(ON_NET_PREFIX))
            {
                return new Country("On-Net", ON_NET_CODE);
            }

            Country result = null;
            string countrylist = UtilsUI.GetLocalizedValue("countrylist");
            using (StringReader reader = new StringReader(countrylist))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] bits = line.Split(',');
                    if (bits.Length > 1 && bits[1].Length > 0 && displayNumber.StartsWith(bits[1])
                        && (result == null || bits[1].Length > result.CountryCode.Length))
                    {
                        result = new Country(bits[0], bits[1]);
                    }
                }
            }
            return result;
        }

        public override string ToString()
        {
            return DisplayMember;
        }
    }
}
