using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.UI;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Control = System.Windows.Forms.Control;
using Dundas.Charting.WebControl;
using Xunit;

namespace Tests
{
	public class ChartLibrarySite : IDisposable
	{
		public readonly Site Site = new Site("005_ChartCommands");
		public void Dispose() { Site.Dispose(); }
	}

	/// <summary>The chart library beyond the toolbar: themes, image storage, design-time converters and editors.</summary>
	[Collection("005_ChartCommands")]
	public class ChartCommandsLibraryTests : IClassFixture<ChartLibrarySite>
	{
		readonly Site site;

		public ChartCommandsLibraryTests(ChartLibrarySite fixture) { site = fixture.Site; }

		/// <summary>Posts a client callback of the chart, as the toolbar's script does.</summary>
		string Callback(string page, string argument)
		{
			return site.PostBack("Default.aspx", page, "__CALLBACKID", "Chart1", "__CALLBACKPARAM", argument);
		}

		static string ImageUrl(string html)
		{
			return Regex.Match(html, @"dcwc\.axd\?img=[^""]+").Value;
		}

		Bitmap Image(string url)
		{
			using (var stream = new MemoryStream(site.Http.GetByteArrayAsync(url).Result))
				return new Bitmap(stream);
		}

		/// <summary>The colour inside the first column of the Sales series (its first map area).</summary>
		static Color SalesColour(string html, Bitmap image)
		{
			Match m = Regex.Match(html, @"coords=""(\d+),(\d+),(\d+),(\d+)"" title=""Sales""");
			int x = (int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[3].Value)) / 2;
			int y = int.Parse(m.Groups[4].Value) - 5;
			return image.GetPixel(x, y);
		}

		[Fact]
		public void PaletteCommandChangesTheSeriesColours()
		{
			string page = site.Get("Default.aspx");
			Color before = SalesColour(page, Image(ImageUrl(page)));
			string result = Callback(page, "{dsi}-cmd::SelectPaletteLightSteelBlue@False@0,0~~");
			Color after = SalesColour(result, Image(ImageUrl(result)));
			Assert.NotEqual(before.ToArgb(), after.ToArgb());
		}

		[Fact]
		public void AppearanceSavedByTheSerializerLoadsIntoANewChartWithTheSameSettings()
		{
			var chart = new Chart { ID = "Chart1" };
			chart.Series.Add("Sales").Points.DataBindXY(new[] { "Q1", "Q2" }, new[] { 12.0, 18 });
			chart.Palette = ChartColorPalette.Berry;
			chart.Titles.Add("Quarterly sales").Color = Color.Navy;
			chart.Legends[0].Docking = LegendDocking.Bottom;
			chart.BackColor = Color.Beige;
			chart.ChartAreas[0].AxisY.Title = "Amount";
			// As the save appearance command sets the chart's serializer.
			chart.Serializer.Content = SerializationContent.Appearance;
			var stream = new MemoryStream();
			chart.Serializer.Save(stream);
			string xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
			// The library's XmlObjectSerializer writes the chart's properties as attributes of their elements; the data stays out.
			Assert.Matches("<Chart [^>]*Palette=\"Berry\"", xml);
			Assert.Matches("<AxisY [^>]*Title=\"Amount\"", xml);
			Assert.DoesNotContain("Sales", xml);

			var loaded = new Chart { ID = "Chart1" };
			loaded.Series.Add("Costs");
			loaded.Titles.Add("Old title");
			// As the load appearance command sets it.
			loaded.Serializer.Content = SerializationContent.Appearance;
			loaded.Serializer.IgnoreUnknownXmlAttributes = true;
			loaded.Serializer.Load(new MemoryStream(stream.ToArray()));
			Assert.Equal(ChartColorPalette.Berry, loaded.Palette);
			Assert.Equal(new[] { "Quarterly sales" }, loaded.Titles.ConvertAll(t => t.Text));
			Assert.Equal(Color.Navy.ToArgb(), loaded.Titles[0].Color.ToArgb());
			Assert.Equal(LegendDocking.Bottom, loaded.Legends["Default"].Docking);
			Assert.Equal(Color.Beige.ToArgb(), loaded.BackColor.ToArgb());
			Assert.Equal("Amount", loaded.ChartAreas["Default"].AxisY.Title);
			Assert.Equal("Costs", loaded.Series[0].Name);
		}

		[Fact]
		public void ChartImageIsServedOnceByItsKeyAndNotAfterItsSlotExpires()
		{
			string url = ImageUrl(site.Get("Default.aspx"));
			Assert.Matches(@"img=chart_\d+\.png$", url);
			HttpResponseMessage first = site.Http.GetAsync(url).Result;
			Assert.Equal(HttpStatusCode.OK, first.StatusCode);
			Assert.Equal("image/png", first.Content.Headers.ContentType.MediaType);
			Assert.Equal(HttpStatusCode.NotFound, site.Http.GetAsync(url).Result.StatusCode);

			// The site's storage timeout is 10 s: an image not fetched within it is gone.
			string late = ImageUrl(site.Get("Default.aspx"));
			Thread.Sleep(11000);
			Assert.Equal(HttpStatusCode.NotFound, site.Http.GetAsync(late).Result.StatusCode);
		}

		/// <summary>A chart as a page builds it, drawn once so that its series know their chart.</summary>
		static Chart BuildChart()
		{
			var chart = new Chart { ID = "Chart1" };
			chart.Series.Add(new Series("Sales"));
			chart.Series.Add(new Series("Costs"));
			chart.ChartAreas.Add(new ChartArea("Second"));
			chart.Legends.Add(new Legend("Right"));
			chart.Save(new MemoryStream());
			return chart;
		}

		class Context : ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
		{
			public object Instance { get; set; }
			public PropertyDescriptor PropertyDescriptor { get; set; }
			public IContainer Container { get { return null; } }
			public Action<Control> Drop;
			public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public void DropDownControl(Control control) { Drop(control); }
			public void CloseDropDown() { }
			public Action<Form> Dialog;
			public DialogResult ShowDialog(Form dialog) { Dialog(dialog); return DialogResult.OK; }
		}

		[Fact]
		public void NameConvertersListTheChartsElementsAndConvertToTextAndBack()
		{
			Chart chart = BuildChart();
			Series series = chart.Series[0];
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(series);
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
				var context = new Context { Instance = series, PropertyDescriptor = descriptor };
				Assert.True(converter.GetStandardValuesSupported(context), property.Key);
				var values = new List<object>();
				foreach (object value in converter.GetStandardValues(context))
					values.Add(value);
				foreach (string name in property.Value)
					Assert.Contains(name, values);
				string text = converter.ConvertToString(context, property.Value[1]);
				Assert.Equal(property.Value[1], converter.ConvertFromString(context, text));
				descriptor.SetValue(series, converter.ConvertFromString(context, text));
				Assert.Equal(property.Value[1], descriptor.GetValue(series));
			}
		}

		[Fact]
		public void AxisValueConvertersShowDatesForDateAxesAndKeywordsForCrossing()
		{
			Chart chart = BuildChart();
			chart.Series[0].XValueType = ChartValueTypes.DateTime;
			Axis x = chart.ChartAreas[0].AxisX, y = chart.ChartAreas[0].AxisY;
			PropertyDescriptor minimum = TypeDescriptor.GetProperties(x)["Minimum"];
			var culture = System.Globalization.CultureInfo.CurrentCulture;

			// An X axis of dates shows its minimum as a date and takes one back.
			var onX = new Context { Instance = x, PropertyDescriptor = minimum };
			double day = new DateTime(2026, 3, 1, 14, 30, 0).ToOADate();
			string text = minimum.Converter.ConvertToString(onX, culture, day);
			Assert.Equal(new DateTime(2026, 3, 1, 14, 30, 0).ToString("g", culture), text);
			Assert.Equal(day, minimum.Converter.ConvertFromString(onX, culture, text));

			// The Y axis holds numbers: plain text, though a date typed in is still taken.
			var onY = new Context { Instance = y, PropertyDescriptor = minimum };
			Assert.Equal(12.5.ToString(culture), minimum.Converter.ConvertToString(onY, culture, 12.5));
			Assert.Equal(12.5, minimum.Converter.ConvertFromString(onY, culture, 12.5.ToString(culture)));
			Assert.Equal(day, minimum.Converter.ConvertFromString(onY, culture, text));
			Assert.ThrowsAny<Exception>(() => minimum.Converter.ConvertFromString(onY, culture, "soon"));

			PropertyDescriptor crossing = TypeDescriptor.GetProperties(y)["Crossing"];
			var cross = new Context { Instance = y, PropertyDescriptor = crossing };
			Assert.Equal("Auto", crossing.Converter.ConvertToString(cross, culture, double.NaN));
			Assert.Equal("Min", crossing.Converter.ConvertToString(cross, culture, double.MinValue));
			Assert.Equal(double.MaxValue, crossing.Converter.ConvertFromString(cross, culture, "max"));
			Assert.Equal(3.0, crossing.Converter.ConvertFromString(cross, culture, 3.0.ToString(culture)));
			Assert.Equal(3, crossing.Converter.GetStandardValues(cross).Count);
		}

		[Fact]
		public void NameConverterOfASeriesWithoutChartOffersNothing()
		{
			var series = new Series("Alone");
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(series)["ChartArea"];
			var context = new Context { Instance = series, PropertyDescriptor = descriptor };
			Assert.Empty(descriptor.Converter.GetStandardValues(context));
		}

		[Fact]
		public void IntValueEditorReturnsTheValueItsDropDownSets()
		{
			Chart chart = BuildChart();
			Series series = chart.Series[0];
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(series)["ShadowOffset"];
			var editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
			Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(new Context { Instance = series }));
			int shown = -1;
			var context = new Context
			{
				Instance = series, PropertyDescriptor = descriptor,
				Drop = control =>
				{
					var number = (NumericUpDown)control.Controls[0];
					shown = (int)number.Value;
					number.Value = 7;
				},
			};
			Assert.Equal(7, editor.EditValue(context, context, 3));
			Assert.Equal(3, shown);
			// A byte property gets a byte back; without a context the value stays as it was.
			Assert.Equal((byte)7, editor.EditValue(context, context, (byte)3));
			Assert.Equal(3, editor.EditValue(null, context, 3));
		}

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
			series.ToolTip = "#VALX";
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(series)["ToolTip"];
			var editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
			string shown = null;
			var context = new Context
			{
				Instance = series, PropertyDescriptor = descriptor,
				Dialog = form =>
				{
					form.Show();
					var text = Find<RichTextBox>(form);
					shown = text.Text;
					text.Text = "#VALX: #VAL{N0}";
					Find<Button>(form, "OK").PerformClick();
					form.Close();
				},
			};
			Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(context));
			object value = editor.EditValue(context, context, series.ToolTip);
			Assert.Equal("#VALX", shown.TrimEnd('\n'));
			Assert.Equal("#VALX: #VAL{N0}", value);
		}

		/// <summary>The SWF's header frame count and the number of ShowFrame tags in it.</summary>
		static int[] Frames(byte[] swf)
		{
			int rectBytes = (5 + 4 * (swf[8] >> 3) + 7) / 8, pos = 8 + rectBytes, shows = 0;
			int frames = BitConverter.ToUInt16(swf, pos + 2);
			for (pos += 4; pos < swf.Length; )
			{
				int code = BitConverter.ToUInt16(swf, pos), type = code >> 6, length = code & 0x3f;
				pos += 2;
				if (length == 0x3f)
				{
					length = BitConverter.ToInt32(swf, pos);
					pos += 4;
				}
				if (type == 1)
					shows++;
				pos += length;
			}
			return new[] { frames, shows };
		}

		[Fact]
		public void ChartWrittenAsFlashHoldsOneFramePerAnimationStep()
		{
			var chart = new Chart { ID = "Chart1", ImageType = ChartImageType.Flash };
			var sales = new Series("Sales");
			sales.Points.DataBindXY(new[] { "Q1", "Q2", "Q3" }, new[] { 12.0, 18, 15 });
			chart.Series.Add(sales);
			chart.Animations.Add(new GrowingAnimation { StartTime = 0, EndTime = 2 });
			chart.Animations.Add(new FadingAnimation { StartTime = 0, EndTime = 1 });
			var stream = new MemoryStream();
			chart.Save(stream);
			byte[] swf = stream.ToArray();
			Assert.Equal("FWS", System.Text.Encoding.ASCII.GetString(swf, 0, 3));
			Assert.Equal(swf.Length, BitConverter.ToInt32(swf, 4));
			// 2 s at 12 frames a second: frames 0 to 24, then the closing frame.
			Assert.Equal(new[] { 25, 26 }, Frames(swf));

			// Without animations the movie is one still frame.
			chart.Animations.Clear();
			stream = new MemoryStream();
			chart.Save(stream);
			Assert.Equal(new[] { 1, 2 }, Frames(stream.ToArray()));
		}
	}
}
