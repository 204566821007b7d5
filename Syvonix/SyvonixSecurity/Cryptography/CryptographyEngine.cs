using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SyvonixSecurity.Cryptography
{
	/// <summary>
	/// Encryption with the product's algorithms. Rijndael (256-bit key and block) and Rijndael128 (128-bit key and block):
	/// Encrypt gives Base64 of a random IV followed by the cipher; Decrypt gives "" when the text does not decrypt with the key.
	/// MD5: the hash of a text. FlyingCaptaINpaaaN: the login password's cipher; no text gives its client half (JavaScript).
	/// </summary>
	public class CryptographyEngine
	{
		public enum AlgorithmType
		{
			Rijndael,
			Rijndael128,
			MD5,
			FlyingCaptaINpaaaN
		}

		private AlgorithmType m_Algorithm;

		public CryptographyEngine(AlgorithmType Algorithm)
		{
			m_Algorithm = Algorithm;
		}

		private Rijndael Create(string Key)
		{
			int bits = m_Algorithm == AlgorithmType.Rijndael128 ? 128 : 256;
			Rijndael oRijndael = new RijndaelManaged();
			oRijndael.BlockSize = bits;
			oRijndael.KeySize = bits;
			byte[] key = new SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes(Key ?? string.Empty));
			Array.Resize(ref key, bits / 8);
			oRijndael.Key = key;
			return oRijndael;
		}

		/// <summary>The hash of a text (MD5).</summary>
		public string Encrypt(string Text)
		{
			return MD5Algorithm.Encrypt(Text);
		}

		public string Encrypt(string Text, string Key)
		{
			if (m_Algorithm == AlgorithmType.MD5) return MD5Algorithm.Encrypt(Text);
			if (m_Algorithm == AlgorithmType.FlyingCaptaINpaaaN)
				return string.IsNullOrEmpty(Text) ? FlyingCaptaINpaaaN.ClientScript(Key) : FlyingCaptaINpaaaN.Encrypt(Text, Key);
			using (Rijndael oRijndael = Create(Key))
			{
				oRijndael.GenerateIV();
				byte[] input = Encoding.UTF8.GetBytes(Text ?? string.Empty);
				byte[] cipher = oRijndael.CreateEncryptor().TransformFinalBlock(input, 0, input.Length);
				byte[] output = new byte[oRijndael.IV.Length + cipher.Length];
				oRijndael.IV.CopyTo(output, 0);
				cipher.CopyTo(output, oRijndael.IV.Length);
				return Convert.ToBase64String(output);
			}
		}

		public string Decrypt(string Text, string Key)
		{
			if (m_Algorithm == AlgorithmType.FlyingCaptaINpaaaN) return FlyingCaptaINpaaaN.Decrypt(Text, Key);
			try
			{
				using (Rijndael oRijndael = Create(Key))
				{
					byte[] input = Convert.FromBase64String(Text);
					int ivLength = oRijndael.BlockSize / 8;
					if (input.Length <= ivLength) return string.Empty;
					byte[] iv = new byte[ivLength];
					Array.Copy(input, iv, ivLength);
					oRijndael.IV = iv;
					byte[] plain = oRijndael.CreateDecryptor().TransformFinalBlock(input, ivLength, input.Length - ivLength);
					return Encoding.UTF8.GetString(plain);
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}
	}
}
