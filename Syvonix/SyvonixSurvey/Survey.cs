namespace SyvonixSurvey
{
	/// <summary>A survey (AV_Surveys). The core members; the 006 members are in Survey.Embed.cs.</summary>
	public partial class Survey
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
