/*
 * Reads the survey's own row of AV_Surveys once, on first use, and answers the embed members from
 * it. When there is no row, each property falls back to a default: deleted, a database source,
 * language 0 and short captions.
 */
using SyvonixDAL;

namespace SyvonixSurvey
{
	/// <summary>The members of a survey that the embed handler (006) reads, from its row of AV_Surveys.</summary>
	public partial class Survey : ISurvey
	{
		private DbObjectComposite m_Row;

		private class SurveyDataSource : IDataSource
		{
			public eDataSourceType Type { get; set; }
		}

		private DbObjectComposite SurveyRow
		{
			get
			{
				// A load that finds no row leaves m_Row null, so the next read queries again.
				if (m_Row == null) m_Row = DbObjectComposite.LoadById("AV_Surveys", "SurveyId", "SurveyName", Id);
				return m_Row;
			}
		}

		public bool IsDeleted { get { return SurveyRow == null || SurveyRow.GetBool("IsDeleted"); } }
		public IDataSource DataSource { get { return new SurveyDataSource { Type = SurveyRow == null ? eDataSourceType.Database : (eDataSourceType)SurveyRow.GetInt("DataSourceType") }; } }
		public int DefaultLanguageId { get { return SurveyRow == null ? 0 : SurveyRow.GetInt("DefaultLanguageId"); } }
		public eCaptionType CaptionInProfile { get { return SurveyRow == null ? eCaptionType.Short : (eCaptionType)SurveyRow.GetInt("CaptionInProfile"); } }
		public eCaptionType CaptionInTree { get { return SurveyRow == null ? eCaptionType.Short : (eCaptionType)SurveyRow.GetInt("CaptionInTree"); } }
	}
}
