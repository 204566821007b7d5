using System;
using System.Globalization;
using System.Text;

namespace SyvonixSecurity.Cryptography
{
	/// <summary>
	/// The product's cipher for a password sent by a browser, keyed by a text key: each character's code plus the code of
	/// the key's character at the same place (key repeated), modulo 65536, as four hexadecimal digits.
	/// Its client half is a JavaScript function doing the same, given by ClientScript.
	/// </summary>
	public static class FlyingCaptaINpaaaN
	{
		public static string Encrypt(string Text, string Key)
		{
			if (string.IsNullOrEmpty(Key)) return string.Empty;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Text.Length; i++)
				sb.Append(((Text[i] + Key[i % Key.Length]) % 65536).ToString("x4"));
			return sb.ToString();
		}

		/// <summary>The text of a cipher, "" when it is not one.</summary>
		public static string Decrypt(string Cipher, string Key)
		{
			if (string.IsNullOrEmpty(Key) || Cipher.Length % 4 != 0) return string.Empty;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Cipher.Length / 4; i++)
			{
				int code;
				if (!int.TryParse(Cipher.Substring(i * 4, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code)) return string.Empty;
				sb.Append((char)((code - Key[i % Key.Length] + 65536) % 65536));
			}
			return sb.ToString();
		}

		/// <summary>
		/// The client half: a script defining getEncryptedPassword(password), which gives "key-cipher", the form the server reads.
		/// </summary>
		public static string ClientScript(string Key)
		{
			string key = (Key ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "");
			return "function getEncryptedPassword(p){var k=\"" + key + "\",r=\"\";"
				+ "for(var i=0;i<p.length;i++){var c=(p.charCodeAt(i)+k.charCodeAt(i%k.length))%65536;r+=(\"000\"+c.toString(16)).slice(-4);}"
				+ "return k+\"-\"+r;}";
		}
	}
}
