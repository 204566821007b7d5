namespace SyvonixCommon
{
	public partial class AppSettings
	{
		/// <summary>Settings of the AJAX embed handler.</summary>
		public enum eAJAXKey
		{
			/// <summary>The pages or sites allowed to query, separated by ';' (e.g. "http://127.0.0.1:8006").</summary>
			ALLOWED_DOMAINS
		}

		public string this[eAJAXKey Key]
		{
			get { return this[Key.ToString()]; }
		}
	}
}
