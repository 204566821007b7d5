// Stand-in for the chart engine's animated elements: an animation's AnimatedElements text names the chart
// elements it animates (a series or point with its part: point, marker or label; a chart area, axis, grid,
// tick mark, axis labels, strip line, title, annotation or legend) by their place in the chart, as the
// AnimationManager writes and reads it for the library's AnimationElementsEditorForm; and the engine's
// editor that opens that form from a property grid (the chart's context is the one the collection
// editor of Chart.Animations keeps).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Dundas.Charting.WebControl
{
	public partial class AnimationBase
	{
		/// <summary>The animated elements, e.g. "Series(Sales).Point(1):Marker;ChartArea(Default).Axis(X).MajorGrid".</summary>
		[Editor(typeof(Design.AnimationElementsEditor), typeof(UITypeEditor))]
		public string AnimatedElements { get; set; } = "";
	}

	internal partial class CommonElements
	{
		internal ChartAreaCollection chartAreaCollection { get { return Chart.ChartAreas; } }
		internal ChartPicture ChartPicture { get { return Chart.ChartPicture; } }
	}

	internal partial class AnimationManager
	{
		internal CommonElements common;

		/// <summary>Each element of the chart that can be animated, with its place in the chart.</summary>
		IEnumerable<KeyValuePair<string, object>> Elements()
		{
			Chart chart = common.Chart;
			foreach (Series series in chart.Series)
			{
				string path = "Series(" + series.Name + ")";
				yield return new KeyValuePair<string, object>(path, series);
				for (int i = 0; i < series.Points.Count; i++)
					yield return new KeyValuePair<string, object>(path + ".Point(" + i + ")", series.Points[i]);
			}
			foreach (ChartArea area in chart.ChartAreas)
			{
				string path = "ChartArea(" + area.Name + ")";
				yield return new KeyValuePair<string, object>(path, area);
				foreach (Axis axis in area.Axes)
				{
					string axisPath = path + ".Axis(" + axis.Name + ")";
					yield return new KeyValuePair<string, object>(axisPath, axis);
					yield return new KeyValuePair<string, object>(axisPath + ".MajorGrid", axis.MajorGrid);
					yield return new KeyValuePair<string, object>(axisPath + ".MinorGrid", axis.MinorGrid);
					yield return new KeyValuePair<string, object>(axisPath + ".MajorTickMark", axis.MajorTickMark);
					yield return new KeyValuePair<string, object>(axisPath + ".MinorTickMark", axis.MinorTickMark);
					yield return new KeyValuePair<string, object>(axisPath + ".LabelStyle", axis.LabelStyle);
					yield return new KeyValuePair<string, object>(axisPath + ".StripLines", axis.StripLines);
					for (int i = 0; i < axis.StripLines.Count; i++)
						yield return new KeyValuePair<string, object>(axisPath + ".StripLine(" + i + ")", axis.StripLines[i]);
				}
			}
			for (int i = 0; i < chart.Titles.Count; i++)
				yield return new KeyValuePair<string, object>("Title(" + i + ")", chart.Titles[i]);
			foreach (Annotation annotation in chart.Annotations)
				yield return new KeyValuePair<string, object>("Annotation(" + annotation.Name + ")", annotation);
			foreach (Legend legend in chart.Legends)
				yield return new KeyValuePair<string, object>("Legend(" + legend.Name + ")", legend);
		}

		/// <summary>The elements as text, a series or point with its part after a colon, separated by semicolons.</summary>
		internal string ConvertArrayToString(ArrayList elements, ArrayList pointElements)
		{
			var parts = new List<string>();
			for (int i = 0; i < elements.Count; i++)
				foreach (KeyValuePair<string, object> element in Elements())
					if (element.Value == elements[i])
					{
						parts.Add(element.Value is Series || element.Value is DataPoint ? element.Key + ":" + pointElements[i] : element.Key);
						break;
					}
			return string.Join(";", parts.ToArray());
		}

		/// <summary>The elements the text names that the chart holds, and the part of each (All for other than series and points).</summary>
		internal ArrayList ConvertElementStringToObjects(string text, out ArrayList pointElements)
		{
			var elements = new ArrayList();
			pointElements = new ArrayList();
			foreach (string part in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pathAndPart = part.Trim().Split(':');
				foreach (KeyValuePair<string, object> element in Elements())
					if (element.Key == pathAndPart[0])
					{
						elements.Add(element.Value);
						pointElements.Add(pathAndPart.Length > 1 ? (DataPointAnimationElement)Enum.Parse(typeof(DataPointAnimationElement), pathAndPart[1], true) : DataPointAnimationElement.All);
						break;
					}
			}
			return elements;
		}
	}
}

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>Opens the animated elements form for an animation of the chart whose animations the collection editor edits.</summary>
	internal class AnimationElementsEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Chart chart = Chart.controlCurrentContext != null ? Chart.controlCurrentContext.Instance as Chart : null;
			if (context != null && context.Instance is AnimationBase && provider != null && chart != null)
			{
				var edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					var form = new AnimationElementsEditorForm { animationBase = (AnimationBase)context.Instance, common = chart.Common, resultElements = (string)value ?? "" };
					edSvc.ShowDialog(form);
					value = form.resultElements;
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return context != null && context.Instance != null ? UITypeEditorEditStyle.Modal : base.GetEditStyle(context);
		}
	}
}
