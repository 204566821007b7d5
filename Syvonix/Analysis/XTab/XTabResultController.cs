using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SyvonixCommon;

namespace Analysis.XTab
{
	/// <summary>The results of several cross-tabs (e.g. a portfolio's items).</summary>
	public interface IXTabResultsCollection : IObjectCollection<IXTabResults> { }

	public class XTabResultsCollection : ObjectCollection<IXTabResults>, IXTabResultsCollection { }

	/// <summary>How results are exported: the file's format (html) and name ("" for a new name).</summary>
	public class ExportOptions
	{
		public string Format { get; set; } = "html";
		public string FileName { get; set; } = string.Empty;
	}

	public interface IXTabResultController
	{
		bool Generate(int Index);
		string Export(int Index, ExportOptions Options, string FileName);
	}

	/// <summary>Writes the pages of cross-tab results to files in the results folder.</summary>
	public partial class XTabResultController : IXTabResultController
	{
		private readonly IXTabResultsCollection m_Results;

		/// <summary>The folder of the result files: Results in the product's results folder (AppContext.VistaPath).</summary>
		public static string OutputFolder
		{
			get { return Path.Combine(SyvonixCommon.AppContext.VistaPath, "Results"); }
		}

		public XTabResultController(IXTabResultsCollection Results)
		{
			m_Results = Results;
		}

		/// <summary>The results of one cross-tab (Index), or of all (-1).</summary>
		private IEnumerable<IXTabResults> Selected(int Index)
		{
			for (int i = 0; i < m_Results.Count; i++)
				if (Index < 0 || i == Index) yield return m_Results[i];
		}

		/// <summary>Writes each page's file (see IXTabResultPage.OutputHtmlPath); false when one fails.</summary>
		public bool Generate(int Index)
		{
			bool ok = true;
			foreach (IXTabResults results in Selected(Index))
				foreach (IXTabResultPage page in results)
					ok &= page.GenerateOutputs();
			return ok;
		}

		/// <summary>Writes one file of all the pages (one cross-tab's with Index, all with -1); its path, "" on failure.</summary>
		public string Export(int Index, ExportOptions Options, string FileName)
		{
			try
			{
				string name = !string.IsNullOrEmpty(FileName) ? FileName : Options != null && !string.IsNullOrEmpty(Options.FileName) ? Options.FileName : "export_" + Guid.NewGuid().ToString("N");
				string path = Path.Combine(OutputFolder, Path.GetFileNameWithoutExtension(name) + ".htm");
				StringBuilder sb = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Export</title></head><body>");
				foreach (IXTabResults results in Selected(Index))
					foreach (IXTabResultPage page in results)
						sb.Append("<div class=\"page\">").Append(page.GetHtmlAJAXOutput(0, 0)).Append("</div>\r\n");
				Directory.CreateDirectory(OutputFolder);
				File.WriteAllText(path, sb.Append("</body></html>").ToString(), Encoding.UTF8);
				return path;
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}
	}
}
