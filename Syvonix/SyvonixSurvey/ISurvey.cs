/*
 * Declares, as interfaces and enums only, what a survey exposes: where its interviews come from,
 * and which caption of a question each view shows.
 */
namespace SyvonixSurvey
{
	public enum eDataSourceType
	{
		Database = 0,
		/// <summary>Interviews gathered in waves.</summary>
		SurfFile = 1
	}

	/// <summary>Which caption of a question is shown.</summary>
	public enum eCaptionType
	{
		Code = 0,
		Short = 1,
		Long = 2
	}

	public interface IDataSource
	{
		eDataSourceType Type { get; }
	}

	public interface ISurvey
	{
		int Id { get; }
		string Name { get; }
		string Description { get; }
		bool IsDeleted { get; }
		IDataSource DataSource { get; }
		int DefaultLanguageId { get; }
		/// <summary>
		/// The profile and the tree each choose their caption separately, so they can show the same
		/// question differently.
		/// </summary>
		eCaptionType CaptionInProfile { get; }
		eCaptionType CaptionInTree { get; }
	}
}
