using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;

namespace Dundas.Charting.WebControl.Ajax
{
	internal class AjaxUtils
	{
				#region Helper functions

		/// <summary>
		/// Invalidate control designer
		/// </summary>
		/// <param name="control">Control to invalidate</param>
		internal static void InvalidateControlDesigner(Control control)
		{
			// Only a sited control, that is one at design time, has a designer to mark.
			if(control.Site != null)
			{
				IDesignerHost iDesignerHost = control.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if(iDesignerHost != null)
				{
					System.Web.UI.Design.ControlDesigner webControlDesigner = iDesignerHost.GetDesigner(control) as System.Web.UI.Design.ControlDesigner;
					if(webControlDesigner != null)
					{
						// Use special method for toolbar designer
						if(webControlDesigner is ChartToolbarDesigner)
						{
							((ChartToolbarDesigner)webControlDesigner).SetDirty();
							return;
						}
						
						// The designer is only ever marked dirty here, never cleared.
						if(!webControlDesigner.IsDirty)
						{
                            webControlDesigner.IsDirty = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the absolute rectangle from the relative rectangle and a bounding rectangle
		/// </summary>
		/// <param name="boundRect">The parent bounding rectangle</param>
		/// <param name="relative">The relative rectangle</param>
		/// <returns>The equivalent absolute rectangle</returns>
		internal static RectangleF GetAbsoluteRect(RectangleF boundRect, RectangleF relative)
		{
			RectangleF relativeRect = RectangleF.Empty;
			// Coordinates are percentages of (size - 1), then shifted by the bound origin.
			// Example: bound X 10, width 101, relative X 50 gives 50 * 100 / 100 + 10 = 60. A
			// bound width of 1 maps every value to the origin.
			relativeRect.X = relative.X * (boundRect.Width-1) / 100;
			relativeRect.Y = relative.Y * (boundRect.Height-1) / 100;
			relativeRect.Width = relative.Width * (boundRect.Width-1) / 100;
			relativeRect.Height = relative.Height * (boundRect.Height-1) / 100;
			relativeRect.Offset(boundRect.Location);
			return relativeRect;
		}

		/// <summary>
		/// Gets the absolute size from the relative size and a bounding size
		/// </summary>
		/// <param name="boundSize">The parent bounding size</param>
		/// <param name="relative">The relative size</param>
		/// <returns>The equivalent absolute size</returns>
		internal static SizeF GetAbsoluteSize(SizeF boundSize, SizeF relative)
		{
			SizeF relativeSize = SizeF.Empty;
			relativeSize.Width = relative.Width * (boundSize.Width-1) / 100;
			relativeSize.Height = relative.Height * (boundSize.Height-1) / 100;
			return relativeSize;
		}

		/// <summary>
		/// Gets the relative rectangle from the absolute rectangle and the bounding rectangle
		/// </summary>
		/// <param name="boundRect">The parent bounding rectangle</param>
		/// <param name="absolute">The absolute rect</param>
		/// <returns>The relative rect</returns>
		internal static RectangleF GetRelativeRect(RectangleF boundRect, RectangleF absolute)
		{
			RectangleF relativeRect = RectangleF.Empty;
			// Inverse scale of GetAbsoluteRect using (size - 1). A bound width or height of
			// exactly 1 divides by zero, which for float gives infinity or NaN rather than an
			// exception.
			relativeRect.X = absolute.X * 100 / (boundRect.Width-1);
			relativeRect.Y = absolute.Y * 100 / (boundRect.Height-1);
			relativeRect.Width = absolute.Width * 100 / (boundRect.Width-1);
			relativeRect.Height = absolute.Height * 100 / (boundRect.Height-1);
			relativeRect.Offset(boundRect.Location);
			return relativeRect;
		}

	    /// <summary>
		/// Creates the chart graphics from existing GDI+ graphics
		/// </summary>
		/// <param name="graphics">GDI+ graphics object</param>
		/// <param name="chart">Chart object</param>
		/// <returns>ChartGraphics object</returns>
		internal static ChartGraphics CreateChartGraphics(System.Drawing.Graphics graphics, Chart chart)
		{
			ChartImage chartPicture = chart.chartPicture;
			ChartGraphics chartGraph;

            chartGraph = new ChartGraphics(chartPicture.common);
			// The picture size comes from the chart, not from the passed Graphics.
			chartGraph.SetPictureSize(chartPicture.common.Width, chartPicture.common.Height);
			chartGraph.Graphics = graphics;

			// Set antialiasing and shadows modes
			chartGraph.AntiAliasing = chartPicture.AntiAliasing;
			chartGraph.softShadows = chartPicture.SoftShadows;
			chartGraph.TextRenderingHint = chartPicture.GetTextRenderingHint();
			return chartGraph;		
		}

		/// <summary>
		/// Gets the relative size from the absolute size and the bounding size
		/// </summary>
		/// <param name="boundSize">The parent bounding size</param>
		/// <param name="absolute">The absolute size</param>
		/// <returns>The relative rect</returns>
		public static SizeF GetRelativeSize(SizeF boundSize, SizeF absolute)
		{
			SizeF relativeSize = SizeF.Empty;
			// Same (size - 1) scale as GetRelativeRect. Example: bound width 201 and absolute
			// width 50 give 50 * 100 / 200 = 25.
			relativeSize.Width = absolute.Width * 100 / (boundSize.Width-1);
			relativeSize.Height = absolute.Height * 100 / (boundSize.Height-1);
			return relativeSize;
		}

		/// <summary>
		/// Converts RectangleF object to string
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		internal static string RectangleFToString(RectangleF r)
		{
			// Colon-separated invariant-culture text, for example "1.5:2:10:20". Invariant number
			// formatting never produces ':', so the split in StringToRectangleF is unambiguous.
			return r.X.ToString(System.Globalization.CultureInfo.InvariantCulture)+":"+
				r.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)+":"+
				r.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+":"+
				r.Height.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts string in RectangleFformat to RectangleF object
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		internal static RectangleF StringToRectangleF(string s)
		{
			RectangleF rect = RectangleF.Empty;
			// Fewer than four parts throws IndexOutOfRangeException; parts after the fourth are
			// ignored.
			string [] blocks = s.Split(new char[]{':'});

			// Parse coordinates
			rect.X = (float)float.Parse(blocks[0], System.Globalization.CultureInfo.InvariantCulture);
			rect.Y = (float)float.Parse(blocks[1], System.Globalization.CultureInfo.InvariantCulture);
			rect.Width = (float)float.Parse(blocks[2], System.Globalization.CultureInfo.InvariantCulture);
			rect.Height = (float)float.Parse(blocks[3], System.Globalization.CultureInfo.InvariantCulture);

			return rect;
		}

		/// <summary>
		/// Converts Rectangle object to string
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		internal static string RectangleToString(Rectangle r)
		{
			return r.X.ToString(System.Globalization.CultureInfo.InvariantCulture)+":"+
				r.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)+":"+
				r.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+":"+
				r.Height.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts string in Rectangle format to Rectangle object
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		internal static Rectangle StringToRectangle(string s)
		{
			Rectangle rect = Rectangle.Empty;
			// Same four-part format as StringToRectangleF, but integers only, for example
			// "1:2:3:4".
			string [] blocks = s.Split(new char[]{':'});

			// Parse coordinates
			rect.X = int.Parse(blocks[0], System.Globalization.CultureInfo.InvariantCulture);
			rect.Y = int.Parse(blocks[1], System.Globalization.CultureInfo.InvariantCulture);
			rect.Width = int.Parse(blocks[2], System.Globalization.CultureInfo.InvariantCulture);
			rect.Height = int.Parse(blocks[3], System.Globalization.CultureInfo.InvariantCulture);

			return rect;
		}

        #endregion

        #region Serization/Deserialization of Chart & Series

		/// <summary>
		/// Serialize current chart
		/// </summary>
		/// <param name="chart"></param>
		/// <returns></returns>
		internal static byte[] GetChartData(Chart chart)
		{
			using(MemoryStream memStream = new MemoryStream())
			{
				// Layout: an Int32 series count, then for each series a length-prefixed name
				// followed by its point block. SetChartData reads in exactly this order.
				BinaryWriter writer = new BinaryWriter(memStream);
                                
				// Serialize number of chart series
				writer.Write(chart.Series.Count);
                                
				// Serialize each chart series data
				foreach(Series s in chart.Series)
				{
					// Serialize Series name
					writer.Write(s.Name);
					
					// Serialize data points collection
					SerializeDataPoints(s.Points, writer);
				}

				return memStream.ToArray();
			}
		}

		/// <summary>
		/// Deserialize curret chart
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="buffer"></param>
		internal static void SetChartData(Chart chart, byte[] buffer)
		{
			using(MemoryStream memStream = new MemoryStream(buffer))
			{
				BinaryReader reader = new BinaryReader(memStream);

				// Deserialize number of chart series in collection
				int seriesCollectionCount = reader.ReadInt32();
		
				// Deserialize each series
				for(int seriesIndex = 0; seriesIndex < seriesCollectionCount; seriesIndex++)
				{
					// Series name
					string seriesName = reader.ReadString();
					// When the series is missing and exceptions are suppressed, the points are
					// still read into this detached series so the reader stays aligned on the next
					// series record. The data itself is discarded.
					Series series = new Series();

					// Get existing series
					if(chart.Series.GetIndex(seriesName) != -1)
					{
						series = chart.Series[seriesName];
					}
					else if(!chart.SuppressExceptions)
					{
						throw new MissingMemberException("The chart series [" + seriesName + "] is missing and cannot be deserialized. You can use Chart.CallbackStateContent=\"All\" to preserve all chart content inlcuding series.");
					}

					// Deserialize data points
					DeserializeDataPoints(series.Points, reader);
				}
			}
		}

		/// <summary>
		/// Desezialize series data points
		/// </summary>
		/// <param name="dataPoints">Data points collection</param>
		/// <param name="reader">Binary reader</param>
		internal static void DeserializeDataPoints(DataPointCollection dataPoints, BinaryReader reader)
		{
			// Number of datapoints
			dataPoints.Clear();
			int pointCount = reader.ReadInt32();
			for(int pointIndex = 0; pointIndex < pointCount; pointIndex++)
			{
                dataPoints.Add(DeserializeDataPoint(reader));
			}
		}

		/// <summary>
		/// Serialize series data points
		/// </summary>
		/// <param name="dataPoints">Data points collection</param>
		/// <param name="writer">Binary writer</param>
		internal static void SerializeDataPoints(DataPointCollection dataPoints, BinaryWriter writer)
		{
			// Serialze number of data points
			int pointCount = dataPoints.Count;
			writer.Write(pointCount);

			// Serialize each point
			for(int pointIndex = 0; pointIndex < pointCount; pointIndex++)
			{
				DataPoint point = (DataPoint)(dataPoints.array[pointIndex]);
                SerializeDataPoint(point, writer);
			}
		}

        /// <summary>
        /// Deserialize data point
        /// </summary>
        /// <param name="reader">Binary reader</param>
        /// <returns>Data point object</returns>
        internal static DataPoint DeserializeDataPoint(BinaryReader reader)
        {
			DataPoint point = new DataPoint();

			// X value
			point.XValue = reader.ReadDouble();
                        
			// Y Values
			int valueCount = reader.ReadInt32();
			// The count comes from the stream; a negative count throws OverflowException when the
			// array is allocated.
			double[] values = new double[valueCount];
			for(int valueIndex = 0; valueIndex < valueCount; valueIndex++)
			{
				values[valueIndex] = reader.ReadDouble();
			}
			point.YValues = values;

			// Flags
			BitVector32 flags = new BitVector32(reader.ReadInt32());
			point.pointAttributes = flags[1];
			point.tempColorIsSet = flags[2];
			point.emptyPoint = flags[4];

			// Attributes
			if(flags[8])
			{
				ObjectStateFormatter formatter = new ObjectStateFormatter();
				// The attribute table is read straight from the underlying stream, right after the
				// flags. The next point's X value starts where this read stops.
				point.attributes = (Hashtable)formatter.Deserialize(reader.BaseStream);
			}

			return point;
        }

        /// <summary>
        /// Serialize data point
        /// </summary>
        /// <param name="clonePoint">Data point to serialize</param>
        /// <param name="writer">Binary writer</param>
		internal static void SerializeDataPoint(DataPoint clonePoint, BinaryWriter writer)
		{
			// X value
			writer.Write(clonePoint.XValue);
							
			// Y Values
			double[] values = clonePoint.YValues;
			writer.Write(values.Length);
			for(int valueIndex = 0; valueIndex < values.Length; valueIndex++)
			{
				writer.Write(values[valueIndex]);
			}

			// Flags
			BitVector32 flags = new BitVector32(0);
			flags[1] = clonePoint.pointAttributes;
			flags[2] = clonePoint.tempColorIsSet;
			flags[4] = clonePoint.emptyPoint;
			// Bit 8 is set only for a non-empty attribute table. When it is clear, no table
			// follows and the reader leaves the point's attributes as created.
			flags[8] = clonePoint.attributes.Count > 0;
			writer.Write(flags.Data);

			// Attributes 
			if(flags[8])
			{
				ObjectStateFormatter formatter = new ObjectStateFormatter();
				formatter.Serialize(writer.BaseStream, clonePoint.attributes);
			}
		}

		
		/// <summary>
		/// Convert colors to simple string representation
		/// </summary>
		/// <param name="c">Color to convert</param>
		/// <returns>String color representation</returns>
		internal static string ColorToString(Color c)
		{
			// Handle empty color
			if(c.IsEmpty)
			{
				return "";
			}

			// Format: #RRGGBB
			return "#" + c.R.ToString("x2", null) + c.G.ToString("x2", null) + c.B.ToString("x2", null);
		}

		/// <summary>
		/// Convert string to color
		/// </summary>
		/// <param name="htmlColor">String representation of the color</param>
		/// <returns>Color object</returns>
		internal static Color StringToColor(string htmlColor)
		{
			// Only a 7-character "#rrggbb" string is parsed, and the result is fully opaque. Any
			// other length gives Color.Empty, while non-hex digits throw FormatException.
			if(htmlColor != null &&
				htmlColor.Length > 0 &&
				htmlColor[0] == '#' &&
				htmlColor.Length == 7)
			{
				return System.Drawing.Color.FromArgb(
					Convert.ToInt32(htmlColor.Substring(1, 2), 16),
					Convert.ToInt32(htmlColor.Substring(3, 2), 16),
					Convert.ToInt32(htmlColor.Substring(5, 2), 16));
			}
			return Color.Empty;
		}

		/// <summary>
		/// Convert colors to simple string representation without the '#' prefix
		/// </summary>
		/// <param name="c">Color to convert</param>
		/// <returns>String color representation</returns>
		internal static string ColorToStringNoHex(Color c)
		{
			// Handle empty color
			if(c.IsEmpty)
			{
				return "";
			}

			// Format: RRGGBB
			return c.R.ToString("x2", null) + c.G.ToString("x2", null) + c.B.ToString("x2", null);
		}

		/// <summary>
		/// Convert string without the '#' prefix to color
		/// </summary>
		/// <param name="htmlColor">String representation of the color</param>
		/// <returns>Color object</returns>
		internal static Color StringToColorNoHex(string htmlColor)
		{
			// Same as StringToColor but for a 6-character "rrggbb" string.
			if(htmlColor != null &&
				htmlColor.Length > 0 &&
				htmlColor.Length == 6)
			{
				return System.Drawing.Color.FromArgb(
					Convert.ToInt32(htmlColor.Substring(0, 2), 16),
					Convert.ToInt32(htmlColor.Substring(2, 2), 16),
					Convert.ToInt32(htmlColor.Substring(4, 2), 16));
			}
			return Color.Empty;
		}

		/// <summary>
		/// Serialize chart custom labels
		/// </summary>
		/// <param name="chart">Chart</param>
		/// <returns>Serialized data</returns>
		internal static byte[] GetChartCustomLabels(Chart chart)
		{
			using(MemoryStream memStream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(memStream);

				// Serialize number of chart areas
				writer.Write(chart.ChartAreas.Count);

				// Serialize each chart area
				foreach(ChartArea chartArea in chart.ChartAreas)
				{
					// No axis count is written. The reader must find an area with this name whose
					// Axes enumerate the same number of axes in the same order.
					writer.Write(chartArea.Name);

					// Serialize each axis
					foreach(Axis axis in chartArea.Axes)
					{
						// Serialize custom labels
						SerializeCustomLabels(axis.CustomLabels, writer);
					}
				}

				return memStream.ToArray();
			}
		}


		/// <summary>
		/// Serialize custom labels collection
		/// </summary>
		/// <param name="labels">Labels collection</param>
		/// <param name="writer">Binary writer</param>
		internal static void SerializeCustomLabels(CustomLabelsCollection labels, BinaryWriter writer)
		{
			// Serialize number of labels
			int labelsCount = labels.Count;
			writer.Write(labelsCount);

			// Serialize each custom label
			for(int i = 0; i < labelsCount; i++)
			{
				SerializeCustomLabel(labels[i], writer);
			}
		}

		
		/// <summary>
		/// Serialize custom label
		/// </summary>
		/// <param name="label">Label to serialize</param>
		/// <param name="writer">Binary writer</param>
		internal static void SerializeCustomLabel(CustomLabel label, BinaryWriter writer)
		{
			// The field order here is the wire format and must stay in step with
			// DeserializeCustomLabel. BinaryWriter.Write(string) throws on null, so every string
			// field must be non-null. Enums are written by name, and colors as "#rrggbb" or "".
			writer.Write(label.From);
			writer.Write(label.To);
			writer.Write(label.Name);
			writer.Write(label.Text);
			writer.Write(label.RowIndex);
			writer.Write(label.Row.ToString());
			writer.Write(label.ToolTip);
			writer.Write(label.MapAreaAttributes);
			writer.Write(label.GridTick.ToString());
			writer.Write(label.Href);
			writer.Write(label.LabelMark.ToString());
			writer.Write(ColorToString(label.MarkColor));
			writer.Write(ColorToString(label.TextColor));
			writer.Write(label.Image);
			writer.Write(label.ImageHref);
			writer.Write(ColorToString(label.ImageTranspColor));
			writer.Write(label.ImageMapAreaAttributes);
		}

		/// <summary>
		/// Deserialize chart custom labels
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="buffer"></param>
		internal static void SetChartCustomLabels(Chart chart, byte[] buffer)
		{
			using(MemoryStream memStream = new MemoryStream(buffer))
			{
				BinaryReader reader = new BinaryReader(memStream);

				// Deserialize number of chart areas in collection
				int chartAreaCollectionCount = reader.ReadInt32();
		
				// Deserialize each chart area
				for(int areaIndex = 0; areaIndex < chartAreaCollectionCount; areaIndex++)
				{
					// Get chart area
					string chartAreaName = reader.ReadString();
					// The area must already exist under the same name. The stream carries no area
					// settings, only the labels of its axes.
					ChartArea chartArea = chart.ChartAreas[chartAreaName];

					// Deserialize each axis
					foreach(Axis axis in chartArea.Axes)
					{
						DeserializeCustomLabels(axis.CustomLabels, reader);
					}
				}
			}
		}

		/// <summary>
		/// Deserialize custom labels
		/// </summary>
		/// <param name="customLabels">Labels collection</param>
		/// <param name="reader">Binary reader</param>
		internal static void DeserializeCustomLabels(CustomLabelsCollection customLabels, BinaryReader reader)
		{
			// Clear current labels
			customLabels.Clear();

			// Deserialize each label
			int labelCount = reader.ReadInt32();
			for(int labelIndex = 0; labelIndex < labelCount; labelIndex++)
			{
				// Deserialize label
				customLabels.Add(AjaxUtils.DeserializeCustomLabel(reader));
			}
		}

		/// <summary>
		/// Deserialize custom label
		/// </summary>
		/// <param name="reader">Binary reader</param>
		/// <returns>Custom label object</returns>
		internal static CustomLabel DeserializeCustomLabel(BinaryReader reader)
		{
			// Deserialize custom label
			CustomLabel label = new CustomLabel();
			label.From = reader.ReadDouble();
			label.To = reader.ReadDouble();
			label.Name = reader.ReadString();
			label.Text = reader.ReadString();
			label.RowIndex = reader.ReadInt32();
			// Enum.Parse is case-sensitive here and relies on the exact name that ToString wrote.
			label.Row = (LabelRow)Enum.Parse(typeof(LabelRow), reader.ReadString());
			label.ToolTip = reader.ReadString();
			label.MapAreaAttributes = reader.ReadString();
			label.GridTick = (GridTick)Enum.Parse(typeof(GridTick), reader.ReadString());
			label.Href = reader.ReadString();
			label.LabelMark = (LabelMark)Enum.Parse(typeof(LabelMark), reader.ReadString());
			label.MarkColor = StringToColor(reader.ReadString());
			label.TextColor = StringToColor(reader.ReadString());
			label.Image = reader.ReadString();
			label.ImageHref = reader.ReadString();
			label.ImageTranspColor = StringToColor(reader.ReadString());
			label.ImageMapAreaAttributes = reader.ReadString();

			return label;
		}

        #endregion

        #region LosFormatter serialization

        /// <summary>
		/// Serialize an object using the LosFormatter
		/// </summary>
		/// <param name="item">Object to serialize</param>
		/// <returns>serialized string</returns>
		internal static string EncodeLosFmt(object item)
		{
            //Bug 8125. ASP.Net 2.0 issue with long view state strings. Using the LosFormatter instead.
            System.Web.UI.LosFormatter encoder = new System.Web.UI.LosFormatter();
			using(StringWriter stringWriter = new StringWriter())
			{
				encoder.Serialize(stringWriter,item);
				string result = stringWriter.ToString();
				return result;
			}
		}

		/// <summary>
		/// Deserialize an object using the LosFormatter
		/// </summary>
		/// <param name="item">Serialized string</param>
		/// <returns>Deserialized object</returns>
		internal static Object DecodeLosFmt(string item)
		{
			//Bug 8125. ASP.Net 2.0 issue with long view state strings. Using the LosFormatter instead.
			System.Web.UI.LosFormatter encoder = new System.Web.UI.LosFormatter();
            object obj2 = encoder.Deserialize(item);
			return obj2;
		}


        /// <summary>
        /// Serialize any object to string using binary formatter
        /// </summary>
        /// <param name="item">Object to serialize</param>
        /// <returns>Object serialized as Base64 string</returns>
        internal static string EncodeObjectToString(object item)
        {
            using(MemoryStream stream = new MemoryStream())
            {
                // Serialize object
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // The object graph must be serializable, or BinaryFormatter throws
                // SerializationException.
                formatter.Serialize(stream, item);

                // Convert stream to Base64 string
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Desirialize object from sting using binary formatter
        /// </summary>
        /// <param name="item">String to deserialize</param>
        /// <returns>Deserialized object</returns>
        internal static object DecodeObjectFromString(string item)
        {
            using(MemoryStream stream = new MemoryStream(Convert.FromBase64String(item)))
            {
                // Deserialize object
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                return formatter.Deserialize(stream);
            }
        }

        #endregion

        #region ChartArea and Axis Related Methods

        /// <summary>
		/// Gets opposite axis if it's absolute
		/// </summary>
		/// <param name="axis">Orig. axis</param>
		/// <returns>Oppposite axis</returns>
		internal static Axis GetAbsoluteOppositeAxis(Axis axis)
		{
			// X pairs with X2 and Y with Y2. An axis with no chart area gives null.
			if(axis.chartArea != null)
			{
				// If chart area to which axis belongs is defined
				switch(axis.Type)
				{
					case AxisName.X:
						return axis.chartArea.AxisX2;
					case AxisName.Y:
						return axis.chartArea.AxisY2;
					case AxisName.X2:
						return axis.chartArea.AxisX;
					case AxisName.Y2:
						return axis.chartArea.AxisY;
				}
			}

			return null;
		}

        /// <summary>
		/// Fix Autosize in the middle of Callback
		/// </summary>
		internal static void EnsureResizedChart(Chart chart, bool force)
		{
			// Check for optimal scaling
			bool isOptimalScaling = false;
			foreach(ChartArea area in chart.ChartAreas)
			{
				// An empty plot area position marks an area that has not been laid out yet, so a
				// layout pass is needed.
				if(area.PlotAreaPosition.ToRectangleF().IsEmpty)
				{
					isOptimalScaling = true;
					break;
				}
			}

			// Do optimal scaling
			if(isOptimalScaling || force)
			{
				// The 1x1 bitmap only supplies a Graphics for measuring; nothing drawn here is
				// kept.
				using (Bitmap b1 = new Bitmap(1, 1))
				{
					using (Graphics g1 = Graphics.FromImage(b1))
					{
						System.Drawing.Graphics graph = g1;
						ChartGraphics graphics = AjaxUtils.CreateChartGraphics(graph, chart);

						bool need3DResizeHelp = false;

						// Backup current graph
						ChartGraphics backupGraph = chart.chartPicture.common.graph;
						// Both references are pointed at the measuring graphics so every layout
						// call below uses it.
						chart.chartPicture.common.graph = graphics;	
						chart.chartPicture.chartGraph = graphics;
										
						// Setup 3D angles and tempValues 
						foreach(ChartArea area in chart.ChartAreas)
						{
							if(area.Visible)
							{
								// Every area set up here is undone in the final loop by
								// Restore3DAnglesAndReverseMode and GetTempValues. Visible must
								// therefore not change between the two loops.
								area.Set3DAnglesAndReverseMode();
								area.SetTempValues();
								area.ReCalcInternal();
								// Circular 3D areas are left out of the extra resize pass.
								if (area.Area3DStyle.Enable3D && !area.chartAreaIsCurcular)
									need3DResizeHelp = true;
							}
						}

						// Backup and rotate all image 3D areas to initial position
						chart.chartPicture.Resize(graphics, need3DResizeHelp);

						// Resize the chart acording to positions and sizes of 3D areas
						foreach(ChartArea area in chart.ChartAreas)
						{
							if(area.Area3DStyle.Enable3D && !area.chartAreaIsCurcular && area.Visible)
							{
								area.Estimate3DInterval(graphics);
								area.ReCalcInternal();
							}
						}

						// Restore rotated 3D states and recalculate
						if(need3DResizeHelp)
						{
							// The second resize runs only when at least one visible, non-circular
							// 3D area was found, after the 3D intervals have been estimated.
							chart.chartPicture.Resize(graphics);
						}
						
						// Restore 3D angles and tempValues
						foreach(ChartArea area in chart.ChartAreas)
						{
							if(area.Visible)
							{
								area.Restore3DAnglesAndReverseMode();
								area.GetTempValues();					
							}
						}              				
					}
				}
			}
		}

		#endregion

		#region Tool Bar related functions

		/// <summary>
		/// Fix control style to match dialog style
		/// </summary>
		/// <param name="control">Control to fix</param>
		internal static void FixControlStyleToDialog(Control control)
		{
			// Attach to html control
			if(control is System.Web.UI.HtmlControls.HtmlControl)
			{
				System.Web.UI.HtmlControls.HtmlControl htmlControl = (System.Web.UI.HtmlControls.HtmlControl)control;
				if(String.IsNullOrEmpty(htmlControl.Attributes["class"]))
				{
                    htmlControl.Attributes["class"] = "ds_pr_pages";
				}
			}
			else if(control is System.Web.UI.WebControls.WebControl)
			{
				// Attach to web control
				System.Web.UI.WebControls.WebControl webControl = (System.Web.UI.WebControls.WebControl)control;
				if(String.IsNullOrEmpty(webControl.CssClass))
				{
                    webControl.CssClass = "ds_pr_pages";
				}
			}
            

			// Check whether this control has any sub-controls
			if(control.Controls.Count > 0)
			{
				// Attach to each children control as well
				for(int i = 0; i < control.Controls.Count; i++)
				{
					AjaxUtils.FixControlStyleToDialog(control.Controls[i]);
				}
			}
		}

		
		/// <summary>
        /// Convert ChartImageType to Image format
		/// </summary>
		/// <param name="format">Format to convert</param>
		/// <returns></returns>
        internal static System.Drawing.Imaging.ImageFormat ConvertTo(ChartImageType format)
		{
            // Image types not listed fall back to PNG.
            System.Drawing.Imaging.ImageFormat result = System.Drawing.Imaging.ImageFormat.Png;

			switch(format)
			{
				case ChartImageType.Bmp:
                    result = System.Drawing.Imaging.ImageFormat.Bmp;
					break;
				case ChartImageType.Jpeg:
                    result = System.Drawing.Imaging.ImageFormat.Jpeg;
					break;
				case ChartImageType.Png:
                    result = System.Drawing.Imaging.ImageFormat.Png;
					break;
			}

			return result;
		}


		/// <summary>
		/// Gets toolbar offset preserving backward compatability
		/// </summary>
		/// <param name="borderStyle"></param>
		/// <returns></returns>
		internal static Point GetToolbarOffset(BorderSkinStyle borderStyle)
		{
			// Framed, sunken and emboss styles use 3 instead of the default 4. Matching is by enum
			// name prefix, so every style name starting with those words counts.
			Point offset = new Point(0, 4);

			// For any framed style client callback window.frame.position
			// returns position including border, not including it for other styles
			string style = borderStyle.ToString();
			if(style.StartsWith("Frame"))
			{
				offset.Y = 3;
			}
			else if(style.StartsWith("Sunken"))
			{
				offset.Y = 3;
			}
			else if(style.StartsWith("Emboss"))
			{
				offset.Y = 3;
			}
			return offset;
		}

		/// <summary>
		/// Gets toolbar offset preserving backward compatability
		/// </summary>
		/// <param name="borderStyle"></param>
		/// <returns></returns>
		internal static Point GetToolbarOffsetRender(BorderSkinStyle borderStyle)
		{
			Point offset = new Point(0, 0);
			string style = borderStyle.ToString();
			// Every style except those whose names begin with None or Emboss shifts the toolbar 6
			// pixels left.
			if(!style.StartsWith("None") && !style.StartsWith("Emboss"))
			{
				offset.X = -6;
			}
			return offset;
		}
        #endregion
	
        #region Miscellaneous functions

		/// <summary>
		/// Creates image control
		/// </summary>
		/// <returns></returns>
		internal static System.Web.UI.WebControls.Image CreateImage()
		{
			System.Web.UI.WebControls.Image imgControl = new System.Web.UI.WebControls.Image();
			// Renders an empty alt attribute even when no alternate text is set.
			imgControl.GenerateEmptyAlternateText = true;
			return imgControl;
		}

		/// <summary>
		/// Saves buffer to local file 
		/// </summary>
		/// <param name="buffer">Buffer to save</param>
		/// <param name="fileName">File to save buffer</param>
		internal static void SaveBufferToFile(byte[] buffer, string fileName)
		{
			// Only save non existing files, design scenario changes chart images all the time
			if(!File.Exists(fileName) || ChartHttpHandler.DebugMode == true)
			{
				try
				{
					// Create new file or overwrite existing
                    using(FileStream stream = File.Create(fileName))
                    {
                        stream.Write(buffer, 0, buffer.Length);
                    }
				}
				catch(IOException e)
				{
					// Unexpect exception occured, re-throw it
					throw e;	
				}
			}
		}
	
		/// <summary>
		/// Appends slash symbol if necessary
		/// </summary>
		/// <param name="path">Path</param>
		/// <returns>Path with a slash</returns>
		internal static string AppendDosSlash(string path)
		{
			// An empty path stays empty rather than becoming a bare separator. Example: "c:\img"
			// gives "c:\img\".
			if(path.Length == 0 || path.EndsWith("\\") || path.EndsWith("/"))
			{
				return path;
			}
			return path + "\\";
		}

		/// <summary>
		/// Appends slash symbol if necessary
		/// </summary>
		/// <param name="path">Path</param>
		/// <returns>Path with a slash</returns>
		internal static string AppendUrlSlash(string path)
		{
			if(path.Length == 0 || path.EndsWith("\\") || path.EndsWith("/"))
			{
				return path;
			}
			// Backslashes become '/' only when a slash is appended. Example: "a\b" gives "a/b/",
			// while "a\b\" is returned unchanged.
			return path.Replace("\\", "/") + "/";
		}


		/// <summary>
		/// Joins array items together by delemiter.
		/// </summary>
		/// <param name="objects">Objects to join.</param>
		/// <param name="delimiter">Delimiter.</param>
		/// <returns>Concatenated string.</returns>
        internal static string JoinArray(SeriesChartType[] objects, string delimiter)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for(int i = 0; i < objects.Length; i++)
            {
                builder.Append(objects[i].ToString());
                // No trailing delimiter is added, and an empty array gives "".
                if(i < objects.Length -1)
                {
                    builder.Append(delimiter);
                }
            }
            return builder.ToString();

        }
        /// <summary>
        /// Joins array items together by delemiter.
        /// </summary>
        /// <param name="objects">Objects to join.</param>
        /// <param name="delimiter">Delimiter.</param>
        /// <returns>Concatenated string.</returns>
        internal static string JoinArray(object[] objects, string delimiter)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for(int i = 0; i < objects.Length; i++)
            {
                builder.Append(objects[i].ToString());
                if(i < objects.Length -1)
                {
                    builder.Append(delimiter);
                }
            }
            return builder.ToString();
        }


		/// <summary>
		/// Convert string to integer retruning -1 if the conversion fails
		/// </summary>
		/// <param name="intergerStr">Integer string</param>
		/// <returns>Converted integer</returns>
		internal static int SafeConvertInt(string intergerStr)
		{
			if(!String.IsNullOrEmpty(intergerStr))
			{
				try
				{
					// -1 is also a valid parse result, so callers cannot tell "-1" apart from a
					// failure.
					return int.Parse(intergerStr, System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
				}
			}
			return -1;
		}

		/// <summary>
		/// Convert string to double retruning double.NaN if the conversion fails
		/// </summary>
		/// <param name="doubleStr">Double string</param>
		/// <returns>Converted double</returns>
		internal static double SafeConvertDouble(string doubleStr)
		{
			if(!String.IsNullOrEmpty(doubleStr))
			{
				try
				{
					return double.Parse(doubleStr, System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
				}
			}
			// An empty, null or unparsable string gives NaN.
			return double.NaN;
		}

		/// <summary>
		/// Returns true if the browser is IE
		/// </summary>
		/// <returns></returns>
		internal static bool IsIE()
		{
            // Null context check
            if(System.Web.HttpContext.Current == null)
            {
                // With no HTTP context, the browser is treated as IE.
                return true;
            }
			if(System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Request.Browser.Browser == "IE")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true if the browser supports PNG images
		/// </summary>
		/// <returns></returns>
		internal static bool IsSupportsPng()
		{
			// IE below major version 7 reports no PNG support. Example: 6.0 gives false.
			if(IsIE() && System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Request.Browser.MajorVersion < 7)
			{
				return false;
			}
			return true;
		}
       
		/// <summary>
		/// Creates command stub to use on callback
		/// </summary>
		/// <param name="commandName">Command to run</param>
		/// <param name="commandParams">Command optional parameter</param>
		/// <param name="dropDown">Drop down</param>
		/// <param name="clickPoint">Click point</param>
		/// <returns></returns>
		internal static string CreateCommandStub(string commandName, string commandParams, bool dropDown, Point clickPoint)
		{
			// Format is name@dropDown@x,y~~params. For example, "Zoom", true, (10, 20), "p" gives
			// "Zoom@True@10,20~~p". The separators stay unambiguous only if the name contains
			// neither '@' nor "~~".
			return String.Format("{0}@{1}@{2},{3}~~{4}", commandName, dropDown, clickPoint.X, clickPoint.Y, commandParams);
		}

		/// <summary>
		/// Gets call back drop event handler
		/// </summary>
		/// <param name="chart">Chart to use</param>
		/// <param name="command">Command to execute</param>
		/// <returns></returns>
		internal static string GetDropDownCallback(Chart chart, string command)
        {
            return String.Format("ChartToolbar.callDrop(event,this,'{0}','{1}');", chart.UniqueID, ChartCallbackManager.commandPrefix + "cmd::" + command.Replace("'","'"));
		}


		/// <summary>
		/// Gets dock alignment string from docking and alignment
		/// </summary>
		/// <param name="docking">Docking string</param>
		/// <param name="alignment">Alignment string</param>
		/// <returns>Dock alignment string</returns>
		internal static string GetDockAlignment(string docking, string alignment)
		{
			// Replace far/near to left/right
			if(alignment.EndsWith("Left"))
			{
				// Converts a horizontal alignment into Near/Far relative to the docking side.
				// Example: "Left" with "TopLeft" gives "Left_Far", and "Top" with "MiddleRight"
				// gives "Top_Far". Values ending in none of Left, Right or Center pass through
				// unchanged.
				alignment = "Left" == docking ? "Far" : "Near";
			}
			if(alignment.EndsWith("Right"))
			{
				alignment = "Left" == docking ? "Near" : "Far";
			}
			if(alignment.EndsWith("Center"))
			{
				alignment = "Center";
			}
			
			return docking + "_" + alignment;
		}

		/// <summary>
		/// Parse dock string and extracts enums
		/// </summary>
		/// <param name="args">Strings to parse</param>
		/// <param name="docking">Dock value</param>
		/// <param name="alignment">Alignment value</param>
		internal static void ParseDockAlignment(string[] args, out Docking docking, out ContentAlignment alignment)
		{
			// args needs at least two entries. Names are matched ignoring case.
			docking = (Docking)Enum.Parse(typeof(Docking), args[0], true);
	
			// Replace far/near to left/right
			string alignKind = args[1];
			if(docking == Docking.Left)
			{
				// Inverse of GetDockAlignment. With Left docking, Far maps to Left, so
				// "Left","Far" gives MiddleLeft. The vertical part is always rebuilt as Middle.
				alignKind = alignKind.Replace("Far", "Left").Replace("Near", "Right");
			}
			else
			{
				alignKind = alignKind.Replace("Far", "Right").Replace("Near", "Left");
			}
			alignment = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), "Middle" + alignKind, true);
		}

		/// <summary>
		/// Parse dock string and extracts enums
		/// </summary>
		/// <param name="args">Strings to parse</param>
		/// <param name="docking">Dock value</param>
		/// <param name="alignment">Alignment value</param>
		internal static void ParseDockAlignment(string[] args, out LegendDocking docking, out StringAlignment alignment)
		{
			docking = (LegendDocking)Enum.Parse(typeof(LegendDocking), args[0], true);
			string alignKind = args[1];
			// StringAlignment already uses Near/Center/Far, so no side swapping is needed.
			alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), alignKind, true);
		}


		/// <summary>
		/// Gets property value from the object
		/// </summary>
		/// <param name="obj">Object to get property</param>
		/// <param name="property">Property name</param>
		/// <returns>Oject to return</returns>
		internal static object GetPropertyValue(object obj, string property)
		{
			// Only public properties are found, matched case-sensitively. A missing property and a
			// property whose value is null both give null.
			System.Reflection.PropertyInfo propObj = obj.GetType().GetProperty(property);
			if(propObj != null)
			{
				return propObj.GetValue(obj, new Object[] {});
			}

			return null;
		}

		/// <summary>
		/// Sets property value into the object
		/// </summary>
		/// <param name="obj">Object to set property</param>
		/// <param name="property">Property name</param>
		/// <param name="value">Property value</param>
		internal static void SetPropertyValue(object obj, string property, object value)
		{
			System.Reflection.PropertyInfo propObj = obj.GetType().GetProperty(property);
			if(propObj != null)
			{
				// A missing property is silently ignored. A value of the wrong type throws from
				// SetValue.
				propObj.SetValue(obj, value, new Object[] {});
			}
		}

		/// <summary>
		/// Gets object instance by name
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		internal static object GetObjByName(System.Web.UI.Control parent, string name)
		{
			// A null or empty name, or no match, gives null.
			if(name != null && name.Length > 0)
			{
				// First search among controls
				object obj = parent.FindControl(name);
				if(obj != null)
				{
					return obj;
				}

				// Then try internal fields
				Type type = parent.GetType();
				// Falls back to an instance field of any visibility, matched ignoring case.
				// Properties are not searched.
				System.Reflection.FieldInfo propObj = type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Public);
				if(propObj != null)
				{
					return propObj.GetValue(parent);
				}
			}

			return null;
		}

		/// <summary>
		/// Disables the web control
		/// </summary>
		/// <param name="control"></param>
		/// <param name="condition"></param>
		internal static void DisableControl(System.Web.UI.WebControls.WebControl control, bool condition)
		{
			if(control != null)
			{
				if (condition)
				{
					if(IsIE())
					{
						// IE gets the alpha filter, and other browsers get both opacity
						// properties. Re-enabling removes all three whatever the browser.
						control.Attributes.CssStyle["filter"] = "alpha(opacity=50)";
					}
					else
					{
						control.Attributes.CssStyle["opacity"] = "0.5";
						control.Attributes.CssStyle["-moz-opacity"] = "0.5";
					}
		
					// Set no click handler
					if(control.Attributes["onclick"] != "return(false);")
					{
						// Prefixing makes the handler return before any existing onclick code
						// runs.
						control.Attributes["onclick"] = "return(false);" + control.Attributes["onclick"];
					}
					else
					{
						control.Attributes["onclick"] = "return(false);";
					}
				}
				else
				{
					control.Attributes.CssStyle.Remove("opacity");
					control.Attributes.CssStyle.Remove("-moz-opacity");
					control.Attributes.CssStyle.Remove("filter");
				}
			}
		}


		/// <summary>
		/// Common method for registering JScript startup file
		/// </summary>
		/// <param name="page">Reference to the web page</param>
		/// <param name="file">File to register</param>
		internal static void RegisterJScriptFile(Page page, string file)
		{
			// The key doubles as the header literal ID and the client script key, so each file is
			// emitted once per page.
			string key = "DundasJS-" + file;
			bool added = false;

			// The newline comes before the tag, so each script starts on its own line.
			string stringSerializedItem = String.Format("{1}<script type=\"text/javascript\" src=\"{0}\"></script>", page.ResolveUrl(file), Environment.NewLine);
			if(page.Header != null)
			{
				if(page.Header.FindControl(key) == null)
				{
					// In case of Microsoft AJAX use another mechanism
					object scriptManager = GetMicrosoftAjaxScriptManager();
					if(scriptManager != null)
					{
						scriptManager.GetType();

						// Only add scripts on AJAX callbacks, in other case it will be done on the top
						if(IsMicrosoftAjaxCallback())
						{
							AjaxUtils.RegisterMicrosoftAjaxStartupScript(scriptManager, page, typeof(Chart), key, stringSerializedItem, false);
						}
					}
                    else
                    {
					    // Add new literal contol with script tag
					    Literal literal = new Literal();
					    literal.Mode = LiteralMode.PassThrough;
					    literal.Text = stringSerializedItem;
					    literal.ID = key;
					    page.Header.Controls.Add(literal);
                    }
				}
				// Set even when the literal already exists or the script went to the script
				// manager, so the form fallback below is used only when there is no server-side
				// head.
				added = true;
			}
			
			
			// In case <head runat=server> tag missing - add script to the form
			if(!added && !page.IsClientScriptBlockRegistered(key))
			{
				page.RegisterClientScriptBlock(key, stringSerializedItem);
			}
		}

		/// <summary>
		/// Common method for registering JScript startup file
		/// </summary>
		/// <param name="page">Reference to the web page</param>
		/// <param name="file">File to register</param>
		internal static void RegisterJScriptStartupFile(Page page, string file)
		{
			string key = "DundasJS-" + file;

			string jScriptTagFormat = "{1}<script type=\"text/javascript\" src=\"{0}\"></script>";
			string jScriptTag = String.Format(jScriptTagFormat, page.ResolveUrl(file), Environment.NewLine);
			// Makes startup scripts
			if(!page.IsStartupScriptRegistered(key))
			{
				// Keyed by file, so each startup script is emitted once per page.
				page.RegisterStartupScript(key, jScriptTag);
			}
		}


		/// <summary>
		/// Registers CSS file
		/// </summary>
		/// <param name="page"></param>
		/// <param name="file"></param>
		internal static void RegisterCSSFile(Page page, string file)
		{
			string key = "DundasCSS-" + file;
			bool added = false;
			string cssTagFormat = "{1}<link href=\"{0}\" type=\"text/css\" rel=\"stylesheet\"/>";
			string cssTag = String.Format(cssTagFormat, page.ResolveUrl(file), Environment.NewLine);
			if(page.Header != null)
			{
				if(page.Header.FindControl(key) == null)
				{
                    if(AjaxUtils.IsMicrosoftAjaxCallback())
                    {
                        // Generate startup script
                        cssTag = cssTag.Replace(Environment.NewLine, " ");
                        // During an ASP.NET AJAX callback the stylesheet is attached by a startup
                        // script that appends a link element to head at run time, instead of by a
                        // header literal.
                        string headerScript = "var link = document.createElement('link'); link.href=\"{0}\"; link.type=\"text/css\"; link.rel=\"stylesheet\"; document.getElementsByTagName('head')[0].appendChild(link);";
                        string script = String.Format(headerScript, page.ResolveUrl(file));
                        AjaxUtils.RegisterMicrosoftAjaxStartupScript(null, page, typeof(Chart), key, script, true);
                    }
                    else
                    {
					    // Add new literal contol with script tag
					    Literal literal = new Literal();
					    literal.Mode = LiteralMode.PassThrough;
					    literal.Text = cssTag;
					    literal.ID = key;
					    page.Header.Controls.Add(literal);
                    }
				}
				added = true;
			}
			
			
			// In case <head runat=server> tag missing - add script to the end of form
			if(!added && !page.IsClientScriptBlockRegistered(key))
			{
				page.RegisterClientScriptBlock(key, cssTag);
			}
		}

        /// <summary>
        /// Registers CSS string in the header
        /// </summary>
        /// <param name="page">web page</param>
        /// <param name="cssBody">css string</param>
		internal static void RegisterCSS(Page page, string cssBody)
		{
			// Identical CSS bodies share a key and are emitted once. Distinct bodies with equal
			// hash codes would also share one.
			string uniqueKey = "DundasCSSHead-" + cssBody.GetHashCode().ToString();

			bool added = false;
			string cssTag = String.Format("{1}<style type=\"text/css\">{1} {0} {1}</style>{1}", cssBody, Environment.NewLine);
			if(page.Header != null)
			{
				if(page.Header.FindControl(uniqueKey) == null)
				{
					// Add new literal contol with script tag
					Literal literal = new Literal();
					literal.Text = cssTag;
					literal.ID = uniqueKey;

					page.Header.Controls.Add(literal);
				}
				added = true;
			}
				
				
			// In case <head runat=server> tag missing - add CSS to the page
			if(!added && !page.IsClientScriptBlockRegistered(uniqueKey))
			{
				page.RegisterClientScriptBlock(uniqueKey, cssTag);
			}
		}


        /// <summary>
        /// Gets color or default
        /// </summary>
        /// <param name="color"></param>
        /// <param name="defaultColor"></param>
        /// <returns></returns>
		internal static Color GetColor(Color color, Color defaultColor)
		{
			// Only Color.Empty is replaced; a transparent color is kept.
			return color == Color.Empty ? defaultColor : color;
		}


		/// <summary>
		/// Gets URL of ajax images
		/// </summary>
		/// <param name="imageName">Image name</param>
		/// <param name="chart">Chart object</param>
		/// <returns></returns>
		internal static string GetAjaxImageUrl(string imageName, Chart chart)
		{
			// Ajax images are resources under the "SourceCode.Ajax.Images::" prefix.
			return (ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::" + imageName, chart));
		}

		/// <summary>
		/// Update CSS style and replaces static images location
		/// </summary>
		/// <param name="s">Toolbar css string</param>
		/// <param name="chart">Chart object</param>
		/// <returns></returns>
		internal static string UpdateToolbarCssLinks(string s, Chart chart)
		{
			using(Page page = new Page())
			{
				// The placeholders use hyphens while the resource names use underscores.
				s = s.Replace("$(button-bg.gif)", GetAjaxImageUrl("button_bg.gif", chart));
				s = s.Replace("$(button-bg-ovr.gif)", GetAjaxImageUrl("button_bg_ovr.gif", chart));
				s = s.Replace("$(header-bg1pc.gif)", GetAjaxImageUrl("header_bg1pc.gif", chart));
				s = s.Replace("$(main-bg.gif)", GetAjaxImageUrl("main_bg.gif", chart));
			}
			return s;
		}


		/// <summary>
		/// Gets JScript tag to preload ajax images.
		/// </summary>
		/// <returns></returns>
        internal static string GetAjaxImageScript(Chart chart)
		{
			// Appended last so the ASP.NET AJAX loader sees the script as loaded. The typeof guard
			// lets it run without that library.
			string microsoftAjaxScript = Environment.NewLine + "if(typeof(Sys)!='undefined') { if (Sys.Application ){ Sys.Application.notifyScriptLoaded(); } }";
			// Each image is preloaded into the bag under its short key, and "_dn" keys hold the
			// "_on" variant.
			string loadImageFormat = Environment.NewLine + " __DundasScrBrImgBag.addImage('{0}','{1}');";

			System.Text.StringBuilder imgCode = new System.Text.StringBuilder();
			imgCode.Append(Environment.NewLine + "function __DundasScrBrImgBagObj() {");
			imgCode.Append(Environment.NewLine + "   this.addImage = function( imageName, imageUrl ) {");
            imgCode.Append(Environment.NewLine + "   var img = new Image(); img.src = imageUrl; this[imageName] = img;");
			imgCode.Append(Environment.NewLine + "   };");
			imgCode.Append(Environment.NewLine + "};");
			imgCode.Append(Environment.NewLine + "var __DundasScrBrImgBag = new __DundasScrBrImgBagObj();");
            imgCode.AppendFormat(loadImageFormat, "btn_rst_dn", GetAjaxImageUrl("reset_zoom_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "btn_rst", GetAjaxImageUrl("reset_zoom.png", chart));
            imgCode.AppendFormat(loadImageFormat, "btn_ner_v_dn", GetAjaxImageUrl("scroll_up_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "btn_ner_v", GetAjaxImageUrl("scroll_up.png", chart));
            imgCode.AppendFormat(loadImageFormat, "btn_far_v_dn", GetAjaxImageUrl("scroll_down_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "btn_far_v", GetAjaxImageUrl("scroll_down.png", chart));
            imgCode.AppendFormat(loadImageFormat, "btn_ner_h_dn", GetAjaxImageUrl("scroll_left_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "btn_ner_h", GetAjaxImageUrl("scroll_left.png", chart));
            imgCode.AppendFormat(loadImageFormat, "btn_far_h_dn", GetAjaxImageUrl("scroll_right_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "btn_far_h", GetAjaxImageUrl("scroll_right.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_ner_h_dn", GetAjaxImageUrl("scrollbar_horz_left_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_ner_h", GetAjaxImageUrl("scrollbar_horz_left.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_mid_h_dn", GetAjaxImageUrl("scrollbar_horz_middle_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_mid_h", GetAjaxImageUrl("scrollbar_horz_middle.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_far_h_dn", GetAjaxImageUrl("scrollbar_horz_right_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_far_h", GetAjaxImageUrl("scrollbar_horz_right.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_bkg_h_dn", GetAjaxImageUrl("scrollbar_horz_stretch_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_bkg_h", GetAjaxImageUrl("scrollbar_horz_stretch.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_ner_v_dn", GetAjaxImageUrl("scrollbar_vert_top_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_ner_v", GetAjaxImageUrl("scrollbar_vert_top.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_mid_v_dn", GetAjaxImageUrl("scrollbar_vert_middle_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_mid_v", GetAjaxImageUrl("scrollbar_vert_middle.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_far_v_dn", GetAjaxImageUrl("scrollbar_vert_bottom_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_far_v", GetAjaxImageUrl("scrollbar_vert_bottom.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_bkg_v_dn", GetAjaxImageUrl("scrollbar_vert_stretch_on.png", chart));
            imgCode.AppendFormat(loadImageFormat, "tmb_bkg_v", GetAjaxImageUrl("scrollbar_vert_stretch.png", chart));
			imgCode.AppendFormat(loadImageFormat, "empty", GetAjaxImageUrl("empty.gif", chart));
			imgCode.AppendFormat(loadImageFormat, "not_rendered", GetAjaxImageUrl("NotRendered.gif", chart));
			imgCode.Append(microsoftAjaxScript);

			return imgCode.ToString();
		}

		/// <summary>
		/// Gets call-back string as sorted list of values
		/// </summary>
		/// <param name="requestString">Request string string</param>
		/// <param name="delimiter">Delimiter string</param>
		/// <returns>Sorted list of field values</returns>
		internal static SortedList GetStringRequestValues(string requestString, string delimiter)
		{
			// Keys are case-insensitive. Each value starts after the first '=', and entries
			// without '=' are skipped. Example: "a=1&b=x=y" with "&" gives a→"1" and b→"x=y". A
			// repeated key throws ArgumentException from SortedList.Add.
			SortedList list = CollectionsUtil.CreateCaseInsensitiveSortedList();

			string[] callbackValues = requestString.Split(new string[]{delimiter}, StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < callbackValues.Length; i++)
			{
				int position = callbackValues[i].IndexOf('=');
				if(position > -1)
				{
					list.Add(callbackValues[i].Substring(0,position), callbackValues[i].Substring(position + 1));
				}
			}

			return list;
		}

		/// <summary>
		/// Returns true in case of the microsoft extenstions AJAX callback
		/// </summary>
		/// <returns></returns>
		internal static bool IsMicrosoftAjaxCallback()
		{
			if(System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Request.Headers["x-microsoftajax"] != null)
			{
				// Microsoft AJAX callback
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets scripts output handled by the control
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		internal static IList GetAjaxControlScripts(Control control)
		{
			ArrayList scripts = new ArrayList();

			// The search is recursive. Only literals whose text starts exactly with "<script"
			// (case-sensitive, no leading whitespace) are collected.
			IList children = AjaxUtils.GetElementsByType(control.Controls, typeof(LiteralControl));
			for(int i = 0; i < children.Count; i++)
			{
				LiteralControl child = children[i] as LiteralControl;
				if(child != null && child.Text.StartsWith("<script"))
				{
					scripts.Add(child.Text);
				}
			}

			return scripts;
		}

		/// <summary>
		/// Gets the Microsoft AJAX script manager of the current page
		/// </summary>
		/// <returns>Script manager or null</returns>
		internal static object GetMicrosoftAjaxScriptManager()
		{
			// A script manager is returned only during an ASP.NET AJAX callback; on a normal
			// request this is always null.
			if(IsMicrosoftAjaxCallback())
			{
				Page page = System.Web.HttpContext.Current.CurrentHandler as Page;	
				if(page != null)
				{
						// Try to find type
						Type scriptManagerType = System.Web.Compilation.BuildManager.GetType("System.Web.UI.ScriptManager", false, true);
						if(scriptManagerType == null)
						{
							// Try to assembly which is being handled
							Assembly pageAssembly = Assembly.GetAssembly(System.Web.HttpContext.Current.CurrentHandler.GetType());
							AssemblyName[] references = pageAssembly.GetReferencedAssemblies();
							foreach(AssemblyName reference in references)
							{
								if(reference.Name == "System.Web.Extensions")
								{
									Assembly extensions = Assembly.Load(reference);
									scriptManagerType = extensions.GetType("System.Web.UI.ScriptManager", false, true);
									break;
								}
							}
						}
					

						if(scriptManagerType != null)
						{
							// The script manager instance is looked up in Page.Items under its
							// Type.
							return page.Items[scriptManagerType];
						}
				}
			}
			return null;
		}

		/// <summary>
		/// Registers startup script with the Microsoft AJAX script manager
		/// </summary>
		/// <returns>True if the script was registered</returns>
		internal static bool RegisterMicrosoftAjaxStartupScript(object scriptManager, Control controlInPage, Type type, string key, string script, bool addScriptTags)
		{
		    // Use pending script manager	(due to Control.Controls issue described in bug 8194)
			if(scriptManager == null)
			{
				scriptManager = AjaxUtils.GetMicrosoftAjaxScriptManager();
			}
			
			// Register script
			if(scriptManager != null)
			{
				try
				{
					Type scriptManagerType = scriptManager.GetType();
                    string methodName = "RegisterStartupScript";

					scriptManagerType.InvokeMember(methodName, 
								System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static, 
								null, null, new object[]{controlInPage, type, key + script.GetHashCode().ToString(), script, addScriptTags});
					return true;
				}
                catch
                {
                    // Failed to call script manager (disable AJAX option, skin files etc)
                    return false;
                }
			}

			return false;
		}

		/// <summary>
		/// Gets control scripts and adds them the scriprt manager
		/// </summary>
		/// <param name="control"></param>
		internal static void StartupScriptControlPostProcess(Control control, Control controlInPage, Type type, string key)
		{
			if(AjaxUtils.IsMicrosoftAjaxCallback())
			{
				// Use pending script manager	(due to Control.Controls issue described in bug 8194)
				object scriptManager = AjaxUtils.GetMicrosoftAjaxScriptManager();
				if(scriptManager != null)
				{
					IList scripts = AjaxUtils.GetAjaxControlScripts(control);
					foreach(string item in scripts)
					{
						AjaxUtils.RegisterMicrosoftAjaxStartupScript(scriptManager, controlInPage, type, key, item, false);
					}
				}
			}
		}


		/// <summary>
		/// Gets children elements of several types
		/// </summary>
		/// <param name="controls"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		internal static IList GetElementsByType(ControlCollection controls, Type type)
		{
			ArrayList list = new ArrayList();
		    // Depth-first: each parent is listed before its descendants, and derived types match
		    // too.
		    foreach(Control child in controls)
		    {
			    if(type.IsInstanceOfType(child))
			    {
				    list.Add(child);
			    }
			    if(child.Controls.Count > 0)
			    {
				    list.AddRange(AjaxUtils.GetElementsByType(child.Controls, type));
			    }
		    }
			return list;
		}

		/// <summary>
		/// Replace special chars in CSS
		/// </summary>
		/// <param name="str">String to replace</param>
		/// <returns></returns>
		internal static string ReplaceSpecialChars(string str)
		{
			// Splitting on an already escaped quote first keeps it from being escaped a second
			// time. For example `a\'b'c` gives `a\\\'b\'c`: the pre-escaped quote becomes an
			// escaped backslash plus an escaped quote, and the bare quote becomes `\'`.
			string[] splitString = str.Split(new string[]{"\\'"}, StringSplitOptions.None);
			System.Text.StringBuilder replacedString = new System.Text.StringBuilder();
			for(int i = 0; i < splitString.Length - 1; i++)
			{
				replacedString.Append(splitString[i].Replace("'","\\'") + "\\\\\\'");
			}
			replacedString.Append(splitString[splitString.Length - 1].Replace("'","\\'"));

			// Raw CR and LF are turned into the two-character escapes `\r` and `\n`, so the result
			// fits on one line of a single-quoted script string.
			return replacedString.ToString().Replace("\r","\\r").Replace("\n","\\n");
		}
        #endregion
	}
}
