using System.Collections;
using System.Collections.Generic;

namespace SyvonixSurvey
{
	public interface ISurveyCollection : IEnumerable
	{
		int Count { get; }
		Survey this[int Index] { get; }
	}

	public class SurveyCollection : List<Survey>, ISurveyCollection
	{
	}
}
