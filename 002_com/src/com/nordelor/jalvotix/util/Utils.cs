/*
 * Static helpers for an Outlook add-in. They cover parsing key=value text and reading typed values
 * from the resulting Hashtable, trimming and filtering strings, loading XML, reading and writing
 * registry values, and storing per-user settings as files under the roaming application data
 * folder. They also cover HTTP GET, POST and download, opening URLs in the browser, releasing COM
 * objects, choosing the UI culture, reading Outlook's version, and building client identifier
 * strings. Shared static state is the brand set by Init (which also clears the cached culture),
 * the cached culture, and the cached Outlook file version. Encrypted settings travel as UTF-8
 * bytes, then GZipMe compression, then Crypto.Encrypt (skipped in the Dev environment), then a
 * file, and reading reverses those steps in the opposite order.
 */
using System;
using System.IO.Compression;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Xml;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Collections;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.data;
using System.Collections.Generic;
using Microsoft.Win32;
using com.nordelor.jalvotix.adaptor;


namespace com.nordelor.jalvotix.util
{
	/// <summary>
	/// A class with utility methods
	/// </summary>
	public static class Utils
	{
        /// <summary>
        /// Brand in effect for every environment check, language list, client id and build number
        /// below; a default Brand is used until Init replaces it.
        /// </summary>
        private static Brand brand = new Brand();

		/// <summary>
		/// Each member's value equals the number in its name and other is -1, so GetOfficeVersion
		/// returns 2007, 2010, 2013, 2016 or -1.
		/// </summary>
		enum OfficeVersion { vers2007 = 2007, vers2010 = 2010, vers2013 = 2013, vers2016 = 2016, other = -1};
        /// <summary>
        /// Cache for the full Outlook file version string, filled by getOutlookVersion on its first
        /// successful read and reused afterwards; the local variable of the same name in
        /// getOfficeVersion hides it and does not touch it.
        /// </summary>
        private static string outlookVersion;

        /// <summary>
        /// One shared generator, so every call to GenerateUniqueRandomString draws the next value
        /// of the same sequence.
        /// </summary>
        private static Random random = new Random();
        /// <summary>
        /// Cached result of GetCurrentCultureInfo; while it is non-null the detection steps there
        /// are skipped, and only Init clears it.
        /// </summary>
        private static CultureInfo currentCulture = null;

        /// <summary>
        /// This method must be called before using Utils
        /// </summary>
        /// <param name="argBrand"></param>
        public static void Init(Brand argBrand)
        {
            // Setting currentCulture to null makes the next GetCurrentCultureInfo call run
            // detection again against the new brand's language list and environment.
            brand = argBrand;
            // reset culture info
            currentCulture = null;
        }

        
		/// <summary>
		/// Parses lines of name=value text into a Hashtable, splitting each pair at the first '='
		/// and ending the value at the next CRLF, or at the next LF when no CRLF follows. Names are
		/// trimmed but values are not. Example: "a=1\r\nb=2" gives a="1" (the value ends before
		/// "\r\n" at index 3, so the scan resumes at 5) and b="2" (no line break follows, so the
		/// value runs to the end). It returns null for null or empty input, and also when anything
		/// throws, including a duplicate name that makes Hashtable.Add fail.
		/// </summary>
		public static Hashtable ParseKVPairStream(string arg_Response)
		{
		    Hashtable ret = null; 	
			int cnt = 0;
			int foundEquals = 0;
			int indx = 0;
			int dataIndx = 0;
			int significantDataEndIndx = 0;
		    if((arg_Response != null) && (arg_Response.Length > 0))
			{
			    try
				{
				    ret = new Hashtable();
				    // The loop index is moved only through dataIndx, which each branch below
				    // pushes forward, so every pass consumes at least one character.
				    for(;(indx < arg_Response.Length);indx = dataIndx) 
					{
					    string name = null;
						string val = null;
						int offsetVal = 0;
						// Everything from the current position up to this '=' becomes the name,
						// including any text between the previous line break and the '='.
						foundEquals = arg_Response.IndexOf('=', dataIndx);
						if(foundEquals >= 0)
						{
						    name = arg_Response.Substring(dataIndx,foundEquals - dataIndx);
							foundEquals++;
							dataIndx = foundEquals;
							// CRLF is searched first and LF only when no CRLF remains after the
							// '=', and offsetVal records how many terminator characters to skip
							// past.
							significantDataEndIndx = arg_Response.IndexOf("\r\n",foundEquals);
							if(significantDataEndIndx != -1)
							{
							    offsetVal = 2;
							}
							else if(significantDataEndIndx == -1)
							{
							    significantDataEndIndx = arg_Response.IndexOf("\n",foundEquals);
								if(significantDataEndIndx != -1)
								{
								    offsetVal = 1;
								}
							}

							// A terminator was found; the value stops before it and scanning
							// resumes just after it.
							if(significantDataEndIndx > 0)
							{
							    val = arg_Response.Substring(foundEquals,
															 significantDataEndIndx - foundEquals);
								significantDataEndIndx += offsetVal;
								dataIndx = significantDataEndIndx;
							}
							else if((foundEquals != -1) && (significantDataEndIndx == -1))
							{
								// With no line break left, the last value runs to the end of the
								// input and dataIndx jumps to the end so the loop finishes.
								val = arg_Response.Substring(foundEquals);
								dataIndx = arg_Response.Length;
							}
						}
						else if(foundEquals == -1)
						{
						    // Trailing text with no '=' is consumed one character per pass until
						    // the loop ends, and it adds no entry.
						    dataIndx += 1; // advance to avoid endless loop
						}

						// An empty name, such as a line starting with '=', is dropped, while an
						// empty value ("a=") is kept as an empty string.
						if((name != null) && (name.Length > 0) && (val != null))
						{
						    cnt++;
						    ret.Add(name.Trim(),val);
						}
					}//for				
				}
		        catch
				{
				    ret = null;
				}
			}//if
		    return ret;
		}//ParseKVPairStream
        
		/// <summary>
		/// Returns String.Empty when the table is null or the key is missing; a value that is not a
		/// string fails the cast, which is logged, and String.Empty is still returned.
		/// </summary>
		public static string StringValueFromKey(Hashtable keyValueList, string key)
		{
		    string ret = String.Empty;
    	    if(keyValueList != null)
    		{
    		    object objValue = keyValueList[key];
        		if(objValue != null)
        		{
        		    try
        			{
        	     	    ret = (string)objValue;
        	  		}
        		    catch (Exception ex)
        			{
				        Logger.LogException("Could not parse string value for key " + key, ex);
        			}
        		}
    	    }
		    return ret;
		}//StringValueFromKey

		/// <summary>
		/// A missing key yields String.Empty from StringValueFromKey, which Int32.Parse rejects, so
		/// both missing and non-numeric values fall back to defaultValue after a logged exception.
		/// </summary>
		public static int IntValueFromKey(Hashtable keyValueList, string key, int defaultValue)
		{
		    int ret = defaultValue;
 		    try 
 			{
			    string intStr = StringValueFromKey(keyValueList, key);
 			    ret = Int32.Parse(intStr);
 			}
 		    catch (Exception ex)
			{
			    Logger.LogException("Could not parse int value for key " + key, ex);
 			}
		    return ret;
		}//IntValueFromKey

		/// <summary>
		/// Use this to when a string may have a null value, but you can't deal with nulls, so
		/// want to substitute String.Empty for null.
		/// </summary>
		/// <param name="x">A String which may contain a null value</param>
		/// <returns>the arg String, or String.Empty if the arg String was null</returns>
		public static string NonNullString(String x)
		{
		    string ret = String.Empty;
		    if(x != null)
		    {
		        ret = x;
		    }
		    return ret;
		}//NonNullString

        /// <summary>
        /// Use this to when a string may have a null value, but you can't deal with nulls, so
        /// want to substitute String.Empty for null. Also, remove spaces.
        /// </summary>
        /// <param name="x">A String which may contain a null value</param>
        /// <returns>the arg String (no spaces), or String.Empty if the arg String was null</returns>
        public static string NonNullNoSpacesString(String x)
        {
            string ret = String.Empty;
            if (x != null)
            {
                ret = x.Replace(" ", "");
            }
            return ret;
        }//NonNullNoSpacesString

		/// <summary>
		/// Removes leading spaces one at a time but always keeps at least one character, so "   "
		/// becomes " " rather than an empty string; a null argument throws.
		/// </summary>
		public static string StripLeadingSpaces(string x)
		{
		    string workString = x;
		    do
		    {
		        // Only the space character is removed; tabs and other whitespace stop the loop.
		        if(workString.StartsWith(" ") && 1 < workString.Length)
		        {
		            workString = workString.Substring(1);
		        }
		        else
		        {
		            break;
		        }
		    }
		    while(true);
		    return workString;
		}//StripLeadingSpaces

		/// <summary>
		/// Mirror of StripLeadingSpaces for the end of the string: "ab  " becomes "ab", while an
		/// all-space string keeps one space.
		/// </summary>
		public static string StripTrailingSpaces(string x)
		{
		    string workString = x;
		    do
		    {
		        if(workString.EndsWith(" ") && 1 < workString.Length)
		        {
		            workString = workString.Substring(0, workString.Length - 1);
		        }
		        else
		        {
		            break;
		        }
		    }
		    while(true);
		    return workString;
		}//StripTrailingSpaces

		/// <summary>
		/// Keeps, in their original order, only the characters of x that appear in allowedChars.
		/// Example: x "a-b1" with allowedChars "ab" gives "ab". Duplicates in either string make no
		/// difference.
		/// </summary>
		public static string StripDisallowedChars(string x, string allowedChars)
		{
		    string ret = String.Empty;
		    for(int i=0; i < x.Length; i++)
		    {
		        if(-1 != allowedChars.IndexOf(x[i]))
		        {
		            ret += x[i];
		        }
		    }
		    return ret;
		}//StripDisallowedChars

		/// <summary>
		/// Returns the root element of the parsed document, or null after logging when the text is
		/// not well-formed XML.
		/// </summary>
		public static XmlElement ToXmlElement(string xmlString)
		{
		    XmlElement docRootElem = null;
		    XmlDocument dom = new XmlDocument();
		    try
		    {
		        dom.LoadXml(xmlString);
		        docRootElem = dom.DocumentElement;
		    }
		    catch (Exception ex)
		    {
		        Logger.LogException("Could not parse xmlString to get an XmlElement", ex);
		    }
		    return docRootElem;
		}//ToXmlElement

        /// <summary>
        /// Shared reader for the public registry getters: it opens rootKeyName under HKCU or HKLM
        /// and returns the raw value object. Any hive other than those two returns null without
        /// logging. A missing subkey or a failed read is logged and also gives null, so callers see
        /// "absent" in the same way as for a missing value.
        /// </summary>
        private static object readObjectValueFromRegistry(string rootKeyName, string key, RegistryHive registryHive)
        {
            RegistryKey rootKey;
            object val = null;
            try
            {
                if (registryHive == RegistryHive.CurrentUser)
                {
                    rootKey = Registry.CurrentUser.OpenSubKey(rootKeyName);
                }
                else if (registryHive == RegistryHive.LocalMachine)
                {
                    rootKey = Registry.LocalMachine.OpenSubKey(rootKeyName);
                }
                else
                {
                    return null;
                }
                // The object type follows the stored registry type, which is why each public
                // wrapper below casts to what it expects.
                val = rootKey.GetValue(key);
            }
            catch (Exception ex)
            {
                Logger.LogException("Could not read string value of registry key " + key, ex);
            }
            return val;
        }

        /// <summary>
        /// Reads from HKCU and converts any value type with ToString; an absent value gives
        /// String.Empty.
        /// </summary>
        public static string ReadStringValueFromRegistry(string rootKeyName, string key)
        {
            String retVal = String.Empty;
            object val = readObjectValueFromRegistry(rootKeyName, key, RegistryHive.CurrentUser);
            if (val != null)
            {
                retVal = val.ToString();
            }
            return retVal;
        }//ReadStringValueFromRegistry

        /// <summary>
        /// Same as the HKCU overload but reads from the given hive; an empty key name reads the
        /// subkey's default value, as getOfficeVersion relies on.
        /// </summary>
        public static string ReadStringValueFromRegistry(string rootKeyName, string key, RegistryHive registryHive)
        {
            String retVal = String.Empty;
            object val = readObjectValueFromRegistry(rootKeyName, key, registryHive);
            if (val != null)
            {
                retVal = val.ToString();
            }
            return retVal;
        }//ReadStringValueFromRegistry

        /// <summary>
        /// Returns null when the value is absent; a value stored as anything but binary makes the
        /// cast throw out of this method.
        /// </summary>
        public static byte[] ReadBinaryValueFromRegistry(string rootKeyName, string key)
        {
            byte[] retVal = null;
            object val = readObjectValueFromRegistry(rootKeyName, key, RegistryHive.CurrentUser);
            if (val != null)
            {
                // An explicit cast, not "as", so the type of the stored value must match.
                retVal = (byte[])val;
            }
            return retVal;
        }//ReadBinaryValueFromRegistry

        public static byte[] ReadBinaryValueFromRegistry(string rootKeyName, string key, RegistryHive registryHive)
        {
            byte[] retVal = null;
            object val = readObjectValueFromRegistry(rootKeyName, key, registryHive);
            if (val != null)
            {
                retVal = (byte[])val;
            }
            return retVal;
        }//ReadBinaryValueFromRegistry

        /// <summary>
        /// Returns -1 when the value is absent, which GetLocaleFromRegistry uses to move from HKCU
        /// to HKLM; a value stored as anything but a DWORD makes the unboxing cast throw out of
        /// this method.
        /// </summary>
        public static int ReadIntegerValueFromRegistry(string rootKeyName, string key)
        {
            int retVal = -1;
            object val = readObjectValueFromRegistry(rootKeyName, key, RegistryHive.CurrentUser);
            if (val != null)
            {
                // Unboxing needs an exact int, so a registry string such as "1033" is not
                // converted.
                retVal = (int)val;
            }
            return retVal;
        }//ReadIntegerValueFromRegistry

        public static int ReadIntegerValueFromRegistry(string rootKeyName, string key, RegistryHive registryHive)
        {
            int retVal = -1;
            object val = readObjectValueFromRegistry(rootKeyName, key, registryHive);
            if (val != null)
            {
                retVal = (int)val;
            }
            return retVal;
        }//ReadIntegerValueFromRegistry

        /// <summary>
        /// Reverses the encrypted storage format for a value kept in the registry: the raw bytes
        /// are decrypted (not in Dev), then gunzipped, then decoded as UTF-8. Any failure is logged
        /// and gives String.Empty.
        /// </summary>
        public static string ReadEncryptedBinaryValueFromRegistry(string rootKeyName, string key)
        {
            String retVal = String.Empty;
            try
            {
                // CreateSubKey opens the key writable and creates it when missing, so a missing
                // key gives a null value here rather than an exception.
                RegistryKey rootKey = Registry.CurrentUser.CreateSubKey(rootKeyName);
                object val = rootKey.GetValue(key);
                byte[] binBuffer = (byte[])val;
                rootKey.Close();
                if (binBuffer != null)
                {
                    // Decryption must come before decompression because writers compress first and
                    // encrypt second; in Dev the bytes were stored unencrypted.
                    if (brand.Environment != Constants.Environment.Dev)
                    {
                        binBuffer = Crypto.Decrypt(binBuffer);
                    }
                    // GZipMe returns input without the gzip header unchanged, so data that was
                    // stored uncompressed still decodes.
                    binBuffer = GZipMe(binBuffer, CompressionMode.Decompress);
                    retVal = System.Text.Encoding.UTF8.GetString(binBuffer);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Could not read value of registry key " + key, ex);
            }
            return retVal;
        }//ReadEncryptedBinaryValueFromRegistry

        /// <summary>
        /// Returns the whole text of a file, or String.Empty without logging when it cannot be
        /// opened or read; callers use this to probe for files, so an empty result may mean
        /// missing, unreadable or really empty.
        /// </summary>
        public static string ReadWholeFileToString(string fullPathAndFileName)
        {
            string retVal = String.Empty;
            StreamReader sReader = null;
            try
            {
                // StreamReader detects the encoding from a byte order mark and otherwise uses
                // UTF-8.
                sReader = new StreamReader(fullPathAndFileName);
                retVal = sReader.ReadToEnd();
            }
            catch (Exception)
            {
                // there are some valid cases where we want to use this method to check for existence
                // of files or folders, and just gracefully fail if the file is missing. We don't want
                // the clutter in the logs from routine attempts to test file existence with this method
            }
            finally // ensures that this code runs whether or not an exception occurs
            {
                if (null != sReader)
                {
                    try
                    {
                        sReader.Close();
                    }
                    catch (Exception)
                    {
                    }
                    sReader = null;
                }
            }
            return retVal;
        }//ReadWholeFileToString
        
        /// <summary>
        /// Reads a file fully into memory in 1024-byte chunks and returns null after logging when
        /// opening or reading fails; an empty file gives a zero-length array, not null.
        /// </summary>
        public static byte[] ReadWholeFileToByteArray(string fullPathAndFileName)
        {
            byte[] retVal = null;
            FileStream fStream = null;
            BinaryReader bReader = null;
            MemoryStream memOut = null;
            const int fileBufferSize = 1024;

            try
            {
                // FileMode.Open requires the file to exist, so a missing settings file comes back
                // as null.
                fStream = new FileStream(fullPathAndFileName, FileMode.Open);
                bReader = new BinaryReader(fStream);

                byte[] fileBuff = new byte[fileBufferSize];
                memOut = new MemoryStream(0);
                int count = -1;
                // count starts at -1 so the loop body runs at least once, and it stops after Read
                // returns 0 at end of file; writing that final zero-length chunk has no effect.
                while (count != 0)
                {
                    count = fStream.Read(fileBuff, 0, fileBuff.Length);
                    memOut.Write(fileBuff, 0, count);
                    memOut.Flush();
                }
                retVal = memOut.ToArray();
            }
            catch (Exception ex)
            {
                Logger.LogException("Could not load string from local file " + fullPathAndFileName + ", stack trace follows:", ex);
            }
            finally // ensures that this code runs whether or not an exception occurs
            {
                if (memOut != null)
                {
                    try
                    {
                        memOut.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when clearing up memoryStream, stack trace follows: ", ex);
                    }
                    memOut = null;
                }

                if (bReader != null)
                {
                    try
                    {
                        bReader.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when clearing up binaryReader, stack trace follows: ", ex);
                    }
                    bReader = null;
                }

                if (fStream != null)
                {
                    try
                    {
                        fStream.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when clearing up fileStream, stack trace follows: ", ex);
                    }
                    fStream = null;
                }

            }
            return retVal;
        }


        /// <summary>
        /// Settings are one file per key in a fixed folder under the roaming application data
        /// directory, and the key is used directly as the file name; a missing file gives
        /// String.Empty.
        /// </summary>
        public static string ReadStringValueFromSettings(string key)
        {
            String retVal = String.Empty;
            try
            {
                // The trailing separator in the folder path lets the key be appended with plain
                // concatenation.
                string base_path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nordelor\\Conferencing Add-in for Microsoft Outlook\\settings\\");
                base_path += key;
                retVal = ReadWholeFileToString(base_path);
            }
            catch (Exception)
            {
            }
            return retVal;
        }

        /// <summary>
        /// Binary counterpart of ReadStringValueFromSettings; it returns null when the file is
        /// missing or unreadable.
        /// </summary>
        public static byte[] ReadBinaryValueFromSettings(string key)
        {
            byte[] binBuffer = null;
            try
            {
                string base_path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nordelor\\Conferencing Add-in for Microsoft Outlook\\settings\\");
                base_path += key;
                binBuffer = ReadWholeFileToByteArray(base_path);
            }
            catch (Exception ex)
            {
                Logger.LogException("Could not read settings file with key " + key, ex);
            }
            return binBuffer;
        }

        /// <summary>
        /// Creates the settings folder on first use and then writes the text to the key's file.
        /// FileMode.Create replaces any earlier content. Errors are logged, not thrown.
        /// </summary>
        public static void WriteStringKeyValueToSettingsFiles(string key, string value)
        {
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                string base_path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nordelor\\Conferencing Add-in for Microsoft Outlook\\settings\\");
                if (!Directory.Exists(base_path))
                {
                    Directory.CreateDirectory(base_path);
                }

                string full_path = base_path + key;
                // StreamWriter writes UTF-8 without a byte order mark, which ReadWholeFileToString
                // reads back as the same text.
                fs = new FileStream(full_path, FileMode.Create);
                sw = new StreamWriter(fs);
                sw.Write(value);
            }
            catch (Exception ex)
            {
                Logger.LogException("Could not write value to setings file with key " + key, ex);
            }
            finally
            {
                if (sw != null)
                {
                    try
                    {
                        sw.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when clearing up streamWriter, stack trace follows: ", ex);
                    }
                    sw = null;
                }

                // The writer is closed before the FileStream it wraps, so buffered text is flushed
                // while the stream is still open.
                if (fs != null)
                {
                    try
                    {
                        fs.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when clearing up fileStream, stack trace follows: ", ex);
                    }
                    fs = null;
                }
            }
        }

        /// <summary>
        /// Same as WriteStringKeyValueToSettingsFiles but writes raw bytes;
        /// BinaryWriter.Write(byte[]) adds no length prefix, so the file holds exactly the array
        /// and reads back unchanged.
        /// </summary>
        public static void WriteBinaryKeyValueToSettingsFiles(string key, byte[] value)
        {
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                string base_path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Nordelor\\Conferencing Add-in for Microsoft Outlook\\settings\\");
                if (!Directory.Exists(base_path))
                {
                    Directory.CreateDirectory(base_path);
                }

                string full_path = base_path + key;
                fs = new FileStream(full_path, FileMode.Create);
                bw = new BinaryWriter(fs);
                // A null array makes this call throw; that is logged in the catch below, and the
                // created file is left empty.
                bw.Write(value);
            }
            catch (Exception ex)
            {
                Logger.LogException("Could not write value to setings file with key " + key, ex);
            }
            finally
            {
                if (bw != null)
                {
                    try
                    {
                        bw.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when clearing up binaryWriter, stack trace follows: ", ex);
                    }
                    bw = null;
                }

                if (fs != null)
                {
                    try
                    {
                        fs.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when clearing up fileStream, stack trace follows: ", ex);
                    }
                    fs = null;
                }
            }
        }


        /// <summary>
        /// Reads a settings file written by WriteEncryptedBinaryKeyValueToSettingsFiles and
        /// reverses its steps: decrypt (not in Dev), gunzip, then decode as UTF-8. Only the result
        /// length is logged, not the content.
        /// </summary>
        public static string ReadEncryptedBinaryValueFromSettingsFiles(string key)
        {
            Logger.Log("ReadEncryptedBinaryValueFromSettingsFiles called with key '" + key + "'");
            String retVal = String.Empty;
            try
            {
                byte[] binBuffer = ReadBinaryValueFromSettings(key);
                // A missing file (null) and an empty file both skip decoding and return
                // String.Empty.
                if (binBuffer != null && binBuffer.Length > 0)
                {
                    if (brand.Environment != Constants.Environment.Dev)
                    {
                        binBuffer = Crypto.Decrypt(binBuffer);
                    }
                    binBuffer = GZipMe(binBuffer, CompressionMode.Decompress);
                    retVal = System.Text.Encoding.UTF8.GetString(binBuffer);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Could not read settings file with key " + key, ex);
            }
            Logger.Log("ReadEncryptedBinaryValueFromSettingsFiles returning string of length " + retVal.Length);
            return retVal;
        }//ReadEncryptedBinaryValueFromSettingsFiles

        /// <summary>
        /// The order is UTF-8 bytes, then gzip, then Crypto.Encrypt outside Dev, then the file; the
        /// readers undo these steps in reverse.
        /// </summary>
        public static void WriteEncryptedBinaryKeyValueToSettingsFiles(string key, string value)
        {
            try
            {
                byte[] binBuffer = System.Text.Encoding.UTF8.GetBytes(value);
                // GZipMe returns the input unchanged when compression would make it larger, and
                // the reader tells the two cases apart by the gzip header bytes.
                binBuffer = GZipMe(binBuffer, CompressionMode.Compress);
                if (brand.Environment != Constants.Environment.Dev)
                {
                    binBuffer = Crypto.Encrypt(binBuffer);
                }
                WriteBinaryKeyValueToSettingsFiles(key, binBuffer);
            }
            catch (Exception ex)
            {
                Logger.LogException("Could not write value to settings file with key " + key, ex);
            }
        }//WriteEncryptedBinaryKeyValueToSettingsFiles

        /// <summary>
        /// Copies the add-in's cached values from its HKCU registry key into settings files and
        /// then deletes the whole key, so migration happens once and later calls log that nothing
        /// was needed.
        /// </summary>
        public static void MigrateSettingsFromRegistryToFilesystem()
        {
            try
            {
                // OpenSubKey returns null when the key does not exist; that is the "nothing to
                // migrate" case below.
                RegistryKey rootKey = Registry.CurrentUser.OpenSubKey("Software\\Nordelor\\ConferencingAddInOutlook");

                if (rootKey != null)
                {
                    // The value names "l" and "k" are moved unchanged. The four encrypted values
                    // ("a", "j", "p", "s") are decoded from the registry format and encoded again
                    // into the file format.
                    string loggingSetting = ReadStringValueFromRegistry("Software\\Nordelor\\ConferencingAddInOutlook", "l");
                    WriteStringKeyValueToSettingsFiles("l", loggingSetting);

                    // A missing "k" value reads as null, and the binary write then fails and logs
                    // inside WriteBinaryKeyValueToSettingsFiles without stopping the remaining
                    // copies.
                    byte[] keySeed = ReadBinaryValueFromRegistry("Software\\Nordelor\\ConferencingAddInOutlook", "k");
                    WriteBinaryKeyValueToSettingsFiles("k", keySeed);

                    string appSettingsXml = ReadEncryptedBinaryValueFromRegistry("Software\\Nordelor\\ConferencingAddInOutlook", "a");
                    WriteEncryptedBinaryKeyValueToSettingsFiles("a", appSettingsXml);

                    string personalJoinNumbersXml = ReadEncryptedBinaryValueFromRegistry("Software\\Nordelor\\ConferencingAddInOutlook", "j");
                    WriteEncryptedBinaryKeyValueToSettingsFiles("j", personalJoinNumbersXml);

                    string profilePayload = ReadEncryptedBinaryValueFromRegistry("Software\\Nordelor\\ConferencingAddInOutlook", "p");
                    WriteEncryptedBinaryKeyValueToSettingsFiles("p", profilePayload);

                    string dialInSelectionsXml = ReadEncryptedBinaryValueFromRegistry("Software\\Nordelor\\ConferencingAddInOutlook", "s");
                    WriteEncryptedBinaryKeyValueToSettingsFiles("s", dialInSelectionsXml);

                    // The key tree is deleted only after all copies have run; an exception that
                    // reaches the outer catch before this point leaves the key in place, so the
                    // next call tries the migration again.
                    Registry.CurrentUser.DeleteSubKeyTree("Software\\Nordelor\\ConferencingAddInOutlook");
                    rootKey.Close();
                    Logger.Log("Migrated settings from registry to filesystem OK.");
                }
                else
                {
                    Logger.Log("No migration of settings from registry to filesystem was necessary.");
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception when trying to migrate cached settings from registry to filesystem, stack trace follows:", ex);
            }
        }//MigrateSettingsFromRegistryToFilesystem

		/// <summary>
		/// Gzip-compresses or decompresses a byte array and never returns data that grew past its
		/// input in the direction expected. Compress returns the raw input when the gzip output is
		/// longer (a 10-byte input always grows, because gzip adds at least 18 bytes of header and
		/// trailer). Decompress returns the input unchanged unless it begins with the gzip magic
		/// bytes 0x1f 0x8b. It returns null after logging on any exception, and for a mode other
		/// than the two handled.
		/// </summary>
		public static byte[] GZipMe(byte[] data, CompressionMode mode)
		{
		    byte[] retVal = null;
			MemoryStream msIn = null;
			GZipStream zipStream = null;
			MemoryStream msOut = null;
			byte[] buffer = null;
			try
			{
				switch(mode)
				{
				    case CompressionMode.Compress:
				        msIn = new MemoryStream();
				        // leaveOpen is true so msIn can still be read after the gzip stream is
				        // closed.
				        zipStream = new GZipStream(msIn, mode, true);
				        zipStream.Write(data,0,data.Length);
				        zipStream.Flush();
				        // Closing the GZipStream writes the final block and trailer; calling
				        // ToArray before this would return truncated output.
				        zipStream.Close();
				        retVal = msIn.ToArray();
				        // Compressed output that is longer than the input is discarded in favour
				        // of the input; the decompress branch then sees no magic bytes and passes
				        // it through.
				        if(retVal.Length > data.Length)
				        {
				            retVal = data;
				        }
				        break;
				    case CompressionMode.Decompress:
				        // Inputs of 0 or 1 bytes and inputs without the gzip ID bytes take the
				        // pass-through branch, which lets uncompressed legacy data be read.
				        if ((2 <= data.Length) && (data[0] == 31) && data[1] == 0x8b)
				        {
				            msIn = new MemoryStream(data);
				            zipStream = new GZipStream(msIn, mode, true);
				            msOut = new MemoryStream();
				            buffer = new byte[1024];
				            int count = -1;
				            // count starts at -1 so at least one Read runs, and Read returning 0
				            // marks the end of the decompressed data.
				            while (count != 0)
				            {
				                count = zipStream.Read(buffer, 0, buffer.Length);
				                msOut.Write(buffer, 0, count);
				                msOut.Flush();
				            }

				            retVal = msOut.ToArray();
				            // Output shorter than the input replaces the result with the original
				            // input bytes.
				            if (retVal.Length < data.Length)
				            {
				                retVal = data;
				            }
				        }
				        else
				        {
				            retVal = data;
				            Logger.Log("The data stream did not begin with the magic number. It is probably not compressed.");
				        }
				        break;
				    default:
				        break;
				}
			}
			catch(Exception ex)
			{
				Logger.LogException("Could not " + mode + " the data", ex);
			}
			finally
			{
			    if (zipStream != null)
			    {
			        try
			        {
			            zipStream.Close();
			            zipStream.Dispose();
			        }
			        catch (Exception ex)
			        {
			            Logger.LogException("Problem cleaning up GZipStream", ex);
			        }
			        finally
			        {
			            zipStream = null;
			        }
			    }

			    if (msIn != null)
			    {
			        try
			        {
			            msIn.Close();
			            msIn.Dispose();
			        }
			        catch (Exception ex)
			        {
			            Logger.LogException("Problem cleaning up MemoryStream msIn", ex);
			        }
			        finally
			        {
			            msIn = null;
			        }
			    }

			    if (msOut != null)
			    {
			        try
			        {
			            msOut.Close();
			            msOut.Dispose();
			        }
			        catch (Exception ex)
			        {
			            Logger.LogException("Problem cleaning up MemoryStream msOut", ex);
			        }
			        finally
			        {
			            msOut = null;
			        }
			    }
			}
			return retVal;
		}//GZipMe

		/// <summary>
		/// Generates a GUID using System.Guid
		/// </summary>
		/// <returns></returns>
		public static string NewGuid()
		{
		    return System.Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Parses passed url to get the data.
		/// </summary>
		public static string QueryUrl(string queryUrl, int timeOutMillis)
		{
		    // Performs an HTTP GET and returns the whole response body as text. Caching is
		    // disabled and the timeout is in milliseconds. Exceptions are logged and thrown again
		    // to the caller, and all streams, the response and the request are released in the
		    // finally block on every path.
		    WebRequest request = null;
		    RequestCachePolicy cachePolicy = null;
		    WebResponse response = null;
		    Stream responseStream = null;
		    StreamReader sReader = null;

		    string result = String.Empty;

		    try
		    {
		        // Accept any kind of certificate policy, avoid .net error for request to staging server
                if (brand.Environment == Constants.Environment.Dev)
                {
                    ServicePointManager.CertificatePolicy = new AcceptAllCertificate();
                    Logger.LogWarning("Accepting some invalid SSL certificates in DEV mode");
                }

                cachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);

                // This sets the Windows login credentials on the process-wide default proxy, which
                // affects every later request that uses that proxy, not just this one.
                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;

                Logger.Log("WebRequest starting GET to: " + queryUrl);

                // Timing uses DateTime ticks: a difference of 15,000,000 ticks divided by
                // TicksPerMillisecond (10,000) is 1500 ms, which is logged as 1.5 seconds.
                long timeBefore = DateTime.Now.Ticks;
                request = WebRequest.Create(queryUrl);
                request.CachePolicy = cachePolicy;
                // WebRequest.Timeout covers GetResponse and GetRequestStream; reading the body
                // afterwards is governed by the stream's own read timeout.
                request.Timeout = timeOutMillis; // action timeout in millis

                response = request.GetResponse();
                responseStream = response.GetResponseStream();
                sReader = new StreamReader(responseStream);
                result = sReader.ReadToEnd();
                long timeAfter = DateTime.Now.Ticks;
                long timeDiffInMS = (timeAfter - timeBefore) / (TimeSpan.TicksPerMillisecond);
                float timeDiffInSeconds = timeDiffInMS / 1000F;
                Logger.Log("WebRequest complete: " + queryUrl);
                Logger.Log("WebRequest download of " + result.Length + " chars took " + timeDiffInSeconds + " seconds from url " + queryUrl);
            }
		    catch (System.Threading.ThreadInterruptedException tie)
		    {
		        Logger.LogException("The thread was interrupted", tie);
		        // Interrupts are caught separately only to log them with their own message; both
		        // handlers rethrow, so the caller gets the exception either way.
		        throw tie;
		    }
		    catch (Exception ex)
		    {
		        Logger.LogException("Unexpected Exception caught in outer try-catch block", ex);
		        throw ex;
		    }
		    finally
		    {
		        // Each release step sits in its own try so that a failure closing one object does
		        // not stop the others from being released.
		        if (sReader != null)
		        {
		            try
		            {
		                sReader.Close();
		            }
		            catch
		            {
		            }
		            try
		            {
		                sReader.Dispose();
		            }
		            catch
		            {
		            }
		            sReader = null;
		        }

		        if (responseStream != null)
		        {
		            try
		            {
		                responseStream.Close();
		            }
		            catch
		            {
		            }
		            try
		            {
		                responseStream.Dispose();
		            }
		            catch
		            {
		            }
		            responseStream = null;
		        }

		        if (response != null)
		        {
		            try
		            {
		                response.Close();
		            }
		            catch
		            {
		            }
		            response = null;
		        }

		        // Abort after the response is already closed releases any connection still held;
		        // its exceptions are swallowed.
		        if (request != null)
		        {
		            try
		            {
		                request.Abort();
		            }
		            catch
		            {
		            }
		            request = null;
		        }
		        cachePolicy = null;
		    }
		    return result;
		}

		/// <summary>
		/// Downloads the passed url to a local file.
		/// </summary>
		public static void DownloadFile(string serverFullUrl, string localFullPathFileName, int timeOutMillis)
		{
		    // Downloads a URL in 1024-byte chunks into a local file and creates or overwrites it.
		    // It uses the same no-cache, proxy-credential and timeout settings as QueryUrl, and
		    // exceptions are logged and thrown again.
		    WebRequest request = null;
		    RequestCachePolicy cachePolicy = null;
		    WebResponse response = null;
		    Stream responseStream = null;

		    BinaryReader reader = null;
		    BinaryWriter writer = null;
		    int readUpThisMany = 1024;
		    byte[] buffer = new byte[readUpThisMany];
		    int bytesRead = -1;

		    int totalBytesRead = 0;

		    try
		    {
                if (brand.Environment == Constants.Environment.Dev)
                {
                    ServicePointManager.CertificatePolicy = new AcceptAllCertificate();
                    Logger.LogWarning("Accepting some invalid SSL certificates in DEV mode");
                }

                cachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);

                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;

                request = WebRequest.Create(serverFullUrl);
                request.CachePolicy = cachePolicy;
                request.Timeout = timeOutMillis; //action timeout

                response = request.GetResponse();
                responseStream = response.GetResponseStream();
                reader = new BinaryReader(responseStream);
                // FileMode.Create truncates an existing file, so a download that fails partway
                // leaves a partial file behind.
                writer = new BinaryWriter(File.Open(localFullPathFileName, FileMode.Create));

                // Read returns 0 only at the end of the response stream, which ends the loop;
                // every chunk is flushed to disk as soon as it is written.
                while ((bytesRead = reader.Read(buffer, 0, readUpThisMany)) > 0)
                {
                    totalBytesRead += bytesRead;
                    writer.Write(buffer, 0, bytesRead);
                    writer.Flush();
                }
                Logger.Log("Downloaded the server file " + serverFullUrl + " to the local file " + localFullPathFileName + " OK");
            }
		    catch (System.Threading.ThreadInterruptedException tie)
		    {
		        Logger.LogException("The thread was interrupted", tie);
		        throw tie;
		    }
		    catch (Exception ex)
		    {
		        Logger.LogException("Unexpected Exception caught in outer try-catch block", ex);
		        throw ex;
		    }
		    finally
		    {
		        // The file writer is closed first so its data is flushed before the network
		        // objects are released.
		        if (writer != null)
		        {
		            try
		            {
		                writer.Close();
		            }
		            catch
		            {
		            }
		            writer = null;
		        }

		        if (reader != null)
		        {
		            try
		            {
		                reader.Close();
		            }
		            catch
		            {
		            }
		            reader = null;
		        }

		        if (responseStream != null)
		        {
		            try
		            {
		                responseStream.Close();
		            }
		            catch
		            {
		            }
		            try
		            {
		                responseStream.Dispose();
		            }
		            catch
		            {
		            }
		            responseStream = null;
		        }

		        if (response != null)
		        {
		            try
		            {
		                response.Close();
		            }
		            catch
		            {
		            }
		            response = null;
		        }

		        if (request != null)
		        {
		            try
		            {
		                request.Abort();
		            }
		            catch
		            {
		            }
		            request = null;
		        }
		        cachePolicy = null;
		    }
		} //end of DownloadFile

		/// <summary>
		/// Uses a POST to query the passed url.
		/// </summary>
		/// <param name="queryUrlString"></param>
		/// <param name="postData"></param>
		/// <param name="timeoutMillis"></param>
		/// <returns></returns>
		public static System.String PostToUrl(string queryUrlString, string postData, int timeOutMillis)
		{
		    // Convenience overload with no extra headers, no explicit content type and logging
		    // enabled.
		    return PostToUrl(queryUrlString, null, postData, timeOutMillis, null, true);
		}

		/// <summary>
		/// Uses a POST to query the passed url.
		/// </summary>
		/// <param name="queryUrlString"></param>
		/// <param name="postData"></param>
		/// <param name="timeoutMillis"></param>
		/// <returns></returns>
		public static System.String PostToUrl(string queryUrlString, string postData, int timeOutMillis, string contentType)
		{
		    // Same as above but sets the Content-Type header when contentType is not null.
		    return PostToUrl(queryUrlString, null, postData, timeOutMillis, contentType, true);
		}
		/// <summary>
		/// Uses a POST to query the passed url.
		/// </summary>
		/// <param name="queryUrlString">URL in string format</param>
		/// <param name="headerData">token headers as a Dictionary</param>
		/// <param name="postData">Data to POST</param>
		/// <param name="timeoutMillis">Timeout in milliseconds</param>
		/// <param name="contentType">Content Type</param>
		/// <param name="enableLog">True to write to client log file</param>
		/// <returns></returns>
		public static string PostToUrl(string queryUrlString, Dictionary<string, string> headerData, string postData, int timeOutMillis, string contentType, bool enableLog)
		{
		    // Sends postData as the body of an HTTP POST and returns the response body as text.
		    // When enableLog is false, nothing is logged, including exceptions, but exceptions are
		    // still thrown again to the caller.
		    WebRequest request = null;
		    RequestCachePolicy cachePolicy = null;
		    System.Text.ASCIIEncoding encoding = null;
		    WebResponse response = null;
		    Stream responseStream = null;
		    StreamReader sReader = null;

		    string result = String.Empty;
		    Stream postDataStream = null;

		    try
		    {
		        // Accept any kind of certificate policy, avoid .net error for request to staging server
                if (brand.Environment == Constants.Environment.Dev)
                {
                    ServicePointManager.CertificatePolicy = new AcceptAllCertificate();
                    Logger.LogWarning("Accepting some invalid SSL certificates in DEV mode");
                }

                cachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                // ASCIIEncoding replaces each character outside 7-bit ASCII with '?', so postData
                // must already be ASCII, for example URL-encoded.
                encoding = new System.Text.ASCIIEncoding();

                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                request = WebRequest.Create(queryUrlString);
                request.Method = "POST";
                if (contentType != null)
                {
                    request.ContentType = contentType;
                }
                request.CachePolicy = cachePolicy;
                request.Timeout = timeOutMillis; //action timeout

                // Each entry is added as a "name: value" header line; names that
                // WebHeaderCollection reserves for properties, such as Content-Type, make Add
                // throw.
                if (headerData != null && headerData.Count > 0) {
                    foreach (string key in headerData.Keys) {
                        string header = key + ": " + headerData[key];
                        request.Headers.Add(header);
                    }
                }

                Byte[] bytesToPost = encoding.GetBytes(postData);

                // ContentLength must be set before GetRequestStream, and it must equal the number
                // of bytes written to the body.
                request.ContentLength = bytesToPost.Length;

                if (enableLog)
                    Logger.Log("WebRequest starting POST to: " + queryUrlString);

                long timeBefore = DateTime.Now.Ticks;

                // The body is written and the request stream closed before GetResponse, which is
                // the order WebRequest requires.
                postDataStream = request.GetRequestStream();
                postDataStream.Write(bytesToPost, 0, bytesToPost.Length);
                postDataStream.Close();
                response = request.GetResponse();
                responseStream = response.GetResponseStream();
                sReader = new StreamReader(responseStream);
                result = sReader.ReadToEnd();
                long timeAfter = DateTime.Now.Ticks;
                long timeDiffInMS = (timeAfter - timeBefore) / (TimeSpan.TicksPerMillisecond);
                float timeDiffInSeconds = timeDiffInMS / 1000F;
                if (enableLog)
                    Logger.Log("WebRequest complete: " + queryUrlString);
                if (enableLog)
                    Logger.Log("WebRequest download of " + result.Length + " chars took " + timeDiffInSeconds + " seconds from url " + queryUrlString);
            }

		    catch (System.Threading.ThreadInterruptedException tie)
		    {
		        if (enableLog)
		            Logger.LogException("The thread was interrupted", tie);
		        throw tie;
		    }

		    catch (Exception ex)
		    {
		        if (enableLog)
		            Logger.LogException("Unexpected Exception caught in outer try-catch block", ex);
		        throw ex;
		    }
		    finally
		    {
		        if (sReader != null)
		        {
		            try
		            {
		                sReader.Close();
		            }
		            catch
		            {
		            }
		            try
		            {
		                sReader.Dispose();
		            }
		            catch
		            {
		            }
		            sReader = null;
		        }

		        if (responseStream != null)
		        {
		            try
		            {
		                responseStream.Close();
		            }
		            catch
		            {
		            }
		            try
		            {
		                responseStream.Dispose();
		            }
		            catch
		            {
		            }
		            responseStream = null;
		        }

		        if (response != null)
		        {
		            try
		            {
		                response.Close();
		            }
		            catch
		            {
		            }
		            response = null;
		        }

		        if (request != null)
		        {
		            try
		            {
		                request.Abort();
		            }
		            catch
		            {
		            }
		            request = null;
		        }
		        // The request stream may already be closed by the normal path; closing it again on
		        // a Stream has no effect, and any error is ignored.
		        if (postDataStream != null)
		        {
		            try
		            {
		                postDataStream.Close();
		            }
		            catch { }
		        }

                cachePolicy = null;
                encoding = null;
            }
            return result;
        }  //end of PostToUrl
        
		/// <summary>
		/// Starts the default handler for the URL and, when a label is given, sends a "Link
		/// Clicked" analytics event carrying the label as linkText. It returns true on success; any
		/// failure is logged and thrown again, so it never returns false.
		/// </summary>
		public static bool OpenGetUrlInBrowser(string url, string clickedLinkLabel)
		{
		    bool ret = false;
		    try
		    {
		        // Mono's shell execute on Linux never reaches its open handler, so xdg-open is named there.
		        ProcessStartInfo psi = Environment.OSVersion.Platform == PlatformID.Unix ? new ProcessStartInfo("xdg-open", "\"" + url + "\"") : new ProcessStartInfo(url);
		        // UseShellExecute must be true for a bare URL to be opened by its registered
		        // handler instead of being run as a program file.
		        psi.UseShellExecute = true;
		        Process.Start(psi);
                // The event is recorded only after Process.Start succeeds, so a failed launch is
                // not counted.
                if (!String.IsNullOrEmpty(clickedLinkLabel))
                {
                    Dictionary<string, string> pars = new Dictionary<string, string>();
                    pars["linkText"] = clickedLinkLabel;
                    AnalyticsAdaptor.Track("Link Clicked", pars);
                }
		        ret = true;
		    }
		    catch (Exception ex)
		    {
                // Only in Dev does the log include the URL itself; other environments log the
                // exception without it.
                if (brand.Environment == Constants.Environment.Dev)
                {
                    Logger.LogException("Caught when trying to access " + url + ":\n", ex);
                }
                else
                {
                    Logger.LogException("Caught when trying to access url in browser: ", ex);
                }
		        throw ex;
		    }
		    return ret;
		}//OpenGetUrlInBrowser

		/// <summary>
		/// Decrements the runtime wrapper's reference count for a COM object, logs a warning for a
		/// non-COM object, ignores null, and never throws to the caller.
		/// </summary>
		public static void SafeReleaseComObject(Object obj)
		{
		    try
		    {
		        if(obj != null)
		        {
		            if(Marshal.IsComObject(obj))
		            {
		                Marshal.ReleaseComObject(obj);
		            }
		            else
		            {
		                Logger.LogWarning("The passed object was not a COM object:" + obj.ToString());
		            }
		        }
		    }
		    catch ( Exception ex)
		    {
		        Logger.LogException("Encountered exception when attempting to release com object", ex);
		    }
		}

	    /// <summary>
	    /// Generates a uniqueRandomString from the current time and a random number
	    /// </summary>
	    /// <returns>A String which should not repeat</returns>
	    public static string GenerateUniqueRandomString()
	    {
	        // Format is hour:minute:second:millisecond.number with no zero padding, such as
	        // "14:5:9:42." followed by digits. Each DateTime.Now call reads the clock separately.
	        return "" + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second + ":" +
                DateTime.Now.Millisecond + "." + (random.Next() * 999);
	    }//GenerateUniqueRandomString

		/// <summary>
		/// Uses -2 as the LCID for the overload below; if the CultureInfo constructor rejects it,
		/// detection continues with the registry.
		/// </summary>
		public static CultureInfo GetCurrentCultureInfo()
		{
		    return GetCurrentCultureInfo(-2);
		}//GetCurrentCultureInfo

		/// <summary>
		/// Returns the UI culture for the add-in, detecting it once and caching it. When the brand
		/// supports localization and nothing is cached, it tries the given LCID, then Office's UI
		/// language from the registry, then the UI culture detected earlier from the thread.
		/// Outside Prod, a "local" settings file may override the result, and the final choice is
		/// then narrowed to the brand's supported languages. A null or invariant result at the end
		/// is replaced by DetectedUiCulture.FallBackLanguage, and that fallback is cached as well.
		/// </summary>
		public static CultureInfo GetCurrentCultureInfo(Int32 lcid)
		{
            try
            {
                // The settings file is read on every call, even when the culture is already
                // cached; its value is used only in the non-Prod override step.
                string localizationFromUserSettings = ReadStringValueFromSettings("local");
                // Every environment other than Prod, including Dev, counts as sandbox and honours
                // the settings-file language.
                bool sandboxMode = (brand.Environment != Constants.Environment.Prod);

                // Detection runs only when nothing is cached; with SupportLocalization false,
                // currentCulture stays null and the fallback below is used.
                if (currentCulture == null && brand.SupportLocalization)
                {
                    try
                    {
                        currentCulture = new System.Globalization.CultureInfo(lcid);
                        Logger.Log("currentCulture detected from application lcid: " + currentCulture.ToString());
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException("Caught exception when trying to detect currentCulture from application lcid=" + lcid, ex);
                    }


                    // Retrieve the language code from registry
                    if (currentCulture == null)
                    {
                        currentCulture = GetLocaleFromRegistry();
                        Logger.Log("currentCulture detected from registry: " + currentCulture.ToString());
                    }


                    // Use  current thread
                    if (currentCulture == null)
                    {
                        try
                        {
                            currentCulture = DetectedUiCulture.EarlyDetected_threadCurrentUICulture;
                            Logger.Log("other methods have not worked, so attempted to use Windows setting - currentCulture set to EarlyDetected_threadCurrentUICulture: " + currentCulture.ToString());
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException("Caught exception when trying to set Outlook language to Windows language", ex);
                        }
                    }

                    //Language passed through caches settings data will overrie the localiation detected by others
                    if (sandboxMode)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(localizationFromUserSettings))
                            {
                                Logger.Log("Attempting to apply settings file language of " + localizationFromUserSettings);
                                // useUserOverride false builds the culture from its defaults and
                                // ignores the user's regional customisations; an unknown name
                                // throws, is logged, and keeps the culture detected earlier.
                                currentCulture = new System.Globalization.CultureInfo(localizationFromUserSettings, false);
                                Logger.Log("currentCulture overridden OK from settings files: " + currentCulture.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException("Caught exception when trying to override language using settings file value", ex);
                        }
                    }
                    // Filtering is the last step, so even a settings-file override is replaced by
                    // the fallback when the brand does not list it.
                    currentCulture = filterCultureInfo(currentCulture);
                }
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Caught exception when trying to detect language", ex);
            }

            // This check runs even after an exception in detection, so callers always receive the
            // fallback rather than null or the invariant culture.
            if (currentCulture == null || currentCulture == CultureInfo.InvariantCulture)
            {
                //need to use language as the fallback language

                currentCulture = DetectedUiCulture.FallBackLanguage;
                Logger.Log("detected currentCulture was null/invariant, so falling back to default:en-US");
            }

            return currentCulture;
		} //end get

		/// <summary>
		/// Keeps the culture when its name, or the name of any parent below the invariant culture,
		/// matches an entry of brand.LanguagesSupported. Example: fr-CA is kept unchanged when "fr"
		/// is listed. Otherwise the fallback language is returned and a warning is logged. A null
		/// culture throws here, which GetCurrentCultureInfo's catch and fallback absorb.
		/// </summary>
		private static CultureInfo filterCultureInfo(CultureInfo currentCulture)
		{
		    CultureInfo filteredLanguage = currentCulture;
		    bool languageFound = false;
		    // Entries are tried in list order and the first match ends the search; the culture
		    // itself is returned, not the matching entry.
		    foreach (string languageSupp in brand.LanguagesSupported)
		    {
		        languageFound = checkRecursiveCultureName(filteredLanguage, languageSupp);
		        if (languageFound)
		        {
		            break;
		        }
		    }

		    if (!languageFound)
		    {
		        filteredLanguage = DetectedUiCulture.FallBackLanguage;
		        Logger.LogWarning("The detected language " + currentCulture.Name + " is not supported, so switching to the fallback language " +
		                            filteredLanguage.Name + " instead");
		    }
		    return filteredLanguage;
		}

        /// <summary>
        /// Converts an LCID to a culture name such as "en-US"; zero, negative and unknown LCIDs
        /// give the fixed text "unknown/null/invalid".
        /// </summary>
        public static string GetCultureName(Int32 lcid)
        {
            string ret = "unknown/null/invalid";
            try
            {
                if (lcid > 0)
                {
                    ret = new System.Globalization.CultureInfo(lcid).Name;
                }
            }
            catch
            {
                Logger.Log("Caught exception when trying to convert LCID=" + lcid + " to a culture name");
            }
            return ret;
        }//GetCultureName

        
        
        /// <summary>
        /// Returns the parent culture name for a specific culture, so "fr-CA" gives "fr". Neutral
        /// names such as "fr" come back unchanged, and an unknown name is logged and returned
        /// unchanged.
        /// </summary>
        public static string ParentCultureName(string cultureName)
        {
            string ret = cultureName;
            try
            {
                CultureInfo ci = new CultureInfo(cultureName);
                if (ci != null && !ci.IsNeutralCulture && !CultureInfo.InvariantCulture.Equals(ci))
                {
                    CultureInfo parentCI = ci.Parent;
                    ret = parentCI.Name;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("Caught exception when trying to find the name of the parent language for cultureName " + cultureName, ex);
            }
            return ret;
        }//ParentCulture

        
        
        /// <summary>
        /// Maps the detected Outlook major version to the Office LanguageResources key for that
        /// version and reads its UILanguage DWORD, trying HKCU before HKLM. Example: for version 15
        /// it reads the 15.0 key; -1 from HKCU means the value is absent, so HKLM is tried. An
        /// unmapped version, or -1 from both hives, gives FallBackLanguageLcid, and an LCID that
        /// CultureInfo rejects gives FallBackLanguage.
        /// </summary>
        public static CultureInfo GetLocaleFromRegistry()
        {
            // The initial value stays in place when the version is other, because none of the
            // branches below runs.
            int ret = DetectedUiCulture.FallBackLanguageLcid;
            const string keyValueName = "UILanguage";
            string regKey;
            CultureInfo culture;

            // There are two separate if chains, but ver holds one value, so at most one branch
            // reads the registry.
            OfficeVersion ver = getOfficeVersion();

            if (ver == OfficeVersion.vers2016)
            {
                regKey = @"Software\Microsoft\Office\16.0\Common\LanguageResources";

                // Check in order HKCU then HKLM
                ret = ReadIntegerValueFromRegistry(regKey, keyValueName, RegistryHive.CurrentUser);
                if (ret == -1)
                {
                    ret = ReadIntegerValueFromRegistry(regKey, keyValueName, RegistryHive.LocalMachine);
                }

                Logger.Log("getting the language code from 16.0, language code = " + ret);
            }
            else if (ver == OfficeVersion.vers2013)
            {
                regKey = @"Software\Microsoft\Office\15.0\Common\LanguageResources";

                // Check in order HKCU then HKLM
                ret = ReadIntegerValueFromRegistry(regKey, keyValueName, RegistryHive.CurrentUser);
                if (ret == -1)
                {
                    ret = ReadIntegerValueFromRegistry(regKey, keyValueName, RegistryHive.LocalMachine);
                }

                Logger.Log("getting the language code from 15.0, language code = " + ret);
            }


            if (ver == OfficeVersion.vers2010)
            {
                regKey = @"Software\Microsoft\Office\14.0\Common\LanguageResources";

                // Check in order HKCU then HKLM
                ret = ReadIntegerValueFromRegistry(regKey, keyValueName, RegistryHive.CurrentUser);
                if (ret == -1)
                {
                    ret = ReadIntegerValueFromRegistry(regKey, keyValueName, RegistryHive.LocalMachine);
                }

                Logger.Log("getting the language code from 14.0, language code = " + ret);
            }
            else if (ver == OfficeVersion.vers2007)
            {
                regKey = @"Software\Microsoft\Office\12.0\Common\LanguageResources";

                // Check in order HKCU then HKLM
                ret = ReadIntegerValueFromRegistry(regKey, keyValueName, RegistryHive.CurrentUser);
                if (ret == -1)
                {
                    ret = ReadIntegerValueFromRegistry(regKey, keyValueName, RegistryHive.LocalMachine);
                }

                Logger.Log("getting the language code from 12.0, language code = " + ret);
            }

            // If nothing was found, fallback to English
            if (ret == -1)
            {
                // The read helpers return -1 for both a missing key and a missing value, so either
                // case ends here.
                ret = DetectedUiCulture.FallBackLanguageLcid;
                Logger.Log("cannot get the language code from the registry, setting it to english.");
            }

            try
            {
                culture = new CultureInfo(ret);
                Logger.Log("Setting the locale to " + culture.Name);
            }
            catch (Exception)
            {
                culture = DetectedUiCulture.FallBackLanguage;
                Logger.Log("Error setting the locale, defaulting back to english. the LCID = " + ret);
            }
            return culture;
        }//GetLocaleFromRegistry

        /// <summary>
        /// Finds outlook.exe through the App Paths default value (HKCU, then HKLM) and maps the
        /// file's major version to OfficeVersion: 16, 15, 14 and 12 map to 2016, 2013, 2010 and
        /// 2007. A version of 13, any other version, or a missing file (major version 0) gives
        /// other.
        /// </summary>
        private static OfficeVersion getOfficeVersion()
        {
            OfficeVersion outlookVersion = OfficeVersion.other;
            // The default value of this key is the full path of the registered executable, which
            // is why the value name passed below is String.Empty.
            string regKey = @"Software\Microsoft\Windows\CurrentVersion\App Paths\outlook.exe";
            // check in order HKCU then HKLM
            string compFile = ReadStringValueFromRegistry(regKey, String.Empty, RegistryHive.CurrentUser);
            if (String.IsNullOrEmpty(compFile))
            {
                compFile = ReadStringValueFromRegistry(regKey, String.Empty, RegistryHive.LocalMachine);
            }
            int majorFileVersion = getMajorVersion(compFile);
            switch (majorFileVersion)
            {
                case 16:
                    outlookVersion = OfficeVersion.vers2016;
                    Logger.Log("Outlook version is 16.0");
                    break;
                case 15:
                    outlookVersion = OfficeVersion.vers2013;
                    Logger.Log("Outlook version is 15.0");
                    break;
                case 14:
                    outlookVersion = OfficeVersion.vers2010;
                    Logger.Log("Outlook version is 14.0");
                    break;
                case 12:
                    outlookVersion = OfficeVersion.vers2007;
                    Logger.Log("Outlook version is 12.0");
                    break;
                default:
                    outlookVersion = OfficeVersion.other;
                    Logger.Log("Outlook version is in other version, version is in " + majorFileVersion);
                    break;
            }
            return outlookVersion;
        }//getOfficeVersion 
        
        /// <summary>
        /// Returns the enum's numeric value: 2016, 2013, 2010, 2007, or -1 when the version is not
        /// recognised.
        /// </summary>
        public static int GetOfficeVersion() {
            OfficeVersion ver = getOfficeVersion();
            return (int)ver;
        }//GetOfficeVErsion

        /// <summary>
        /// Returns 0 when the path is empty or does not exist (File.Exists is false for null or
        /// empty input), and also when reading the version resource fails.
        /// </summary>
        private static int getMajorVersion(string path)
	    {
	        int majorFileVersion = 0;
	        if (File.Exists(path))
	        {
	            try
	            {
	                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(path);
	                majorFileVersion = fvi.FileMajorPart;
	            }
	            catch (Exception ex)
	            {
	                Logger.LogException(ex);
	            }
	        }
	        return majorFileVersion;
	    }//getMajorVersion

	    /// <summary>
	    /// Returns the full file version of outlook.exe (for example 16.0.4266.1001), looking it up
	    /// through App Paths only until one lookup succeeds; after that the cached value is
	    /// returned. A failed lookup returns null or empty and is not cached, so it is tried again
	    /// next time.
	    /// </summary>
	    private static string getOutlookVersion()
	    {
	        string outlookFileVersion = outlookVersion;
	        if (String.IsNullOrEmpty(outlookFileVersion))
	        {
	            string regKey = @"Software\Microsoft\Windows\CurrentVersion\App Paths\outlook.exe";
	            // check in order HKCU then HKLM
	            string compFile = ReadStringValueFromRegistry(regKey, String.Empty, RegistryHive.CurrentUser);
	            if (String.IsNullOrEmpty(compFile))
	            {
	                compFile = ReadStringValueFromRegistry(regKey, String.Empty, RegistryHive.LocalMachine);
	            }
	            // File.Exists returns false for an empty path, so a missing registry entry skips
	            // the version read without an exception.
	            if (File.Exists(compFile))
	            {
	                try
	                {
	                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(compFile);
	                    outlookFileVersion = fvi.FileVersion;
	                    outlookVersion = outlookFileVersion;
	                }
	                catch (Exception ex)
	                {
	                    Logger.LogException(ex);
	                }
	            }
	        }
	        return outlookFileVersion;
        }//getOutlookVersion

        /// <summary>
        /// To compare the language recursively if the language has major and minor culture related like en-CA,fr-CA, ja-JP
        /// </summary>
        /// <param name="argCulture"> Culture which need to compare </param>
        /// <param name="argCultureName">Language to compare</param>
        /// <param name="argCheckByDisplayName">is DisplayName</param>
        /// <returns></returns>
        public static bool checkRecursiveCultureName(CultureInfo argCulture, string argCultureName, bool argCheckByDisplayName)
        {
            // Compares the culture's Name, or its DisplayName when asked, without regard to case,
            // then repeats the test with each parent culture. The walk stops before reaching the
            // invariant culture. Example: en-CA against "en" fails on "en-CA", then matches on its
            // parent "en".
            bool isfound;
            if (argCheckByDisplayName)
            {
                isfound = string.Equals(argCulture.DisplayName, argCultureName, StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                isfound = string.Equals(argCulture.Name, argCultureName, StringComparison.InvariantCultureIgnoreCase);
            }
            // The recursion stops once the parent is the invariant culture, so the invariant
            // culture is never itself compared.
            if (!isfound && argCulture.Parent != null && !CultureInfo.InvariantCulture.Equals(argCulture.Parent))
            {
                isfound = checkRecursiveCultureName(argCulture.Parent, argCultureName, argCheckByDisplayName);
            }
            return isfound;
        }

        /// <summary>
        /// To compare the language recursivley if the language has major and minor culture related like en-CA,fr-CA, ja-JP
        /// </summary>
        /// <param name="argCulture"> Culture which need to compare </param>
        /// <param name="argCultureName">Language to compare</param>
        /// <returns></returns>
        public static bool checkRecursiveCultureName(CultureInfo argCulture, string argCultureName)
        {
            // Compares by culture name, the form filterCultureInfo uses for the brand's language
            // codes.
            return checkRecursiveCultureName(argCulture, argCultureName, false);
        }

        /// <summary>
        /// Strips formatting characters from a phone number and keeps its last digits.
        ///  Example: (408) 999-9999 x9999
        /// </summary>
        /// <param name="formatedPhone"></param>
        /// <returns></returns>
        public static string GetRightToLeftPhoneString(string formatedPhone, int totalDigitsRL)
        {
            // Null or empty input gives String.Empty.
            string phoneNumber = string.Empty;
            if (!string.IsNullOrEmpty(formatedPhone))
            {
                // The bracket class removes '+', '-', '.', '(', ')', '|' and whitespace, but
                // letters stay. Example: "(408) 999-9999 x9999" becomes "4089999999x9999" (15
                // characters), and keeping the last 8 gives "999x9999".
                phoneNumber = Regex.Replace(formatedPhone, @"[+|\-|.|(|)|\s]", "");

                // Numbers already at or under totalDigitsRL characters are returned in full after
                // stripping.
                if (phoneNumber.Length > totalDigitsRL)
                {
                    phoneNumber = phoneNumber.Substring(phoneNumber.Length - totalDigitsRL);
                }
            }
            return phoneNumber;
        }

        /// <summary>
        /// Format string into right to left. Works only for US format number
        /// </summary>
        /// <param name="formatedPhone"></param>
        /// <returns></returns>
        public static string GetRightToLeftPhoneString(string formatedPhone)
        {
            // Keeps the last 8 characters of the stripped number.
            return GetRightToLeftPhoneString(formatedPhone, 8);
        }

        /// <summary>
        /// Returns true when brand equals any of brandsToCompare; with no values to compare it
        /// returns false.
        /// </summary>
        public static bool IsBrandEquals(Constants.BRANDING brand, params Constants.BRANDING[] brandsToCompare)
        {
            bool isEquals = false;
            foreach (Constants.BRANDING item in brandsToCompare)
            {
                isEquals = (brand == item);
                if (isEquals)
                {
                    break;
                }
            }
            return isEquals;
        }

        /// <summary>
        /// Builds "mso-" plus the Outlook file version, followed by "x32" or "x64". If the version
        /// cannot be found, only the architecture suffix is returned.
        /// </summary>
        public static string OutlookVersion
        {
            //this value should look like "mso-12.6500.6300x86" for 2007
            //"mso-14.0.4734.1000x86" for 2010
            get
            {
                // example value: mso-14.0.4762.1000x86

                // lookup outlook version using registry
                string outlookVersion = String.Empty;
                try
                {
                    if (!string.IsNullOrEmpty(getOutlookVersion()))
                    {
                        outlookVersion = "mso-" + getOutlookVersion();
                    }

                    string archVers = "x32";
                    // IntPtr.Size reports the bitness of the running process, so the suffix is x64
                    // only when the add-in itself runs as a 64-bit process.
                    if (IntPtr.Size == 8)
                    {
                        archVers = "x64";
                    }
                    outlookVersion += "" + archVers;
                }
                catch (Exception ex)
                {
                    Logger.LogException("Exception when looking up outlook version, stack trace follows:", ex);
                }
                return outlookVersion;
            }
        }

        public static string GetDeviceType()
        {
            return "outlook-plugin";
        }

        /// <summary>
        /// Fields are separated by '|': device type, then Office version and OS label, then brand
        /// id, then a fixed capability tag, then the code name and build number. Example:
        /// "outlook-plugin|mso-16.0.4266.1001x64/&lt;os&gt;|&lt;brand&gt;|CONGO/2.5;PUSH_CSA|jalvotix-4;__&lt;build&gt;".
        /// </summary>
        public static string ClientId(string codeNamePrefix)
        {
            // OutlookVersion and the OS label are computed again on each call, while the brand id
            // and build number come from the Brand set in Init.
            string clientId = string.Empty;

            clientId += GetDeviceType() + "|";                      // device type
            clientId += OutlookVersion + "/" + OsVersion.GetOsLabel + "|";     // operating system version and outlook version
            clientId += brand.BrandClientId + "|";      // the customer
            clientId += "CONGO/2.5;PUSH_CSA|";
            clientId += codeNamePrefix + ";__" + brand.BUILD_NUMBER;    //this last portion of clientId is the build number
            return clientId;
        }//ClientId

        public static string MainAddInCodeNamePrefix
        {
            get
            {
                // Only JalvotixPrefix 3 selects "jalvotix-3"; every other value gives "jalvotix-4".
                string codeName = "jalvotix-4";
                if (brand.JalvotixPrefix == 3)
                {
                    codeName = "jalvotix-3";
                }
                return codeName;
            }
        }//MainAddInCodeNamePrefix

        public static string GetDeviceImei()
        {
            return AppSettings.DeviceImei;
        }//GetDeviceImei

        /// <summary>
        /// Adds a '{' or '}' only where it is missing, so "abc" becomes "{abc}" and "{abc}" is
        /// returned unchanged.
        /// </summary>
        public static string GetDeviceImeiWithBraces()
        {
            //returns {B92C1444-5C63-4E74-A5BC-8D060C616CA5}  NOTE that the leading and trailing curly brace chars are present

            string imeiString = GetDeviceImei();
            if (!imeiString.StartsWith("{"))
            {
                imeiString = "{" + imeiString;
            }
            if (!imeiString.EndsWith("}"))
            {
                imeiString += "}";
            }
            return imeiString;
        }//GetDeviceImeiWithBraces

        /// <summary>
        /// Returns "outlook-plugin:" followed by the user GUID from AppSettings.
        /// </summary>
        public static string RegistrationUri
        {
            get
            {
                //the line is sent to the gateway server, and THIS must not be user/password related
                return GetDeviceType() + ":" + AppSettings.R2UserGuid;
            }
        }

        /// <summary>
        /// Writes a value under HKCU, creating the key path when it does not exist; failures are
        /// logged and not thrown.
        /// </summary>
        public static void WriteValueToRegistry(string rootKeyName, string key, object value)
        {
            try
            {
                RegistryKey rootKey = Registry.CurrentUser.CreateSubKey(rootKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                // SetValue picks the registry type from the object's type: an int is stored as a
                // DWORD, a byte[] as binary and a string as a string, which the typed readers
                // above then expect.
                rootKey.SetValue(key, value);
            }
            catch (Exception ex)
            {
                Logger.LogException("Could not write string value of registry key " + key, ex);
            }
        }

        /// <summary>
        /// return the median of the integer list
        /// </summary>
        /// <param name="dataList"></param>
        /// <returns></returns>
        public static int Median(List<int> dataList)
        {
            // An empty list returns 0.
            int median = 0;
            if (dataList.Count > 0)
            {
                // A copy is sorted, so the caller's list keeps its order.
                List<int> refinedList = new List<int>(dataList);
                refinedList.Sort();

                if (0 == refinedList.Count % 2)
                {
                    int median1 = refinedList[(refinedList.Count / 2) - 1];
                    int median2 = refinedList[(refinedList.Count / 2)];
                    // Integer division truncates toward zero: [1, 2, 3, 4] gives (2 + 3) / 2 = 2,
                    // while [5, 1, 3] sorts to [1, 3, 5] and takes the middle value, 3.
                    median = (median1 + median2) / 2;
                }
                else
                {
                    median = refinedList[refinedList.Count / 2];
                }
            }
            return median;
        }//Median
        
	}//end of Utils
}//end of com.nordelor.jalvotix.util namespace
