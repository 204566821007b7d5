namespace SyvonixSurvey
{
	/// <summary>The structure of a survey. The 006 members are in SurveyStructure.Embed.cs.</summary>
	public partial class SurveyStructure
	{
	}
}
