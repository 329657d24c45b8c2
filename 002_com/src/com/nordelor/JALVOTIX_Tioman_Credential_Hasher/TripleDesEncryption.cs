#region Using directives

using System.Security.Cryptography;
using System.IO;

#endregion

namespace com.nordelor.JALVOTIX_Tioman_Credential_Hasher
{
	/// <summary>
	/// Wraps a TripleDESCryptoServiceProvider. The key and IV are held as Data and copied into the
	/// provider before every Encrypt or Decrypt, so the last values set are the ones used.
	/// </summary>
	public class TripleDesEncryption
	{

		private const string            DEFAULT_IV = "IV_PLACEHOLDER";
		private TripleDESCryptoServiceProvider  algorithm;
		private Data                    myKey;
		private Data                    myIv;

		public TripleDesEncryption( Data key )
		{
			// start setup
			this.algorithm = new TripleDESCryptoServiceProvider();
			this.setKey ( key );
			this.setIV ( new Data( DEFAULT_IV ) );
		}
		
		/// <summary>
		/// Encrypt the given Data and preserve Key & IV.
		/// 
		/// The original design required 2 method calls  (first set keys/IVs via 
		/// either constructor or setKey/setIV methods, then make the call  to 
		/// encrypt/decrypt). Both methods now attempt to set up a 
		/// valid  transformation engine if the engine is currently null (i.e. hasn't been
		/// set yet via initial constructor or setKey/setIV).
		/// </summary>		
		public Data Encrypt( Data data )
		{
			Data result = null;
			MemoryStream memoryStream = new MemoryStream( );

			// validate key and iv
			this.validateKeyAndIv( true );

			// CreateEncryptor picks up the Key and IV that validateKeyAndIv just copied into the
			// provider, so validation has to run first.
			CryptoStream cryptoStream = new CryptoStream(	memoryStream,
															this.algorithm.CreateEncryptor(),
															CryptoStreamMode.Write	);
			byte[] bytearrayinput = data.getBytes( );
			cryptoStream.Write( bytearrayinput, 0, bytearrayinput.Length );
			// Closing the CryptoStream flushes the final padded block into memoryStream. Reading
			// ToArray before this would lose the last block. ToArray still works after the
			// MemoryStream is closed.
			cryptoStream.Close( );
			memoryStream.Close( );

			result = new Data( memoryStream.ToArray( ) );
			return result;
		}

		/// <summary>
		/// Decrypt the given Data, using the key/IV that was used to encrypt the data.
		/// </summary>
		public Data Decrypt(Data data)
		{
			Data result = null;
			byte[] bytearrayinput = data.getBytes( );
			MemoryStream memoryStream = new MemoryStream( bytearrayinput, 0, bytearrayinput.Length );
			byte[] bytearrayoutput = new byte[data.getBytes().Length - 1];
			int totalRead = 0;
			int bytesRead;

			// validate key and iv
			this.validateKeyAndIv( false );

			CryptoStream cryptoStream = new CryptoStream(	memoryStream,
															this.algorithm.CreateDecryptor(),
															CryptoStreamMode.Read			);

			try
			{
				// Read can return fewer bytes than asked for, so keep reading until the buffer is
				// full or Read returns 0.
				while ( totalRead < bytearrayoutput.Length &&
						( bytesRead = cryptoStream.Read( bytearrayoutput, totalRead, bytearrayoutput.Length - totalRead ) ) > 0 )
				{
					totalRead += bytesRead;
				}
			}
			catch ( CryptographicException ce )
			{
				// A wrong key usually shows up here as a padding failure. The original exception
				// is kept as the inner exception.
				throw new CryptographicException( "Unable to decrypt data. The provided key may be invalid.", ce );
			}
			finally
			{
				cryptoStream.Close( );
				memoryStream.Close( );
			}

			// Padding is removed on decrypt, so the plaintext is shorter than the ciphertext. Trim
			// the buffer to what was actually read.
			System.Array.Resize( ref bytearrayoutput, totalRead );
			result = new Data( bytearrayoutput );
			return result;
		}

		/// <summary>
		/// For TripleDES the legal key sizes are 128 to 192 bits in 64-bit steps. That gives max
		/// 24, min 16 and step 8 bytes.
		/// </summary>
		private void initKeyBytes( Data key )
		{
			 // set the key and iv bytes within the allowable byte sizes for the algorithm
			 key.setMaxBytes( this.algorithm.LegalKeySizes[0].MaxSize/8 );
			 key.setMinBytes( this.algorithm.LegalKeySizes[0].MinSize/8 );
			 key.setStepBytes( this.algorithm.LegalKeySizes[0].SkipSize/8 );
		}

		/// <summary>
		/// Validate key and IV needed for the encrypt/decrypt operations.
		///	Encrypting requires both key and IV while decrypting only requires
		///	the key with IV. If the key is null, generate a random key 
		///	(encryption only). If the IV is null, generate a random IV.
		/// </summary>
		private void validateKeyAndIv( bool isEncrypting )
		{
			if( this.myKey == null )
			{
				if( isEncrypting )
				{
					this.myKey = this.randomKey();
				}
				else 
				{
					throw new CryptographicException( "No key was provided for the decryption operation!" );
				}
			}

			if( this.myIv == null )
			{
				if( isEncrypting )
				{
					this.myIv = this.randomIV();
				}
				else 
				{
					throw new CryptographicException( "No IV was provided for the decryption operation!" );
				}
			}

			// The provider's Key setter throws a CryptographicException for a key length outside
			// the legal sizes.
			this.algorithm.Key = this.myKey.getBytes();
			this.algorithm.IV = this.myIv.getBytes();
		}

		/// <summary>
		/// Generates an encryption key.
		/// </summary>
		private Data randomKey()
		{
			//Generate a Key.
			this.algorithm.GenerateKey();
			Data result = new Data( this.algorithm.Key );
			return result;
		}

		/// <summary>
		/// Generates a random initialization vector (IV) to be used for the 
		/// encryption/decryption operations.
		/// </summary>
		private Data randomIV()
		{
			this.algorithm.GenerateIV();
			Data result = new Data( this.algorithm.IV );
			return result;
		}

		private void setKey( Data key )
		{
			this.myKey = key;
			this.initKeyBytes ( this.myKey );
		}

		private void setIV( Data iv )
		{
			this.myIv = iv;

			//default setting for IV requirements
			this.myIv.setMaxBytes( this.algorithm.BlockSize/8);
			// BlockSize is 64 bits, so the IV must be exactly 8 bytes. That is why min and max are
			// the same.
			this.myIv.setMinBytes( this.algorithm.BlockSize/8);
		}
	}
}
