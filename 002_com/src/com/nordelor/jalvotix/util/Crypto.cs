/*
 * Encrypts and decrypts byte arrays with Triple DES, deriving the key and IV by hashing a
 * passphrase. The one-argument Encrypt and Decrypt use a passphrase built from a seed stored in
 * settings under "k", creating and saving a random seed on first use. Data encrypted this way
 * therefore decrypts only while that same stored seed is present. The two-argument overloads let a
 * caller supply the passphrase, and both sides must pass the same one.
 */
using System;
using System.Security.Cryptography;

namespace com.nordelor.jalvotix.util
{
    public class Crypto
    {
		#region Private methods

		private static String getPassPhrase()
		{
			String passPhrase;
			// A null read means no seed exists yet; the new seed is written back so that later
			// calls derive the same passphrase.
			byte[] passPhraseSeed = Utils.ReadBinaryValueFromSettings("k");
			if (passPhraseSeed == null)
			{
				passPhraseSeed = generateKeySeed();
				Utils.WriteBinaryKeyValueToSettingsFiles("k", passPhraseSeed);
			}
			// Turn seed into passphrase
			passPhrase = convertSeedToPassPhrase(passPhraseSeed);
			return passPhrase;
		}

		private static byte[] generateKeySeed()
		{
			byte[] keySeed = new byte[20];
			SHA1CryptoServiceProvider hashProvider = null;
			try
			{
				String keySeedString = Utils.NewGuid();
				hashProvider = new SHA1CryptoServiceProvider();
				// Hashing a fresh GUID string gives a 20-byte SHA-1 seed.
				keySeed = hashProvider.ComputeHash(System.Text.Encoding.UTF8.GetBytes(keySeedString));

			} catch (Exception e) {
				Logger.LogException("Problem obtaining keySeed:", e);
			} finally
			{
				if (hashProvider != null)
				{
					try
					{
						hashProvider.Clear();
					} catch (Exception e)
					{
						Logger.LogException("Problem clearing up hashProvider when generating keySeed:", e);
					} finally
					{
						hashProvider = null;
					}
				}
			}
			return keySeed;
		}

		private static String convertSeedToPassPhrase(byte[] keySeed)
		{
			String passPhrase = String.Empty;
			try
			{
				// BitConverter writes each byte as two hex digits separated by hyphens, so a
				// 20-byte seed becomes a 59-character passphrase.
				passPhrase = BitConverter.ToString(keySeed);
            }
            catch (Exception e)
            {
				Logger.LogException("Exception when converting seed to passphrase:", e);
            }
			return passPhrase;
        }
		#endregion

		#region Public methods

		public static byte[] Encrypt(byte[] messageData)
		{
			String passPhrase = getPassPhrase();
			return Encrypt(messageData, passPhrase);
		}

		public static byte[] Encrypt(byte[] messageData, string passPhrase)
		{
			byte[] cipheredData = null;
			TripleDESCryptoServiceProvider tdesCsp = null;
			try
			{
				tdesCsp = getTDesCsp(passPhrase);

				// PKCS7 padding rounds the output up to the next multiple of 8 bytes and always
				// adds at least one byte: 13 bytes give 16, and 16 give 24.
				cipheredData = tdesCsp.CreateEncryptor().TransformFinalBlock(messageData, 0, messageData.Length);
			} catch (Exception e)
			{
				// Any failure, including a null message or a bad key, is rethrown wrapped, and the
				// provider is still cleared in finally.
				throw new Exception("Problem during encryption:", e);
			}
			finally
			{
				if (tdesCsp != null)
				{
					try
					{
						tdesCsp.Clear();
					} catch (Exception e)
					{
						Logger.LogException("Problem during clearup of encryption objects:", e);
					}
					finally
					{
						tdesCsp = null;
					}
				}
			}
			return cipheredData;
		}

		public static byte[] Decrypt(byte[] cipheredData)
		{
			string passPhrase = getPassPhrase();
			return Decrypt(cipheredData, passPhrase);
		}

		public static byte[] Decrypt(byte[] cipheredData, string passPhrase)
		{
			byte[] plainData = null;
			TripleDESCryptoServiceProvider tdesCsp = null;
			try
			{
				tdesCsp = getTDesCsp(passPhrase);
				// Decryption needs the passphrase used to encrypt; a different one usually fails
				// when the padding is checked, and that failure is rethrown wrapped.
				plainData = tdesCsp.CreateDecryptor().TransformFinalBlock(cipheredData, 0, cipheredData.Length);
			} catch (Exception e)
			{
				throw new Exception("Problem during decryption:", e);
			}
			finally
			{
				if (tdesCsp != null)
				{
					try
					{
						tdesCsp.Clear();
					} catch (Exception e)
					{
						Logger.LogException("Problem during clearup of decryption objects:", e);
					}
					finally
					{
						tdesCsp = null;
					}
				}
			}

            return plainData;
		}

		private static TripleDESCryptoServiceProvider getTDesCsp()
		{
			string passPhrase = getPassPhrase();
			return getTDesCsp(passPhrase);
		}

		private static TripleDESCryptoServiceProvider getTDesCsp(string passPhrase)
		{
			byte[] key = new byte[24];
			byte[] iv = new byte[8];
			passPhrase = Utils.NonNullString(passPhrase);
			SHA1CryptoServiceProvider hashProvider = new SHA1CryptoServiceProvider();
			// Two SHA-1 digests of the passphrase with different salts supply 40 bytes, of which
			// 32 are used.
			byte[] digest1 = hashProvider.ComputeHash(System.Text.Encoding.UTF8.GetBytes(passPhrase + "YOUR_KEY_SALT_1"));
			byte[] digest2 = hashProvider.ComputeHash(System.Text.Encoding.UTF8.GetBytes(passPhrase + "YOUR_KEY_SALT_2"));
			hashProvider.Clear();

			int iKeyIndex;
			// Key bytes 0-19 come from digest1, and bytes 20-23 come from digest2[0..3].
			for (iKeyIndex = 0; iKeyIndex < 24; iKeyIndex++)
			{
				if (iKeyIndex < 20)
				{
					key[iKeyIndex] = digest1[iKeyIndex];
				}
				else
				{
					key[iKeyIndex] = digest2[iKeyIndex - 20];
				}
			}

			int iIVIndex;
			// The IV takes digest2[4..11], so it does not overlap the key bytes taken from
			// digest2.
			for (iIVIndex = 0; iIVIndex < 8; iIVIndex++)
			{
				iv[iIVIndex] = digest2[iIVIndex + 4];
			}

			TripleDESCryptoServiceProvider tdesCsp = new TripleDESCryptoServiceProvider();
			tdesCsp.Padding = PaddingMode.PKCS7;
			tdesCsp.Mode = CipherMode.ECB;
			tdesCsp.Key = key;
			tdesCsp.IV = iv;

			key.Initialize();
			iv.Initialize();
			digest1.Initialize();
			digest2.Initialize();
			passPhrase = null;

			return tdesCsp;
		}
		#endregion
	}
}
