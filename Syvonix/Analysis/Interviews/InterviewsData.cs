using System;
using SyvonixSurvey;

namespace Analysis.Interviews
{
	/// <summary>A page of interviews with their answers to some questions.</summary>
	public interface IInterviewsData
	{
		Exception LastException { get; }
		/// <summary>The page as JSON, "" on failure (see LastException).</summary>
		string ToJSON();
	}

	public static class InterviewsDataFactory
	{
		public static IInterviewsData GetInterviews(IQuestionCollection Questions, int SubPopulationId, int PageIndex, int PageSize, int PageNumber)
		{
			return new InterviewsData(Questions, SubPopulationId, PageSize, PageNumber);
		}
	}

	public class InterviewsData : IInterviewsData
	{
		private readonly IQuestionCollection m_Questions;
		private readonly int m_SubPopulationId, m_PageSize, m_PageNumber;

		public InterviewsData(IQuestionCollection Questions, int SubPopulationId, int PageSize, int PageNumber)
		{
			m_Questions = Questions;
			m_SubPopulationId = SubPopulationId;
			m_PageSize = PageSize;
			m_PageNumber = PageNumber;
		}

		public Exception LastException { get; private set; }

		public string ToJSON()
		{
			LastException = new NotImplementedException("error.unhandleError");
			return string.Empty;
		}
	}
}
