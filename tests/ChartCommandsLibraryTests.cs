/*
 * Exercises the chart library's design-time and output surfaces beyond the toolbar: the appearance
 * serializer, the type converters and UI type editors a property grid would call, the designer's
 * data source hookup and the Flash writer. Most tests build a drawn chart with BuildChart, fetch a
 * property's descriptor through TypeDescriptor, and drive its converter or editor with a Context
 * that plays the designer host. An editor's drop-down control or modal form reaches the test's
 * Drop or Dialog delegate, which reads what the editor offered and sets what a user would pick,
 * with Find locating controls inside those forms. SetDesigner writes a static field of the
 * library, so the test using it clears that field again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Web.UI;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Control = System.Windows.Forms.Control;
using Dundas.Charting.WebControl;
using Xunit;

namespace Tests
{
	/// <summary>The chart library beyond the toolbar: the appearance serializer, design-time converters and editors.</summary>
	[Collection("WinForms")]
	public class ChartCommandsLibraryTests
	{
		[Fact]
		public void AppearanceSavedByTheSerializerLoadsIntoANewChartWithTheSameSettings()
		{
			// The new chart already holds a chart area and a legend, which are reached below by
			// index without being added.
			var chart = new Chart { ID = "Chart1" };
			// Data is bound so the appearance-only save has data to leave out; the name 'Sales'
			// occurs nowhere else, which makes the DoesNotContain check below a test of that.
			chart.Series.Add("Sales").Points.DataBindXY(new[] { "Q1", "Q2" }, new[] { 12.0, 18 });
			chart.Titles.Add("Quarterly sales").Color = Color.Navy;
			chart.Legends[0].Docking = LegendDocking.Bottom;
			chart.BackColor = Color.Beige;
			chart.ChartAreas[0].AxisY.Title = "Amount";
			// As the save appearance command sets the chart's serializer.
			chart.Serializer.Content = SerializationContent.Appearance;
			var stream = new MemoryStream();
			chart.Serializer.Save(stream);
			// The serializer's bytes are read back as UTF-8 text for the pattern checks.
			string xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
			// The library's XmlObjectSerializer writes the chart's properties as attributes of their elements; the data stays out.
			Assert.Matches("<AxisY [^>]*Title=\"Amount\"", xml);
			Assert.DoesNotContain("Sales", xml);

			// The target gets a different series and title so the load shows what the appearance
			// replaces and what it leaves: the title list ends up as only the saved title, while
			// the series 'Costs' survives.
			var loaded = new Chart { ID = "Chart1" };
			loaded.Series.Add("Costs");
			loaded.Titles.Add("Old title");
			// As the load appearance command sets it.
			loaded.Serializer.Content = SerializationContent.Appearance;
			loaded.Serializer.IgnoreUnknownXmlAttributes = true;
			loaded.Serializer.Load(new MemoryStream(stream.ToArray()));
			Assert.Equal(new[] { "Quarterly sales" }, loaded.Titles.ConvertAll(t => t.Text));
			// Colours are compared through ToArgb, since Color equality also compares names and a
			// colour read back from text need not carry the named colour's identity.
			Assert.Equal(Color.Navy.ToArgb(), loaded.Titles[0].Color.ToArgb());
			// The saved docking lands on the legend named 'Default', the one the new chart starts
			// with.
			Assert.Equal(LegendDocking.Bottom, loaded.Legends["Default"].Docking);
			Assert.Equal(Color.Beige.ToArgb(), loaded.BackColor.ToArgb());
			Assert.Equal("Amount", loaded.ChartAreas["Default"].AxisY.Title);
			Assert.Equal("Costs", loaded.Series[0].Name);
		}

		/// <summary>A chart as a page builds it, drawn once so that its series know their chart.</summary>
		static Chart BuildChart()
		{
			// Two series, a second chart area and a second legend give the name converters more
			// than one entry to list beside the 'Default' area and legend the chart begins with.
			var chart = new Chart { ID = "Chart1" };
			chart.Series.Add(new Series("Sales"));
			chart.Series.Add(new Series("Costs"));
			chart.ChartAreas.Add(new ChartArea("Second"));
			chart.Legends.Add(new Legend("Right"));
			// Saving to a throwaway stream renders the chart; the image itself is discarded.
			chart.Save(new MemoryStream());
			return chart;
		}

		/// <summary>
		/// Stands in for the designer host: one object is the type descriptor context, the service
		/// provider and the editor service at once, so tests pass it as both context and provider
		/// to EditValue.
		/// </summary>
		class Context : ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
		{
			public object Instance { get; set; }
			public PropertyDescriptor PropertyDescriptor { get; set; }
			public IContainer Container { get { return null; } }
			/// <summary>
			/// Receives the control an editor drops down; DropDownControl calls it unchecked, so
			/// any test whose editor drops down must set it. Whatever the delegate selects is in
			/// place when the call returns to the editor.
			/// </summary>
			public Action<Control> Drop;
			/// <summary>
			/// Only the editor service is offered; any other request gets null.
			/// </summary>
			public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
			/// <summary>
			/// Always allows the change.
			/// </summary>
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public void DropDownControl(Control control) { Drop(control); }
			public void CloseDropDown() { }
			/// <summary>
			/// Receives a modal form. ShowDialog reports OK whatever button the delegate clicked,
			/// so the Cancel cases below rest on the form's own handling, not on this return value.
			/// </summary>
			public Action<Form> Dialog;
			public DialogResult ShowDialog(Form dialog) { Dialog(dialog); return DialogResult.OK; }
		}

		[Fact]
		public void NameConvertersListTheChartsElementsAndConvertToTextAndBack()
		{
			Chart chart = BuildChart();
			Series series = chart.Series[0];
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(series);
			// Each property maps to names its converter must offer; the entry at index 1
			// ('Second', 'Right', 'Pie') is then converted to text and back and set on the series.
			var expected = new Dictionary<string, string[]>
			{
				{ "ChartArea", new[] { "Default", "Second" } },
				{ "Legend", new[] { "Default", "Right" } },
				{ "ChartType", new[] { "Column", "Pie", "Line" } },
			};
			foreach (KeyValuePair<string, string[]> property in expected)
			{
				PropertyDescriptor descriptor = properties[property.Key];
				TypeConverter converter = descriptor.Converter;
				// The context carries the series; a series without a chart gets an empty list, as
				// a later test shows.
				var context = new Context { Instance = series, PropertyDescriptor = descriptor };
				Assert.True(converter.GetStandardValuesSupported(context), property.Key);
				var values = new List<object>();
				// Standard values are copied into a list for Assert.Contains; they come back as
				// strings, the type the expected arrays hold, or the membership checks would fail.
				foreach (object value in converter.GetStandardValues(context))
					values.Add(value);
				foreach (string name in property.Value)
					Assert.Contains(name, values);
				string text = converter.ConvertToString(context, property.Value[1]);
				Assert.Equal(property.Value[1], converter.ConvertFromString(context, text));
				// Setting through the descriptor checks the converted value is one the property
				// accepts, and reading back proves it stuck.
				descriptor.SetValue(series, converter.ConvertFromString(context, text));
				Assert.Equal(property.Value[1], descriptor.GetValue(series));
			}
		}

		[Fact]
		public void AxisValueConvertersShowDatesForDateAxesAndKeywordsForCrossing()
		{
			Chart chart = BuildChart();
			// A DateTime X value type on the first series makes the first area's X axis a date
			// axis; its Y axis stays numeric.
			chart.Series[0].XValueType = ChartValueTypes.DateTime;
			Axis x = chart.ChartAreas[0].AxisX, y = chart.ChartAreas[0].AxisY;
			PropertyDescriptor minimum = TypeDescriptor.GetProperties(x)["Minimum"];
			// The current culture is used on both sides, so the expected texts hold under whatever
			// culture the tests run in.
			var culture = System.Globalization.CultureInfo.CurrentCulture;

			// An X axis of dates shows its minimum as a date and takes one back.
			var onX = new Context { Instance = x, PropertyDescriptor = minimum };
			// Dates travel as OLE Automation doubles counting days from 30 December 1899, so 14:30
			// adds 14.5 / 24 = 0.604166… to the day count.
			double day = new DateTime(2026, 3, 1, 14, 30, 0).ToOADate();
			string text = minimum.Converter.ConvertToString(onX, culture, day);
			// 'g' is the culture's short date with short time, the form the converter must
			// produce.
			Assert.Equal(new DateTime(2026, 3, 1, 14, 30, 0).ToString("g", culture), text);
			Assert.Equal(day, minimum.Converter.ConvertFromString(onX, culture, text));

			// The Y axis holds numbers: plain text, though a date typed in is still taken.
			var onY = new Context { Instance = y, PropertyDescriptor = minimum };
			Assert.Equal(12.5.ToString(culture), minimum.Converter.ConvertToString(onY, culture, 12.5));
			Assert.Equal(12.5, minimum.Converter.ConvertFromString(onY, culture, 12.5.ToString(culture)));
			// Date text from the X axis parses on the Y axis to the same day number.
			Assert.Equal(day, minimum.Converter.ConvertFromString(onY, culture, text));
			Assert.ThrowsAny<Exception>(() => minimum.Converter.ConvertFromString(onY, culture, "soon"));

			PropertyDescriptor crossing = TypeDescriptor.GetProperties(y)["Crossing"];
			var cross = new Context { Instance = y, PropertyDescriptor = crossing };
			// NaN stands for automatic crossing and double.MinValue for the axis minimum, each
			// shown by keyword rather than as a number.
			Assert.Equal("Auto", crossing.Converter.ConvertToString(cross, culture, double.NaN));
			Assert.Equal("Min", crossing.Converter.ConvertToString(cross, culture, double.MinValue));
			// Lower-case 'max' is accepted and yields double.MaxValue.
			Assert.Equal(double.MaxValue, crossing.Converter.ConvertFromString(cross, culture, "max"));
			Assert.Equal(3.0, crossing.Converter.ConvertFromString(cross, culture, 3.0.ToString(culture)));
			// The drop-down offers exactly three standard values.
			Assert.Equal(3, crossing.Converter.GetStandardValues(cross).Count);
		}

		[Fact]
		public void NameConverterOfASeriesWithoutChartOffersNothing()
		{
			// Never added to a chart or drawn, so the series has no chart to take area names from
			// and the list comes back empty rather than throwing.
			var series = new Series("Alone");
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(series)["ChartArea"];
			var context = new Context { Instance = series, PropertyDescriptor = descriptor };
			Assert.Empty(descriptor.Converter.GetStandardValues(context));
		}

		// Guards ChartCommands.IntValueEditor (src/ChartCommands/IntValueEditor.cs): its drop-down style, the value back as int or byte, no edit without a context.
		[Fact]
		public void IntValueEditorReturnsTheValueItsDropDownSets()
		{
			Chart chart = BuildChart();
			Series series = chart.Series[0];
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(series)["ShadowOffset"];
			// The editor is found through the descriptor, from the property's own attributes.
			var editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
			// The edit style needs only the instance in the context.
			Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(new Context { Instance = series }));
			// Starts at -1 so the check below shows the drop-down really ran and saw the incoming
			// 3.
			int shown = -1;
			var context = new Context
			{
				Instance = series, PropertyDescriptor = descriptor,
				Drop = control =>
				{
					// The dropped control holds the number box as its first child; the delegate
					// reads what the editor put in and sets what a user would pick.
					var number = (NumericUpDown)control.Controls[0];
					shown = (int)number.Value;
					number.Value = 7;
				},
			};
			// EditValue returns only after the Drop delegate has run, so the 7 set there comes
			// back.
			Assert.Equal(7, editor.EditValue(context, context, 3));
			Assert.Equal(3, shown);
			// A byte property gets a byte back; without a context the value stays as it was.
			Assert.Equal((byte)7, editor.EditValue(context, context, (byte)3));
			// A null context returns the value untouched.
			Assert.Equal(3, editor.EditValue(null, context, 3));
		}

		/// <summary>
		/// Preorder search of a control tree: each control is tested before its children, and a
		/// whole subtree before the next sibling. Returns the first T whose Text equals text, any T
		/// when text is null, and null when nothing matches at any depth.
		/// </summary>
		static T Find<T>(Control parent, string text = null) where T : Control
		{
			foreach (Control control in parent.Controls)
			{
				if (control is T && (text == null || control.Text == text))
					return (T)control;
				T found = Find<T>(control, text);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void KeywordValueEditorReturnsTheTextItsFormSets()
		{
			Chart chart = BuildChart();
			Series series = chart.Series[0];
			// The starting tooltip is a keyword the form should show as it stands.
			series.ToolTip = "#VALX";
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(series)["ToolTip"];
			var editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
			string shown = null;
			var context = new Context
			{
				Instance = series, PropertyDescriptor = descriptor,
				Dialog = form =>
				{
					// Showing the form runs its Load so its controls exist before they are read
					// and clicked.
					form.Show();
					var text = Find<RichTextBox>(form);
					shown = text.Text;
					text.Text = "#VALX: #VAL{N0}";
					// OK lets the form accept its text; Close then disposes the form that was
					// shown modelessly.
					Find<Button>(form, "OK").PerformClick();
					form.Close();
				},
			};
			// Modal style means EditValue goes through ShowDialog, which Context routes to the
			// Dialog delegate.
			Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(context));
			object value = editor.EditValue(context, context, series.ToolTip);
			// Under Mono the form's text box raises SelectionChanged before Load, and what the error leaves in this
			// thread's queue would end the thread's next message box at once.
			Application.DoEvents();
			// Trailing line feeds the text box may add are trimmed before comparing.
			Assert.Equal("#VALX", shown.TrimEnd('\n'));
			Assert.Equal("#VALX: #VAL{N0}", value);
		}

		[Fact]
		public void AnnotationAnchorAndAxisShowAsTextAndTheirEditorsReturnThePickedElement()
		{
			Chart chart = BuildChart();
			// Three points give the anchor editor something to list; the chart is saved again so
			// it is drawn with the annotation.
			chart.Series[0].Points.DataBindXY(new[] { "Q1", "Q2", "Q3" }, new[] { 12.0, 18, 15 });
			var annotation = new RectangleAnnotation();
			chart.Annotations.Add(annotation);
			chart.Save(new MemoryStream());
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(annotation);
			// Index 1, which the anchor text shows as place 2.
			DataPoint second = chart.Series[0].Points[1];

			// The anchor point shows as its series and its place (counted from 1); the editor's tree offers the points.
			PropertyDescriptor anchor = properties["AnchorDataPoint"];
			string text = anchor.Converter.ConvertToString(new Context { Instance = annotation, PropertyDescriptor = anchor }, second);
			Assert.StartsWith("Sales", text);
			Assert.EndsWith("2", text);
			var editor = (UITypeEditor)anchor.GetEditor(typeof(UITypeEditor));
			string none = null;
			var context = new Context
			{
				Instance = annotation, PropertyDescriptor = anchor,
				Drop = control =>
				{
					var tree = (TreeView)control;
					// With a null value the preselected node stands for no anchor; its text is
					// kept to compare with the converter's text for null.
					none = tree.SelectedNode.Text;
					// Nodes[1] is the Sales series and its child 1 the second point, so series
					// nodes start at index 1 of the top level.
					tree.SelectedNode = tree.Nodes[1].Nodes[1];
				},
			};
			Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(context));
			// EditValue hands back the very DataPoint object.
			Assert.Same(second, editor.EditValue(context, context, null));
			Assert.Equal(none, anchor.Converter.ConvertToString(context, null));

			// The Y axis property lists only the Y axes of each chart area, and shows as area and axis.
			PropertyDescriptor axisY = properties["AxisY"];
			Axis y2 = chart.ChartAreas["Second"].AxisY2;
			var names = new List<string>();
			context = new Context
			{
				Instance = annotation, PropertyDescriptor = axisY,
				Drop = control =>
				{
					var tree = (TreeView)control;
					// Records area/axis pairs from every top-level node; a node with no children
					// adds nothing.
					foreach (TreeNode area in tree.Nodes)
						foreach (TreeNode axis in area.Nodes)
							names.Add(area.Text + "/" + axis.Text);
					// The four names come from two areas, so top-level index 0 is a childless
					// entry ahead of 'Default', and index 2 is 'Second'; its child 1 is Y2.
					tree.SelectedNode = tree.Nodes[2].Nodes[1];
				},
			};
			Assert.Same(y2, ((UITypeEditor)axisY.GetEditor(typeof(UITypeEditor))).EditValue(context, context, null));
			// Only Y and Y2 per area, no X axes.
			Assert.Equal(new[] { "Default/Y", "Default/Y2", "Second/Y", "Second/Y2" }, names);
			text = axisY.Converter.ConvertToString(context, y2);
			Assert.StartsWith("Second", text);
			Assert.EndsWith("Y2", text);
		}

		[Fact]
		public void AxisLabelDateConverterShowsLabelsOnADateAxisAsDatesAndTakesThemBack()
		{
			Chart chart = BuildChart();
			chart.Series[0].XValueType = ChartValueTypes.DateTime;
			Axis x = chart.ChartAreas[0].AxisX;
			// A label spanning 0 to 1; the label itself is the context instance for its From
			// property.
			x.CustomLabels.Add(0, 1, "Start");
			CustomLabel label = x.CustomLabels[0];
			var culture = System.Globalization.CultureInfo.CurrentCulture;
			PropertyDescriptor from = TypeDescriptor.GetProperties(label)["From"];
			var context = new Context { Instance = label, PropertyDescriptor = from };
			DateTime when = new DateTime(2026, 5, 4, 9, 15, 0);
			string text = from.Converter.ConvertToString(context, culture, when.ToOADate());
			Assert.Equal(when.ToString("g", culture), text);
			Assert.Equal(when.ToOADate(), from.Converter.ConvertFromString(context, culture, text));

			// A strip line repeating at an interval shows its offset as a plain number.
			var strip = new StripLine { Interval = 2 };
			// With a non-zero interval the offset is a distance along the axis, shown as a plain
			// number even on this date axis.
			x.StripLines.Add(strip);
			PropertyDescriptor offset = TypeDescriptor.GetProperties(strip)["IntervalOffset"];
			context = new Context { Instance = strip, PropertyDescriptor = offset };
			Assert.Equal(1.5.ToString(culture), offset.Converter.ConvertToString(context, culture, 1.5));
			// With the interval at 0 the same property shows as a date, as a position on the axis
			// would.
			strip.Interval = 0;
			Assert.Equal(when.ToString("g", culture), offset.Converter.ConvertToString(context, culture, when.ToOADate()));
		}

		[Fact]
		public void LabelFormatEditorReturnsTheFormatItsFormSetsAndKeepsItOnCancel()
		{
			Chart chart = BuildChart();
			Series series = chart.Series[0];
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(series)["LabelFormat"];
			var editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
			// Both are captured by the Dialog delegate, so changing button before the second edit
			// makes that edit click Cancel.
			string shown = null, button = "OK";
			var context = new Context
			{
				Instance = series, PropertyDescriptor = descriptor,
				Dialog = form =>
				{
					form.Show();
					// The first TextBox in the form holds the format string.
					var text = Find<TextBox>(form);
					shown = text.Text;
					text.Text = "N2";
					Find<Button>(form, button).PerformClick();
					form.Close();
				},
			};
			Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(context));
			Assert.Equal("N2", editor.EditValue(context, context, "C0"));
			Assert.Equal("C0", shown);
			button = "Cancel";
			// Cancel keeps the incoming P1 though the delegate typed N2 and Context's ShowDialog
			// still reports OK.
			Assert.Equal("P1", editor.EditValue(context, context, "P1"));
		}

		[Fact]
		public void MarkerStyleEditorPaintsTheMarkerInTheElementsColour()
		{
			Chart chart = BuildChart();
			chart.Series[0].Points.DataBindXY(new[] { "Q1" }, new[] { 12.0 });
			DataPoint point = chart.Series[0].Points[0];
			point.MarkerColor = Color.Red;
			// A 12-pixel marker covers the centre of the 20 by 16 swatch, so the centre pixel
			// shows the marker's colour.
			point.MarkerSize = 12;
			var item = new LegendItem { MarkerColor = Color.Blue, MarkerSize = 12 };
			var editor = (UITypeEditor)TypeDescriptor.GetProperties(point)["MarkerStyle"].GetEditor(typeof(UITypeEditor));
			// Data points and legend items share one editor type.
			Assert.Same(editor.GetType(), TypeDescriptor.GetProperties(item)["MarkerStyle"].GetEditor(typeof(UITypeEditor)).GetType());
			Assert.True(editor.GetPaintValueSupported());
			// Paints one swatch on a white 20 by 16 bitmap and returns its centre pixel (10, 8);
			// the context's instance is the only thing that differs between the calls below
			// besides the style.
			Func<object, MarkerStyle, Color> paint = (instance, style) =>
			{
				using (var bitmap = new Bitmap(20, 16))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.Clear(Color.White);
						editor.PaintValue(new PaintValueEventArgs(new Context { Instance = instance }, style, g, new Rectangle(0, 0, 20, 16)));
					}
					return bitmap.GetPixel(10, 8);
				}
			};
			Assert.Equal(Color.Red.ToArgb(), paint(point, MarkerStyle.Circle).ToArgb());
			// An array instance, as a property grid gives for a multiple selection, paints in the
			// legend item's blue here, not the point's red.
			Assert.Equal(Color.Blue.ToArgb(), paint(new object[] { item, point }, MarkerStyle.Square).ToArgb());
			// Style None paints nothing, leaving the white background.
			Assert.Equal(Color.White.ToArgb(), paint(point, MarkerStyle.None).ToArgb());
		}

		/// <summary>Sets the chart designer that Visual Studio would host, with the data source it offers.</summary>
		static void SetDesigner(object dataSource)
		{
			// The designer type is looked up by name and reached through reflection, as its
			// constructor and the field are not public.
			Type designer = typeof(Chart).Assembly.GetType("Dundas.Charting.WebControl.Design.DundasChartDesigner");
			object instance = dataSource == null ? null : Activator.CreateInstance(designer, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { dataSource }, null);
			// The field is static, so the data source stays visible to every later converter call
			// until it is set back to null.
			designer.GetField("controlDesigner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, instance);
		}

		[Fact]
		public void DataFieldConvertersAndEditorOfferTheDesignersDataSourceAndSubAxes()
		{
			Chart chart = BuildChart();
			Series series = chart.Series[0];
			var data = new System.Data.DataSet();
			System.Data.DataTable sales = data.Tables.Add("Sales");
			sales.Columns.Add("Month", typeof(string));
			sales.Columns.Add("High", typeof(double));
			sales.Columns.Add("Low", typeof(double));
			data.Tables.Add("Costs");
			// From here the converters see this DataSet as the designer's data source, until the
			// finally block clears it.
			SetDesigner(data);
			try
			{
				// The chart's data member offers the data source's tables, and one more entry for none.
				PropertyDescriptor member = TypeDescriptor.GetProperties(chart)["DataMember"];
				var context = new Context { Instance = chart, PropertyDescriptor = member };
				var values = new List<object>();
				foreach (object value in member.Converter.GetStandardValues(context))
					values.Add(value);
				// Two tables plus one more entry, with the table names first and in DataSet order.
				Assert.Equal(3, values.Count);
				Assert.Equal(new object[] { "Sales", "Costs" }, values.GetRange(0, 2));
				Assert.Equal("Costs", member.Converter.ConvertFromString(context, member.Converter.ConvertToString(context, "Costs")));

				// The X value member takes a field name of the series' chart as text.
				PropertyDescriptor x = TypeDescriptor.GetProperties(series)["ValueMemberX"];
				context = new Context { Instance = series, PropertyDescriptor = x };
				Assert.True(x.Converter.GetStandardValuesSupported(context));
				Assert.Equal("Month", x.Converter.ConvertFromString(context, x.Converter.ConvertToString(context, "Month")));

				// The Y value members drop down for a series of several Y values, with the non-text columns to check.
				PropertyDescriptor y = TypeDescriptor.GetProperties(series)["ValueMembersY"];
				var editor = (UITypeEditor)y.GetEditor(typeof(UITypeEditor));
				// Before YValuesPerPoint is raised the editor offers no edit style at all.
				Assert.Equal(UITypeEditorEditStyle.None, editor.GetEditStyle(new Context { Instance = series }));
				series.YValuesPerPoint = 2;
				Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(new Context { Instance = series }));
				var offered = new List<string>();
				context = new Context
				{
					Instance = series, PropertyDescriptor = y,
					Drop = control =>
					{
						var list = (CheckedListBox)control;
						// The list is created before its items and check states are read, as it
						// would be once dropped down.
						list.CreateControl();
						foreach (object item in list.Items)
							offered.Add((string)item);
						// The incoming value 'Low' shows as the checked item at index 1; the
						// delegate then checks 'High' at index 0 as well.
						Assert.True(list.GetItemChecked(1));
						list.SetItemChecked(0, true);
					},
				};
				string picked = (string)editor.EditValue(context, context, "Low");
				// Only High and Low are offered: the string column Month is left out.
				Assert.Equal(new[] { "High", "Low" }, offered);
				// The result is a comma-separated list in column order, trimmed here so spacing
				// after commas does not matter.
				Assert.Equal(new[] { "High", "Low" }, Array.ConvertAll(picked.Split(','), s => s.Trim()));
			}
			finally
			{
				// Cleared even when an assertion fails, since the static field would otherwise
				// carry the DataSet into other tests.
				SetDesigner(null);
			}

			// The sub-axis names are those of the axis the series uses: its secondary Y axis here.
			chart.ChartAreas[0].AxisY.SubAxes.Add(new SubAxis("Main"));
			chart.ChartAreas[0].AxisY2.SubAxes.Add(new SubAxis("Detail"));
			// On the secondary Y axis, so only AxisY2's sub-axis 'Detail' is listed and the
			// primary axis's 'Main' is not.
			series.YAxisType = AxisType.Secondary;
			PropertyDescriptor sub = TypeDescriptor.GetProperties(series)["YSubAxisName"];
			var onSeries = new Context { Instance = series, PropertyDescriptor = sub };
			Assert.Equal(new object[] { "Detail" }, new List<object>(System.Linq.Enumerable.Cast<object>(sub.Converter.GetStandardValues(onSeries))));
			Assert.Equal("Detail", sub.Converter.ConvertFromString(onSeries, sub.Converter.ConvertToString(onSeries, "Detail")));
		}

		[Fact]
		public void AnimatedElementsEditorReturnsTheElementsItsFormMovesToAnimated()
		{
			Chart chart = BuildChart();
			chart.Series[0].Points.DataBindXY(new[] { "Q1", "Q2", "Q3" }, new[] { 12.0, 18, 15 });
			chart.Series[1].Points.DataBindXY(new[] { "Q1", "Q2", "Q3" }, new[] { 8.0, 9, 11 });
			// Starts with the Sales points already animated.
			var growing = new GrowingAnimation { AnimatedElements = "Series(Sales):Point" };
			chart.Animations.Add(growing);

			// The chart's animations open in the collection editor, which keeps the chart's context for the animations' editors.
			PropertyDescriptor animations = TypeDescriptor.GetProperties(chart)["Animations"];
			var collectionEditor = (UITypeEditor)animations.GetEditor(typeof(UITypeEditor));
			Form collectionForm = null;
			var onChart = new Context { Instance = chart, PropertyDescriptor = animations, Dialog = form => collectionForm = form };
			// The collection form is captured but never shown; EditValue still returns the same
			// collection instance.
			Assert.Same(chart.Animations, collectionEditor.EditValue(onChart, onChart, chart.Animations));
			Assert.NotNull(collectionForm);

			PropertyDescriptor elements = TypeDescriptor.GetProperties(growing)["AnimatedElements"];
			var editor = (UITypeEditor)elements.GetEditor(typeof(UITypeEditor));
			var animatedBefore = new List<string>();
			// Captured by the delegate: '>>' then 'Ok' on the first edit, '<<' then 'Cancel' on
			// the second.
			string click = ">>";
			var context = new Context
			{
				Instance = growing, PropertyDescriptor = elements,
				Dialog = form =>
				{
					form.Show();
					// The top-level nodes of the first tree in the form list the elements the
					// incoming value names.
					foreach (TreeNode node in Find<TreeView>(form).Nodes)
						animatedBefore.Add(node.Text);
					Find<Button>(form, click).PerformClick();
					Find<Button>(form, click == ">>" ? "Ok" : "Cancel").PerformClick();
					form.Close();
				},
			};
			// The result is a semicolon-separated list of element paths in the same
			// Element(name).Part form the input uses.
			string all = (string)editor.EditValue(context, context, growing.AnimatedElements);
			Assert.Equal(new[] { "Series(Sales)" }, animatedBefore);
			Assert.Contains("Series(Costs).Point(2):Marker", all.Split(';'));
			Assert.Contains("ChartArea(Second).Axis(Y2).MajorGrid", all.Split(';'));
			// A growing animation offers no legends, titles or axis labels.
			Assert.DoesNotContain("Legend", all);
			Assert.DoesNotContain("LabelStyle", all);

			// What the form wrote it reads back (both series animated); moving all back and cancelling keeps the value.
			animatedBefore.Clear();
			click = "<<";
			// Cancel returns the incoming text unchanged although the delegate moved every element
			// back.
			Assert.Equal(all, editor.EditValue(context, context, all));
			// The form parsed the full string, so Costs now appears among the listed elements.
			Assert.Contains("Series(Costs)", animatedBefore);
		}

		/// <summary>The SWF's header frame count, the number of ShowFrame tags in it and the depths its PlaceObject2 tags place.</summary>
		static int[] Frames(byte[] swf, List<int> placed = null)
		{
			// In the SWF format byte 8 starts the frame-size rectangle, whose top 5 bits give the
			// bit width n of each of its four fields, so it takes (5 + 4n + 7) / 8 bytes; with n =
			// 15 that is 72 / 8 = 9. Frame rate and frame count follow as 16-bit little-endian
			// values.
			int rectBytes = (5 + 4 * (swf[8] >> 3) + 7) / 8, pos = 8 + rectBytes, shows = 0;
			// pos + 2 skips the frame rate to reach the frame count.
			int frames = BitConverter.ToUInt16(swf, pos + 2);
			for (pos += 4; pos < swf.Length; )
			{
				// Each tag header is a 16-bit value: the upper 10 bits are the tag type, the lower
				// 6 bits the length.
				int code = BitConverter.ToUInt16(swf, pos), type = code >> 6, length = code & 0x3f;
				pos += 2;
				// A length of 63 marks a long tag, whose real length follows as a 32-bit integer.
				if (length == 0x3f)
				{
					length = BitConverter.ToInt32(swf, pos);
					pos += 4;
				}
				if (type == 1)
					shows++;
				// In PlaceObject2 the depth follows a one-byte flag field, hence pos + 1.
				if (type == 26 && placed != null)
					placed.Add(BitConverter.ToUInt16(swf, pos + 1));
				// Skips the tag body; the loop ends once pos passes the last tag.
				pos += length;
			}
			// Only the header count and ShowFrame count are returned; depths come back through the
			// list.
			return new[] { frames, shows };
		}

		// Guards the library's Flash writer (src/.../Flash/FlashGraphics.cs, FlashUtility.cs): its frames, shapes and placements as the chart hands them on.
		[Fact]
		public void ChartWrittenAsFlashHoldsOneFramePerAnimationStep()
		{
			var chart = new Chart { ID = "Chart1", ImageType = ChartImageType.Flash };
			var sales = new Series("Sales");
			sales.Points.DataBindXY(new[] { "Q1", "Q2", "Q3" }, new[] { 12.0, 18, 15 });
			chart.Series.Add(sales);
			var costs = new Series("Costs");
			costs.Points.DataBindXY(new[] { "Q1", "Q2", "Q3" }, new[] { 8.0, 9, 11 });
			chart.Series.Add(costs);
			// Both animations run on Sales over different spans; the longer one, two seconds, sets
			// the movie length.
			chart.Animations.Add(new GrowingAnimation { StartTime = 0, EndTime = 2, AnimatedElements = "Series(Sales)" });
			chart.Animations.Add(new FadingAnimation { StartTime = 0, EndTime = 1, AnimatedElements = "Series(Sales)" });
			var stream = new MemoryStream();
			chart.Save(stream);
			byte[] swf = stream.ToArray();
			// An uncompressed SWF begins with 'FWS', and bytes 4 to 7 hold the total file length.
			Assert.Equal("FWS", System.Text.Encoding.ASCII.GetString(swf, 0, 3));
			Assert.Equal(swf.Length, BitConverter.ToInt32(swf, 4));
			// 2 s at 12 frames a second: frames 0 to 24, then the closing frame; only the Sales columns move after the first.
			var placed = new List<int>();
			// The header counts 25 frames, one fewer than the 26 ShowFrame tags.
			Assert.Equal(new[] { 25, 26 }, Frames(swf, placed));
			// Six distinct depths: three columns for each of the two series.
			Assert.Equal(6, new HashSet<int>(placed).Count);
			// The first six placements are the opening frame's; later ones touch only three
			// depths, the Sales columns.
			Assert.Equal(3, new HashSet<int>(placed.GetRange(6, placed.Count - 6)).Count);

			// Without animations the movie is one still frame with each column placed.
			chart.Animations.Clear();
			stream = new MemoryStream();
			chart.Save(stream);
			placed.Clear();
			// One header frame but two ShowFrame tags, the still frame and the closing one.
			Assert.Equal(new[] { 1, 2 }, Frames(stream.ToArray(), placed));
			// Each of the six columns is placed exactly once.
			Assert.Equal(6, placed.Count);
		}
	}
}
