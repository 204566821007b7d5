namespace SyvonixSurvey
{
	/// <summary>A survey of the product (table AV_Surveys).</summary>
	public partial class Survey
	{
		public int Id { get; internal set; }
		public string Name { get; internal set; }
		public string Description { get; internal set; }
	}
}
