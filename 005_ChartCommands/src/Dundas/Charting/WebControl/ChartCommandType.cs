using System;

namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// Contains definitions of chart commands.
	/// </summary>
	public enum ChartCommandType
	{
		/// <summary>
		/// First allowed "user defined" index.
		/// </summary>
		UserDefined = 1000,
		/// <summary>
		/// Copy command.
		/// </summary>
		Copy = 1001,
		/// <summary>
		/// Paste command.
		/// </summary>
		Paste = 1002,
		/// <summary>
		/// Delete command.
		/// </summary>
		Delete = 1003,
		/// <summary>
		/// Load a group of predefined chart types command.
		/// </summary>
		LoadGroup = 1004,
		/// <summary>
		/// Load appearance.
		/// </summary>
		LoadAppearance = 1005,
		/// <summary>
		/// Load all chart properties.
		/// </summary>
		LoadAll = 1006,
		/// <summary>
		/// Reset appearance.
		/// </summary>
		ResetAppearance = 1007,
		/// <summary>
		/// Save a group of predefined chart types command.
		/// </summary>
		SaveGroup = 1008,
		/// <summary>
		/// Save chart image command.
		/// </summary>
		SaveImage = 1009,
		/// <summary>
		/// Save appearance.
		/// </summary>
		SaveAppearance = 1010,
		/// <summary>
		/// Save all chart properties.
		/// </summary>
		SaveAll = 1011,
		/// <summary>
		/// Print preview command.
		/// </summary>
		PrintPreview = 1012,
		/// <summary>
		/// Print command.
		/// </summary>
		Print = 1013,
		/// <summary>
		/// Show properties dialog.
		/// </summary>
		Properties = 1014,
		/// <summary>
		/// Show/hide data labels.
		/// </summary>
		ToggleDataLabels = 1015,
		/// <summary>
		/// Show/hide legend.
		/// </summary>
		ToggleLegend = 1016,
		/// <summary>
		/// Command group intended for 3D chart settings.
		/// </summary>
		Toggle3DGroup = 1017,
		/// <summary>
		/// Enable/disable 3D command.
		/// </summary>
		Toggle3D = 1018,
		/// <summary>
		/// Enable/disable 3D clustering command.
		/// </summary>
		Toggle3DClustered = 1019,
		/// <summary>
		/// Enable/disable 3D right angle axes command.
		/// </summary>
		Toggle3DRightAngle = 1020,
		/// <summary>
		/// Command group intended for rotating 3D chart.
		/// </summary>
		Rotate3DGroup = 1021,
		/// <summary>
		/// Rotate 3D chart left.
		/// </summary>
		RotateLeft = 1022,
		/// <summary>
		/// Rotate 3D chart right.
		/// </summary>
		RotateRight = 1023,
		/// <summary>
		/// Rotate 3D chart up.
		/// </summary>
		RotateUp = 1024,
		/// <summary>
		/// Rotate 3D chart down.
		/// </summary>
		RotateDown = 1025,

		/// <summary>
		/// Command group intended for modifying 3D chart points gap.
		/// </summary>
		Modify3DPointGapGroup = 1026,
		/// <summary>
		/// Increase 3D chart points gap.
		/// </summary>
		Modify3DPointGapInc = 1027,
		/// <summary>
		/// Decrease 3D chart points gap.
		/// </summary>
		Modify3DPointGapDec = 1028,

		/// <summary>
		/// Command group intended for modifying 3D chart points depth.
		/// </summary>
		Modify3DPointDepthGroup = 1029,
		/// <summary>
		/// Increase 3D chart points depth.
		/// </summary>
		Modify3DPointDepthInc = 1030,
		/// <summary>
		/// Decrease 3D chart points depth.
		/// </summary>
		Modify3DPointDepthDec = 1031,

		/// <summary>
		/// Command group intended for modifying 3D chart perspective.
		/// </summary>
		Modify3DPerspectiveGroup = 1032,
		/// <summary>
		/// Increase 3D chart perspective.
		/// </summary>
		Modify3DPerspectiveInc = 1033,
		/// <summary>
		/// Decrease 3D chart perspective.
		/// </summary>
		Modify3DPerspectiveDec = 1034,

		#region Chart Type Selection Commands

		/// <summary>
		/// Command group intended for selecting chart type.
		/// </summary>
		SelectChartGroup = 1035,
		/// <summary>
		/// Changes chart type to point type.
		/// </summary>
		SelectChartPoint = 1036,
		/// <summary>
		/// Changes chart type to bubble type.
		/// </summary>
		SelectChartBubble = 1037,
		/// <summary>
		/// Changes chart type to line type.
		/// </summary>
		SelectChartLine = 1038,
		/// <summary>
		/// Changes chart type to spline type.
		/// </summary>
		SelectChartSpline = 1039,

		/// <summary>
		/// Changes chart type to step line type.
		/// </summary>
		SelectChartStepLine = 1040,
		/// <summary>
		/// Changes chart type to fast line type.
		/// </summary>
		SelectChartFastLine = 1041,
		/// <summary>
		/// Changes chart type to fast point type.
		/// </summary>
		SelectChartFastPoint = 1042,
		/// <summary>
		/// Changes chart type to bar type.
		/// </summary>
		SelectChartBar = 1043,

		/// <summary>
		/// Changes chart type to stacked bar type.
		/// </summary>
		SelectChartStackedBar = 1044,
		/// <summary>
		/// Changes chart type to stacked bar 100% type.
		/// </summary>
		SelectChartStackedBar100 = 1045,
		/// <summary>
		/// Changes chart type to column type.
		/// </summary>
		SelectChartColumn = 1046,
		/// <summary>
		/// Changes chart type to stacked column type.
		/// </summary>
		SelectChartStackedColumn = 1047,

		/// <summary>
		/// Changes chart type to stacked column 100% type.
		/// </summary>
		SelectChartStackedColumn100 = 1048,
		/// <summary>
		/// Changes chart type to area type.
		/// </summary>
		SelectChartArea = 1049,
		/// <summary>
		/// Changes chart type to spline area type.
		/// </summary>
		SelectChartSplineArea = 1050,
		/// <summary>
		/// Changes chart type to stacked area type.
		/// </summary>
		SelectChartStackedArea = 1051,

		/// <summary>
		/// Changes chart type to stacked area 100% type.
		/// </summary>
		SelectChartStackedArea100 = 1052,
		/// <summary>
		/// Changes chart type to pie type.
		/// </summary>
		SelectChartPie = 1053,
		/// <summary>
		/// Changes chart type to doughnut type.
		/// </summary>
		SelectChartDoughnut = 1054,
		/// <summary>
		/// Changes chart type to stock type.
		/// </summary>
		SelectChartStock = 1055,

		/// <summary>
		/// Changes chart type to candle stick type.
		/// </summary>
		SelectChartCandleStick = 1056,
		/// <summary>
		/// Changes chart type to range type.
		/// </summary>
		SelectChartRange = 1057,
		/// <summary>
		/// Changes chart type to spline range type.
		/// </summary>
		SelectChartSplineRange = 1058,
		/// <summary>
		/// Changes chart type to gantt type.
		/// </summary>
		SelectChartGantt = 1059,

		/// <summary>
		/// Changes chart type to range column type.
		/// </summary>
		SelectChartRangeColumn = 1060,
		/// <summary>
		/// Changes chart type to radar type.
		/// </summary>
		SelectChartRadar = 1061,
		/// <summary>
		/// Changes chart type to polar type.
		/// </summary>
		SelectChartPolar = 1062,
		/// <summary>
		/// Changes chart type to box plot.
		/// </summary>
		SelectChartBoxPlot = 1063,

		/// <summary>
		/// Changes chart type to renko.
		/// </summary>
		SelectChartRenko = 1064,
		/// <summary>
		/// Changes chart type to three line break.
		/// </summary>
		SelectChartThreeLineBreak = 1065,
		/// <summary>
		/// Changes chart type to kagi.
		/// </summary>
		SelectChartKagi = 1066,
		/// <summary>
		/// Changes chart type to point and figure.
		/// </summary>
		SelectChartPointAndFigure = 1067,

		/// <summary>
		/// Changes chart type to funnel.
		/// </summary>
		SelectChartFunnel = 1068,
		/// <summary>
		/// Changes chart type to pyramid.
		/// </summary>
		SelectChartPyramid = 1069,

		/// <summary>
		/// Changes chart type to rose
		/// </summary>
		SelectChartRose = 1070,
		/// <summary>
		/// Changes chart type to stacked rose
		/// </summary>
		SelectChartStackedRose = 1071,


		#endregion // Chart Type Selection Commands

		#region Chart Palette Selection Commands

		/// <summary>
		/// Command group intended for selecting chart palette.
		/// </summary>
		SelectPaletteGroup = 1072,
		/// <summary>
		/// Changes chart to its default palette.
		/// </summary>
		SelectPaletteDefault = 1073,
		/// <summary>
		/// Changes chart to light steel blue palette.
		/// </summary>
		SelectPaletteLightSteelBlue = 1074,
		/// <summary>
		/// Changes chart to earth tones palette.
		/// </summary>
		SelectPaletteEarthTones = 1075,
		/// <summary>
		/// Changes chart to gray scale palette.
		/// </summary>
		SelectPaletteGrayScale = 1076,
		/// <summary>
		/// Changes chart to semi transparent palette.
		/// </summary>
		SelectPaletteSemiTransparent = 1077,
		/// <summary>
		/// Changes chart to excel like palette.
		/// </summary>
		SelectPaletteExcelLike = 1078,
		/// <summary>
		/// Changes chart to light beige palette.
		/// </summary>
		SelectPaletteLightBeige = 1079,
		/// <summary>
		/// Changes chart to berry palette.
		/// </summary>
		SelectPaletteBerry = 1080,
		/// <summary>
		/// Changes chart to chocolate palette.
		/// </summary>
		SelectPaletteChocolate = 1081,
		/// <summary>
		/// Changes chart to fire palette.
		/// </summary>
		SelectPaletteFire = 1082,
		/// <summary>
		/// Changes chart to green blue palette.
		/// </summary>
		SelectPaletteGreenBlue = 1083,
		/// <summary>
		/// Changes chart to the vendor palette.
		/// </summary>
		SelectPaletteDundas = 1084,
		/// <summary>
		/// Changes chart to acid wash palette.
		/// </summary>
		SelectPaletteAcidWash = 1085,
		/// <summary>
		/// Changes chart to the vendor dark palette.
		/// </summary>
		SelectPaletteDundasDark = 1086,
		/// <summary>
		/// Changes chart to art deco palette.
		/// </summary>
		SelectPaletteArtDeco = 1087,
		/// <summary>
		/// Changes chart to kindergarten palette.
		/// </summary>
		SelectPaletteKindergarten = 1088,
		/// <summary>
		/// Changes chart to milk shake palette.
		/// </summary>
		SelectPaletteMilkShake = 1089,
		/// <summary>
		/// Changes chart to mid day palette.
		/// </summary>
		SelectPaletteMidDay = 1090,
		/// <summary>
		/// Changes chart to rainbow vapors palette.
		/// </summary>
		SelectPaletteRainbowVapors = 1091,
		/// <summary>
		/// Changes chart to tanzanite palette.
		/// </summary>
		SelectPaletteTanzanite = 1092,
		/// <summary>
		/// Changes chart to tan palette.
		/// </summary>
		SelectPaletteTan = 1093,
		/// <summary>
		/// Changes chart to vegas palette.
		/// </summary>
		SelectPaletteVegas = 1094,
		/// <summary>
		/// Changes chart to water lilies palette.
		/// </summary>
		SelectPaletteWaterLilies = 1095,

		#endregion // Chart Palette Selection Commands

		/// <summary>
		/// Separator command.
		/// </summary>
		Separator = 1096,
		/// <summary>
		/// Spacer command.
		/// </summary>
		Spacer = 1097,

		#region Annotation Commands

		/// <summary>
		/// Command group intended for adding new annotation.
		/// </summary>
		AddAnnotationGroup = 1098,
		/// <summary>
		/// Add annotation with callout symbol command.
		/// </summary>
		AddCalloutAnnotation = 1099,
		/// <summary>
		/// Add annotation with arrow symbol command.
		/// </summary>
		AddArrowAnnotation = 1100,
		/// <summary>
		/// Add annotation with border 3D symbol command.
		/// </summary>
		AddBorder3DAnnotation = 1101,
		/// <summary>
		/// Add annotation with text symbol command.
		/// </summary>
		AddTextAnnotation = 1102,
		/// <summary>
		/// Add annotation with rectangle symbol command.
		/// </summary>
		AddRectangleAnnotation = 1103,
		/// <summary>
		/// Add annotation with ellipse symbol command.
		/// </summary>
		AddEllipseAnnotation = 1104,
		/// <summary>
		/// Add annotation with polyline symbol command.
		/// </summary>
		AddPolylineAnnotation = 1105,
		/// <summary>
		/// Add annotation with polygon symbol command.
		/// </summary>
		AddPolygonAnnotation = 1106,
		/// <summary>
		/// Add annotation with line symbol command.
		/// </summary>
		AddLineAnnotation = 1107,
		/// <summary>
		/// Add annotation with vertical line symbol command.
		/// </summary>
		AddVerticalLineAnnotation = 1108,
		/// <summary>
		/// Add annotation with horizontal line symbol command.
		/// </summary>
		AddHorizontalLineAnnotation = 1109,

		/// <summary>
		/// Send current annotation to back command.
		/// </summary>
		SendToBack = 1110,
		/// <summary>
		/// Bring current annotation to front command.
		/// </summary>
		BringToFront = 1111,

		#endregion // Annotation Commands

		/// <summary>
		/// Toggles axis minor grid lines visibility.
		/// </summary>
		ToggleMinorGridLines = 1112,
		/// <summary>
		/// Toggles axis major grid lines visibility.
		/// </summary>
		ToggleMajorGridLines = 1113,
		/// <summary>
		/// Toggles axis reversal.
		/// </summary>
		ToggleReverseAxes = 1114,
		/// <summary>
		/// Toggles axis interlacing.
		/// </summary>
		ToggleInterlacedAxes = 1115,

		#region Financial Indicators Commands

		/// <summary>
		/// Command group intended for calculation of data related to financial indicators.
		/// </summary>
		FinancialIndicatorsGroup = 1116,
		/// <summary>
		/// Calculates Moving Average for the current series and adds it to the Chart.
		/// </summary>
		MovingAverage = 1117,
		/// <summary>
		/// Calculates Exponential MA for the current series and adds it to the Chart.
		/// </summary>
		ExponentialMovingAverage = 1118,
		/// <summary>
		/// Calculates Triangular MA for the current series and adds it to the Chart.
		/// </summary>
		TriangularMovingAverage = 1119,
		/// <summary>
		/// Calculates Weighted MA for the current series and adds it to the Chart.
		/// </summary>
		WeightedMovingAverage = 1120,
		/// <summary>
		/// Calculates Typical Price for the current series and adds it to the Chart.
		/// </summary>
		TypicalPrice = 1121,
		/// <summary>
		/// Calculates Median Price for the current series and adds it to the Chart.
		/// </summary>
		MedianPrice = 1122,
		/// <summary>
		/// Calculates Weighted Close for the current series and adds it to the Chart.
		/// </summary>
		WeightedClose = 1123,
		/// <summary>
		/// Calculates Envelopes for the current series and adds it to the Chart.
		/// </summary>
		Envelopes = 1124,
		/// <summary>
		/// Calculates Bollinger Bands for the current series and adds it to the Chart.
		/// </summary>
		BollingerBands = 1125,
		/// <summary>
		/// Calculates Error Bar for the current series and adds it to the Chart.
		/// </summary>
		ErrorBar = 1126,
		/// <summary>
		/// Calculates Exponential Smoothing based forecasting data and adds it to the Chart.
		/// </summary>
		Forecasting = 1127,
		#endregion // Financial Indicators Commands
	}
}
