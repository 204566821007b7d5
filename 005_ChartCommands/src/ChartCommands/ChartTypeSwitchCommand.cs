/*
 * Implements the commands that change a series' chart type. One group command acts as a
 * table-style container of every SelectChart command, and each per-type command converts the hit
 * series, or the GetChartElements fallback, to its own type. Each per-type instance derives its
 * target type and display text from its command type name when default items are set. Enablement
 * and execution filter the same way: drop duplicates and series that have a parent in the formula
 * registry, then reject areas that would mix swapped and unswapped value axes, or funnel, pyramid,
 * radar and polar changes that leave other series in an area.
 */
namespace ChartCommands
{
	using System;
	using System.Collections;
	using System.Text;

	using Dundas.Charting.WebControl;
	using Dundas.Charting.WebControl.Commands;

	internal class CommandSelectChart : CommandExecutor
	{
		/// <summary>
		/// Target type for per-type commands; Line is only the starting value until
		/// InitializeChartType parses it from the command type.
		/// </summary>
		private SeriesChartType chartType = SeriesChartType.Line;
		private string chartTypeText = String.Empty;

		internal CommandSelectChart() : this(ChartCommandType.SelectChartGroup)
		{
		}

		internal CommandSelectChart(ChartCommandType type) : base(type)
		{
		}

		internal override bool IsSupportState()
		{
			return true;
		}

		protected internal override CommandInterfaceType GetCommandIType()
		{
			if (this.Type == ChartCommandType.SelectChartGroup)
			{
				return CommandInterfaceType.Container;
			}

			return base.GetCommandIType();
		}

		protected internal override CommandPopupStyle GetCommandPopupStyle()
		{
			if (this.Type == ChartCommandType.SelectChartGroup)
			{
				return CommandPopupStyle.Table;
			}

			return base.GetCommandPopupStyle();
		}

		protected internal override ChartCommandType[] GetSubCommandTypes()
		{
			if (this.Type == ChartCommandType.SelectChartGroup)
			{
				ArrayList list = new ArrayList();
				// Sub-commands come from the enum names, not a fixed list, so every member
				// starting with SelectChart except the group itself appears, in the order
				// Enum.GetNames returns them.
				string[] commands = Enum.GetNames(typeof(ChartCommandType));
				foreach (string name in commands)
				{
					if (name.StartsWith("SelectChart") && name.CompareTo("SelectChartGroup") != 0)
					{
						list.Add((ChartCommandType)Enum.Parse(typeof(ChartCommandType), name));
					}
				}

				return (ChartCommandType[])list.ToArray(typeof(ChartCommandType));
			}

			return base.GetSubCommandTypes();
		}

		internal override bool GetEnableState(Command cmd, object context, string parameters)
		{
			if (this.Type == ChartCommandType.SelectChartGroup)
			{
				return true;
			}

			bool enabled = base.GetEnableState(cmd, context, parameters);
			if (enabled)
			{
				// Prefers series from the command context; when none are hit, falls back to
				// GetChartElements for series.
				ArrayList series = this.CreateMergeContext(cmd, context, parameters, ContextElementType.Series);
				if (series.Count == 0)
				{
					series = this.GetChartElements(cmd, ContextElementType.Series, false);
				}

				if (series.Count > 0)
				{
					ArrayList filtered = new ArrayList();
					foreach (ObjectInfo item in series)
					{
						Series ser = item.HitSeries;
						if (ser != null && !filtered.Contains(ser))
						{
							filtered.Add(ser);
						}
					}

					// A single series that already has the target type is enabled without the area
					// checks.
					if (filtered.Count == 1 && ((Series)filtered[0]).Type == this.chartType)
					{
						return true;
					}

					// Series with a parent in the formula registry are excluded, so a selection of
					// only such series disables the command; no series at all leaves it enabled.
					this.RemoveLinkedSeries(cmd, filtered);
					if (filtered.Count > 0)
					{
						if (!this.HasMixedAxesOrientation(filtered, cmd) &&
							this.CheckFunnelPyramidAreas(filtered, cmd) &&
							this.CheckRadarPolarAreas(filtered, cmd))
						{
							return true;
						}

						return false;
					}

					return false;
				}

				return true;
			}

			return enabled;
		}

		/// <summary>
		/// Applies only to funnel and pyramid commands: every series drawn in each area touched by
		/// the list must itself be in the list. Example: an area with series A and B where only A
		/// is listed returns false.
		/// </summary>
		private bool CheckFunnelPyramidAreas(ArrayList list, Command cmd)
		{
			if (cmd.CommandType != ChartCommandType.SelectChartFunnel &&
				cmd.CommandType != ChartCommandType.SelectChartPyramid)
			{
				return true;
			}

			Chart chart = cmd.ChartUI.ChartObj;
			ArrayList areas = new ArrayList();
			foreach (Series ser in list)
			{
				if (!areas.Contains(ser.ChartArea))
				{
					areas.Add(ser.ChartArea);
				}
			}

			foreach (string areaName in areas)
			{
				foreach (string name in ((ChartAreaAxes)chart.ChartAreas[areaName]).GetSeriesNames())
				{
					Series ser = chart.Series[name];
					if (!list.Contains(ser))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Per area, collects the SwitchValueAxes flag the target type would give each listed
		/// series plus the current flag of each unlisted series in that area; an area holding both
		/// true and false makes the result true. Areas with no listed series are not checked.
		/// </summary>
		private bool HasMixedAxesOrientation(ArrayList list, Command cmd)
		{
			Chart chart = cmd.ChartUI.ChartObj;
			CommonElements elements = cmd.ChartUI.Chart.Common;
			Hashtable types = new Hashtable();
			foreach (Series ser in list)
			{
				if (!types.ContainsKey(ser.ChartArea))
				{
					types[ser.ChartArea] = new ArrayList();
				}

				((ArrayList)types[ser.ChartArea]).Add(
					elements.GetChartTypeRegistry().GetChartType(this.chartType).SwitchValueAxes);
			}

			foreach (Series ser in chart.Series)
			{
				if (!list.Contains(ser) && types.ContainsKey(ser.ChartArea))
				{
					((ArrayList)types[ser.ChartArea]).Add(
						elements.GetChartTypeRegistry().GetChartType(ser.ChartType).SwitchValueAxes);
				}
			}

			bool mixed = false;
			foreach (string key in types.Keys)
			{
				ArrayList axes = (ArrayList)types[key];
				int i1 = 0;
				int i2 = 0;
				foreach (bool axe in axes)
				{
					if (axe)
					{
						i1++;
					}
					else
					{
						i2++;
					}
				}

				if (i1 > 0 && i2 > 0)
				{
					mixed = true;
				}
			}

			return mixed;
		}

		/// <summary>
		/// Same whole-area rule as the funnel check, by counting: start at the area's series count
		/// and subtract each listed one. Example: 3 series with 2 listed leaves 1, so false.
		/// </summary>
		private bool CheckRadarPolarAreas(ArrayList list, Command cmd)
		{
			Chart chart = cmd.ChartUI.ChartObj;
			if (cmd.CommandType != ChartCommandType.SelectChartRadar &&
				cmd.CommandType != ChartCommandType.SelectChartPolar)
			{
				return true;
			}

			ArrayList areas = new ArrayList();
			foreach (Series ser in list)
			{
				if (!areas.Contains(ser.ChartArea))
				{
					areas.Add(ser.ChartArea);
				}
			}

			foreach (string areaName in areas)
			{
				int count = ((ChartAreaAxes)chart.ChartAreas[areaName]).GetSeriesNames().Count;
				foreach (string name in ((ChartAreaAxes)chart.ChartAreas[areaName]).GetSeriesNames())
				{
					Series ser = chart.Series[name];
					if (list.Contains(ser))
					{
						count--;
					}
				}

				if (count > 0)
				{
					return false;
				}
			}

			return true;
		}

		private void RemoveLinkedSeries(Command cmd, ArrayList list)
		{
			SeriesFormulaRegistry registry = cmd.ChartUI.SeriesFormulaRegistry;
			// Collected first and removed afterwards because removing from the list inside its own
			// foreach would throw.
			ArrayList removed = new ArrayList();
			foreach (Series ser in list)
			{
				if (registry.GetParentSeries(ser) != null)
				{
					removed.Add(ser);
				}
			}

			for (int i = 0; i < removed.Count; i++)
			{
				list.Remove(removed[i]);
			}
		}

		/// <summary>
		/// Repeats the enablement filtering, so a blocked case returns a failure result without
		/// changing anything. An empty selection after filtering changes nothing but still
		/// reapplies the appearance and reports success.
		/// </summary>
		internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
			try
			{
				Chart chart = cmd.ChartUI.ChartObj;
				ArrayList selSeries = new ArrayList();
				ArrayList series = this.CreateMergeContext(cmd, selectedObject, parameters, ContextElementType.Series);
				if (series.Count == 0)
				{
					series = this.GetChartElements(cmd, ContextElementType.Series, false);
				}

				foreach (ObjectInfo item in series)
				{
					if (item.HitSeries != null && !selSeries.Contains(item.HitSeries))
					{
						selSeries.Add(item.HitSeries);
					}
				}

				this.RemoveLinkedSeries(cmd, selSeries);
				if (selSeries.Count > 0)
				{
					if (!this.HasMixedAxesOrientation(selSeries, cmd) &&
						this.CheckFunnelPyramidAreas(selSeries, cmd) &&
						this.CheckRadarPolarAreas(selSeries, cmd))
					{
						// Holds each series' previous type in selection order so the catch block
						// can restore them by position.
						ArrayList curv = new ArrayList();
						try
						{
							foreach (Series ser in selSeries)
							{
								ser.ResetAutoValues();
								curv.Add(ser.ChartType);
								ser.ChartType = Series.GetSeriesType(this.chartType);
							}

							// Saving to Stream.Null renders the chart and discards the output, so
							// a series the new type cannot draw throws here and triggers the
							// restore.
							System.IO.Stream stream = System.IO.Stream.Null; chart.Save(stream, ChartImageFormat.Bmp);
						}
						catch (Exception e)
						{
							// Reads the recorded previous types by index; values appended during
							// this loop sit after them and are not read. The chart is rendered
							// again before the error is returned.
							int index = 0;
							foreach (Series ser in selSeries)
							{
								ser.ResetAutoValues();
								curv.Add(ser.ChartType);
								ser.ChartType = (string)curv[index++];
							}

							System.IO.Stream stream = System.IO.Stream.Null; chart.Save(stream, ChartImageFormat.Bmp);
							return new CommandResult(false, e.Message);
						}
					}
					else
					{
						return new CommandResult(false, ChartUI.GetFormattedString("ChartGroupCannotConvertError", new object[0]));
					}
				}
			}
			catch (Exception e)
			{
				return new CommandResult(false, e.Message);
			}

			// Reached only after a successful change or an empty selection; reapplies the theme
			// appearance.
			ChartThemes.LoadAppearance(cmd.ChartUI.ChartObj);
			return new CommandResult();
		}

		protected override string GetImageName()
		{
			// Per-type commands build a resource name from the ChartUI namespace, a fixed
			// identifier and the series type name; the group uses the base image.
			if (this.type != ChartCommandType.SelectChartGroup)
			{
				string imageMask = "{0}.Design.chartUI24.{1}SeriesJ{2}.bmp";
				return String.Format(imageMask,
					typeof(ChartUI).Namespace,
					"{111C850D-9FAD-4c4b-AD39-FCB2C8BA8E7F}",
					Series.GetSeriesType(this.chartType));
			}

			return base.GetImageName();
		}

		private void InitializeChartType()
		{
			if (this.type != ChartCommandType.SelectChartGroup)
			{
				// Strips the SelectChart prefix and parses the rest case-insensitively, e.g.
				// SelectChartFunnel gives Funnel; a command name with no matching chart type makes
				// Enum.Parse throw.
				this.chartType = (SeriesChartType)Enum.Parse(typeof(SeriesChartType), this.type.ToString().Replace("SelectChart", ""), true);
				string text = Series.GetSeriesType(this.chartType).Replace("Series", "");
				StringBuilder buff = new StringBuilder();
				foreach (char c in text)
				{
					// Inserts a space before each capital after the first, e.g. StackedArea
					// becomes "Stacked Area".
					if (Char.IsUpper(c) && buff.Length > 0)
					{
						buff.Append(' ');
					}

					buff.Append(c);
				}

				this.chartTypeText = buff.ToString();
			}
			else
			{
				this.chartTypeText = "SelectChart";
			}
		}

		protected override void SetDefaultItems()
		{
			// Must run before the masks below read chartTypeText.
			this.InitializeChartType();
			base.SetDefaultItems();
			if (this.type != ChartCommandType.SelectChartGroup)
			{
				string text = String.Empty;
				// Text and description are filled only while still empty, so values set elsewhere
				// are kept.
				string name = this.chartTypeText.Replace("Chart ", "Chart;");
				if (this.text == String.Empty)
				{
					text = ChartUI.GetString("ChangeSeriesChartTypeTextMask");
					this.text = String.Format(text, name);
				}

				if (this.description == String.Empty)
				{
					text = ChartUI.GetString("ChangeSeriesChartTypeDescriptionMask");
					this.description = String.Format(text, name);
				}
			}
		}
	}
}
