namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// Professional is zero and so the default edition.
	/// </summary>
	public enum ChartEdition
	{
		/// <summary>
		/// Professional edition.
		/// </summary>
		Professional,

		/// <summary>
		/// Enterprise edition.
		/// </summary>
		Enterprise
	}
}
