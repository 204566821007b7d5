/*
 * Declares settable link, tooltip and extra attribute strings for a map area.
 */
namespace ChartCommands
{
	internal interface IMapArea
	{
		string Href
		{
			get;
			set;
		}

		string MapAreaAttributes
		{
			get;
			set;
		}

		string ToolTip
		{
			get;
			set;
		}
	}
}
