/*
 * A list of Survey objects; SurveyCollection gets Count, the indexer and enumeration from
 * List<Survey>.
 */
using System.Collections.Generic;

namespace SyvonixSurvey
{
	/// <summary>A list of surveys.</summary>
	public partial interface ISurveyCollection : IEnumerable<Survey>
	{
		int Count { get; }
		Survey this[int Index] { get; }
	}

	internal class SurveyCollection : List<Survey>, ISurveyCollection
	{
	}
}
