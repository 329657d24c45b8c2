using System;
using System.Globalization;
using System.Resources;
using System.Threading;

/* NOTE: The proper order of culture (UI) operations has been determined through trial and error:
 * FIRST: Manipulate (or don't) CultureInfo.InstalledUiCulture (first of three attempts)
 * SECOND: Manipulate (or don't) CultureInfo.CurrentUiCulture (second of three attempts)
 * THIRD: Manipulate (or don't) Thread.CurrentThread.CurrentUiCulture (third of three attempts)
 */
namespace com.nordelor.jalvotix.util
{
	/// <summary>
	/// Holds a snapshot of the three UI culture values taken when DetectUiCultureValues runs. Later
	/// code can read them after the system has changed the live values.
	/// </summary>
	public class DetectedUiCulture
	{
		/// <summary>
		/// 1033 is the LCID of en-US. Keep it in step with FallBackLanguageName.
		/// </summary>
		public const int FallBackLanguageLcid = 1033;
		public const string FallBackLanguageName = "en-US";

		public static CultureInfo FallBackLanguage
		{
			// A new instance is built on every get. Passing false ignores user overrides of the
			// culture's formats, so the fallback is always the stock en-US data.
			get { return new CultureInfo(DetectedUiCulture.FallBackLanguageName, false); }
			private set {}
		}

		// These must be static so that the WaitingWindow & MainForm get them manipulated and then read in their separate AppDomain's from the desktop EXE's AppDomain

		private static CultureInfo earlyDetected_installedUICulture;
		private static CultureInfo earlyDetected_threadCurrentUICulture;
		private static CultureInfo earlyDetected_currentUICulture;

		public static CultureInfo EarlyDetected_installedUICulture
		{
			get { return earlyDetected_installedUICulture; }
			private set {}
		}

		public static CultureInfo EarlyDetected_threadCurrentUICulture
		{
			get { return earlyDetected_threadCurrentUICulture; }
			private set {}
		}

		public static CultureInfo EarlyDetected_currentUICulture
		{
			get { return earlyDetected_currentUICulture; }
			private set {}
		}

		/// <summary>
		/// NOTE: This function is only necessary due to a problem with mass storage and Windows 7, apparently due to the culture switching to zh-HK despite our efforts
		/// NOTE: This must be called early at startup AND after he message dialog closes because the system resets the override value and tries to load the language, which leads to an appcrash when Windows tries to load resources "native to the system"
		/// The operations below must be in the order CultureInfo.InstalledUICulture -> CultureInfo.CurrentUICulture -> System.Threading.Thread.CurrentThread.CurrentUICulture to make the app behave as desired. (There are many iterations of this)
		/// </summary>
		public static void DetectUiCultureValues()
		{
			// Each call replaces the previous snapshot with the values current at that moment.
			DetectedUiCulture.earlyDetected_installedUICulture = System.Globalization.CultureInfo.InstalledUICulture;
			DetectedUiCulture.earlyDetected_currentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
			DetectedUiCulture.earlyDetected_threadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
		}
	}
}
