/*
 * Checks the add-in's embedded resources against the keys and names its own source reads. Matches
 * climbs from the test's base directory to the named source folder and collects the first regex
 * group from every .cs file under it. The two resource tests then require a non-empty string, a
 * real bitmap or a loadable sound for each name found. The last test checks how Country picks a
 * country from a display number.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Resources;
using System.Text.RegularExpressions;
using com.nordelor.jalvotix;
using com.nordelor.jalvotix.data;
using Xunit;

namespace Enterprise.Tests
{
    // The add-in's resources, checked against what its code (and 002's login messages) reads.
    public class AddinResourceTests
    {
        /// <summary>
        /// Both managers read from the assembly that defines Icons; a base name that matches no
        /// embedded resource makes every GetString and GetObject throw
        /// MissingManifestResourceException, so the tests fail.
        /// </summary>
        static readonly ResourceManager Resources = new ResourceManager("com.nordelor.jalvotix.Properties.Resources", typeof(Icons).Assembly);
        static readonly ResourceManager LanguageNames = new ResourceManager("com.nordelor.jalvotix.Properties.LanguageNames", typeof(Icons).Assembly);

        // Every first group of pattern in the .cs files under the part's folder.
        static List<string> Matches(string part, string pattern, Func<string, bool> fileFilter = null)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // If no ancestor holds the folder, the climb reaches the file-system root and
            // GetDirectoryName or Path.Combine then throws, so the test fails instead of scanning
            // nothing.
            while (!Directory.Exists(Path.Combine(dir, part)))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            // Distinct makes a key that is read in several files count once, so the lower bounds
            // in the tests count different keys.
            return Directory.GetFiles(Path.Combine(dir, part), "*.cs", SearchOption.AllDirectories)
                .Where(f => fileFilter == null || fileFilter(f))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), pattern).Cast<Match>().Select(m => m.Groups[1].Value))
                .Distinct().ToList();
        }

        [Fact]
        public void EveryStringKeyTheCodeReadsResolves()
        {
            // Only keys passed as literals to GetLocalizedValue are found, so a key built at run
            // time is not checked; any quoted LOGIN_MESSAGE_ or LOGOUT_MESSAGE_ literal in 002 is
            // added.
            List<string> keys = Matches("003_comnordelorjalvotix", @"GetLocalizedValue\(""([^""]+)""\)")
                .Concat(Matches("002_com", @"""((?:LOGIN|LOGOUT)_MESSAGE_\w+)""")).Distinct().ToList();
            // The lower bound keeps a wrong folder or a wrong pattern from passing: an empty key
            // list would satisfy DoesNotContain.
            Assert.True(keys.Count > 100);
            Assert.DoesNotContain(keys, k => string.IsNullOrEmpty(Resources.GetString(k)));

            List<string> languages = Matches("003_comnordelorjalvotix", @"GetString\(""([^""]+)"", resourceCulture\)", f => f.EndsWith("LanguageNames.Designer.cs"));
            Assert.True(languages.Count > 90);
            Assert.DoesNotContain(languages, k => string.IsNullOrEmpty(LanguageNames.GetString(k)));
        }

        [Fact]
        public void EveryImageAndTheSoundLoad()
        {
            // Properties is skipped because the designer class is where the Resources properties
            // are defined; ResourceManager is one of its properties, not an image, and csa_sound
            // is the stream checked below.
            List<string> images = Matches("003_comnordelorjalvotix", @"\bResources\.(\w+)", f => !f.Contains("Properties"))
                .Concat(Matches("003_comnordelorjalvotix", @"GetImageFromResources\(""(\w+)""\)"))
                .Where(n => n != "ResourceManager" && n != "csa_sound").Distinct().ToList();
            Assert.True(images.Count > 40);
            foreach (string name in images)
            {
                // A missing resource gives null and a non-bitmap resource gives null through as,
                // so both fail with the resource's name as the message.
                Bitmap image = Resources.GetObject(name) as Bitmap;
                Assert.True(image != null && image.Width > 0, name);
            }

            using (Stream sound = Resources.GetStream("csa_sound"))
            {
                new SoundPlayer(sound).Load();
            }
        }

        [Fact]
        public void DisplayNumberGivesTheCountryOfItsLongestDialCode()
        {
            // 18765550100 starts with both 1 and 1876, and the longer dial code wins; 12125550100
            // has only 1. On-Net: numbers give the local: code, and 0800 matches no dial code, so
            // it gives null.
            Assert.Equal("44", Country.ParseCountryFromDisplayNumber("442079460000").CountryCode);
            Assert.Equal("1876", Country.ParseCountryFromDisplayNumber("18765550100").CountryCode);
            Assert.Equal("1", Country.ParseCountryFromDisplayNumber("12125550100").CountryCode);
            Assert.Equal("local:", Country.ParseCountryFromDisplayNumber("On-Net:1234").CountryCode);
            Assert.Null(Country.ParseCountryFromDisplayNumber("0800"));
        }
    }
}
