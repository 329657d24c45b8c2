/*
 * Builds a semicolon-separated token from the current UTC time and the three codes given to the
 * constructor, encrypts it with TripleDesEncryption under DEFAULT_KEY, and returns the ciphertext
 * as a hex string.
 */
using System;

namespace com.nordelor.JALVOTIX_Tioman_Credential_Hasher
{
    public class CredentialEncryptor
    {
        public const string DEFAULT_KEY = "YOUR_DEFAULT_KEY";

        private string loginAlias;
        private string leaderCode;
        private string participantCode;

        public CredentialEncryptor(string loginAlias, string leaderCode, string participantCode)
        {
            this.loginAlias = loginAlias;
            this.leaderCode = leaderCode;
            this.participantCode = participantCode;
        }

        public string getEncryptedToken() 
        {
            string plainToken = "";
            DateTime startTime = System.DateTime.UtcNow;
            // Field order is time, leader code, participant code, date, alias, then milliseconds;
            // at 14:03:07.042 UTC the token starts "14:03:07;" and ends ";042", so the plain text
            // changes every millisecond.
            plainToken += startTime.ToString("HH:mm:ss") + ";" + leaderCode + ";" + participantCode + ";";
            plainToken += startTime.ToString("yyyy-MM-dd") + ";" + loginAlias + ";" + startTime.ToString("fff");

            TripleDesEncryption desEncrypter = new TripleDesEncryption(new Data(DEFAULT_KEY));
            Data encryptedData = desEncrypter.Encrypt(new Data(plainToken));

            string hexString = encryptedData.getHexString();
            return hexString;
        }
    }
}
