/*
 * Declares the contract of the product's search engines: Search takes a pattern and options and
 * returns its results as pages, each page a collection of results whose GetObject gives the object
 * found, and errors go through IExceptionnable.
 */
using System;
using System.Collections;
using SyvonixCommon;

namespace SyvonixSearch
{
	public interface ISearchOptions
	{
		bool CaseSensitive { get; set; }
		bool ExactMatch { get; set; }
		int MaxResultsPerPage { get; set; }
		/// <summary>Options of one search engine (the survey structure's: "PackageId" hides the package's hidden questions).</summary>
		Hashtable CustomOptions { get; set; }
	}

	public class SearchOptions : ISearchOptions
	{
		public bool CaseSensitive { get; set; }
		public bool ExactMatch { get; set; }
		/// <summary>
		/// Thirty unless set; SurveyStructureSearch reads 0 or less as no limit.
		/// </summary>
		public int MaxResultsPerPage { get; set; } = 30;
		public Hashtable CustomOptions { get; set; } = new Hashtable();
	}

	public interface ISearchResult
	{
		object GetObject();
	}

	public interface ISearchResultPage : IObjectCollection<ISearchResult> { }
	public class SearchResultPage : ObjectCollection<ISearchResult>, ISearchResultPage { }
	public interface ISearchResults : IObjectCollection<ISearchResultPage> { }
	public class SearchResults : ObjectCollection<ISearchResultPage>, ISearchResults { }

	public interface ISearchEngine : IExceptionnable
	{
		ISearchResults Search(string Pattern, ISearchOptions Options);
	}
}
