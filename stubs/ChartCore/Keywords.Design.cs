// Stand-in for the chart engine's members that KeywordValueEditor reaches to find the chart and series
// of the element it edits (a series, point, legend item, legend cell column, annotation, or the chart's
// action list with its selected item), and the engine's KeywordInputForm, the dialog that KeywordTextForm
// opens to insert or edit one keyword: the keyword, its Y value index and its format.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WebControl;

namespace Dundas.Charting.WebControl
{
	public partial class Series
	{
		internal Chart GetChart() { return chart; }
	}

	public partial class DataPoint
	{
		public Series Series { get { return series; } }
	}

	public partial class SeriesCollection
	{
		public int IndexOf(string name) { return GetIndex(name); }
	}

	public partial class Legend
	{
		internal Chart chart;
		public Chart Chart { get { return chart; } }
		/// <summary>What the legend is drawn from: its chart's series.</summary>
		internal Chart RenderingParams { get { return chart; } }
	}

	public partial class LegendItem
	{
		public Legend Parent { get { return Legend; } }
	}

	public class LegendCellColumn
	{
		internal Legend legend;
		public Legend GetLegend() { return legend; }
	}

	public partial class AnnotationCollection
	{
		internal Chart chart;
	}

	public partial class Annotation
	{
		public Chart Chart { get { return owner != null ? owner.chart : null; } }
		[System.ComponentModel.TypeConverter(typeof(Design.AnchorPointValueConverter)), System.ComponentModel.Editor(typeof(Design.AnchorPointUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public DataPoint AnchorDataPoint { get; set; }
	}
}

namespace Dundas.Charting.WebControl.Design
{
	internal partial class ChartActionList
	{
		internal class SelectedItemInfo
		{
			public bool hasSelectedObject;
			public object SelectedObject;
		}

		/// <summary>The series or point selected in the designer, if any.</summary>
		internal SelectedItemInfo GetSelectedItemInfo()
		{
			var info = new SelectedItemInfo();
			var selection = Chart.Site != null ? (ISelectionService)Chart.Site.GetService(typeof(ISelectionService)) : null;
			if (selection != null && (selection.PrimarySelection is Series || selection.PrimarySelection is DataPoint))
			{
				info.SelectedObject = selection.PrimarySelection;
				info.hasSelectedObject = true;
			}
			return info;
		}
	}
}

namespace ChartCommands
{
	internal class KeywordInputForm : Form
	{
		internal string aliasName = string.Empty;
		readonly ComboBox keyword = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(8, 8), Width = 200 };
		readonly NumericUpDown valueIndex = new NumericUpDown { Location = new Point(8, 36), Width = 60 };
		readonly TextBox format = new TextBox { Location = new Point(76, 36), Width = 132 };

		/// <summary>The dialog for the given keywords (KeywordInfo), showing the keyword text given (e.g. "#VALY2{N2}").</summary>
		public KeywordInputForm(ArrayList keywords, string keywordText, int maxYValueIndex)
		{
			Text = "Keyword";
			ClientSize = new Size(216, 96);
			valueIndex.Maximum = Math.Max(0, maxYValueIndex);
			foreach (KeywordInfo info in keywords)
			{
				keyword.Items.Add(info);
				if (keywordText.StartsWith(info.Keyword) && (keyword.SelectedItem == null || info.Keyword.Length > ((KeywordInfo)keyword.SelectedItem).Keyword.Length))
					keyword.SelectedItem = info;
			}
			keyword.DisplayMember = "Name";
			if (keyword.SelectedItem == null && keyword.Items.Count > 0)
				keyword.SelectedIndex = 0;
			var info0 = keyword.SelectedItem as KeywordInfo;
			if (info0 != null && keywordText.Length > info0.Keyword.Length)
			{
				string rest = keywordText.Substring(info0.Keyword.Length);
				if (rest.StartsWith("Y") && rest.Length > 1 && char.IsDigit(rest[1]))
				{
					valueIndex.Value = Math.Min(valueIndex.Maximum, rest[1] - '0');
					rest = rest.Substring(2);
				}
				if (rest.StartsWith("{") && rest.EndsWith("}"))
					format.Text = rest.Substring(1, rest.Length - 2);
			}
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(52, 66) };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(133, 66) };
			ok.Click += (s, e) => aliasName = AliasName();
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { keyword, valueIndex, format, ok, cancel });
		}

		/// <summary>The keyword with its Y value index (when above 0) and its format, as the dialog sets them.</summary>
		string AliasName()
		{
			var info = keyword.SelectedItem as KeywordInfo;
			if (info == null)
				return string.Empty;
			string text = info.Keyword;
			if (info.SupportsValueIndex && valueIndex.Value > 0)
				text += "Y" + (int)valueIndex.Value;
			if (info.SupportsFormatting && format.Text.Length > 0)
				text += "{" + format.Text + "}";
			return text;
		}
	}
}
