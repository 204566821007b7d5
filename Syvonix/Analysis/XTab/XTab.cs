using System;
using SyvonixCommon;
using AppContext = SyvonixCommon.AppContext;

namespace Analysis.XTab
{
	public enum eXTabResultType
	{
		Table = 0,
		Chart = 1
	}

	/// <summary>Where a result page stands among the results.</summary>
	public interface IXTabResultContext
	{
		/// <summary>The page's number, from 1.</summary>
		int CurrentPage { get; }
		int PageCount { get; }
		string Title { get; }
	}

	public interface IXTabResultPage
	{
		eXTabResultType Type { get; }
		IXTabResultContext Context { get; }
		string GetHtmlAJAXOutput(int Width, int Height);
		string GetJSONOutput();
		/// <summary>Writes the page's file; false on failure.</summary>
		bool GenerateOutputs();
		/// <summary>The page's file, "" before GenerateOutputs.</summary>
		string OutputHtmlPath { get; }
	}

	public interface IXTabResults : IObjectCollection<IXTabResultPage> { }

	public class XTabResults : ObjectCollection<IXTabResultPage>, IXTabResults { }

	public interface IXTab : IExceptionnable
	{
		bool Execute();
		IXTabResults Results { get; }
	}

	public static class XTabFactory
	{
		/// <summary>A new definition on the survey opened.</summary>
		public static IXTabDefinition GetDefinition()
		{
			return new XTabDefinition { SurveyId = AppContext.CurrentSurvey == null ? 0 : AppContext.CurrentSurvey.SurveyId };
		}


		/// <summary>A new collection of results.</summary>
		public static IXTabResultsCollection GetResultsCollection()
		{
			return new XTabResultsCollection();
		}

		public static IXTab GetXTab(IXTabDefinition Definition)
		{
			return new XTab(Definition);
		}
	}
}
