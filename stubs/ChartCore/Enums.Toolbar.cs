// Stand-in for the chart engine's enumerations that the chart library's toolbar and commands name
// (the engine itself is not part of this product): the values its callers use.
using System;

namespace Dundas.Charting.WebControl
{
	[Flags]
	public enum ContextElementType
	{
		None = 0, Nothing = 0, ChartArea = 1, Series = 2, Legend = 4, Title = 8, Annotation = 16, Axis = 32, AxisLabel = 64,
		Any = ChartArea | Series | Legend | Title | Annotation | Axis | AxisLabel
	}

	public enum CommandInterfaceType { Executable, Container, Mixed, Command }

	public enum CommandPopupStyle { Menu, Table }

	public enum ToggleStyle { None, Toggle }

	public enum CommandMessage { BeginInit, EndInit, CommandElementAdded, CommandElementRemoved }

	public enum UpdateUIPart { State }

	public enum BorderSkinStyle
	{
		None, Emboss, Raised, Sunken, FrameThin1, FrameThin2, FrameThin3, FrameThin4, FrameThin5, FrameThin6,
		FrameTitle1, FrameTitle2, FrameTitle3, FrameTitle4, FrameTitle5, FrameTitle6, FrameTitle7, FrameTitle8
	}

	public enum ToolbarPlacement { InsideChart, OutsideChart }

	public enum ToolbarDocking { Top, Bottom, Left, Right }

	public enum ChartElementType
	{
		Nothing, Title, PlottingArea, Axis, TickMarks, GridLines, StripLines, AxisLabelImage, AxisLabels, AxisTitle,
		ScrollBarThumbTracker, ScrollBarSmallDecrement, ScrollBarSmallIncrement, ScrollBarLargeDecrement, ScrollBarLargeIncrement,
		ScrollBarZoomReset, DataPoint, DataPointLabel, LegendArea, LegendTitle, LegendHeader, LegendItem, Annotation, Toolbar
	}

	public enum ChartImageType { Png, Jpeg, Bmp, Emf, Flash, Svg }

	public enum SerializationStatus { None, Loading, Saving, Resetting }

	public enum Docking { Top, Right, Bottom, Left }

	public enum LegendDocking { Top, Right, Bottom, Left }
}

namespace Dundas.Charting.WebControl.Commands
{
	public enum ChartAppearanceStyle
	{
		Current, Default, LightSteelBlue, EarthTones, GrayScale, SemiTransparent, ExcelLike, LightBeige, Berry, Chocolate, Fire,
		GreenBlue, Dundas, AcidWash, DundasDark, ArtDeco, Kindergarten, MilkShake, MidDay, RainbowVapors, Tanzanite, Tan, Vegas, WaterLilies
	}
}
