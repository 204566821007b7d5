/*
 * Flags giving X, Y and Z distinct bits so they can be combined.
 */
using System;

namespace Dundas.Charting.WebControl
{
	[Flags]
	internal enum COPCoordinates
	{
		X = 1,
		Y = 2,
		Z = 4
	}
}
