namespace Dundas.Charting.WebControl.ChartTypes 
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using Dundas.Charting.WebControl;

    //
    // Internal class used in Funnel Chart
    //
    internal class FunnelSegmentInfo
    {
        /// <summary>
        /// Plain data holder for one funnel segment. Fields are public and set directly, with no
        /// validation, so callers must keep them consistent.
        /// </summary>
        public DataPoint		Point;						// Data Point
        public int				PointIndex;					// Original index
        public float			Location;					// Segment location
        public float			Height;						// Segment height
        public float			StartWidth;					// Segment start width
        public float			EndWidth;					// Segment end width
        public bool				NothingOnTop;				// True if nothing is placed on top of this segment
        public bool				NothingOnBottom;			// True if nothing is placed on bottom of this segment
    }
}
