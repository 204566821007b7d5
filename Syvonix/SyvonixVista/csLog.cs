using SyvonixCommon;
using System;
using System.IO;
using AppContext = SyvonixCommon.AppContext;

namespace SyvonixVista
{
	/// <summary>The log of the product: one line a trace, in the file of the LogFile setting (by default "application name".log).</summary>
	public static class csLog
	{
		public enum eType
		{
			Information,
			Warning,
			Error
		}

		private static readonly object m_Lock = new object();

		/// <summary>The log file.</summary>
		private static string FileName
		{
			get
			{
				string file = AppSettings.GetInstance()[AppSettings.eTasksKey.LogFile];
				if (string.IsNullOrEmpty(file))
					file = (AppContext.ApplicationName ?? "Syvonix") + ".log";
				return Path.Combine(AppContext.ApplicationPath ?? ".", file);
			}
		}

		public static void Trace(eType Type, string Title, string Message, string Source)
		{
			string line = string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Type, Source, Title, Message);
			System.Diagnostics.Trace.WriteLine(line);
			lock (m_Lock)
				File.AppendAllText(FileName, line + Environment.NewLine);
		}
	}
}
