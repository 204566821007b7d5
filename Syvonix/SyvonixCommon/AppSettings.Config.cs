using System.Collections.Specialized;
using System.Configuration;

namespace SyvonixCommon
{
	public partial class AppSettings
	{
		/// <summary>The folders that the configuration program (002_RenteVia) sets.</summary>
		public enum ePathKey
		{
			CtrlPath,
			BasePath,
			QesPath,
			SyvonixVistaPath
		}

		public string this[ePathKey Key]
		{
			get { return this[Key.ToString()]; }
		}

		/// <summary>
		/// Writes the values into the appSettings of the program's .config, so that the next start
		/// reads them, and keeps them as the current settings.
		/// </summary>
		public void Save(NameValueCollection Values)
		{
			Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			foreach (string key in Values)
			{
				config.AppSettings.Settings.Remove(key);
				config.AppSettings.Settings.Add(key, Values[key]);
				m_Values[key] = Values[key];
			}
			config.Save(ConfigurationSaveMode.Modified);
		}
	}
}
