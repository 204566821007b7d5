// Stand-in for the chart engine's members that the library's design-time converters and editors reach:
// the annotation's anchor point and axes and the annotation kinds the annotation collection
// editor offers, strip lines and the axis' interval type (AxisLabelDateValueConverter), the data points'
// and legend items' marker settings (MarkerStyleEditor), the services a series or chart gives its
// data-field converters, the data source's table and member names, and the engine's two design-time
// pieces the editors open: the anchor point tree (AnchorPointNameTreeView) and the label format dialog
// (LabelFormatEditorForm). The [TypeConverter]/[Editor] attributes sit where a property grid finds them.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ChartCommands;
using Dundas.Charting.WebControl.Design;

namespace Dundas.Charting.WebControl
{
	public partial class Annotation
	{
		[TypeConverter(typeof(AnnotationAxisValueConverter)), Editor(typeof(AnnotationAxisUITypeEditor), typeof(UITypeEditor))]
		public Axis AxisX { get; set; }
		[TypeConverter(typeof(AnnotationAxisValueConverter)), Editor(typeof(AnnotationAxisUITypeEditor), typeof(UITypeEditor))]
		public Axis AxisY { get; set; }

		/// <summary>The group the annotation is in, or null.</summary>
		internal AnnotationGroup GetAnnotationGroup() { return owner != null ? owner.group : null; }
	}

	public partial class AnnotationCollection
	{
		internal AnnotationGroup group;

		/// <summary>Names the annotation after its kind with the first number no other annotation uses.</summary>
		internal void AssignUniqueName(Annotation annotation)
		{
			string kind = annotation.GetType().Name;
			int number = 1;
			while (FindByName(kind + number) != null)
				number++;
			annotation.Name = kind + number;
		}
	}

	public class AnnotationGroup : Annotation
	{
		public readonly AnnotationCollection Annotations = new AnnotationCollection();
		public AnnotationGroup() { Annotations.group = this; }
	}

	public class LineAnnotation : Annotation { }
	public class VerticalLineAnnotation : LineAnnotation { }
	public class HorizontalLineAnnotation : LineAnnotation { }
	public class TextAnnotation : Annotation { }
	public class CalloutAnnotation : TextAnnotation { }
	public class ArrowAnnotation : Annotation { }
	public class Border3DAnnotation : RectangleAnnotation { }
	public class PolylineAnnotation : Annotation { }
	public class PolygonAnnotation : PolylineAnnotation { }
	public class ImageAnnotation : Annotation { }

	public class StripLine
	{
		internal Axis axis;
		public double Interval { get; set; }
		public DateTimeIntervalType IntervalType { get; set; } = DateTimeIntervalType.Auto;
		[TypeConverter(typeof(AxisLabelDateValueConverter))]
		public double IntervalOffset { get; set; }
		public Axis GetAxis() { return axis; }
	}

	public class StripLinesCollection : System.Collections.Generic.List<StripLine>
	{
		readonly Axis axis;
		internal StripLinesCollection(Axis axis) { this.axis = axis; }
		public new void Add(StripLine stripLine) { stripLine.axis = axis; base.Add(stripLine); }
	}

	public partial class Axis
	{
		StripLinesCollection stripLines;
		public StripLinesCollection StripLines { get { return stripLines ?? (stripLines = new StripLinesCollection(this)); } }

		/// <summary>The interval type the axis uses: the one set, else that of its values (dates by days, times by hours).</summary>
		internal DateTimeIntervalType GetAxisIntervalType()
		{
			if (InternalIntervalType != DateTimeIntervalType.Auto)
				return InternalIntervalType;
			switch (GetAxisValuesType())
			{
				case ChartValueTypes.Date: return DateTimeIntervalType.Days;
				case ChartValueTypes.DateTime:
				case ChartValueTypes.Time: return DateTimeIntervalType.Hours;
				default: return DateTimeIntervalType.Number;
			}
		}
	}

	public partial class DataPointAttributes
	{
		public Color MarkerColor { get; set; } = Color.Empty;
		public Color MarkerBorderColor { get; set; } = Color.Empty;
		public int MarkerSize { get; set; } = 5;
		public int MarkerBorderWidth { get; set; } = 1;
		[Editor(typeof(MarkerStyleEditor), typeof(UITypeEditor))]
		public MarkerStyle MarkerStyle { get; set; } = MarkerStyle.None;
	}

	public partial class LegendItem
	{
		public Color MarkerColor { get; set; } = Color.Empty;
		public Color MarkerBorderColor { get; set; } = Color.Empty;
		public int MarkerSize { get; set; } = 5;
		[Editor(typeof(MarkerStyleEditor), typeof(UITypeEditor))]
		public MarkerStyle MarkerStyle { get; set; } = MarkerStyle.None;
	}

	public partial class Series
	{
		/// <summary>The services of the series' chart, as its designer site offers them.</summary>
		internal IServiceContainer Site { get { return ServiceContainer; } }
		[TypeConverter(typeof(ChartFieldConverter))]
		public string ValueMemberX { get; set; } = "";
		[Editor(typeof(SeriesFieldsEditor), typeof(UITypeEditor))]
		public string ValueMembersY { get; set; } = "";
	}

	public partial class Chart
	{
		internal IServiceContainer Container { get { return ServiceContainer; } }
		internal DundasChartDesigner controlDesigner { get { return DundasChartDesigner.controlDesigner; } }
		[TypeConverter(typeof(DataSourceFieldConverter))]
		public string DataMember { get; set; } = "";
	}

	public partial class ChartImage
	{
		internal ChartServiceHolder m_chart { get { return ((ChartPicture)this).Service; } }

		/// <summary>The names of the tables a data source holds: a data set's tables, a data view's table, and a table itself unless only data views are asked for.</summary>
		internal static ArrayList GetTableNames(object dataSource, bool useDataViewOnly)
		{
			var names = new ArrayList();
			if (dataSource is DataSet)
				foreach (DataTable table in ((DataSet)dataSource).Tables)
					names.Add(table.TableName);
			else if (dataSource is DataView)
				names.Add(((DataView)dataSource).Table.TableName);
			else if (dataSource is DataTable && !useDataViewOnly)
				names.Add(((DataTable)dataSource).TableName);
			return names;
		}

		/// <summary>The column names of a data source's (first) table; for Y values only its non-text columns.</summary>
		internal static ArrayList GetMemberNames(object dataSource, bool usedForYValue)
		{
			DataTable table = dataSource as DataTable;
			if (dataSource is DataView) table = ((DataView)dataSource).Table;
			if (dataSource is DataSet && ((DataSet)dataSource).Tables.Count > 0) table = ((DataSet)dataSource).Tables[0];
			var names = new ArrayList();
			if (table != null)
				foreach (DataColumn column in table.Columns)
					if (!usedForYValue || column.DataType != typeof(string))
						names.Add(column.ColumnName);
			return names;
		}
	}
}

namespace Dundas.Charting.WebControl.Design
{
	internal partial class DundasChartDesigner
	{
		readonly object dataSource;
		internal DundasChartDesigner(object dataSource) { this.dataSource = dataSource; }
		internal object GetDataSource() { return dataSource; }
		/// <summary>The designer's preview and dirty flag live in Visual Studio, not here.</summary>
		internal void UpdateDesignTimeHtml() { }
		internal void SetDirtyFlag() { }
	}

	/// <summary>Drop-down tree of the chart's series and their points, to pick an annotation's anchor point.</summary>
	internal class AnchorPointNameTreeView : TreeView
	{
		readonly IWindowsFormsEditorService editorService;

		public AnchorPointNameTreeView(IWindowsFormsEditorService edSvc, Annotation annotation, DataPoint point)
		{
			editorService = edSvc;
			BorderStyle = System.Windows.Forms.BorderStyle.None;
			BeginUpdate();
			SelectedNode = Nodes.Add(StringDecoder.Decode("ᒷᓘᓝᒼᓎᓝ"));
			if (annotation.Chart != null && annotation.GetAnnotationGroup() == null)
				foreach (Series series in annotation.Chart.Series)
				{
					TreeNode seriesNode = Nodes.Add(series.Name);
					for (int i = 0; i < series.Points.Count; i++)
					{
						TreeNode pointNode = seriesNode.Nodes.Add(new AnchorPointValueConverter().ConvertToString(series.Points[i]));
						pointNode.Tag = series.Points[i];
						if (series.Points[i] == point)
						{
							seriesNode.Expand();
							SelectedNode = pointNode;
						}
					}
				}
			EndUpdate();
		}

		/// <summary>The point picked, or null for the first node (no anchor point) or a series node.</summary>
		public DataPoint GetNewValue() { return SelectedNode != null ? SelectedNode.Tag as DataPoint : null; }

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (editorService != null && SelectedNode != null && (SelectedNode.Tag != null || SelectedNode.Parent == null && SelectedNode.Index == 0))
				editorService.CloseDropDown();
		}
	}

	/// <summary>The label format dialog: a .NET format string; OK takes the text typed, Cancel keeps the format it was given.</summary>
	internal class LabelFormatEditorForm : Form
	{
		internal string resultFormat = "";
		readonly TextBox format = new TextBox { Location = new Point(8, 8), Width = 200 };

		public LabelFormatEditorForm()
		{
			Text = "Label Format";
			ClientSize = new Size(216, 68);
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(52, 38) };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(133, 38) };
			ok.Click += (s, e) => resultFormat = format.Text;
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { format, ok, cancel });
			Load += (s, e) => format.Text = resultFormat;
		}
	}
}
