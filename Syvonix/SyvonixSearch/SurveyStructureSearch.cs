/*
 * Searches one survey's questions in survey order, skipping those hidden by an optional package
 * and keeping those whose shortcut, short caption or long caption matches the pattern. Matches go
 * into pages that each hold one QuestionsResult. Each Search call resets LastException, and an
 * error stops the loop, is caught there, and leaves the pages filled so far in the result.
 */
using System;
using SyvonixCommon;
using SyvonixSurvey;

namespace SyvonixSearch
{
	public static class SearchEngineFactory
	{
		/// <summary>Searches the questions of a survey by shortcut and captions.</summary>
		public static ISearchEngine GetSurveyStructureSearch(int SurveyId)
		{
			return new SurveyStructureSearch(SurveyId);
		}
	}

	/// <summary>
	/// The search of a survey's structure: the questions whose shortcut or captions hold the pattern (or equal it: ExactMatch).
	/// Each result page holds one result: the collection of its questions (MaxResultsPerPage at most).
	/// </summary>
	public class SurveyStructureSearch : ISearchEngine
	{
		private class QuestionsResult : ISearchResult
		{
			public IQuestionCollection Questions = QuestionFactory.GetCollection();
			public object GetObject() { return Questions; }
		}

		private readonly int m_SurveyId;

		public SurveyStructureSearch(int SurveyId)
		{
			m_SurveyId = SurveyId;
		}

		public Exception LastException { get; private set; }

		public ISearchResults Search(string Pattern, ISearchOptions Options)
		{
			LastException = null;
			SearchResults results = new SearchResults();
			try
			{
				ISurveyPackage package = null;
				// PackageId counts only when it is a boxed int above zero; a missing key gives
				// null, which fails the test, so every question is searched.
				if (Options.CustomOptions != null && Options.CustomOptions["PackageId"] is int && (int)Options.CustomOptions["PackageId"] > 0)
					package = SurveyPackageFactory.GetPackage((int)Options.CustomOptions["PackageId"]);
				// Ordinal comparison, with or without case, and no culture rules.
				StringComparison comparison = Options.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
				QuestionsResult current = null;
				foreach (IQuestion q in QuestionFactory.Load("SurveyId=?", m_SurveyId))
				{
					if (package != null && package.IsQuestionHidden(q.Key)) continue;
					if (!Matches(q.Shortcut, Pattern, Options.ExactMatch, comparison) && !Matches(q.ShortCaption, Pattern, Options.ExactMatch, comparison)
						&& !Matches(q.LongCaption, Pattern, Options.ExactMatch, comparison)) continue;
					// A new page starts on the first match and each time the current one is full:
					// with 30 per page, 65 matches give pages of 30, 30 and 5.
					if (current == null || (Options.MaxResultsPerPage > 0 && current.Questions.Count >= Options.MaxResultsPerPage))
					{
						current = new QuestionsResult();
						SearchResultPage page = new SearchResultPage();
						page.Add(current);
						results.Add(page);
					}
					current.Questions.Add(q);
				}
			}
			catch (Exception e)
			{
				LastException = e;
			}
			return results;
		}

		private static bool Matches(string Text, string Pattern, bool Exact, StringComparison Comparison)
		{
			// Null or empty text never matches; an empty pattern matches every non-empty text
			// unless Exact is set.
			if (string.IsNullOrEmpty(Text)) return false;
			return Exact ? string.Equals(Text, Pattern, Comparison) : Text.IndexOf(Pattern, Comparison) >= 0;
		}
	}
}
