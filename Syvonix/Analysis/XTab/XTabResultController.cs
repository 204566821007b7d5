using System.IO;
using SyvonixCommon;

namespace Analysis.XTab
{
	/// <summary>Writes cross-tab results to files.</summary>
	public partial class XTabResultController
	{
		/// <summary>The folder of the result files: SyvonixVista/Results beside the application's folder.</summary>
		public static string OutputFolder
		{
			get { return Path.GetFullPath(Path.Combine(SyvonixCommon.AppContext.ApplicationPath ?? ".", "..", "SyvonixVista", "Results")); }
		}
	}
}
