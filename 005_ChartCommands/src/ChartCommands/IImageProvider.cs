/*
 * Declares one method for types that produce a System.Drawing Image on request.
 */
using System.Drawing;

namespace ChartCommands
{
	internal interface IImageProvider
	{
		Image GetImage();
	}
}
