/*
 * Parses a version string into dot-separated numeric segments and orders versions segment by
 * segment. The constructor strips every character except digits and dots. CompareTo compares
 * segment values from left to right, and segmentValue turns each segment into an int, falling back
 * to 0. When the other version has fewer segments, CompareTo first pads it with one more segment.
 */
using System;

namespace EldeTix
{
    public class ClientVersion : IComparable<ClientVersion>
    {
        private static char[] separator = { '.' };
        private string[] segments;
        private string versionString = String.Empty;
        private string cleanVersionString = String.Empty;
        private const string allowedChars = "0123456789.";

        public ClientVersion(String v)
        {
            versionString = v;
            // Keeps only digits and dots, so "v1.2-beta3" becomes "1.23" and splits into the
            // segments "1" and "23".
            for (int i = 0; i < versionString.Length; i++)
            {
                string subString = versionString.Substring(i, 1);
                if (-1 != allowedChars.IndexOf(subString))
                {
                    cleanVersionString = cleanVersionString + subString;
                }
            }
            segments = cleanVersionString.Split(separator);
        }

        public int CompareTo(ClientVersion otherVersion)
        {
            int retVal = 0;

            int thisLength = this.segments.Length;
            if (otherVersion.segments.Length < thisLength)
            {
                otherVersion = FourSegmentingVersion(otherVersion);
            }

            for (int i = 0; i < thisLength; i++)
            {
                int thisVal = segmentValue(this.segments[i]);
                int otherVal = segmentValue(otherVersion.segments[i]);

                int segmentDifference = Math.Sign(thisVal - otherVal);

                if (segmentDifference != 0)
                {
                    retVal = segmentDifference;
                    break;
                }

                // if all compared segments are equal then use segment length as comparision.
                retVal = Math.Sign(this.segments.Length - otherVersion.segments.Length);
            }
            return retVal;
        }

        private int segmentValue(string s)
        {
            int intValue = 0;
            // Null or empty segments, such as the one a trailing dot produces, give 0. Since only
            // digits remain after cleaning, a parse failure here means a value too large for int,
            // which is logged and also gives 0.
            if ((null != s) && (String.Empty != s))
            {
                try
                {
                    intValue = int.Parse(s);
                }
                catch (Exception e)
                {
                    Logging.log("Caught exception when trying to parse version segment value of " + s + " to an integer, " + e.Message);
                }
            }
            return (intValue);
        }

        private ClientVersion FourSegmentingVersion(ClientVersion threeSegmentedClientVersion)
        {
            threeSegmentedClientVersion.cleanVersionString = threeSegmentedClientVersion.cleanVersionString.Insert(Math.Min(8, threeSegmentedClientVersion.cleanVersionString.Length), ".");
            threeSegmentedClientVersion.segments = threeSegmentedClientVersion.cleanVersionString.Split(separator);
            return threeSegmentedClientVersion;
        }
    }
}
