namespace SyvonixSecurity.Cryptography
{
	/// <summary>Encrypts and decrypts with the product's algorithms (the 006 ones here: MD5, FlyingCaptaINpaaaN).</summary>
	public class CryptographyEngine
	{
		public enum AlgorithmType
		{
			MD5,
			FlyingCaptaINpaaaN
		}

		private readonly AlgorithmType m_Type;

		public CryptographyEngine(AlgorithmType Type)
		{
			m_Type = Type;
		}

		/// <summary>The hash of a text (MD5).</summary>
		public string Encrypt(string Text)
		{
			return MD5Algorithm.Encrypt(Text);
		}

		/// <summary>The cipher of a text with a key; for FlyingCaptaINpaaaN, no text gives the client half (JavaScript).</summary>
		public string Encrypt(string Text, string Key)
		{
			if (m_Type == AlgorithmType.MD5) return MD5Algorithm.Encrypt(Text);
			if (string.IsNullOrEmpty(Text)) return FlyingCaptaINpaaaN.ClientScript(Key);
			return FlyingCaptaINpaaaN.Encrypt(Text, Key);
		}

		public string Decrypt(string Cipher, string Key)
		{
			return FlyingCaptaINpaaaN.Decrypt(Cipher, Key);
		}
	}
}
