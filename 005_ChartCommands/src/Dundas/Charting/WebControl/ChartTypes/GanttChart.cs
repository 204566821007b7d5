#region Using Directives
using System.Drawing.Imaging;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Borders;
using System.Drawing.Drawing2D;
#endregion

namespace Dundas.Charting.WebControl.ChartTypes
{
	/// <summary>
	/// Gantt chart provides the timeline charting capabilities
	/// </summary>
	internal class GanttChart :BarChart
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public GanttChart()
		{
			// Each point's bar spans its two Y values, matching YValuesPerPoint of 2; value labels
			// default to the bar center.
			this.useTwoValues = true;
			this.defLabelDrawingStyle = BarValueLabelDrawingStyle.Center;
		}

		#endregion
	
		#region Properties

		/// <summary>
		/// Chart type name
		/// </summary>
		override public string Name
		{
			get{return "Gantt";}
		}

		/// <summary>
		/// Zero crossing is required.
		/// </summary>
		override public bool ZeroCrossing
		{
			get{return true;}
		}

        /// <summary>
        /// Indicates how many Y values per point chart type supports.
        /// </summary>
        override public int YValuesPerPoint
        {
            get { return 2;	}
        }

        /// <summary>
        /// Indicates that Extra Y values properties are mapped to Y Axis.
        /// </summary>
        override public bool ExtraYValuesConnectedToYAxis
        {
            // The second Y value is plotted on the same Y axis as the first.
            get { return true; }
        }
		#endregion
    }
}
