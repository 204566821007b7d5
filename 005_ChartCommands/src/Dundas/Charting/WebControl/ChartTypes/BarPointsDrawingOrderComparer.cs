/*
 * Orders 3D bar DataPoint3D objects for drawing, as an IComparer used to sort them. The
 * constructor asks the chart area whether points are drawn toward a center of projection and, if
 * so, stores that center with X and Y swapped; otherwise the center stays NaN. Compare ranks
 * points by xPosition, then by yPosition. It then flips the sign by where each point lies against
 * that center or, with no center, by the area's reverse-order and bottom-wall flags. In selection
 * mode the final result is negated.
 */
#region Using Directives

using System;
using System.Collections;
using System.Drawing.Imaging;

using Dundas.Charting.WebControl.Borders;
using Dundas.Charting.WebControl.Utilities;

using System.Drawing.Drawing2D;
#endregion

namespace Dundas.Charting.WebControl.ChartTypes
{
	#region Helper Classes

	/// <summary>
	/// Class describes draw order for 3D bar points.
	/// </summary>
	internal class BarPointsDrawingOrderComparer : IComparer
	{
		ChartArea area = null;
		bool selection = false;

		/// <summary>
		/// All coordinates stay NaN unless the constructor finds a center of projection; Compare
		/// tests X and Y for NaN to choose its branches.
		/// </summary>
		Point3D areaProjectionCenter = new Point3D(float.NaN,float.NaN,float.NaN);

		//Constructor
        public BarPointsDrawingOrderComparer(ChartArea area, bool selection, COPCoordinates coord)
		{
			this.area = area;
			this.selection = selection;

            if (area.DrawPointsToCenter(ref coord))
			{
                areaProjectionCenter = area.GetCenterOfProjection(coord);
				// Swapping makes X the value compared against xPosition and Y the value compared
				// against yPosition in Compare.
				float temp = areaProjectionCenter.X;
				areaProjectionCenter.X = areaProjectionCenter.Y;
				areaProjectionCenter.Y = temp;
			}
		}

		/// <summary>
		/// Defines draw order of the points in 3D.
		/// </summary>
		/// <param name="o1">First point.</param>
		/// <param name="o2">Second point.</param>
		/// <returns>-1,0,1</returns>
		public int Compare(object o1, object o2)
		{
			DataPoint3D firstPoint = (DataPoint3D)o1;
			DataPoint3D secondPoint = (DataPoint3D)o2;

			int retVal = 0;
			// Smaller xPosition sorts first; with equal xPosition the larger yPosition sorts
			// first.
			if(firstPoint.xPosition < secondPoint.xPosition)
				retVal = -1;
			else if(firstPoint.xPosition > secondPoint.xPosition)
				retVal = 1;
			else
			{
				if(firstPoint.yPosition < secondPoint.yPosition)
					retVal = 1;
				else if(firstPoint.yPosition > secondPoint.yPosition)
					retVal = -1;

				if(!float.IsNaN(areaProjectionCenter.Y))
				{
					double firstPointMinY = Math.Min(firstPoint.yPosition,firstPoint.height);
					double firstPointMaxY = Math.Max(firstPoint.yPosition,firstPoint.height);
					double secondPointMinY = Math.Min(secondPoint.yPosition,secondPoint.height);
					double secondPointMaxY = Math.Max(secondPoint.yPosition,secondPoint.height);

					if(area.IsBottomSceneWallVisible())
					{
						// Bottom wall visible: when both lower ends are at or below the center,
						// the order flips; when only the first is, it sorts after the second.
						if(firstPointMinY <= areaProjectionCenter.Y && secondPointMinY <= areaProjectionCenter.Y)
							retVal *= -1;
						else if(firstPointMinY <= areaProjectionCenter.Y)
							retVal = 1;
					}
					else
					{
						if(firstPointMaxY >= areaProjectionCenter.Y && secondPointMaxY >= areaProjectionCenter.Y)
							retVal = retVal;
						else if(firstPointMaxY >= areaProjectionCenter.Y)
							retVal = 1;
						else
							retVal *= -1;
					}
				}
				else if(!area.DrawPointsInReverseOrder())
					retVal *= -1;
			}

			if(firstPoint.xPosition != secondPoint.xPosition)
			{
				if(!float.IsNaN(areaProjectionCenter.X))
				{
					// Example: xPosition 1 and 2 give -1; with center X 0.5 and widths 0.4, the
					// midpoints 1.2 and 2.2 both reach it, so the result becomes 1.
					if(firstPoint.xPosition + firstPoint.width/2 >= areaProjectionCenter.X && 
						secondPoint.xPosition + secondPoint.width/2 >= areaProjectionCenter.X)
					{
						retVal *= -1;
					}
				}
				else if(area.IsBottomSceneWallVisible())
					retVal *= -1;
			}

			if(!selection)
				return retVal;
			return -retVal;
		}
	}
	#endregion
}
