using System;
using System.IO;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.util;
using System.Xml;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace com.nordelor.jalvotix.data
{
    /*
     * Represents an invite template as delivered via profile. These are only for
     * conference based stuff.
     *
     * Their body and subject are populated from the info in the profile XML at the 
     * specified index.
     */
    public class InviteTemplate
    {
        // XML element names
        private const string ELEM_IT = "IT";

        // XML attribute names
        private const string _INVITE_TEMPLATE_COUNT = "_INVITE_TEMPLATE_COUNT";
        private const string CLIENT_TYPE = "CLIENT_TYPE";
        private const string IETF_RFC4646 = "IETF_RFC4646";
        private const string PARTNER_URI = "PARTNER_URI";
        private const string TEMPLATE_BODY = "TEMPLATE_BODY";
        private const string TEMPLATE_SUBJECT = "TEMPLATE_SUBJECT";
        private const string TEMPLATE_TYPE = "TEMPLATE_TYPE";
        private const string TEMPLATE_TYPE_RAW = "raw";

        //
        // Public properties
        //

        public string ClientType
        {
            get { return clientType; }
        }

        public string IetfRfc4646
        {
            get { return ietfRfc4646; }
        }

        public string PartnerUri
        {
            get { return partnerUri; }
        }

        public string TemplateBody
        {
            get { return templateBody; }
        }

        public string TemplateSubject
        {
            get { return templateSubject; }
            // TemplateSubject is the only property that can be set after construction.
            set { templateSubject = value; }
        }

        public string TemplateType
        {
            get { return templateType; }
        }

        //
        // Public static methods
        //

        // Retrieve the number of invite templates values from the XML, 0 if it is not there.
        public static int ParseInviteTemplateCount(XmlElement xmlElement)
        {
            string[] pathToMessage = new string[] { ELEM_IT };

            XmlElement ItElement = OrionXmlHelper.GetObjectElement(xmlElement, pathToMessage);

            // This returns 0 when the IT element or the count attribute is missing.
            int inviteTemplateCount = OrionXmlHelper.GetSubAttributeElementIntValue(ItElement, _INVITE_TEMPLATE_COUNT, 0);

            return inviteTemplateCount;
        }

        private string clientType = string.Empty;
        private string ietfRfc4646 = string.Empty;
        private string partnerUri = string.Empty;
        private string templateBody = string.Empty;
        private string templateSubject = string.Empty;
        private string templateType = string.Empty;

        /// <summary>
        /// NB If there is no element in the XML, then none of the parameters will 
        /// be assigned (so will stay as string.Empty as assigned above)
        /// </summary>
        /// <param name="xmlElement"></param>
        /// <param name="inviteTemplateIndex"></param>
        /// <param name="xpClientPack"></param>
        public InviteTemplate(XmlElement xmlElement, int inviteTemplateIndex, XpClientPack xpClientPack)
        {
            // The index goes inside square brackets after the element name to pick one IT entry.
            string[] pathToMessage = new string[] { ELEM_IT + "[" + inviteTemplateIndex + "]" };

            XmlNode ItElement = OrionXmlHelper.GetObjectElement(xmlElement, pathToMessage);
            // If no entry exists at this index, every field stays string.Empty and no images are
            // looked up.
            if (ItElement != null)
            {
                clientType = OrionXmlHelper.GetSubAttributeElementStringValue(ItElement, CLIENT_TYPE);
                ietfRfc4646 = OrionXmlHelper.GetSubAttributeElementStringValue(ItElement, IETF_RFC4646);
                partnerUri = OrionXmlHelper.GetSubAttributeElementStringValue(ItElement, PARTNER_URI);
                templateBody = OrionXmlHelper.GetSubAttributeElementStringValue(ItElement, TEMPLATE_BODY);
                templateSubject = OrionXmlHelper.GetSubAttributeElementStringValue(ItElement, TEMPLATE_SUBJECT);
                templateType = OrionXmlHelper.GetSubAttributeElementStringValue(ItElement, TEMPLATE_TYPE);

                // The template body arrives with backslash n in place of newlines,
                // so restore them again.
                templateBody = templateBody.Replace(@"\n", Environment.NewLine);

                // Images are cached while the template is being read, so each profile refresh
                // triggers downloads of any missing images.
                cacheImagesUsedInInviteTemplate(xpClientPack);
            }
        }

        // Interrogates the invite template for all image tags, and makes sure that each
        // referenced image is in the local cache.
        private void cacheImagesUsedInInviteTemplate(XpClientPack xpClientPack)
        {
            try
            {
                Regex tagDefn = new Regex(@"<<.*?>>");
                MatchCollection tags = tagDefn.Matches(templateBody);

                foreach (Match tag in tags)
                {
                    string matchValue = tag.Value;
                    string tagType = string.Empty;
                    string tagParams = string.Empty;

                    Regex tagTypeDefn = new Regex(@"\s*[A-Za-z0-9_-]+\s*");
                    MatchCollection tagTypeDefns = tagTypeDefn.Matches(matchValue);
                    if (tagTypeDefns != null && tagTypeDefns.Count != 0)
                    {
                        // The first word match is the tag type. "<" is not in the character class,
                        // so "<<IMAGE src=a.png>>" gives "IMAGE " here, and the spaces are removed
                        // below.
                        tagType = tagTypeDefns[0].Value;

                        // The parameters are everything after the tag type, including the closing
                        // ">>". A space is put in front because the parameter regex needs
                        // whitespace before each name, so the first parameter would not match
                        // otherwise.
                        tagParams = matchValue.Substring(tagTypeDefns[0].Index + tagTypeDefns[0].Length);
                        tagParams = " " + tagParams;
                    }
                    tagType = tagType.Replace(" ", string.Empty);

                    // grab all source references (image filenames) out of all image tags
                    var tagParamList = GetParamList(tagParams);
                    // The tag type is compared case-sensitively, so only upper-case IMAGE tags are
                    // checked for images.
                    if (tagType == "IMAGE")
                    {
                        // Determine if the image tag has an src
                        string imageFileName = GetParamValue(tagParamList, "src");
                        if (string.Empty != imageFileName)
                        {
                            // Determine if image file already exists in cache, and go get it if it isn't
                            checkImageIsCached(imageFileName, xpClientPack);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Failures are logged and not thrown, so the constructor still finishes with the
                // template text set.
                Logger.LogException("Caught exception at top level when checking which images are referenced in template from refreshed profile, stack trace follows:", e);
            }
        }


        // takes a desired image file name and determines whether it has already been downloaded and cached,
        // and if not, will attempt to fetch it from the server.
        private void checkImageIsCached(string imageFileName, XpClientPack xpClientPack)
        {
            string imageUrl = string.Empty;
            string imageCachePath = string.Empty;
            string imageCacheFile = string.Empty;
            try
            {
                // We want to put the images in a folder which matches the registry, so that if we have an
                // initial installer for the client we can pre-install all the images.
                imageCachePath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        @"Nordelor\Conferencing Add-in for Microsoft Outlook\imagecache\");
                // This plain concatenation relies on imageCachePath ending in a backslash.
                imageCacheFile = imageCachePath + imageFileName;

                string fullCachePath = Path.GetFullPath(imageCachePath);
                string fullCacheFile = Path.GetFullPath(imageCacheFile);
                // The file name is joined onto the cache folder and both are made absolute, so a
                // name that resolves outside the folder (for example "..\x.png") is logged and
                // never downloaded or written.
                if (!fullCacheFile.StartsWith(fullCachePath, StringComparison.OrdinalIgnoreCase))
                {
                    Logger.LogWarning("The image " + imageFileName + " does not resolve to a file inside the image cache folder, so it will not be downloaded.");
                    return;
                }

                // The timeout is in seconds with a default of 20. It is passed on in milliseconds,
                // so 20 becomes 20000.
                int imageDownloadTimeoutSeconds = xpClientPack.GetOverridableIntValue("INVITE_TEMPLATE_IMAGE_DOWNLOAD_TIMEOUT_SECONDS", Constants.DEFAULT_INVITE_TEMPLATE_IMAGE_DOWNLOAD_TIMEOUT_SECONDS);

                // Images already cached are never refreshed. Clearing the cache is the only way to
                // fetch them again.
                if (File.Exists(imageCacheFile))
                {
                    Logger.Log("The image " + imageFileName + " is already cached so will not be downloaded.");
                    return;
                }
                else
                {
                    Logger.Log("The image " + imageFileName + " is not cached, so download will be attempted now.");
                    // The image root URL comes from the profile, and the file name is appended to it.
                    imageUrl = xpClientPack.GetOverridableStringValue("INVITE_TEMPLATE_IMAGE_URL_ROOT", string.Empty);
                    if (string.Empty == imageUrl)
                    {
                        Logger.LogWarning("Could not retrieve serverImageUrl from cached profile, so could not download " + imageFileName);
                        return;
                    }

                    // The file name is appended directly, so the profile root URL has to end with
                    // its own separator.
                    imageUrl += imageFileName;

                    // save it in the cache folder.
                    if (!Directory.Exists(imageCachePath))
                    {
                        // The folder must exist before the download writes into it.
                        Directory.CreateDirectory(imageCachePath);
                    }
                    Utils.DownloadFile(imageUrl, imageCacheFile, (1000 * imageDownloadTimeoutSeconds));
                }
            }
            catch (Exception e)
            {
                Logger.LogException("Caught exception when trying to download and cached image from " + imageUrl + " to " + imageCacheFile + ", stack trace follows:", e);
            }
        }

        // Delete the contents of the imagecache, which contains all the cached images, if it exists.
        public static void ClearCachedInviteImages()
        {
            string imageCachePath = string.Empty;
            try
            {
                // We want to put the images in a folder which matches the registry, so that if we have an
                // initial installer for the client we can pre-install all the images.
                imageCachePath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        @"Nordelor\Conferencing Add-in for Microsoft Outlook\imagecache\");

                if (Directory.Exists(imageCachePath))
                {
                    // The whole folder is deleted recursively. The next download recreates it.
                    Directory.Delete(imageCachePath, true);
                }
            }
            catch (Exception e)
            {
                Logger.LogException("Caught exception when trying to delete folder of cached invite template images at '" + imageCachePath + "', stack trace follows:", e);
            }
        }


        // Gets the body text with all the tags replaced with the values given
        // in the conference. Lines that become empty after substitution are left out.
        public string SubstitutedInviteBodyText(Conference conference)
        {
            string retVal = string.Empty;

            string templateBodyToUse = templateBody;
            // The snip section is removed only when dial-in numbers are hidden. When they are
            // shown, the SNIP markers stay in the text.
            if (conference.HideDialInNumbers)
            {
                // Dial-in numbers are hidden, so cut the marked section out of the body.
                templateBodyToUse = snipTemplateBody();
            }

            string newLine = Environment.NewLine;
            // This splits on the same Environment.NewLine that the constructor put in for "\n".
            string[] lines = templateBodyToUse.Split(new[] { newLine }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                string substituted = substituteInviteBodyTags(lines[i], conference);
                string substitutedWithoutBlanks = substituted;   // only ever to be used for removing the non-printing characters
                substitutedWithoutBlanks = substitutedWithoutBlanks.Replace(" ", string.Empty);
                substitutedWithoutBlanks = substitutedWithoutBlanks.Replace("\0", string.Empty);
                substitutedWithoutBlanks = substitutedWithoutBlanks.Replace("\a", string.Empty);
                substitutedWithoutBlanks = substitutedWithoutBlanks.Replace("\b", string.Empty);
                substitutedWithoutBlanks = substitutedWithoutBlanks.Replace("\f", string.Empty);
                substitutedWithoutBlanks = substitutedWithoutBlanks.Replace("\r", string.Empty);
                substitutedWithoutBlanks = substitutedWithoutBlanks.Replace("\t", string.Empty);
                substitutedWithoutBlanks = substitutedWithoutBlanks.Replace("\v", string.Empty);
                // A line is dropped only if substitution changed it and what is left is just
                // spaces or control characters. A line that was already blank in the template is
                // kept, and so is "<<VCF_UF1>>" if VcfUf1 is non-empty. If VcfUf1 is empty, that
                // line disappears.
                if (string.Empty == substitutedWithoutBlanks && lines[i] != substituted)
                {
                    Logger.Log("Did not include the following line in the invite: " + lines[i]);
                    continue;
                }

                // Every kept line, including the last one, ends with a newline.
                retVal += substituted + newLine;
            }

            return retVal;
        }

        // Added DIALIN_LIST to this, so that a preview of the Invite Template
        // can display the list rather than showing it as being empty.
        private string substituteInviteBodyTags(string txt, Conference conference)
        {
            string retVal = txt;
            string formatString = string.Empty;

            // DIALIN_LIST has to be handled before the others: the whole line
            // becomes its format string, with the tag itself replaced by {0}.
            if (retVal.Contains("<<DIALIN_LIST>>"))
            {
                // The whole line becomes the format string for the list, with the tag as {0}.
                // "Dial: <<DIALIN_LIST>>" gives "Dial: {0}", and retVal is cut down to the bare
                // tag. Other tags on that line are therefore not replaced one by one here; the
                // surrounding text survives only through the format string.
                formatString = retVal.Replace("<<DIALIN_LIST>>", @"{0}");
                retVal = "<<DIALIN_LIST>>";
            }

            retVal = retVal.Replace("<<SUBJECT>>", conference.ConferenceName);
            retVal = retVal.Replace("<<LEADER_CODE>>", conference.AccessCodeLeader);
            retVal = retVal.Replace("<<PARTICIPANT_CODE>>", conference.AccessCodeParticipant);
            retVal = retVal.Replace("<<DIALIN_LIST>>", conference.DialInListText(formatString));
            retVal = retVal.Replace("<<VCF_UF1>>", conference.VcfUf1);
            // The body passes true to the dial-in text calls, while the subject passes false.
            retVal = retVal.Replace("<<PRIMARY_DIALIN>>", conference.PrimaryDialInText(true));
            retVal = retVal.Replace("<<SECONDARY_DIALIN>>", conference.SecondaryDialInText(true));

            return retVal;
        }

        public string SubstitutedInviteSubject(Conference conference)
        {
            string retVal = templateSubject;

            retVal = retVal.Replace("<<SUBJECT>>", conference.ConferenceName);
            retVal = retVal.Replace("<<LEADER_CODE>>", conference.AccessCodeLeader);
            retVal = retVal.Replace("<<PARTICIPANT_CODE>>", conference.AccessCodeParticipant);
            // The subject has no format string for the dial-in list.
            retVal = retVal.Replace("<<DIALIN_LIST>>", conference.DialInListText());
            retVal = retVal.Replace("<<VCF_UF1>>", conference.VcfUf1);
            retVal = retVal.Replace("<<PRIMARY_DIALIN>>", conference.PrimaryDialInText(false));
            retVal = retVal.Replace("<<SECONDARY_DIALIN>>", conference.SecondaryDialInText(false));
            string fastJoin = string.Empty;
            if (conference.IsParticipantFastJoinLinkEnabled())
            {
                fastJoin = conference.ParticipantFastJoinUrl();
            }
            retVal = retVal.Replace("<<FASTJOIN_LINK>>", fastJoin);

            // And get rid of any remaining fields which we haven't bitten the bullet yet for
            Regex tag = new Regex(@"<<.*?>>");
            // Any tag not replaced above is removed from the subject so that no "<<...>>" text is
            // left. The body does not get this step.
            retVal = tag.Replace(retVal, string.Empty);

            return retVal;
        }

        // Snips out the section between the SNIP_START and SNIP_STOP tags from the raw
        // template and uses that instead.
        private string snipTemplateBody()
        {
            string retVal = templateBody;
            // Both markers must be present, otherwise the body is used unchanged.
            if (retVal.Contains("<<SNIP_START>>") && retVal.Contains("<<SNIP_STOP>>"))
            {
                int snipStart = retVal.IndexOf("<<SNIP_START>>");
                int snipStop = retVal.IndexOf("<<SNIP_STOP>>");
                // This removes from the first SNIP_START up to and including the end of the first
                // SNIP_STOP. With start at 10 and stop at 40, length = 30 + 13 = 43, so both
                // markers go.
                int removeLength = (snipStop - snipStart) + "<<SNIP_STOP>>".Length;
                retVal = retVal.Remove(snipStart, removeLength);
            }
            return retVal;
        }

        // This is a little way for us to parse the image tags.  The parameter assignment with regex
        // doesn't work so well for more complex tags, which might resemble some of the following:
        // <<CONTENT_ARRAY START=1 MAX=1 PLACEHOLDER=demoPlaceholder VISIBLE=true>>
        // <<CONTENT_ARRAY START="1" MAX="1" PLACEHOLDER="demoPlaceholder" VISIBLE="true">>
        // <<IMAGE IMAGENAME=logo_2>>
        /// <summary>
        /// Gets the value of each parameter in the tags, determined by splitting values by '='.  Does not currently cater for 
        /// spaces in the values, and doesn't lower/uppercase the parameter names.
        /// </summary>
        /// <param name="tagParams"></param>
        /// <returns>Dictionary of string/string</returns>
        public static Dictionary<string, string> GetParamList(string tagParams)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            try
            {
                string tagLeftover = tagParams;


                // first, strip off the ">>" at the end of the string, otherwise it would be taken on as the value of the last param....
                if (tagLeftover.EndsWith(">>"))
                {
                    // Only the string that values are cut from has ">>" removed.
                    tagLeftover = tagLeftover.Substring(0, tagLeftover.Length - 2);
                }

                // using a regex here so things don't incorrectly match when we have identical substrings.
                Regex paramSignatures = new Regex(@"\s[A-Za-z0-9_-]+\s*=");
                MatchCollection paramSignatureMatches = paramSignatures.Matches(tagParams);

                // Now we go through and grab each pair out of the tag.
                // Starting going through the MatchCollection
                for (int p = 0; p < paramSignatureMatches.Count; p++)
                {
                    Match paramSignature = paramSignatureMatches[p];
                    int paramValueStart = paramSignature.Index + paramSignature.Length;
                    string paramName = paramSignature.Value;

                    // now massage the paramName to strip off the '=' and the space at the end, and at the start
                    paramName = paramName.Replace(" ", string.Empty);
                    paramName = paramName.Replace("=", string.Empty);

                    // work out how far it extends...
                    int paramValueEnd = tagLeftover.Length;
                    if (p < paramSignatureMatches.Count - 1)
                    {
                        // A value runs up to the start of the next parameter signature, or to the
                        // end for the last one. " src=a.png h=3" gives src = "a.png" and h = "3".
                        // Quotes are kept as part of the value.
                        paramValueEnd = paramSignatureMatches[p + 1].Index;
                    }
                    string paramValue = tagLeftover.Substring(paramValueStart, (paramValueEnd - paramValueStart));

                    // Dictionary.Add throws on a repeated parameter name. The catch below then
                    // returns the pairs collected before it.
                    retVal.Add(paramName, paramValue);
                }
            }
            catch (Exception e)
            {
                Logger.LogException("Exception when parsing param list from tag:" + tagParams, e);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the paramValue from a dictionary returned by GetParamList, itself typically coming from invite template tags, such as
        /// the following, where we might be interested in "IMAGENAME"; "logo".
        /// <<IMAGE IMAGENAME=logo HEIGHT=139 WIDTH=149 ALIGN=LEFT HSPACE=10>>
        /// </summary>
        /// <param name="paramNameValues"></param>
        /// <param name="paramName"></param>
        /// <returns>param value or string.Empty</returns>
        public static string GetParamValue(Dictionary<string, string> paramNameValues, string paramName)
        {
            string retVal = string.Empty;
            try
            {
                if (paramNameValues.ContainsKey(paramName))
                {
                    retVal = paramNameValues[paramName];
                }
            }
            catch (Exception e)
            {
                Logger.LogException("Caught exception when trying to look up paramName of " + paramName + " from tag params", e);
            }
            return retVal;
        }
    }
}
