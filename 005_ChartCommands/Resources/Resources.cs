// The chart library's own resources that its code reads by name, in their plainest working form.
namespace Dundas.Charting.WebControl.SourceCode.Ajax
{
	/// <summary>The client script blocks of the chart's dialogs.</summary>
	internal static class Images
	{
		/// <summary>
		/// The main client block: it tells the client script (Callbacks.js, DundasChart.js and the others beside this file,
		/// served by ChartHttpHandler) the URL of the dialogs' images, for which "(image)" stands.
		/// </summary>
		internal const string DialogPattern = @"<script type=""text/javascript"">
ChartCB.images = '(image)';
</script>";
	}
}
