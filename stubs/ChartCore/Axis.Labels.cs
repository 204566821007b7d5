// Stand-in for the chart engine's axis labels: an axis' sub-axes (SubAxis, held by SubAxisCollection) and
// the drawing of the custom labels of an area's axes and their sub-axes beside the plot, a row a label
// row, the sub-axes' rows after their axis' rows.
using System;
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	/// <summary>An axis beside its parent axis, on the parent's scale, with labels of its own.</summary>
	public class SubAxis : Axis
	{
		internal Axis parentAxis;
		public SubAxis() : this("") { }
		public SubAxis(string name) : base("X") { Name = name; }
		public new string Name { get; set; }
	}

	public partial class Axis
	{
		SubAxisCollection subAxes;
		public SubAxisCollection SubAxes { get { return subAxes ?? (subAxes = new SubAxisCollection(this)); } }
	}

	internal static partial class SR
	{
		internal static string ExceptionSubAxisInvalid(string name) { return "Sub-axis '" + name + "' does not exist."; }
		internal static string ExceptionSubAxisIndexerParametersInvalid { get { return "A sub-axis is found by its index or its name."; } }
		internal static string ExceptionSubAxisNameDuplicated(string name) { return "A sub-axis named '" + name + "' already exists."; }
	}

	public partial class Chart
	{
		/// <summary>Draws the custom labels of the area's X and Y axes and of their sub-axes.</summary>
		internal void DrawAxisLabels(Graphics g, ChartArea area, Rectangle plot, Font font)
		{
			var graph = new ChartGraphics(Common) { Graphics = g };
			ScaleAxes(graph, area, plot, area.AxisX.vertical);
			using (var labelFont = new Font(font.FontFamily, 7.5f))
				foreach (Axis axis in new[] { area.AxisX, area.AxisY })
				{
					int row = DrawCustomLabels(graph, axis, axis, plot, labelFont, 0);
					foreach (SubAxis subAxis in axis.SubAxes)
						row = DrawCustomLabels(graph, axis, subAxis, plot, labelFont, row);
				}
		}

		/// <summary>Draws the labels from the given row on (below a horizontal axis, left of a vertical one); returns the next free row.</summary>
		int DrawCustomLabels(ChartGraphics graph, Axis scale, Axis labels, Rectangle plot, Font font, int firstRow)
		{
			int rows = 0;
			float rowSize = scale.vertical ? 36 : font.Height;
			foreach (CustomLabel label in labels.CustomLabels)
			{
				int row = firstRow + label.RowIndex;
				rows = Math.Max(rows, label.RowIndex + 1);
				PointF from = graph.GetAbsolutePoint(new PointF((float)scale.GetPosition(label.From), (float)scale.GetPosition(label.From)));
				PointF to = graph.GetAbsolutePoint(new PointF((float)scale.GetPosition(label.To), (float)scale.GetPosition(label.To)));
				RectangleF rect = scale.vertical
					? RectangleF.FromLTRB(plot.Left - (row + 1) * rowSize, Math.Min(from.Y, to.Y), plot.Left - row * rowSize - 2, Math.Max(from.Y, to.Y))
					: RectangleF.FromLTRB(Math.Min(from.X, to.X), plot.Bottom + 2 + row * rowSize, Math.Max(from.X, to.X), plot.Bottom + 2 + (row + 1) * rowSize);
				using (var brush = new SolidBrush(label.TextColor.IsEmpty ? Color.Black : label.TextColor))
					graph.Graphics.DrawString(label.Text, font, brush, rect, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
			}
			return firstRow + rows;
		}
	}
}
