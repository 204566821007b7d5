using System.Drawing;

namespace Dundas.Charting.WebControl.Commands
{
	/// <summary>
	/// Command supplies images of the chart.
	/// </summary>
	internal interface ICommandSupplyImage 
	{
		/// <summary>
		/// Image is IDisposable; this contract names no owner responsible for disposing it.
		/// </summary>
		Image GetImage();
	}    
}
