using System.Collections.Specialized;
using System.Configuration;

namespace SyvonixCommon
{
	/// <summary>
	/// The application's settings: the appSettings of its web.config or program .config,
	/// read by the name of each key.
	/// </summary>
	public partial class AppSettings
	{
		public enum eKey
		{
			SyvonixSec128,
			/// <summary>The product's database (SQLite: "Data Source=file").</summary>
			ConnectionString
		}

		private static AppSettings m_Instance;
		private NameValueCollection m_Values = new NameValueCollection();

		public static AppSettings GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new AppSettings();
				m_Instance.Reload();
			}
			return m_Instance;
		}

		public void Reload()
		{
			ConfigurationManager.RefreshSection("appSettings");
			m_Values = new NameValueCollection(ConfigurationManager.AppSettings);
		}

		/// <summary>The value of a key, null when the key is not set.</summary>
		public string this[string Key]
		{
			get { return m_Values[Key]; }
		}

		public string this[eKey Key]
		{
			get { return this[Key.ToString()]; }
		}
	}
}
