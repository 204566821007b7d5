using System;
using System.Web;

namespace SyvonixCommon
{
	/// <summary>
	/// The running application's context: its name, its folder and its settings.
	/// </summary>
	public static partial class AppContext
	{
		public static string ApplicationName { get; private set; }

		/// <summary>The folder of the site (web) or of the program.</summary>
		public static string ApplicationPath { get; private set; }

		public static void LoadDefaultContext(string ApplicationName)
		{
			LoadDefaultContext(ApplicationName, HttpRuntime.AppDomainAppId != null);
		}

		public static void LoadDefaultContext(string ApplicationName, bool IsWebApplication)
		{
			AppContext.ApplicationName = ApplicationName;
			ApplicationPath = IsWebApplication ? HttpRuntime.AppDomainAppPath : AppDomain.CurrentDomain.BaseDirectory;
			AppSettings.GetInstance().Reload();
		}
	}
}
