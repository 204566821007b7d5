// Stand-in for small pieces of the chart engine that the chart library's toolbar and commands name:
// the command marker interfaces, the hit test result, the series chart types, the serialization
// attributes and the engine's string resources (SR).
using System;
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	/// <summary>A command that runs on the client only and leaves the chart image as it is.</summary>
	internal interface ClientOnlyCommand { }

	/// <summary>A command that posts the page back (the page callback) instead of redrawing in place.</summary>
	internal interface PageCallbackCommand { }

	/// <summary>A command that shows the items of its own sub commands.</summary>
	internal interface ICommandItem { }

	public class HitTestResult
	{
		public ChartElementType ChartElementType = ChartElementType.Nothing;
		public object Object;
		public Series Series;
		public int PointIndex = -1;
		public ChartArea ChartArea;
		public Axis Axis;
	}

	public enum SeriesChartType
	{
		Point, FastPoint, Bubble, Line, Spline, StepLine, FastLine, Bar, StackedBar, StackedBar100, Column, StackedColumn,
		StackedColumn100, Area, SplineArea, StackedArea, StackedArea100, Pie, Doughnut, Stock, CandleStick, Range, SplineRange,
		Gantt, RangeColumn, Radar, Polar, ErrorBar, BoxPlot, Renko, ThreeLineBreak, Kagi, PointAndFigure, Funnel, Pyramid, Rose, StackedRose
	}

	/// <summary>The engine's exception texts.</summary>
	internal static class SR
	{
		internal static string Format { get { return "#VALX"; } }
		internal static string ExceptionToolbarBorderWidthIsNotPositive { get { return "The toolbar border width must be zero or more."; } }
	}
}

namespace Dundas.Charting.WebControl.Utilities
{
	public enum SerializationVisibility { Attribute, Element, Hidden }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class SerializationVisibilityAttribute : Attribute
	{
		public SerializationVisibilityAttribute(SerializationVisibility visibility) { Visibility = visibility; }
		public SerializationVisibility Visibility { get; private set; }
	}
}
