using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.Compilation;
using Dundas.Charting.WebControl;
 using Dundas.Charting.WebControl.Ajax;

namespace ChartCommands
{
	/// <summary>
	/// Provides access to different tool methods.
	/// </summary>
	internal class ChartRenderingHelper
	{
		/// <summary>
		/// Bit masks of the serialized data point flags.
		/// </summary>
		private static class BitVectorFlags
		{
			internal const int Empty = 1;
			internal const int Selected = 2;
			internal const int ChartArea = 4;
			internal const int CustomProperties = 8;
		}

		//
        // Methods
        //
		
		/// <summary>
        /// This method helps to notify designer of the property/model changes
        /// </summary>
        /// <param name="control">Web control</param>
        internal static void MarkDesignerDirty(System.Web.UI.Control control)
        {
            // Notify the designer for change of property
            if (control.Site != null)
            {
	            IDesignerHost designerHost = (IDesignerHost)control.Site.GetService(typeof(IDesignerHost));
                if (designerHost != null)
                {
                    ControlDesigner designer = designerHost.GetDesigner(control) as ControlDesigner;
                    if (designer != null)
                    {
                        // check if it's our designer then call special method to invalidata design-time data
                        if (designer is ChartToolbarDesigner)
                        {
                            ((ChartToolbarDesigner)designer).SetDirty();
                        }
                        else if (!designer.IsDirty)
                        {
                            designer.IsDirty = true;
                        }
                    }
                }
            }
        }
		
		/// <summary>
        /// Makes ratio convertion
        /// </summary>
        /// <param name="parent">Parent dimension</param>
        /// <param name="child">Child dimension</param>
        /// <returns>Conversion result</returns>
        internal static RectangleF ScaleRectangleF(RectangleF parent, RectangleF child)
        {
            RectangleF result = RectangleF.Empty;

            result.X = child.X * (parent.Width - 1) / 100f;
            result.Y = child.Y * (parent.Height - 1) / 100f;
            result.Width = child.Width * (parent.Width - 1) / 100f;
            result.Height = child.Height * (parent.Height - 1) / 100f;

            result.Offset(parent.Location);

            return result;
        }
		
		/// <summary>
        /// Makes ratio convertion
        /// </summary>
        /// <param name="parent">Parent dimension</param>
        /// <param name="child">Child dimension</param>
        /// <returns>Conversion result</returns>
        internal static SizeF ScaleSizeF(SizeF parent, SizeF child)
        {
            SizeF result = SizeF.Empty;

            result.Width = child.Width * (parent.Width - 1) / 100f;
            result.Height = child.Height * (parent.Height - 1) / 100f;

            return result;
        }

        /// <summary>
        /// Makes ratio convertion
        /// </summary>
        /// <param name="parent">Parent dimension</param>
        /// <param name="child">Child dimension</param>
        /// <returns>Conversion result</returns>
        internal static RectangleF InverseScaleRectangleF(RectangleF parent, RectangleF child)
        {
            RectangleF result = RectangleF.Empty;

            result.X = child.X * 100f / (parent.Width - 1);
            result.Y = child.Y * 100f / (parent.Height - 1);
            result.Width = child.Width * 100f / (parent.Width - 1);
            result.Height = child.Height * 100f / (parent.Height - 1);

            result.Offset(-parent.X * 100f / (parent.Width - 1), -parent.Y * 100f / (parent.Height - 1));

            return result;
        }

        /// <summary>
        /// Initializes ChartGraphics object associtated with given chart
        /// image.
        /// </summary>
        /// <param name="graphics">Graphics object to draw with.</param>
        /// <param name="chart">Chart being ploted.</param>
        /// <returns>ChartGraphics object.</returns>
        internal static ChartGraphics CreateChartGraphics(Graphics graphics, Chart chart)
        {
            ChartImage image = chart.chartImage;
            // Initialize chart chart graphics helper object
            ChartGraphics result = new ChartGraphics(image.common);
            result.SetPictureSize(image.common.GetWidth(), image.common.GetHeight());
            result.Graphics = graphics;
            result.SetAntiAliasing(image.AntiAliasing);
            result.softShadows = image.SoftShadows;
            result.TextRenderingHint = image.GetTextRenderingHint();


            return result;
        }
		
		/// <summary>
        /// Makes inverted ratio convertion
        /// </summary>
        /// <param name="parent">Parent dimension</param>
        /// <param name="child">Child dimension</param>
        /// <returns>Conversion result</returns>
        public static SizeF InverseScaleSizeF(SizeF parent, SizeF child)
        {
            SizeF result = SizeF.Empty;

            result.Width = child.Width * 100f / (parent.Width - 1);
            result.Height = child.Height * 100f / (parent.Height - 1);

            return result;
        }
		
		/// <summary>
        /// Converts rectangle from RevtangleF into string
        /// </summary>
        /// <param name="rect">Rectangle</param>
        /// <returns>Resulting string</returns>
        internal static string RectangleFToString(RectangleF rect)
        {
            return rect.X.ToString(CultureInfo.InvariantCulture) + "," + rect.Y.ToString(CultureInfo.InvariantCulture) + "," + rect.Width.ToString(CultureInfo.InvariantCulture) + "," + rect.Height.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts rectangle value into RectangleF
        /// </summary>
        /// <param name="rect">Rectangle value as string</param>
        /// <returns>RectangleF value</returns>
        internal static RectangleF ParseRectangleF(string rect)
        {
            RectangleF result = RectangleF.Empty;
            string[] val = rect.Split(',');
            result.X = float.Parse(val[0], CultureInfo.InvariantCulture);
            result.Y = float.Parse(val[1], CultureInfo.InvariantCulture);
            result.Width = float.Parse(val[2], CultureInfo.InvariantCulture);
            result.Height = float.Parse(val[3], CultureInfo.InvariantCulture);
            return result;
        }

        /// <summary>
        /// Converts rectangle from RevtangleF into string
        /// </summary>
        /// <param name="rect">Rectangle</param>
        /// <returns>Resulting string</returns>
        internal static string RectangleToString(Rectangle rect)
        {
            return rect.X.ToString(CultureInfo.InvariantCulture) + "," + rect.Y.ToString(CultureInfo.InvariantCulture) + "," + rect.Width.ToString(CultureInfo.InvariantCulture) + "," + rect.Height.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts rectangle value into Rectangle
        /// </summary>
        /// <param name="rect">Rectangle value as string</param>
        /// <returns>RectangleF value</returns>
        internal static Rectangle ParseRectangle(string rect)
        {
            Rectangle result = Rectangle.Empty;
            string[] val = rect.Split(',');
            result.X = int.Parse(val[0], CultureInfo.InvariantCulture);
            result.Y = int.Parse(val[1], CultureInfo.InvariantCulture);
            result.Width = int.Parse(val[2], CultureInfo.InvariantCulture);
            result.Height = int.Parse(val[3], CultureInfo.InvariantCulture);
            return result;
        }
		
		/// <summary>
        /// Serializes all points collections into the binary array.
        /// </summary>
        /// <param name="chart">Chart instance with data points.</param>
        /// <returns>Byte array.</returns>
        internal static byte[] SerializeChartSeries(Chart chart)
        {
	        byte[] bytes;

            using (MemoryStream memStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memStream);

                // Save number of series
                writer.Write(chart.Series.Count);

                // Save each series
                foreach (Series ser in chart.Series)
                {
                    // Save series name
                    writer.Write(ser.Name);

                    // Save series points
                    WriteDataPoints(ser.Points, writer);
                }
                bytes = memStream.ToArray();
            }
           
            return bytes;
        }

        /// <summary>
        /// DeSerializes chart data points.
        /// </summary>
        /// <param name="chart">Chart instance to be populated with data points.</param>
        /// <param name="data">Serialized data.</param>
        internal static void DeserializeChartSeries(Chart chart, byte[] data)
        {
            using (MemoryStream memStream = new MemoryStream(data))
            {
                BinaryReader reader = new BinaryReader(memStream);

                // Load number of series
                int seriesCount = reader.ReadInt32();
                for (int seriesIndex = 0; seriesIndex < seriesCount; seriesIndex++)
                {
                    // Load series name
                    string seriesName = reader.ReadString();
                    Series ser = new Series();

                    if (chart.Series.GetIndex(seriesName) != -1)
                    {
                        ser = chart.Series[seriesName];
                    }
                    else if(!chart.SuppressExceptions)
                    {
                        throw new MissingMemberException("DeSerialize failed. No series with the name " + seriesName + " was found in the chart. Ensure series names are valid.");
                    }
                    
                    // Load series points
                    ReadDataPoints(ser.Points, reader);
                }
            }
        }

        /// <summary>
        /// DeSerializes point collection from the binary reader.
        /// </summary>
        /// <param name="collection">Point collection</param>
        /// <param name="reader">Binary reader</param>
        internal static void ReadDataPoints(DataPointCollection collection, BinaryReader reader)
        {
            collection.Clear();
            // Load number of points
            int pointsCount = reader.ReadInt32();
            for (int pointIndex = 0; pointIndex < pointsCount; pointIndex++)
            {
                // Load each point
                collection.Add(ReadDataPoint(reader));
            }
        }

        /// <summary>
        /// Serializes all point collections into the binary array.
        /// </summary>
        /// <param name="collection">Point collection</param>
        /// <param name="writer">Binary writer</param>
        internal static void WriteDataPoints(DataPointCollection collection, BinaryWriter writer)
        {
            int count = collection.Count;
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                WriteDataPoint((DataPoint)collection.items[i], writer);
            }
        }

        /// <summary>
        /// DeSerializes point
        /// </summary>
        /// <param name="reader">binary reader</param>
        /// <returns>DataPoint object</returns>
        internal static DataPoint ReadDataPoint(BinaryReader reader)
        {
            DataPoint point = new DataPoint();

            // XValue
            point.XValue = reader.ReadDouble();

            // YValues
            double[] yValues = new double[reader.ReadInt32()];
            int yValueIndex;
            for (yValueIndex = 0; yValueIndex < yValues.Length; yValueIndex++)
            {
                yValues[yValueIndex] = reader.ReadDouble();
            }
            point.YValues = yValues;

            // Create bit vector to save boolean flags
            BitVector32 bitVector = new BitVector32(reader.ReadInt32());

            point.emptyPoint = bitVector[BitVectorFlags.Empty];
            point.selectedPoint = bitVector[BitVectorFlags.Selected];
            point.chartAreaPoint = bitVector[BitVectorFlags.ChartArea];

            // Load custom properties
            if (bitVector[BitVectorFlags.CustomProperties])
            {
                ObjectStateFormatter stateFormatter = new ObjectStateFormatter();
                point.properties = (Hashtable)stateFormatter.Deserialize(reader.BaseStream);
            }

            return point;
        }

        /// <summary>
        /// Serializes point
        /// </summary>
        /// <param name="point">Point to serialize</param>
        /// <param name="writer">binary writer</param>
        internal static void WriteDataPoint(DataPoint point, BinaryWriter writer)
        {
            // XValue
            writer.Write(point.XValue);

            // YValues
            double[] yValues = point.YValues;
            writer.Write(yValues.Length);
            int yValueIndex;
            for (yValueIndex = 0; yValueIndex < yValues.Length; yValueIndex++)
            {
                writer.Write(yValues[yValueIndex]);
            }
            // Create bit vector to save boolean flags
            BitVector32 bitVector = new BitVector32();
            bitVector[BitVectorFlags.Empty] = point.emptyPoint;
            bitVector[BitVectorFlags.Selected] = point.selectedPoint;
            bitVector[BitVectorFlags.ChartArea] = point.chartAreaPoint;
            bitVector[BitVectorFlags.CustomProperties] = point.properties.Count > 0;

            writer.Write(bitVector.Data);

            // Save custom property list
            if (bitVector[BitVectorFlags.CustomProperties])
            {
                ObjectStateFormatter stateFormatter = new ObjectStateFormatter();
                stateFormatter.Serialize(writer.BaseStream, point.properties);
            }

        }

        /// <summary>
        /// Converts (Red, Green, Blue) data to the #RRGGBB format.
        /// </summary>
        /// <param name="color">Color value.</param>
        /// <returns>Color in the string format #RRGGBB.</returns>
        internal static string ColorToString(Color color)
        {
            if (color.IsEmpty)
            {
                return "";
            }
            else
            {
                return "#" + color.R.ToString("x2", null) + color.G.ToString("x2", null) + color.B.ToString("x2", null);
            }
        }

        /// <summary>
        /// Converts from the HTML color text format #RRGGBB to color data.
        /// </summary>
        /// <param name="colorText">Text string.</param>
        /// <returns>Color value.</returns>
        internal static Color ParseHexColor(string colorText)
        {
            if (colorText != null && colorText.Length > 0 && colorText[0] == '#' && colorText.Length == "#000000".Length)
            {
                return Color.FromArgb(
                    System.Convert.ToInt32(colorText.Substring(1, 2), 16),
                    System.Convert.ToInt32(colorText.Substring(3, 2), 16),
                    System.Convert.ToInt32(colorText.Substring(5, 2), 16));
            }
            return Color.Empty;
        }

        /// <summary>
        /// Converts (Red, Green, Blue) data to the RRGGBB format.
        /// </summary>
        /// <param name="color">Color value.</param>
        /// <returns>Color in the string format RRGGBB.</returns>
        internal static string ColorToHexDigits(Color color)
        {
            if (color.IsEmpty)
            {
                return "";
            }
            else
            {
                byte red = color.R;
                return red.ToString("x2", null) + color.G.ToString("x2", null) + color.B.ToString("x2", null);
            }
        }

        /// <summary>
        /// Converts from the HTML color text format RRGGBB to color data.
        /// </summary>
        /// <param name="colorText">Text string.</param>
        /// <returns>Color value.</returns>
        internal static Color ParseHexColorDigits(string colorText)
        {
            if (colorText != null && colorText.Length > 0 
                && colorText.Length == "000000".Length)
            {
                return Color.FromArgb(
                    System.Convert.ToInt32(colorText.Substring(0, 2), 16),
                    System.Convert.ToInt32(colorText.Substring(2, 2), 16),
                    System.Convert.ToInt32(colorText.Substring(4, 2), 16));
            }
            return Color.Empty;
        }

        /// <summary>
        /// Serializes custom labels of all chart area axes into the binary array.
        /// </summary>
        /// <param name="chart">Chart instance with chart areas.</param>
        /// <returns>Byte array.</returns>
        internal static byte[] SerializeChartAreaAxes(Chart chart)
        {
            byte[] bytes;
            using (MemoryStream memStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memStream);

                // Save number of areas
                writer.Write(chart.ChartAreas.Count);

                // Save each area
                foreach (ChartArea ca in chart.ChartAreas)
                {
                    // Save area name
                    writer.Write(ca.Name);

                    // Save axes
                    foreach (Axis axis in ca.Axes)
                    {
                        // Save custom labels
                        WriteCustomLabels(axis.CustomLabels, writer);
                    }
                }
                bytes = memStream.ToArray();
            }
            return bytes;
        }

        internal static void WriteCustomLabels(CustomLabelsCollection collection, BinaryWriter writer)
        {
            // Save number of labels
            int pointsCount = collection.Count;
            writer.Write(pointsCount);
            for (int pointIndex = 0; pointIndex < pointsCount; pointIndex++)
            {
                // Save each label
                WriteCustomLabel(collection[pointIndex], writer);
            }
        }

        /// <summary>
        /// Serializes custom label.
        /// </summary>
        /// <param name="label">Label to serialize</param>
        /// <param name="writer">Binary writer</param>
        internal static void WriteCustomLabel(CustomLabel label, BinaryWriter writer)
        {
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
        /// DeSerializes custom labels of all chart area axes.
        /// </summary>
        /// <param name="chart">Chart instance to be populated with custom labels.</param>
        /// <param name="data">Serialized data.</param>
        internal static void DeserializeChartAreaAxes(Chart chart, byte[] data)
        {
            using (MemoryStream memStream = new MemoryStream(data))
            {
                BinaryReader reader = new BinaryReader(memStream);

                // Load number of areas
                int areaCount = reader.ReadInt32();
                for (int areaIndex = 0; areaIndex < areaCount; areaIndex++)
                {
                    // Load area name
                    string areaName = reader.ReadString();
                    ChartArea ca = chart.ChartAreas[areaName];

                    // Load axex
                    foreach (Axis axis in ca.Axes)
                    {
                        // Load custom labels
                        ReadCustomLabels(axis.CustomLabels, reader);
                    }
                }
            }

        }

        /// <summary>
        /// DeSerializes custom labels
        /// </summary>
        /// <param name="collection">Labels collection</param>
        /// <param name="reader">binary reader</param>	
        internal static void ReadCustomLabels(CustomLabelsCollection collection, BinaryReader reader)
        {
            collection.Clear();
            // Load number of labels
            int pointsCount = reader.ReadInt32();
            for (int pointIndex = 0; pointIndex < pointsCount; pointIndex++)
            {
                // Load each label
                collection.Add(ReadCustomLabel(reader));
            }
        }

        /// <summary>
        /// DeSerializes custom label
        /// </summary>
        /// <param name="reader">binary reader</param>
        /// <returns>CustomLabel object</returns>
        internal static CustomLabel ReadCustomLabel(BinaryReader reader)
        {
            CustomLabel label = new CustomLabel();

            label.From = reader.ReadDouble();
            label.To = reader.ReadDouble();
            label.Name = reader.ReadString();
            label.Text = reader.ReadString();
            label.RowIndex = reader.ReadInt32();
            label.Row = (LabelRow)Enum.Parse(typeof(LabelRow), reader.ReadString());
            label.ToolTip = reader.ReadString();
            label.MapAreaAttributes = reader.ReadString();
            label.GridTick = (GridTick)Enum.Parse(typeof(GridTick), reader.ReadString());
            label.Href = reader.ReadString();
            label.LabelMark = (LabelMark)Enum.Parse(typeof(LabelMark), reader.ReadString());
            label.MarkColor = ParseHexColor(reader.ReadString());
            label.TextColor = ParseHexColor(reader.ReadString());
            label.Image = reader.ReadString();
            label.ImageHref = reader.ReadString();
            label.ImageTranspColor = ParseHexColor(reader.ReadString());
            label.ImageMapAreaAttributes = reader.ReadString();
            return label;
        }

        /// <summary>
        /// This method serializes the object using a LosFormatter 
        /// to a string and returns the string.
        /// </summary>
        internal static string SerializeWithLosFormatter(object obj)
        {
	        System.Web.UI.LosFormatter formatter = new System.Web.UI.LosFormatter();
            string serializedData = "";
            using (StringWriter stringWriter = new StringWriter())
            {
                formatter.Serialize(stringWriter, obj);
                serializedData = stringWriter.ToString();
            }
	        return serializedData;
        }

        /// <summary>
        /// This method deserializes the object from the string
        /// using a LosFormatter.
        /// </summary>
        internal static object DeserializeWithLosFormatter(string state)
        {
            System.Web.UI.LosFormatter formatter = new System.Web.UI.LosFormatter();
	        return formatter.Deserialize(state);
        }

        /// <summary>
        /// Saves object in the string using binary serializer.
        /// </summary>
        /// <param name="obj">Serialized object.</param>
        /// <returns>Serialized object.</returns>
        internal static string SerializeToBase64Binary(object obj)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter stateFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                stateFormatter.Serialize(memStream, obj);
                return Convert.ToBase64String(memStream.ToArray());
            }
        }

        /// <summary>
        /// Restores the object from the serialized string.
        /// </summary>
        /// <param name="state">Serialized object.</param>
        /// <returns>Deserialized object.</returns>
        internal static object DeserializeFromBase64Binary(string state)
        {
            byte[] memArray = Convert.FromBase64String(state);
            using (MemoryStream memStream = new MemoryStream(memArray))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter stateFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                return stateFormatter.Deserialize(memStream);
            }
        }

        /// <summary>
        /// Converts from X,Y to X2,Y2 or vice version.
        /// </summary>
        /// <param name="axis">Source axis.</param>
        /// <returns>Converted axis.</returns>
        internal static Axis GetOppositeAxis(Axis axis)
        {
            if (axis.chartArea != null)
            {
                switch (axis.Type)
                {
                    case AxisName.X:
                        return axis.chartArea.AxisX2;

                    case AxisName.Y:
                        return axis.chartArea.AxisY2;

                    case AxisName.X2:
                        return axis.chartArea.AxisX;

                    case AxisName.Y2:
                        return axis.chartArea.AxisY;
                    default:
                        return null;
                }
            }
            return null;
        }
		
        /// <summary>
        /// Calculates and initializes the chart size, axis positions etc.
        /// </summary>
        /// <param name="chart">Chart instance.</param>
        /// <param name="sizeOnly">Forces the calculation even when all chart area positions are set.</param>
        internal static void RenderChartAreas(Chart chart, bool sizeOnly)
        {
            // Check if any chart area position is empty
            bool emptyPosition = false;
            foreach (ChartArea ca in chart.ChartAreas)
            {
                if (ca.GetPosition().ToRectangleF().IsEmpty)
                {
                    emptyPosition = true;
                    break;
                }
            }

            if (emptyPosition || sizeOnly)
            {
                // Create temp. bitmap and graphics
                using (Bitmap tempBitmap = new Bitmap(1, 1))
                {
                    using (Graphics g = Graphics.FromImage(tempBitmap))
                    {
                        // Create chart graphics
                        ChartGraphics chartGraph = CreateChartGraphics(g, chart);
                        bool is3D = false;

                        // Initialize chart image new chart graphics.
                        using (IDisposable newObject = chart.chartImage.common.graph)
                        {
                            chart.chartImage.common.graph = chartGraph;
                        }
                        chart.chartImage.chartGraph = chartGraph;

                        foreach (ChartArea area in chart.ChartAreas)
                        {
                            if (area.Visible)
                            {
                                // Reset existing axis scale settings
                                area.ResetAxes();

                                // Calculate Axis and Chart Area size
                                area.CalculateAreaSize();

                                // Contollers now know their positions
                                area.PlaceControllers();
                                if (area.Area3DStyle.Enable3D && !area.isCircularArea)
                                {
                                    is3D = true;
                                }
                            }
                        }

                        // Auto-fit chart areas into the chart picure size
                        chart.chartImage.Resize(chartGraph, is3D);

                        // 3D perspective calculation
                        foreach (ChartArea area in chart.ChartAreas)
                        {
                            if (area.Area3DStyle.Enable3D
                                && !area.isCircularArea
                                && area.Visible)
                            {
                                area.Calculate3DPerspective(chartGraph);
                                area.PlaceControllers();
                            }
                        }

                        // Chart size/position is changed because of 3D rotation.
                        if (is3D)
                        {
                            chart.chartImage.Resize(chartGraph);
                        }

                        // Initialize all chart and chart areas controllers
                        foreach (ChartArea area in chart.ChartAreas)
                        {
                            if (area.Visible)
                            {
                                area.InitializeControllers();
                                area.RecalculateControllers();
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
        /// Helps to register CSS styles when they are using in controls
        /// </summary>
        /// <param name="control">Web control</param>
        internal static void ApplyDefaultCssClass(System.Web.UI.Control control)
        {
            // Register class on controls
            if (control is System.Web.UI.HtmlControls.HtmlControl)
            {
                System.Web.UI.HtmlControls.HtmlControl htmlControl = (System.Web.UI.HtmlControls.HtmlControl)control;
                if (String.IsNullOrEmpty(htmlControl.Attributes["class"]))
                {
                    htmlControl.Attributes["class"] = "DunWebChartStyles";
                }
            }
            else if (control is System.Web.UI.WebControls.WebControl)
            {
                System.Web.UI.WebControls.WebControl webControl = (System.Web.UI.WebControls.WebControl)control;
                if (String.IsNullOrEmpty(webControl.CssClass))
                {
                    webControl.CssClass = "DunWebChartStyles";
                }
            }

            // Scan all child containers
            if (control.Controls.Count > 0)
            {
                for (int i = 0; i < control.Controls.Count; i++)
                {
                    ApplyDefaultCssClass(control.Controls[i]);
                }
            }
        }
        
        internal static System.Drawing.Imaging.ImageFormat ToImageFormat(Dundas.Charting.WebControl.ChartImageType type)
        {
            System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Png;
            Dundas.Charting.WebControl.ChartImageType imageType = type;
            switch (imageType)
            {
                case Dundas.Charting.WebControl.ChartImageType.Bmp:
                    imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
                case Dundas.Charting.WebControl.ChartImageType.Jpeg:
                    imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case Dundas.Charting.WebControl.ChartImageType.Png:
                    imageFormat = System.Drawing.Imaging.ImageFormat.Png;
                    break;
            }

            return imageFormat;
        }

        /// <summary>
        /// Returns offset (x, y) for the given skin.
        /// </summary>
        /// <param name="skin">Border skin name</param>
        /// <returns>(x, y) offset for the skin</returns>
        internal static System.Drawing.Point GetBorderSkinOffsetY(Dundas.Charting.WebControl.BorderSkinStyle skin)
        {
            System.Drawing.Point skinOffset = new System.Drawing.Point(0, 4);
            string skinStyleName = skin.ToString();
            if (skinStyleName.StartsWith("FrameThin1"))
            {
                skinOffset.Y = 3;
            }
            else if (skinStyleName.StartsWith("Emboss"))
            {
                skinOffset.Y = 3;
            }
            else if (skinStyleName.StartsWith("FrameTitle"))
            {
                skinOffset.Y = 3;
            }
            return skinOffset;
        }

        /// <summary>
        /// Returns shadow image offset (x, y) for the given skin.
        /// </summary>
        /// <param name="skin">Border skin name</param>
        /// <returns>(x, y) offset for the skin</returns>
        internal static System.Drawing.Point GetBorderSkinOffsetX(Dundas.Charting.WebControl.BorderSkinStyle skin)
        {
            System.Drawing.Point shadowOffset = new System.Drawing.Point(0, 0);
            string skinStyleName = skin.ToString();
            if (!skinStyleName.StartsWith("Emboss") && !skinStyleName.StartsWith("FrameTitle"))
            {
                shadowOffset.X = -6;
            }
            return shadowOffset;
        }

        /// <summary>
        /// Constructs a new web image object and initializes it's property.
        /// </summary>
        /// <returns>Web image to be used.</returns>
        internal static System.Web.UI.WebControls.Image CreateEmptyImage()
        {
            System.Web.UI.WebControls.Image image = new System.Web.UI.WebControls.Image();
            image.GenerateEmptyAlternateText = true;
            return image;
        }


        /// <summary>
        /// Saves specified image into the specified file.
        /// </summary>
        /// <param name="image">Image to be saved.</param>
        /// <param name="filename">File name to save the image in.</param>
        internal static void SaveFileIfNeeded(byte[] image, string filename)
        {
            if (!File.Exists(filename) ||
                    (Dundas.Charting.WebControl.ChartHttpHandler.ShouldOverwriteFiles()))
            {
                try
                {
                    // Create a file
                    using (FileStream fileStream = File.Create(filename))
                    {
                        fileStream.Write(image, 0, image.Length);
                    }
                }
                catch (IOException exc)
                {
                    throw exc;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Adds the terminating backslash to the path if it was missing.
        /// </summary>
        /// <param name="path">Path</param>
        /// <returns>Path containing terminating backslash</returns>
        internal static string EnsureTrailingSeparator(string path)
        {

            if (path.Length == 0)
            {
                return path;
            }

            // Add the directory backslash
            if (path.EndsWith("\\") || path.EndsWith("/") )
            {
                return path;
            }

            return path + "\\";
        }

        /// <summary>
        /// Adds the terminating backslash to the path if it was missing. 
        /// Corrects the backslashes for the web format (back slashes are used)
        /// </summary>
        /// <param name="path">Path</param>
        /// <returns>Path containing terminating backslash</returns>
        internal static string NormalizeTrailingSeparator(string path)
        {

            if (path.Length == 0)
            {
                return path;
            }

            // Add the directory backslash
            if (path.EndsWith("\\") || path.EndsWith("/"))
            {
                return path;
            }
            return path.Replace(@"\", @"/") + "/";
        }



        /// <summary>
        /// Concatenates strings in the string array using format
        /// </summary>
        /// <param name="val">Source array</param>
        /// <param name="separator">Separator</param>
        /// <returns></returns>
        internal static string JoinSeriesChartTypes(SeriesChartType[] val, string separator)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < val.Length; i++)
            {
                sb.Append(val[i].ToString());
                if (i < val.Length - 1)
                {
                    sb.Append(separator);
                }
            }

            return sb.ToString();
        }

        
        /// <summary>
        /// Concatenates strings in the string array using format
        /// </summary>
        /// <param name="val">Source array</param>
        /// <param name="separator">Separator</param>
        /// <returns></returns>
        internal static string JoinObjects(object[] val, string separator)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < val.Length; i++)
            {
                sb.Append(val[i].ToString());
                if (i < val.Length - 1)
                {
                    sb.Append(separator);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts string value into the integer
        /// </summary>
        /// <param name="str">String value</param>
        /// <returns>Integer value or -1 if something goes wrong</returns>
        internal static int ParseIntOrDefault(string str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                try
                {
                    return int.Parse(str, CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }

            return -1;
        }

        /// <summary>
        /// Converts string value into the double
        /// </summary>
        /// <param name="str">String value</param>
        /// <returns>Double value or double.NaN if something goes wrong</returns>
        internal static double ParseDoubleOrNaN(string str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                try
                {
                    return double.Parse(str, CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }

            return double.NaN;
        }

        /// <summary>
		/// Current context is preview perspective
		/// user agent is PHP related
		/// </summary>
		/// <returns>Is design time/ Preview perspective</returns>
		internal static bool IsInternetExplorerOrNoContext()
        {
            if (System.Web.HttpContext.Current == null)
            {
                return true;
            }

            // Check if we are in design perspective
            if (System.Web.HttpContext.Current != null
                && System.Web.HttpContext.Current.Request.Browser.Browser == "PHP")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indicates if browser supports PixelLeft/Top
        /// </summary>
        /// <returns>Is supported</returns>
        internal static bool SupportsModernRendering()
        {
            if (IsInternetExplorerOrNoContext()
                && System.Web.HttpContext.Current != null
                && System.Web.HttpContext.Current.Request.Browser.MajorVersion < 7)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates script function call with 3 parameters
        /// </summary>
        /// <param name="controlId">Control ID</param>
        /// <param name="toolName">Name of the state</param>
        /// <param name="isMapTool">Defines if event is map event</param>
        /// <param name="position">Mouse position</param>
        /// <returns></returns>
        internal static string FormatHotRegionScript(string controlId, string toolName, bool isMapTool,  System.Drawing.Point position)
        {
            return string.Format("{0}_OnChartMouseEvent('{1}',{2}, {3} , {4});",
                    controlId,
                    toolName,
                    isMapTool ? "true" : "false",
                    position.X,
                    position.Y);
        }

        /// <summary>
        /// Register a JavaScript using callback for the chart.
        /// </summary>
        internal static string BuildCallbackScript(Dundas.Charting.WebControl.Chart chart, string command)
        {

            return string.Format
                    (

                @"
function DoCallback(data){{
    return {0}_DoCallback('{1}=' + escape(data));
}}
",
                chart.UniqueID,
                ChartCallbackManager.CommandPrefix
                + command.Replace("'", "\\'")
                    );
        }

        /// <summary>
        /// Joins the docking with the alignment as Near, Center or Far (left/right turned to near/far)
        /// </summary>
        /// <param name="main">Docking</param>
        /// <param name="otherCssPropertyName">Alignment</param>
        /// <returns>Docking and alignment, e.g. Top_Near</returns>
        internal static string AdjustDockingValue(string main, string otherCssPropertyName)
        {
            if (otherCssPropertyName.EndsWith("Left"))
            {
                otherCssPropertyName = "Left" == main ? "Far" : "Near";
            }
            if (otherCssPropertyName.EndsWith("Right"))
            {
                otherCssPropertyName = "Left" == main ? "Near" : "Far";
            }
            if (otherCssPropertyName.EndsWith("Center"))
            {
                otherCssPropertyName = "Center";
            }

            return main + "_" + otherCssPropertyName;
        }

        /// <summary>
        /// Converts the from strings into docking values
        /// </summary>
        /// <param name="parts">Strings to convert</param>
        /// <param name="docking">Docking value</param>
        /// <param name="anchor">Anchor value</param>
        internal static void ParseDockingAlignment(string[] parts, out Dundas.Charting.WebControl.Docking docking, out ContentAlignment anchor)
        {
            docking = (Docking)Enum.Parse(typeof(Docking), parts[0], true);
            string anchorString = parts[1];
            if (docking == Docking.Left)
            {
                anchorString = anchorString.Replace("Far", "Left").Replace("Near", "Right");
            }
            else
            {
                anchorString = anchorString.Replace("Far", "Right").Replace("Near", "Left");
            }

            anchor = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), "Middle" + anchorString, true);
        }

        /// <summary>
        /// Converts the from strings into legend docking values
        /// </summary>
        /// <param name="parts">Strings to convert</param>
        /// <param name="docking">Legend docking value</param>
        /// <param name="anchor">Legend anchor value</param>
        internal static void ParseLegendDocking(string[] parts, out Dundas.Charting.WebControl.LegendDocking docking, out StringAlignment anchor)
        {
            docking = (LegendDocking)Enum.Parse(typeof(LegendDocking), parts[0], true);
            string anchorString = parts[1];
            anchor = (StringAlignment)Enum.Parse(typeof(StringAlignment), anchorString, true);
        }

        /// <summary>
        /// Invoke property for given name
        /// </summary>
        /// <param name="obj">Invoked object</param>
        /// <param name="propertyName">Property name</param>
        /// <returns>null or invoke result</returns>
        internal static object GetPropertyValue(object obj, string propertyName)
        {
            PropertyInfo propInfo = obj.GetType().GetProperty(propertyName);
            if (propInfo != null)
            {
                return propInfo.GetValue(obj, null);
            }
            return null;
        }

        /// <summary>
        /// Set property
        /// </summary>
        /// <param name="obj">Invoked object</param>
        /// <param name="propertyName">Property name</param>
        /// <param name="value">Property value</param>
        internal static void SetPropertyValue(object obj, string propertyName, object value)
        {
            PropertyInfo propInfo = obj.GetType().GetProperty(propertyName);
            if (propInfo != null)
            {
                propInfo.SetValue(obj, value, null);
            }
        }

        /// <summary>
        /// Finds a control by using control's name
        /// </summary>
        /// <param name="parent">Form control</param>
        /// <param name="name">Control's Name</param>
        /// <returns>Control</returns>
        internal static object FindControlOrField(System.Web.UI.Control parent, string name)
        {
            if (name != null && name.Length > 0)
            {
                // Find control on the web perspecrive
                object target = parent.FindControl(name);
                if (target != null)
                {
                    return target;
                }

                // Find control using designtime filed
                Type type = parent.GetType();
                FieldInfo info = type.GetField(name, BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    return info.GetValue(parent);
                }
            }

            return null;
        }

        
		/// <summary>
        /// Helps to remove CSS styles on done work
        /// </summary>
        /// <param name="control">Control</param>
        /// <param name="visible">Visibility of the control</param>
        internal static void ToggleWebControlStyle(System.Web.UI.WebControls.WebControl control, bool visible)
        {
	        
	        if (control != null)
            {
	            if( visible ) {
		            // Force to use overflow visible (to call mouse over tip properly)
			        if ( ChartRenderingHelper.IsInternetExplorerOrNoContext() ) {
				        // Use OverFlow for IE since it does not allow visibility.
				        control.Attributes.CssStyle["overflow"] = "visible";
				        // Use visibility for PHP
				        control.Attributes.CssStyle["visibility"] = "inherit";	
			        }	            
		            else {
			            // Use visibility for IE & FireFox
				        control.Attributes.CssStyle["visibility"] = "inherit";
			            control.Attributes.CssStyle["_visibility"] = "inherit";
		            }
		            // Add loading class
		            if( control.Attributes["class"] != "cwChartControl_Loading") {
			            control.Attributes["class"] = "cwChartControl_Loading " + control.Attributes["class"];
		            }
		            else {
			            control.Attributes["class"] = "cwChartControl_Loading";
		            }
	            }
	            else {
		            // Use visibility for IE & FireFox
		            control.Attributes.CssStyle.Remove("visibility");
		            control.Attributes.CssStyle.Remove("_visibility");
		            // Use OverFlow for IE since it does not allow visibility.
		            control.Attributes.CssStyle.Remove("overflow");
		            // Use visibility for PHP
		            control.Attributes.CssStyle.Remove("visibility");
	            }
            }
        }
		
		/// <summary>
        /// Registers JavaScript handler.
        /// </summary>
        /// <param name="page">Page.</param>
        /// <param name="url">Url of the script file.</param>
        internal static void RegisterStyleScript(System.Web.UI.Page page, string url)
        {
	        // Javascript key
	        System.String javaScriptKey = "ASPJavascriptFile" + url;

	        bool registered = false;


	        // Get full file name and register javascript file
	        System.String includeScript = String.Format(@"<script type=""text/javascript"" src=""{0}""></script>" + Environment.NewLine, page.ResolveUrl(url));	
            if (page.Header != null)
            {
                if( page.Header.FindControl(javaScriptKey) == null ) {
	                // Register file only once.
	                object globalResItems = ChartRenderingHelper.GetCallbackHandlerInstance();
	                if( globalResItems != null) {
		                bool localization = IsAjaxRequest();
		                if( localization ) {
			                InvokeCallbackMethod(globalResItems, page, typeof( Dundas.Charting.WebControl.Chart ), javaScriptKey, includeScript, false );
		                }
	                }
	                else {
	                    // Add literal control to the <head> before <form> element
		                Literal includeObj = new Literal();
		                includeObj.Mode = LiteralMode.PassThrough;
		                includeObj.Text = includeScript;
		                includeObj.ID = javaScriptKey;
		                page.Header.Controls.Add(includeObj);
	                }
                }
	            registered = true;
            }
	        // Register as a client script block
	        if(!registered && !page.IsClientScriptBlockRegistered(javaScriptKey))
            {
                page.RegisterClientScriptBlock(javaScriptKey, includeScript);
            }

        }

        /// <summary>
        /// Registers JavaScript startup script.
        /// </summary>
        /// <param name="page">Page.</param>
        /// <param name="url">Url of the script file.</param>
        internal static void RegisterStartupScriptBlock(System.Web.UI.Page page, string url)
        {
	        // Javascript key
	        System.String javaScriptKey = "ASPJavascriptFileStartup" + url;

	        // Get full file name and register javascript file
	        System.String includeScript = String.Format(@"<script type=""text/javascript"" src=""{0}""></script>" + Environment.NewLine, page.ResolveUrl(url));	
            if (!page.IsStartupScriptRegistered(javaScriptKey))
            {
	            // Register file only once.
                page.RegisterStartupScript(javaScriptKey, includeScript);
            }
        }
		
		/// <summary>
        /// Registers JavaScript startup script.
        /// </summary>
        /// <param name="page">Page.</param>
        /// <param name="url">Url of the script file.</param>
        internal static void RegisterPageScript(System.Web.UI.Page page, string url)
        {
	        // Javascript key
	        System.String javaScriptKey = "ASPJavascriptFileAtBodyTag" + url;
	        bool registered = false;
	        // Get full file name and register javascript file
	        System.String includeScript = String.Format(@"<script type=""text/javascript"" src=""{0}""></script>" + Environment.NewLine, page.ResolveUrl(url));	
	        if (page.Header != null)
            {
                if( page.Header.FindControl(javaScriptKey) == null ) {
		            if( IsAjaxRequest() ) {
			            // Replace line breaker
			            includeScript =	includeScript.Replace(Environment.NewLine, "\n");
			            string script = 
                            String.Format(@"<script type=""text/javascript"">
var scriptTag = document.createElement('script');
document.getElementsByTagName('head')[0].appendChild(scriptTag);
scriptTag.setAttribute('type','text/javascript');
scriptTag.setAttribute('src','{0}');
</script>", page.ResolveUrl(url));	

                        InvokeCallbackMethod(
				            null,
				            page,
				            typeof( Dundas.Charting.WebControl.Chart ),
				            javaScriptKey,
				            script,
				            true);
		            }
		            else {
			            Literal includeObj = new Literal();
			            includeObj.Mode = LiteralMode.PassThrough;
			            includeObj.Text = includeScript;
			            includeObj.ID = javaScriptKey;
			            page.Header.Controls.Add(includeObj);
		            }
	            }
	            registered = true;
            }
	        // Register as a client script block
	        if(!registered && !page.IsClientScriptBlockRegistered(javaScriptKey))
            {
                page.RegisterClientScriptBlock(javaScriptKey, includeScript);
            }
		}
				
		/// <summary>
        /// Registers JavaScript block.
        /// </summary>
        /// <param name="page">Page.</param>
        /// <param name="script">Script code to register.</param>
        internal static void RegisterHashedClientScript(System.Web.UI.Page page, string script)
        {
	        // Javascript key
	        System.String javaScriptKey = "ASPJavascriptBlock" + script.GetHashCode().ToString();

            bool registered = false;

	        // Get full file name and register javascript file
	        System.String scriptBlock = String.Format(@"<script type=""text/javascript"">" + Environment.NewLine + "<!--" + Environment.NewLine + "{0}" + Environment.NewLine + "-->" + Environment.NewLine + "</script>" + Environment.NewLine, script);	
            if (page.Header != null)
            {
                if( page.Header.FindControl(javaScriptKey) == null ) {
	                Literal includeObj = new Literal();
	                includeObj.Text = scriptBlock;
	                includeObj.ID = javaScriptKey;
	                page.Header.Controls.Add(includeObj);
	                
	            }
	            registered = true;
            }
	        // Register as a client script block
	        if(!registered && !page.IsClientScriptBlockRegistered(javaScriptKey))
            {
                page.RegisterClientScriptBlock(javaScriptKey, scriptBlock);
            }
		}
        
		/// <summary>
        /// Gets specified color if other color is empty.
        /// </summary>
        /// <param name="color">Color to use</param>
        /// <param name="defaultColor">Color used when the first one is empty</param>
        internal static Color ColorOrDefault(Color color, Color defaultColor)
        {
            if (color != Color.Empty)
            {
                return color;
            }
            return defaultColor;
        }
		
		/// <summary>
        /// Rewrites callback image tags.
        /// </summary>
        /// <param name="query">Query to append to the handler address.</param>
        /// <param name="chart"></param>
        /// <returns>Java script that contain chart embedded images.</returns>
        internal static string BuildHandlerUrl(string query, Dundas.Charting.WebControl.Chart chart)
        {
            return ChartHttpHandler.GetHandlerUrl("dcwc.axd?" + query, chart);

        }
		
		/// <summary>
        /// Rewrites Image.aspx references to DrawingHandler.aspx
        /// </summary>
        /// <param name="text">HTML Page Text</param>
        /// <param name="chart">Chart</param>
        /// <returns>HTML Page Text without any Image.aspx references</returns>
        internal static string ReplaceChartTemplates(string text, Dundas.Charting.WebControl.Chart chart)
        {
			
		    using (System.Web.UI.Page page = new System.Web.UI.Page())
	        {
		        text = text.Replace("GetImage.axd?", ChartRenderingHelper.BuildHandlerUrl("dcwc.axd?", chart));
		        text = text.Replace("dcwc.axd?", ChartRenderingHelper.BuildHandlerUrl("dcwc.axd?", chart));
		        text = text.Replace("GetImage.axd?", ChartRenderingHelper.BuildHandlerUrl("GetImage.axd?", chart));
		        text = text.Replace("Image.aspx?", ChartRenderingHelper.BuildHandlerUrl("Image.aspx?", chart));		
	        }


            return text;
        }

        /// <summary>
        /// Returns client script block that maps chart resources to their handler URLs.
        /// </summary>
        /// <param name="chart">Chart instance.</param>
        /// <returns>Client script block.</returns>
        internal static string BuildChartScriptBlock(Dundas.Charting.WebControl.Chart chart)
        {
            string closing = Environment.NewLine + StringDecoder.Decode("ᓒᓏᒑᓝᓢᓙᓎᓘᓏᒑᒼᓢᓜᒒᒊᒦᒐᓞᓗᓍᓎᓏᓒᓗᓎᓍᒐᒒᒉᓤᒉᓒᓏᒉᒑᒼᓢᓜᒗᒪᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒉᒒᓤᒉᒼᓢᓜᒗᒪᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒗᓗᓘᓝᓒᓏᓢᒼᓌᓛᓒᓙᓝᒵᓘᓊᓍᓎᓍᒑᒒᒤᒉᓦᒉᓦ");
            string resourceFormat = Environment.NewLine + StringDecoder.Decode("ᒉᓈᓈᒭᓞᓗᓍᓊᓜᒼᓌᓛᒫᓛᒲᓖᓐᒫᓊᓐᒗᓊᓍᓍᒲᓖᓊᓐᓎᒑᒐᓤᒙᓦᒐᒕᒐᓤᒚᓦᒐᒒᒤ");

            StringBuilder script = new StringBuilder();
            script.Append(Environment.NewLine + StringDecoder.Decode("ᓏᓞᓗᓌᓝᓒᓘᓗᒉᓈᓈᒭᓞᓗᓍᓊᓜᒼᓌᓛᒫᓛᒲᓖᓐᒫᓊᓐᒸᓋᓓᒑᒒᒉᓤ"));
            script.Append(Environment.NewLine + StringDecoder.Decode("ᒉᒉᒉᓝᓑᓒᓜᒗᓊᓍᓍᒲᓖᓊᓐᓎᒉᒦᒉᓏᓞᓗᓌᓝᓒᓘᓗᒑᒉᓒᓖᓊᓐᓎᒷᓊᓖᓎᒕᒉᓒᓖᓊᓐᓎᒾᓛᓕᒉᒒᒉᓤ"));
            script.Append(Environment.NewLine + StringDecoder.Decode("ᒉᒉᒉᓟᓊᓛᒉᓒᓖᓐᒉᒦᒉᓗᓎᓠᒉᒲᓖᓊᓐᓎᒑᒒᒤᒉᓒᓖᓐᒗᓜᓛᓌᒉᒦᒉᓒᓖᓊᓐᓎᒾᓛᓕᒤᒉᓝᓑᓒᓜᓄᓒᓖᓊᓐᓎᒷᓊᓖᓎᓆᒉᒦᒉᓒᓖᓐᒤ"));
            script.Append(Environment.NewLine + StringDecoder.Decode("ᒉᒉᒉᓦᒤ"));
            script.Append(Environment.NewLine + StringDecoder.Decode("ᓦᒤ"));
            script.Append(Environment.NewLine + StringDecoder.Decode("ᓟᓊᓛᒉᓈᓈᒭᓞᓗᓍᓊᓜᒼᓌᓛᒫᓛᒲᓖᓐᒫᓊᓐᒉᒦᒉᓗᓎᓠᒉᓈᓈᒭᓞᓗᓍᓊᓜᒼᓌᓛᒫᓛᒲᓖᓐᒫᓊᓐᒸᓋᓓᒑᒒᒤ"));

            // Resource names and the files they are served from
            string[,] resources = new string[,]
            {
                { "ᓋᓝᓗᓈᓛᓜᓝᓈᓍᓗ", "ᓛᓎᓜᓎᓝᓈᓣᓘᓘᓖᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓋᓝᓗᓈᓛᓜᓝ", "ᓛᓎᓜᓎᓝᓈᓣᓘᓘᓖᒗᓙᓗᓐ" },
                { "ᓋᓝᓗᓈᓗᓎᓛᓈᓟᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓈᓞᓙᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓋᓝᓗᓈᓗᓎᓛᓈᓟ", "ᓜᓌᓛᓘᓕᓕᓈᓞᓙᒗᓙᓗᓐ" },
                { "ᓋᓝᓗᓈᓏᓊᓛᓈᓟᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓈᓍᓘᓠᓗᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓋᓝᓗᓈᓏᓊᓛᓈᓟ", "ᓜᓌᓛᓘᓕᓕᓈᓍᓘᓠᓗᒗᓙᓗᓐ" },
                { "ᓋᓝᓗᓈᓗᓎᓛᓈᓑᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓈᓕᓎᓏᓝᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓋᓝᓗᓈᓗᓎᓛᓈᓑ", "ᓜᓌᓛᓘᓕᓕᓈᓕᓎᓏᓝᒗᓙᓗᓐ" },
                { "ᓋᓝᓗᓈᓏᓊᓛᓈᓑᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓈᓛᓒᓐᓑᓝᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓋᓝᓗᓈᓏᓊᓛᓈᓑ", "ᓜᓌᓛᓘᓕᓕᓈᓛᓒᓐᓑᓝᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓗᓎᓛᓈᓑᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓑᓘᓛᓣᓈᓕᓎᓏᓝᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓗᓎᓛᓈᓑ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓑᓘᓛᓣᓈᓕᓎᓏᓝᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓖᓒᓍᓈᓑᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓑᓘᓛᓣᓈᓖᓒᓍᓍᓕᓎᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓖᓒᓍᓈᓑ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓑᓘᓛᓣᓈᓖᓒᓍᓍᓕᓎᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓏᓊᓛᓈᓑᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓑᓘᓛᓣᓈᓛᓒᓐᓑᓝᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓏᓊᓛᓈᓑ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓑᓘᓛᓣᓈᓛᓒᓐᓑᓝᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓋᓔᓐᓈᓑᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓑᓘᓛᓣᓈᓜᓝᓛᓎᓝᓌᓑᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓋᓔᓐᓈᓑ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓑᓘᓛᓣᓈᓜᓝᓛᓎᓝᓌᓑᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓗᓎᓛᓈᓟᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓟᓎᓛᓝᓈᓝᓘᓙᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓗᓎᓛᓈᓟ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓟᓎᓛᓝᓈᓝᓘᓙᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓖᓒᓍᓈᓟᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓟᓎᓛᓝᓈᓖᓒᓍᓍᓕᓎᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓖᓒᓍᓈᓟ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓟᓎᓛᓝᓈᓖᓒᓍᓍᓕᓎᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓏᓊᓛᓈᓟᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓟᓎᓛᓝᓈᓋᓘᓝᓝᓘᓖᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓏᓊᓛᓈᓟ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓟᓎᓛᓝᓈᓋᓘᓝᓝᓘᓖᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓋᓔᓐᓈᓟᓈᓍᓗ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓟᓎᓛᓝᓈᓜᓝᓛᓎᓝᓌᓑᓈᓘᓗᒗᓙᓗᓐ" },
                { "ᓝᓖᓋᓈᓋᓔᓐᓈᓟ", "ᓜᓌᓛᓘᓕᓕᓋᓊᓛᓈᓟᓎᓛᓝᓈᓜᓝᓛᓎᓝᓌᓑᒗᓙᓗᓐ" },
                { "ᓎᓖᓙᓝᓢ", "ᓎᓖᓙᓝᓢᒗᓐᓒᓏ" },
                { "ᓗᓘᓝᓈᓛᓎᓗᓍᓎᓛᓎᓍ", "ᒷᓘᓝᒻᓎᓗᓍᓎᓛᓎᓍᒗᓐᓒᓏ" }
            };

            for (int index = 0; index < resources.GetLength(0); index++)
            {
                script.AppendFormat(
                    resourceFormat,
                    StringDecoder.Decode(resources[index, 0]),
                    BuildHandlerUrl(StringDecoder.Decode(resources[index, 1]), chart));
            }

            script.Append(closing);
            return script.ToString();
        }
		
        /// <summary>
        /// Converts a DataList string property into a sorted dictionary. The string
        /// contains name/value pairs separated with "=" multiple pairs are separated 
        /// with the delimiter. 
        /// </summary>
        /// <param name="strProps">String to convert.</param>
        /// <param name="delimiter">String list item delimiter.</param>
        /// <returns>Values</returns>
        internal static SortedList ParseQueryStringSortedList(string strProps, string delimiter)
        {
            SortedList values = CollectionsUtil.CreateCaseInsensitiveSortedList();

            string[] parts = strProps.Split(new string[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
            for (int index = 0; index < parts.Length; index++)
            {
                int pos = parts[index].IndexOf('=');
                if (pos > -1)
                {
                    values.Add(
                        parts[index].Substring(0, pos),
                        parts[index].Substring(pos + 1));
                }
            }

            return values;
        }

        /// <summary>
        /// Helper method to track if localization  performed
        /// </summary>
        /// <returns></returns>
        internal static bool IsAjaxRequest()
        {
            return HttpContext.Current != null &&
                    HttpContext.Current.Request.Headers["DW-chart-localization"] != null;
        }

        /// <summary>
        /// Returns list of script blocks held by literal controls. 
        /// </summary>
        /// <param name="control">Web control.</param>
        /// <returns>List of script strings.</returns>
        internal static IList GetLiteralScriptBlocks(System.Web.UI.Control control)
        {
            ArrayList resList = new ArrayList();
            IList literalControls = FindControlsOfType(control.Controls, typeof(LiteralControl));
            for (int i = 0; i < literalControls.Count; i++)
            {
                LiteralControl lc = literalControls[i] as LiteralControl;
                if (lc != null)
                {
                    if (lc.Text.StartsWith("<script"))
                    {
                        resList.Add(lc.Text);
                    }
                }
            }
            return resList;
        }

        /// <summary>
        /// Returns the global resources object stored in the current page items.
        /// </summary>
        /// <returns>Global resources object or null.</returns>
        internal static object GetCallbackHandlerInstance()
        {
            if (IsAjaxRequest())
            {
                Page page = HttpContext.Current.CurrentHandler as Page;
                if (page != null)
                {
                    Type resService = BuildManager.GetType(
                            "ChartCommands.GlobResourceItems", false, true);
                    if (resService == null)
                    {
                        // Find service type
                        Assembly ass = Assembly.GetAssembly(
                            HttpContext.Current.CurrentHandler.GetType());
                        AssemblyName[] refAssemblies = ass.GetReferencedAssemblies();
                        foreach (AssemblyName name in refAssemblies)
                        {
                            if (name.Name == "ChartCommands.GlobResourceItems")
                            {
                                Assembly del = Assembly.Load(name);
                                resService = del.GetType(
                                    "ChartCommands.GlobResourceItems", false, true);
                                break;
                            }
                        }
                    }
                    if (resService != null)
                    {
                        return page.Items[resService];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Registers include on the page
        /// </summary>
        /// <param name="globalResItems">Global resources object</param>
        /// <param name="control">Web Control to work with</param>
        /// <param name="type">Type global resources</param>
        /// <param name="key">Javascript key</param>
        /// <param name="value">Java script code</param>
        /// <param name="startup">Startup script</param>
        internal static bool InvokeCallbackMethod(object globalResItems, System.Web.UI.Control control, Type type, string key, string value, bool startup)
        {
            // Use special object for localization
            if (globalResItems == null)
            {
                globalResItems = GetCallbackHandlerInstance();
            }

            if (globalResItems != null)
            {
                try
                {
                    // Invoke InsertJavascript method
                    Type resType = globalResItems.GetType();
                    resType.InvokeMember(
                        "InsertJavascript",
                        BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
                        null,
                        null,
                        new object[] { control, type, key + value.GetHashCode().ToString(), value, startup });
            
                }
                catch
                {
                    return false;
                }
                return true;
            }
            return false;
            
        }

        /// <summary>
        /// Register startup javascript localization.
        /// </summary>
        internal static void InvokeCallbackForScripts(System.Web.UI.Control control, System.Web.UI.Control target, Type type, string key)
        {
            if (ChartRenderingHelper.IsAjaxRequest())
            {
                // Use special object for localization
                object globalResItems = GetCallbackHandlerInstance();
                if (globalResItems != null)
                {
                    // scan for script include for localization
                    IList scripts = ChartRenderingHelper.GetLiteralScriptBlocks(control);
                    
                    foreach (string arg in scripts)
                    {
                        InvokeCallbackMethod(globalResItems,
                            target,
                            type,
                            key,
                            arg,
                            false);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves object on given type
        /// </summary>
        internal static System.Collections.IList FindControlsOfType(System.Web.UI.ControlCollection controls, System.Type type)
        {
            ArrayList result = new ArrayList();
            foreach (System.Web.UI.Control obj in controls)
            {
                if (type.IsInstanceOfType(obj))
                {
                    result.Add(obj);
                }
                if (obj.Controls.Count > 0)
                {
                    result.AddRange(FindControlsOfType(obj.Controls, type));
                }
            }
            return result;
        }


        /// <summary>
        /// Escapes special sequences in the specified string.
        /// </summary>
        /// <param name="val">String to escape.</param>
        /// <returns>Escaped string.</returns>
        internal static string EncodeNewlines(string val)
        {
            string separator = StringDecoder.Decode("ᓅᒐ");
            string marker = StringDecoder.Decode("ᒐ");

            string[] viewStateValArr = val.Split(new string[] { separator }, StringSplitOptions.None);

            StringBuilder strBuilder = new StringBuilder();
            for (int cnt = 0; cnt < viewStateValArr.Length - 1; cnt++)
            {
                strBuilder.Append(viewStateValArr[cnt].Replace(marker, separator) + StringDecoder.Decode("ᓅᓅᓅᒐ"));
            }
            strBuilder.Append(viewStateValArr[viewStateValArr.Length - 1].Replace(marker, separator));
            return strBuilder.ToString().Replace("\x0000", "]\x003B").Replace("\x0002", "]\x0028");
        }
    }
}
