namespace SyvonixCommon
{
	public partial class AppSettings
	{
		/// <summary>The single sign-on service's settings (003_BraleVo).</summary>
		public enum eSSOKey
		{
			SSOAuthenticationMode,
			SSOTrustKeysFilePath,
			SSOKeyForTrustKey
		}

		/// <summary>The value of an SSO key, "" when the key is not set.</summary>
		public string this[eSSOKey Key]
		{
			get { return this[Key.ToString()] ?? string.Empty; }
		}
	}
}
