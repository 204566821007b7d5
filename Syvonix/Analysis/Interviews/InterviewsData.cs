/*
 * Produces one page of a survey's interviews as JSON, with each interview's answer to every
 * requested question. The factory wraps its arguments in an InterviewsData, and ToJSON does all
 * the work on each call. It reads the interview set of the first question's survey, narrows it to
 * the sub-population, takes the slice for the page, and writes the answers keyed by question
 * shortcut. Any failure is caught and leaves an empty string, with the exception kept in
 * LastException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Analysis.XTab;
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

		/// <summary>
		/// {"total": interviews in the sub-population, "page": n (from 0), "pageSize": n,
		/// "interviews": [{"id": n, "answers": {shortcut: values separated by ';'}}]}.
		/// </summary>
		public string ToJSON()
		{
			// Cleared first, so a success after an earlier failure reports no exception.
			LastException = null;
			try
			{
				// The survey is taken from the first question, so an empty collection cannot be
				// served; this exception ends up in LastException.
				if (m_Questions.Count == 0) throw new Exception("error.cannotFoundQuestion");
				InterviewSet set = new InterviewSet(m_Questions[0].SurveyId);
				// A null filter means the whole set is used.
				Func<Interview, bool> filter = set.SubPopulationFilter(m_SubPopulationId);
				List<Interview> interviews = filter == null ? set.Interviews : set.Interviews.FindAll(i => filter(i));
				StringBuilder sb = new StringBuilder();
				sb.Append("{\"total\":").Append(interviews.Count).Append(",\"page\":").Append(m_PageNumber).Append(",\"pageSize\":").Append(m_PageSize).Append(",\"interviews\":[");
				// With page 2 and size 10, n runs from 20 to 29, stopping early at the end of the
				// list. A page past the end, or a size of 0, gives an empty array while "total"
				// still counts the whole sub-population.
				int first = m_PageNumber * m_PageSize;
				for (int n = first; n < interviews.Count && n < first + m_PageSize; n++)
				{
					// The comma goes before every entry but the first on the page.
					sb.Append(n > first ? "," : "").Append("{\"id\":").Append(interviews[n].Id).Append(",\"answers\":{");
					for (int q = 0; q < m_Questions.Count; q++)
						sb.Append(q > 0 ? "," : "").Append(Json(m_Questions[q].Shortcut)).Append(":").Append(Json(interviews[n].Answer(m_Questions[q].Id)));
					sb.Append("}}");
				}
				return sb.Append("]}").ToString();
			}
			catch (Exception e)
			{
				LastException = e;
				return string.Empty;
			}
		}

		/// <summary>
		/// Backslashes are doubled first so the ones added for quotes and line breaks are not
		/// doubled again. Other control characters are left as they are, and a null Text throws,
		/// which ToJSON turns into an empty result.
		/// </summary>
		private static string Json(string Text)
		{
			return "\"" + Text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
		}
	}
}
