/*
 * Moves a chart legend's settings between the posted property page and the chart's Legend objects.
 * ApplyChanges runs the base step and then goes through each context item. A Legend item is
 * updated directly, while a Chart or null item stands for the chart's default legend; each gets
 * the posted enabled, dock-inside, position and style values. OnPreRender goes the other way and
 * fills the page controls from the first Legend in context. Posted fields are looked up under keys
 * built by BuildUniqueKey.
 */
using System;
using System.Web;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Ajax;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;

namespace ChartCommands
{
	internal class LegendPage : LegendPageBase
	{
		protected void OnCommandClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Falls back to the chart's default legend when no context item is a Legend.
		/// </summary>
		private Legend GetSelectedLegend()
		{
			Legend legend = this.ChartControl.Legend;
			foreach (object _object in this.ChartContextItems) 
			{
				if (_object is Legend) 
				{
					legend = (Legend)_object;
					break;
				}
			}
			return legend;
		}

		/// <summary>
		/// An empty context returns false.
		/// </summary>
		internal override bool IsVisible()
		{
            foreach (object _object in this.ChartContextItems)
            {
                if (_object == null || _object is Chart || _object is Legend)
                {
                    return true;
                }
            }
            return false;
		}

		private void ApplyLegendChanges(Legend legend)
		{
			HttpRequest request = System.Web.HttpContext.Current.Request;
			string enabledValue = request[this.BuildUniqueKey(StringDecoder.Decode(@"ᒵᓎᓐᓎᓗᓍᒮᓗᓊᓕᓋᓎᓕᓍ"))];
			// An unchecked checkbox posts nothing, so a missing value turns the legend off.
			legend.Enabled = !string.IsNullOrEmpty(enabledValue) && enabledValue.ToLower() == StringDecoder.Decode(@"ᓘᓗ");
			string dockInsideValue = request[this.BuildUniqueKey(StringDecoder.Decode(@"ᒵᓎᓐᓎᓗᓍᒲᓜᓒᓍᓎ"))];
			if (!string.IsNullOrEmpty(dockInsideValue) && dockInsideValue.ToLower() == StringDecoder.Decode(@"ᓘᓗ"))
			{
				legend.DockInsideChartArea = true;
				string chartAreaName = legend.DockToChartArea;
				// A DockToChartArea that names no existing area is treated as empty and replaced
				// by the first area's name; with no areas it is left as it was.
				if (this.ChartControl.ChartAreas.GetIndex(chartAreaName) == -1)
				{
					chartAreaName = string.Empty;
				}
				if (string.IsNullOrEmpty(chartAreaName) && this.ChartControl.ChartAreas.Count > 0)
				{
					legend.DockToChartArea = this.ChartControl.ChartAreas[0].Name;
				}
			}
			else
			{
				legend.DockInsideChartArea = false;
			}
			string positionValue = request[this.BuildUniqueKey(StringDecoder.Decode(@"ᓈᓙᓕᓊᓌᓎᓖᓎᓗᓝᓈ"))];
			if (!string.IsNullOrEmpty(positionValue))
			{
				// The first three characters are dropped, the rest is split on underscores, and
				// the parts go to ParseDockingAlignment.
				string[] parts = positionValue.Substring(3).Split('_');
				// Position.Auto must be true for OnPreRender to check a position radio.
				legend.Position.Auto = true;
				LegendDocking dockingNew;
				StringAlignment stringAlignment;
				ChartRenderingHelper.ParseDockingAlignment(parts, out dockingNew, out stringAlignment);
				legend.Docking = dockingNew;
				legend.Alignment = stringAlignment;
			}
			string styleValue = this.GetRequestValue(StringDecoder.Decode(@"ᒵᓎᓐᓎᓗᓍᒼᓝᓢᓕᓎ"));
			if (!string.IsNullOrEmpty(styleValue))
			{
				try
				{
					// Names match case-insensitively. A name that is not a LegendStyle throws, the
					// exception is ignored, and the old style is kept.
					legend.LegendStyle = (LegendStyle)Enum.Parse(typeof(LegendStyle), styleValue, true);
				}
				catch
				{
				}
			}
		}

		internal override void ApplyChanges()
		{
			base.ApplyChanges();
			foreach (object _object in this.ChartContextItems)
			{
				if (_object is Legend)
				{
					this.ApplyLegendChanges((Legend)_object);
				}
				else if (_object is Chart || _object == null)
				{
					// If the context holds both the Chart and null, the default legend gets the
					// same values twice.
					this.ApplyLegendChanges(this.ChartControl.Legend);
				}
			}
		}

		internal override void InitPage(PropertyPagesClassControl control)
		{
			base.InitPage(control);
			this.CaptionValue = StringDecoder.Decode(@"ᒵᓎᓐᓎᓗᓍ");
			Command command = this.ChartControl.UI.Commands.FindCommand(ChartCommandType.ToggleLegend);
			if (command != null)
			{
				// Without a ToggleLegend command, the image URL is not set here.
				this.ImageUrl = ChartHttpHandler.GetCommandImageUrl(command);
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Legend legend = this.GetSelectedLegend();
			this.EnabledCheckBox.Checked = legend.Enabled;
			this.EnabledCheckBox.Attributes[StringDecoder.Decode(@"ᓘᓗᓌᓕᓒᓌᓔ")] = StringDecoder.Decode(@"ᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓍᓒᓜᓊᓋᓕᓎᒮᓕᓖᒑᒐ") + this.ChartPanel.ClientID + StringDecoder.Decode(@"ᒐᒕᒉᒊᓝᓑᓒᓜᒗᓌᓑᓎᓌᓔᓎᓍᒕᒉᒐ") + this.EnabledCheckBox.ClientID + StringDecoder.Decode(@"ᒕ") + this.DockAreaLabel.ClientID + StringDecoder.Decode(@"ᒐᒒ");
			this.DockInsideCheckBox.Checked = (legend.DockInsideChartArea && !string.IsNullOrEmpty(legend.DockToChartArea) && legend.DockToChartArea != StringDecoder.Decode(@"ᒷᓘᓝᒼᓎᓝ"));
			// Disabled when the chart has no areas or the legend is off.
			this.DockInsideCheckBox.Disabled = (this.ChartControl.ChartAreas.Count == 0 || !this.EnabledCheckBox.Checked);
			// Cleared first so each render lists every LegendStyle name once.
			this.StyleDropDown.Items.Clear();
			foreach (string str in Enum.GetNames(typeof(LegendStyle)))
			{
				this.StyleDropDown.Items.Add(new ListItem(str, str));
			}
			ListItem listItem = this.StyleDropDown.Items.FindByValue(legend.LegendStyle.ToString());
			if (listItem != null)
			{
				listItem.Selected = true;
			}
			this.StyleDropDown.Enabled = this.EnabledCheckBox.Checked;
			if (legend.Position.Auto)
			{
				// The radio ID is a fixed prefix plus a key built from the current docking and
				// alignment; if no control has that ID, no radio is checked.
				string id = StringDecoder.Decode(@"ᒽᒹᓈ") + ChartRenderingHelper.GetDockingAlignmentKey(legend.Docking.ToString(), legend.Alignment.ToString());
				HtmlInputRadioButton htmlInputRadioButton = this.FindControl(id) as HtmlInputRadioButton;
				if (htmlInputRadioButton != null)
				{
					htmlInputRadioButton.Checked = true;
				}
			}
			if (!this.EnabledCheckBox.Checked)
			{
				foreach (HtmlInputRadioButton htmlInputRadioButton2 in this.FindControls(this.PositionTable.Controls, typeof(HtmlInputRadioButton)))
				{
					htmlInputRadioButton2.Disabled = true;
				}
			}
		}
	}
}
