using System.Security.Cryptography;
using System.Text;

namespace SyvonixSecurity.Cryptography
{
	/// <summary>The hash the product stores for passwords: MD5 of the UTF-8 text, lower-case hexadecimal.</summary>
	public static class MD5Algorithm
	{
		public static string Encrypt(string Text)
		{
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				StringBuilder sb = new StringBuilder();
				foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(Text ?? string.Empty))) sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}
	}
}
