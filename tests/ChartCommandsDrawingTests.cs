using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Dundas.Charting.WebControl;
using Xunit;

namespace Tests
{
	/// <summary>The chart library's chart types, border skins, formulas and axis labels, through the Chart class as a page builds it.</summary>
	// One at a time with the other tests that draw in this process: libgdiplus lays text out through pango, which is not thread-safe.
	[Collection("WinForms")]
	public class ChartCommandsDrawingTests
	{
		static readonly Assembly Library = typeof(Chart).Assembly;

		/// <summary>The name a chart type (or formula module) of the library gives itself.</summary>
		static string NameOf(string typeName)
		{
			object type = Activator.CreateInstance(Library.GetType(typeName, true), true);
			return (string)type.GetType().GetProperty("Name").GetValue(type);
		}

		/// <summary>Text kept encoded in the library, decoded by the library's own decoder.</summary>
		internal static string Decoded(string text)
		{
			return (string)Library.GetType("ChartCommands.StringDecoder", true).GetMethod("Decode", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { text });
		}

		static Chart NewChart(string chartType, params double[][] points)
		{
			var chart = new Chart();
			Series series = chart.Series.Add("S1");
			series.ChartType = chartType;
			series.Color = Color.Blue;
			foreach (double[] y in points)
				series.Points.Add(new DataPoint { XValue = series.Points.Count + 1, YValues = y });
			chart.Legends[0].Enabled = false;
			chart.ChartAreas[0].AxisY.Minimum = 0;
			chart.ChartAreas[0].AxisY.Maximum = 10;
			return chart;
		}

		static Bitmap Draw(Chart chart)
		{
			var stream = new MemoryStream();
			chart.Save(stream);
			stream.Position = 0;
			return new Bitmap(stream);
		}

		static bool IsBlue(Color c) { return c.B > 200 && c.R < 60 && c.G < 60; }

		/// <summary>The first and last blue pixel along a row (or column), or (-1, -1).</summary>
		static (int first, int last) BlueRun(Bitmap image, int index, bool row)
		{
			int first = -1, last = -1, length = row ? image.Width : image.Height;
			for (int i = 0; i < length; i++)
				if (IsBlue(row ? image.GetPixel(i, index) : image.GetPixel(index, i)))
				{
					if (first < 0) first = i;
					last = i;
				}
			return (first, last);
		}

		[Theory]
		[InlineData("Dundas.Charting.WebControl.ChartTypes.SplineAreaChart")]
		[InlineData("Dundas.Charting.WebControl.ChartTypes.SplineRangeChart")]
		[InlineData("Dundas.Charting.WebControl.ChartTypes.RoseChart")]
		public void EachChartTypeDrawsItsPoints(string typeName)
		{
			string name = NameOf(typeName);
			var values = new[] { new double[] { 6, 2, 3, 5 }, new double[] { 8, 4, 5, 7 }, new double[] { 7, 3, 4, 6 } };
			using (Bitmap drawn = Draw(NewChart(name, values)))
			using (Bitmap empty = Draw(NewChart(name)))
			{
				int differing = 0, blue = 0;
				for (int x = 0; x < drawn.Width; x++)
					for (int y = 0; y < drawn.Height; y++)
					{
						if (drawn.GetPixel(x, y) != empty.GetPixel(x, y)) differing++;
						if (IsBlue(drawn.GetPixel(x, y))) blue++;
					}
				Assert.True(differing > 50, name + " changed " + differing + " pixels");
				Assert.True(blue > 20, name + " drew " + blue + " pixels in the series colour");
			}
		}

		[Fact]
		public void GanttBarSpansItsTwoYValues()
		{
			Chart chart = NewChart("Gantt", new double[] { 2, 6 }, new double[] { 0, 10 });
			using (Bitmap image = Draw(chart))
			{
				// The bars lie one above the other: the narrower spans 2 to 6, the wider 0 to 10.
				var a = (first: -1, last: -1);
				var b = a;
				for (int y = 0; y < image.Height; y++)
				{
					var run = BlueRun(image, y, true);
					if (run.first < 0) continue;
					if (a.first < 0 || run.last - run.first < a.last - a.first) a = run;
					if (b.first < 0 || run.last - run.first > b.last - b.first) b = run;
				}
				var partial = a.last - a.first < b.last - b.first ? a : b;
				var full = a.last - a.first < b.last - b.first ? b : a;
				double span = full.last - full.first;
				Assert.InRange((partial.first - full.first) / span, 0.17, 0.23);
				Assert.InRange((partial.last - full.first) / span, 0.57, 0.63);
			}
		}

		[Fact]
		public void CandleStickDrawsOpenHighLowAndClose()
		{
			// High 9, low 1, open 7, close 3: a falling (filled) candle on an axis from 0 to 10.
			Chart chart = NewChart(NameOf("ChartCommands.CandleStickChartType"), new double[] { 9, 1, 7, 3 });
			using (Bitmap image = Draw(chart))
			{
				int column = -1;
				for (int x = 0; x < image.Width && column < 0; x++)
					if (BlueRun(image, x, false).first >= 0) column = x;
				Assert.True(column >= 0);
				int middle = column;
				while (BlueRun(image, middle + 1, false).first >= 0) middle++;
				middle = (column + middle) / 2;
				var wick = BlueRun(image, middle, false);
				double top = wick.first, bottom = wick.last, unit = (bottom - top) / 8;
				Func<double, int> rowOf = v => (int)Math.Round(top + (9 - v) * unit);
				Func<double, int> widthAt = v => { var r = BlueRun(image, rowOf(v), true); return r.first < 0 ? 0 : r.last - r.first + 1; };
				Assert.InRange(widthAt(8), 1, 3);
				Assert.InRange(widthAt(2), 1, 3);
				Assert.True(widthAt(6.5) > 8 && widthAt(3.5) > 8, "body between open and close");
				Assert.InRange(rowOf(1), wick.last - 1, wick.last + 1);
			}
		}

		/// <summary>A chart of stacked columns: one series a colour, the values of a series at the points in turn.</summary>
		static Chart StackedChart(params (Color color, double[] values)[] series)
		{
			Chart chart = NewChart(NameOf("ChartCommands.StackedColumnChartType"));
			chart.Series.Clear();
			foreach (var s in series)
			{
				Series added = chart.Series.Add("S" + (chart.Series.Count + 1));
				added.ChartType = NameOf("ChartCommands.StackedColumnChartType");
				added.Color = s.color;
				foreach (double y in s.values)
					added.Points.Add(new DataPoint(added.Points.Count + 1, y));
			}
			return chart;
		}

		/// <summary>The first and last row of a colour down a pixel column, or (-1, -1).</summary>
		static (int first, int last) RunOf(Bitmap image, int x, Func<Color, bool> colour)
		{
			int first = -1, last = -1;
			for (int y = 0; y < image.Height; y++)
				if (colour(image.GetPixel(x, y))) { if (first < 0) first = y; last = y; }
			return (first, last);
		}

		static bool IsOrange(Color c) { return c.R > 200 && c.G > 120 && c.G < 200 && c.B < 60; }

		static bool IsRed(Color c) { return c.R > 200 && c.G < 60 && c.B < 60; }

		/// <summary>The middle of the first run of pixel columns (from fromX) that show a colour, or -1.</summary>
		static int MiddleOf(Bitmap image, Func<Color, bool> colour, int fromX = 0)
		{
			int first = -1;
			for (int x = fromX; x < image.Width; x++)
				if (RunOf(image, x, colour).first >= 0) { if (first < 0) first = x; }
				else if (first >= 0) return (first + x - 1) / 2;
			return first;
		}

		[Fact]
		public void StackedColumnDrawsEachSeriesOnThePrevious()
		{
			Chart chart = StackedChart((Color.Blue, new double[] { 2, 4 }), (Color.Orange, new double[] { 3, 1 }));
			using (Bitmap image = Draw(chart))
			using (Bitmap empty = Draw(StackedChart()))
			{
				int first = MiddleOf(image, IsBlue), gap = first;
				while (RunOf(image, gap, IsBlue).first >= 0) gap++;
				int second = MiddleOf(image, IsBlue, gap);
				Assert.True(first > 0 && second > first, "two blue columns");
				var blue1 = RunOf(image, first, IsBlue);
				var orange1 = RunOf(image, first, IsOrange);
				var blue2 = RunOf(image, second, IsBlue);
				var orange2 = RunOf(image, second, IsOrange);
				// The orange value sits on top of the blue one, from its top up by its own value.
				Assert.InRange(orange1.last, blue1.first - 2, blue1.first);
				Assert.InRange(orange2.last, blue2.first - 2, blue2.first);
				double unit = (blue1.last - blue1.first + 1) / 2.0;
				Assert.InRange((orange1.last - orange1.first + 1) / unit, 2.8, 3.2);
				Assert.InRange((blue2.last - blue2.first + 1) / unit, 3.8, 4.2);
				Assert.InRange((orange2.last - orange2.first + 1) / unit, 0.8, 1.2);
				// The empty chart has none of this where the columns are.
				for (int y = orange1.first; y <= blue1.last; y++)
					Assert.NotEqual(image.GetPixel(first, y), empty.GetPixel(first, y));
			}
		}

		[Fact]
		public void StackedColumnsStackEachSignApartAndEachGroupBeside()
		{
			// 3, then -2 and -1: the negative values hang from the crossing, the second from the first.
			Chart signs = StackedChart((Color.Blue, new double[] { 3 }), (Color.Orange, new double[] { -2 }), (Color.Red, new double[] { -1 }));
			signs.ChartAreas[0].AxisY.Minimum = -5;
			using (Bitmap image = Draw(signs))
			{
				int x = MiddleOf(image, IsBlue);
				var blue = RunOf(image, x, IsBlue);
				var orange = RunOf(image, x, IsOrange);
				var red = RunOf(image, x, IsRed);
				double unit = (blue.last - blue.first + 1) / 3.0;
				Assert.InRange(orange.first, blue.last, blue.last + 2);
				Assert.InRange((orange.last - orange.first + 1) / unit, 1.8, 2.2);
				Assert.InRange(red.first, orange.last, orange.last + 2);
				Assert.InRange((red.last - red.first + 1) / unit, 0.8, 1.2);
			}
			// A series of another stack group stands beside the stack, from the crossing.
			Chart groups = StackedChart((Color.Blue, new double[] { 2 }), (Color.Orange, new double[] { 3 }), (Color.Red, new double[] { 1 }));
			groups.Series[2][Decoded("ᒼᓝᓊᓌᓔᓎᓍᒰᓛᓘᓞᓙᒷᓊᓖᓎ")] = "Other";
			using (Bitmap image = Draw(groups))
			{
				int blueX = MiddleOf(image, IsBlue), redX = MiddleOf(image, IsRed);
				Assert.True(redX > blueX + 5, "red beside the blue and orange stack");
				Assert.Equal((-1, -1), RunOf(image, redX, IsOrange));
				Assert.InRange(RunOf(image, redX, IsRed).last, RunOf(image, blueX, IsBlue).last - 1, RunOf(image, blueX, IsBlue).last + 1);
			}
			// Drawn with a series on the other Y axis, flat or in 3D, each series keeps its stack group.
			groups.Series[2].YAxisType = AxisType.Secondary;
			foreach (bool enable3D in new[] { false, true })
			{
				groups.ChartAreas[0].Area3DStyle.Enable3D = enable3D;
				Draw(groups).Dispose();
				Assert.Equal("Other", groups.Series[2][Decoded("ᒼᓝᓊᓌᓔᓎᓍᒰᓛᓘᓞᓙᒷᓊᓖᓎ")]);
			}
		}

		/// <summary>A point-and-figure chart of high and low values, box size 1, rising columns (X) in red, falling ones (O) in blue.</summary>
		static Chart PointAndFigureChart(params double[][] highLow)
		{
			Chart chart = NewChart(NameOf("ChartCommands.ShadowColumnChartType"), highLow);
			Series series = chart.Series[0];
			series.YValuesPerPoint = 2;
			series[Decoded("ᒫᓘᓡᒼᓒᓣᓎ")] = "1";
			series[Decoded("ᒹᓛᓒᓌᓎᒾᓙᒬᓘᓕᓘᓛ")] = "Red";
			series.BorderWidth = 3;
			return chart;
		}

		[Fact]
		public void PointAndFigureDrawsItsXAndOColumns()
		{
			// From 5/4 up to 8 (an X column of boxes 4 to 7), then down to 3 (an O column of boxes 6 to 2).
			Chart chart = PointAndFigureChart(new double[] { 5, 4 }, new double[] { 8, 6 }, new double[] { 5, 3 });
			using (Bitmap image = Draw(chart))
			{
				int xColumn = MiddleOf(image, IsRed), oColumn = MiddleOf(image, IsBlue);
				Assert.True(xColumn > 0 && oColumn > xColumn, "the O column right of the X column");
				int top = image.Height, bottom = -1, oTop = image.Height, oBottom = -1;
				for (int x = 0; x < image.Width; x++)
				{
					var red = RunOf(image, x, IsRed);
					var blue = RunOf(image, x, IsBlue);
					if (red.first >= 0) { top = Math.Min(top, red.first); bottom = Math.Max(bottom, red.last); }
					if (blue.first >= 0) { oTop = Math.Min(oTop, blue.first); oBottom = Math.Max(oBottom, blue.last); }
				}
				double unit = (oBottom - oTop + 1) / 4.0;
				Assert.InRange((bottom - top + 1) / unit, 2.7, 3.3);
				Assert.InRange((oTop - top) / unit, 0.8, 1.2);
				// An X box is a cross: its two lines meet in the middle of the box, not at its sides.
				int middleRow = top + (int)(unit / 2);
				var across = (first: -1, last: -1);
				for (int x = 0; x < image.Width; x++)
					if (IsRed(image.GetPixel(x, middleRow))) { if (across.first < 0) across.first = x; across.last = x; }
				Assert.True(across.last - across.first < unit, "the cross narrows at the middle of its box");
			}
			// The series has its own points back after drawing.
			Assert.Equal(3, chart.Series[0].Points.Count);
			Assert.Single(chart.Series);
		}

		[Fact]
		public void PointAndFigureReversesByTheReversalAmountShadesItsXAndRejectsABadBoxSize()
		{
			// Down from 7 to 3 is four boxes: a reversal at the default amount of three, none at five.
			Chart chart = PointAndFigureChart(new double[] { 5, 4 }, new double[] { 8, 6 }, new double[] { 5, 3 });
			chart.Series[0][Decoded("ᒻᓎᓟᓎᓛᓜᓊᓕᒪᓖᓘᓞᓗᓝ")] = "5";
			using (Bitmap image = Draw(chart))
			{
				Assert.True(MiddleOf(image, IsRed) > 0);
				Assert.Equal(-1, MiddleOf(image, IsBlue));
			}
			// Without a PriceUpColor, the X boxes take the series colour halfway to black.
			Chart shaded = PointAndFigureChart(new double[] { 5, 4 }, new double[] { 8, 6 });
			shaded.Series[0].DeleteAttribute(Decoded("ᒹᓛᓒᓌᓎᒾᓙᒬᓘᓕᓘᓛ"));
			using (Bitmap image = Draw(shaded))
				Assert.True(MiddleOf(image, c => c.B > 100 && c.B < 150 && c.R < 40 && c.G < 40) > 0, "dark blue X boxes");
			Chart bad = PointAndFigureChart(new double[] { 5, 4 }, new double[] { 8, 6 });
			bad.Series[0][Decoded("ᒫᓘᓡᒼᓒᓣᓎ")] = "big";
			Assert.Contains(Decoded("ᒫᓘᓡᒼᓒᓣᓎ"), Assert.Throws<InvalidOperationException>(() => Draw(bad)).Message);
		}

		[Fact]
		public void StepLineDrawsTheSameStepsFlatIn3D()
		{
			string name = NameOf("ChartCommands.LineChartType");
			var values = new[] { new double[] { 2 }, new double[] { 6 }, new double[] { 4 }, new double[] { 8 } };
			Chart flat = NewChart(name, values);
			Chart threeD = NewChart(name, values);
			threeD.ChartAreas[0].Area3DStyle.Enable3D = true;
			using (Bitmap a = Draw(flat))
			using (Bitmap b = Draw(threeD))
				for (int x = 0; x < a.Width; x++)
					for (int y = 20; y < a.Height; y++)
						Assert.True(IsBlue(a.GetPixel(x, y)) == IsBlue(b.GetPixel(x, y)), "pixel " + x + "," + y);
		}

		[Fact]
		public void BorderSkinFramesTheChartImage()
		{
			Chart plain = NewChart("Gantt", new double[] { 2, 6 });
			Chart framed = NewChart("Gantt", new double[] { 2, 6 });
			framed.BorderSkin.SkinStyle = BorderSkinStyle.FrameThin1;
			framed.BorderSkin.FrameBackColor = Color.DarkRed;
			using (Bitmap a = Draw(plain))
			using (Bitmap b = Draw(framed))
			{
				// Along each edge, within 15 pixels of it, the plain chart is white and the framed one shows its frame.
				Func<Bitmap, int, int, bool> frame = (image, x, y) => { Color c = image.GetPixel(x, y); return c.R > c.B + 60 && c.G < 100; };
				for (int i = 0; i < 15; i++)
					Assert.Equal(Color.White.ToArgb(), a.GetPixel(i, a.Height / 2).ToArgb());
				Func<Func<int, Point>, bool> edge = at => { for (int i = 0; i < 15; i++) { Point p = at(i); if (frame(b, p.X, p.Y)) return true; } return false; };
				Assert.True(edge(i => new Point(i, b.Height / 2)), "left");
				Assert.True(edge(i => new Point(b.Width / 2, i)), "top");
				Assert.True(edge(i => new Point(b.Width - 1 - i, b.Height / 2)), "right");
				Assert.True(edge(i => new Point(b.Width / 2, b.Height - 1 - i)), "bottom");
			}
		}

		[Fact]
		public void FormulasComputeNewSeries()
		{
			Chart chart = NewChart("Line", new double[] { 2 }, new double[] { 3 }, new double[] { 5 }, new double[] { 10 });
			chart.DataManipulator.FormulaFinancial(Decoded("ᒻᒾᒷᒲᒷᒰᒽᒸᒽᒪᒵ"), "", "S1", "Sum");
			Assert.Equal(new double[] { 2, 5, 10, 20 }, chart.Series["Sum"].Points.ConvertAll(p => p.YValues[0]).ToArray());
			Assert.Equal(new double[] { 1, 2, 3, 4 }, chart.Series["Sum"].Points.ConvertAll(p => p.XValue).ToArray());

			chart.Series.Add("Average");
			chart.DataManipulator.FormulaFinancial(FinancialFormula.MovingAverage, "2", "S1:Y", "Average:Y");
			Assert.Equal(new double[] { 2.5, 4, 7.5 }, chart.Series["Average"].Points.ConvertAll(p => p.YValues[0]).ToArray());

			var error = Assert.ThrowsAny<ArgumentException>(() => chart.DataManipulator.FormulaFinancial(FinancialFormula.MovingAverage, "5", "S1:Y", "Average:Y"));
			Assert.Contains("5", error.Message);

			// Each formula its own numbers: weighted (1, 2), exponential (from the first average, then 2/3 of each step), triangular (average of averages).
			Func<FinancialFormula, string, double[]> run = (formula, input) =>
			{
				chart.DataManipulator.FormulaFinancial(formula, "2", input, "Average:Y");
				return chart.Series["Average"].Points.ConvertAll(p => Math.Round(p.YValues[0], 3)).ToArray();
			};
			Assert.Equal(new[] { 2.667, 4.333, 8.333 }, run(FinancialFormula.WeightedMovingAverage, "S1:Y"));
			Assert.Equal(new[] { 2.5, 4.167, 8.056 }, run(FinancialFormula.ExponentialMovingAverage, "S1:Y"));
			Assert.Equal(new[] { 3.25, 5.75 }, run(FinancialFormula.TriangularMovingAverage, "S1:Y"));
			chart.Series.Add("Stock").Points.Add(new DataPoint { XValue = 1, YValues = new double[] { 10, 4, 9 } });
			Assert.Equal(new[] { 7.0 }, run(FinancialFormula.MedianPrice, "Stock:Y,Stock:Y2"));
			Assert.Equal(new[] { 7.667 }, run(FinancialFormula.TypicalPrice, "Stock:Y,Stock:Y2,Stock:Y3"));
			Assert.Throws<NotSupportedException>(() => run(FinancialFormula.Forecasting, "S1:Y"));
		}

		[Fact]
		public void CustomLabelsAndSubAxesShowInTheDrawnLabels()
		{
			var values = new[] { new double[] { 1 }, new double[] { 2 }, new double[] { 3 }, new double[] { 4 } };
			Chart plain = NewChart("Column", values);
			Chart labelled = NewChart("Column", values);
			Axis axisX = labelled.ChartAreas[0].AxisX;
			axisX.CustomLabels.Add(0.5, 2.5, "Q1");
			var halves = new SubAxis("Halves");
			axisX.SubAxes.Add(halves);
			halves.CustomLabels.Add(0.5, 4.5, "Year");
			Assert.Same(halves, axisX.SubAxes["Halves"]);
			using (Bitmap a = Draw(plain))
			using (Bitmap b = Draw(labelled))
			{
				// The plot's frame: the first and last black pixels across the middle row.
				int left = -1, right = -1, bottom = -1;
				for (int x = 0; x < a.Width; x++)
					if (a.GetPixel(x, a.Height / 2).ToArgb() == Color.Black.ToArgb()) { if (left < 0) left = x; right = x; }
				for (int y = 0; y < a.Height; y++)
					if (a.GetPixel((left + right) / 2, y).ToArgb() == Color.Black.ToArgb()) bottom = y;
				// The changed pixels below the plot, in the rows they fall into.
				var rows = new System.Collections.Generic.SortedDictionary<int, System.Collections.Generic.List<int>>();
				for (int y = bottom + 1; y < b.Height; y++)
					for (int x = 0; x < b.Width; x++)
						if (a.GetPixel(x, y) != b.GetPixel(x, y))
						{
							if (!rows.ContainsKey(y)) rows[y] = new System.Collections.Generic.List<int>();
							rows[y].Add(x);
						}
				Assert.NotEmpty(rows);
				int firstRow = System.Linq.Enumerable.First(rows.Keys), lastRow = System.Linq.Enumerable.Last(rows.Keys);
				Assert.True(lastRow - firstRow > 14, "two label rows");
				Func<int, int, double> centre = (from, to) =>
				{
					double sum = 0; int n = 0;
					foreach (var row in rows) if (row.Key >= from && row.Key <= to) foreach (int x in row.Value) { sum += x; n++; }
					return (sum / n - left) / (right - left);
				};
				int split = (firstRow + lastRow) / 2;
				Assert.InRange(centre(firstRow, split - 3), 0.2, 0.3);
				Assert.InRange(centre(split + 3, lastRow), 0.45, 0.55);
			}
		}

		[Fact]
		public void StackedRoseStacksEachSeriesOnThePrevious()
		{
			var values = new[] { new double[] { 2 }, new double[] { 2 }, new double[] { 2 }, new double[] { 2 } };
			Chart chart = NewChart("StackedRose", values);
			Series second = chart.Series.Add("S2");
			second.ChartType = "StackedRose";
			second.Color = Color.Orange;
			foreach (double[] y in values)
				second.Points.Add(new DataPoint { YValues = y });
			using (Bitmap image = Draw(chart))
			{
				Func<Color, bool> orange = c => c.R > 200 && c.G > 120 && c.G < 200 && c.B < 60;
				int left = image.Width, right = 0, top = image.Height, bottom = 0;
				for (int x = 0; x < image.Width; x++)
					for (int y = 0; y < image.Height; y++)
						if (orange(image.GetPixel(x, y)))
						{
							left = Math.Min(left, x); right = Math.Max(right, x); top = Math.Min(top, y); bottom = Math.Max(bottom, y);
						}
				// Up from the centre, through the first sector: the first series, then the second on it to twice the radius.
				int cx = (left + right) / 2, cy = (top + bottom) / 2, blueEnd = cy, orangeEnd = cy;
				for (int y = cy - 2; y > 0; y--)
				{
					Color c = image.GetPixel(cx, y);
					if (IsBlue(c)) blueEnd = y;
					else if (orange(c)) orangeEnd = y;
				}
				double inner = cy - blueEnd, outer = cy - orangeEnd;
				Assert.True(inner > 10, "inner radius " + inner);
				Assert.InRange(outer / inner, 1.85, 2.15);
			}
		}

		[Fact]
		public void TitledBorderSkinLeavesRoomForTheTitle()
		{
			// The plot's top edge (its black frame) under a skin with a title band and under its twin without one.
			Func<BorderSkinStyle, int> plotTop = style =>
			{
				Chart chart = NewChart("Gantt", new double[] { 2, 6 });
				chart.BorderSkin.SkinStyle = style;
				chart.BorderSkin.FrameBackColor = Color.DarkRed;
				using (Bitmap image = Draw(chart))
					for (int y = 0; y < image.Height; y++)
						if (image.GetPixel(image.Width / 2, y).ToArgb() == Color.Black.ToArgb())
							return y;
				return -1;
			};
			int plain = plotTop(BorderSkinStyle.FrameThin6), titled = plotTop(BorderSkinStyle.FrameTitle6);
			Assert.True(plain > 0 && titled - plain >= 12, "plot top " + plain + " without and " + titled + " with the title band");
		}

		[Fact]
		public void RoseRejectsABadSectorAngleAndDrawingStyle()
		{
			Chart angle = NewChart("Rose", new double[] { 3 }, new double[] { 5 });
			angle.Series[0]["RoseSectorAngle"] = "wide";
			Assert.Throws<ArgumentOutOfRangeException>(() => Draw(angle));

			Chart style = NewChart("Rose", new double[] { 3 }, new double[] { 5 });
			style.Series[0]["RoseDrawingStyle"] = "Dots";
			Assert.Contains("DOTS", Assert.Throws<InvalidOperationException>(() => Draw(style)).Message);
		}

		[Fact]
		public void SubAxesAreFoundByNameAndKeepTheirNamesUnique()
		{
			Axis axis = new Chart().ChartAreas[0].AxisY;
			axis.SubAxes.Add(new SubAxis("Right"));
			axis.SubAxes.Add(new SubAxis());
			Assert.Equal("SubAxis1", axis.SubAxes[1].Name);
			Assert.Throws<InvalidOperationException>(() => axis.SubAxes.Add(new SubAxis("Right")));
			Assert.Throws<ArgumentException>(() => axis.SubAxes["Left"]);
		}
	}
}
