/*
 * Certificate policy for the ICertificatePolicy interface that accepts a server certificate only
 * when the reported problem code is 0.
 */
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
namespace com.nordelor.jalvotix.util
{
	public class AcceptAllCertificate : ICertificatePolicy
	{
		/// <summary>
		/// Named problem codes; this class never compares against them.
		/// </summary>
		public enum CertificateProblem : long
		{
			// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/security/seccrypto/security/winerror_.asp

			CertEXPIRED						= 0x800B0101,
			CertVALIDITYPERIODNESTING		= 0x800B0102,
			CertROLE						= 0x800B0103,
			CertPATHLENCONST				= 0x800B0104,
			CertCRITICAL					= 0x800B0105,
			CertPURPOSE						= 0x800B0106,
			CertISSUERCHAINING				= 0x800B0107,
			CertMALFORMED					= 0x800B0108,
			CertUNTRUSTEDROOT				= 0x800B0109,
			CertCHAINING					= 0x800B010A,
			CertREVOKED						= 0x800B010C,
			CertUNTRUSTEDTESTROOT			= 0x800B010D,
			CertREVOCATION_FAILURE			= 0x800B010E,
			CertCN_NO_MATCH					= 0x800B010F,
			CertWRONG_USAGE					= 0x800B0110,
			CertUNTRUSTEDCA					= 0x800B0112
		}


		#region ICertificatePolicy Members

		public bool CheckValidationResult(ServicePoint sp, X509Certificate cert, WebRequest request, int problem)
		{		
			// Any non-zero problem returns false, including each code in the enum.
			return problem == 0;
		}

		#endregion
	}
}
