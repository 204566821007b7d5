namespace ChartCommands
{
	/// <summary>
	/// Summary description for Axis.
	/// </summary>
	internal partial class AxisPropertyPage : PropertyPageBase
	{
		#region Private fields. 

		//This holds chart user control
		private Dundas.Charting.WebControl.Chart chart = null;
		//This holds axes collection
		private System.Collections.IEnumerable axes = null;

		//This holds X or Y axis name
		internal Dundas.Charting.WebControl.AxisName SelectedAxis = Dundas.Charting.WebControl.AxisName.X;
		//This holds axis type flag
		internal bool IsXAxis = true;
		//This holds type of axis flag
		private bool dateTimeAxis = false;

		#endregion

		#region Event handlers. 

		///<summary>Handles a change of a control.</summary>
		///<param name="sender">The event sender.</param>
		///<param name="e">The event arguments.</param>
		protected void OnControlChanged(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region Private methods. 

		/// <summary>
		/// Check if axis should be visible.
		/// </summary>
		/// <param name="series">Curret series.</param>
		/// <param name="xAxis">Horisontal or vertical axis check.</param>
		/// <returns>True - if axis should be visible.</returns>
		private static bool AxisApplicable(Dundas.Charting.WebControl.Series series, bool xAxis)
		{
			// These types are drawn without axes, so neither page applies to them.
			if( 
				(series.Type == Dundas.Charting.WebControl.SeriesChartType.Doughnut) ||
				(series.Type == Dundas.Charting.WebControl.SeriesChartType.Pie) ||
				(series.Type == Dundas.Charting.WebControl.SeriesChartType.Funnel) ||
				(series.Type == Dundas.Charting.WebControl.SeriesChartType.Pyramid) )
			{
				//Hide axes for PIE chart
				return false;
			}
			// Radar shows only the vertical axis, so the X page is hidden for it.
			if(series.Type == Dundas.Charting.WebControl.SeriesChartType.Radar)
			{
				//Show only vertical axis for radar chart
				if(xAxis)
				{
					return false;
				}
			}
			return true;
		}
		

		/// <summary>
		/// Retrieves collection of axis depending of on selected editor object.
		/// </summary>
		/// <returns>Array list of current axes.</returns>
		private System.Collections.ArrayList GetCurrentAxesCollection()
		{
			#region Setup internal collections

			System.Collections.ArrayList axisArray = new System.Collections.ArrayList();

			//Process all selected items
			foreach(object o in axes)
			{
				// A null item or the chart itself means the default selection, so the chosen axis
				// of every chart area is added.
				if(o == null || o is Dundas.Charting.WebControl.Chart)
				{
					//Default selection - add chart area axes

					foreach(Dundas.Charting.WebControl.ChartArea area in chart.ChartAreas)
					{
						if(IsXAxis)
						{
							axisArray.Add(area.AxisX);
						}
						else
						{
							axisArray.Add(area.AxisY);
						}
					}
				}
				else if(o is Dundas.Charting.WebControl.ChartArea)
				{
					//Chart area selection - add chart area axes
					if(IsXAxis)
					{
						axisArray.Add(((Dundas.Charting.WebControl.ChartArea)o).AxisX);
					}
					else
					{
						axisArray.Add(((Dundas.Charting.WebControl.ChartArea)o).AxisY);
					}

				}
                else if (o is Dundas.Charting.WebControl.Axis || o is Dundas.Charting.WebControl.Grid)
				{
					//Axis or grid selection - add check for type
					Dundas.Charting.WebControl.Axis axisObj = null;
					if(o is Dundas.Charting.WebControl.Axis)
					{
						axisObj = (Dundas.Charting.WebControl.Axis)o;
					}
					else
					{
						// A selected grid is edited through its source axis.
						axisObj = ((Dundas.Charting.WebControl.Grid)o).SourceAxis;
					}
					if(IsXAxis)
					{
                        // Secondary axes are edited by the same page as their primary axis.
                        if (axisObj.AxisName == Dundas.Charting.WebControl.AxisName.X || axisObj.AxisName == Dundas.Charting.WebControl.AxisName.X2)
						{
							axisArray.Add(axisObj);
						}
					}
					else
					{
                        if (axisObj.AxisName == Dundas.Charting.WebControl.AxisName.Y || axisObj.AxisName == Dundas.Charting.WebControl.AxisName.Y2)
						{
							axisArray.Add(axisObj);
						}
					}
				}
			}
			#endregion Setup internal collections

			return axisArray;
		}

		/// <summary>
		/// Check that axis has DateTime type of values.
		/// </summary>
		/// <param name="dataAxis">Axis object.</param>
		/// <returns>True if axis should be date/time ipe axis.</returns>
		private bool IsDateTimeAxis(Dundas.Charting.WebControl.Axis dataAxis)
		{
			Dundas.Charting.WebControl.ChartValueTypes valueType = dataAxis.GetAxesValuesType();
			if(valueType == Dundas.Charting.WebControl.ChartValueTypes.Date ||
				valueType == Dundas.Charting.WebControl.ChartValueTypes.Time ||  
				valueType == Dundas.Charting.WebControl.ChartValueTypes.DateTime)
			{
				return true;
			}
			return false;
		}
		#endregion


		#region PropertyPageBase interface methods

		#region IsVisible

		/// <summary>
		/// Check if control should be visible.
		/// </summary>
		internal override bool IsVisible()
		{
			//Setup internal members
			Dundas.Charting.WebControl.Chart currentChart = this.Chart;
			bool currentAxisName = this.IsXAxis;

			//Process all selected items
			foreach(object o in this.ChartContextItems)
			{
				// A null item or the chart itself stands for the default selection, matching how
				// GetCurrentAxesCollection gathers axes.
				if(o == null || o is Dundas.Charting.WebControl.Chart)
				{
					#region Default selection

					// Only the first series decides for a whole-chart selection, and a chart with
					// no series never shows the page.
					if(currentChart.Series.Count > 0 && AxisApplicable(currentChart.Series[0], currentAxisName))
					{
						return true;
					}

					#endregion Default selection
				}
				else if(o is Dundas.Charting.WebControl.ChartArea)
				{
					#region Chart area selection

					foreach(Dundas.Charting.WebControl.Series series in currentChart.Series)
					{
						// Series are tied to an area by name, so only series drawn in the selected
						// area count.
						if(series.ChartArea == ((Dundas.Charting.WebControl.ChartArea)o).Name)
						{
							if(AxisApplicable(series, currentAxisName))
							{
								return true;
							}
						}
					}

					#endregion Chart area selection

				}
				else if(o is Dundas.Charting.WebControl.Axis || o is Dundas.Charting.WebControl.Grid)
				{
					#region Axis or grid selection

					Dundas.Charting.WebControl.Axis axisObj = null;
					if(o is Dundas.Charting.WebControl.Axis)
					{
						axisObj = (Dundas.Charting.WebControl.Axis)o;
					}
					else
					{
						// A selected grid is judged by the axis it belongs to.
						axisObj = ((Dundas.Charting.WebControl.Grid)o).SourceAxis;
					}
					if(currentAxisName)
					{
                        if (axisObj.AxisName == Dundas.Charting.WebControl.AxisName.X || axisObj.AxisName == Dundas.Charting.WebControl.AxisName.X2)
						{
							return true;
						}
					}
					if(!currentAxisName)
					{
                        if (axisObj.AxisName == Dundas.Charting.WebControl.AxisName.Y || axisObj.AxisName == Dundas.Charting.WebControl.AxisName.Y2)
						{
							return true;
						}
					}

					#endregion Axis or grid selection
				}
			}

			return false;
		}

		#endregion IsVisible
		
		#region ApplyChanges

		/// <summary>
		/// Apply changes to current object.
		/// </summary>
		internal override void ApplyChanges()
		{
			//Call base class
			base.ApplyChanges();

			//Setup internal members
			chart = this.Chart;
			// GetCurrentAxesCollection reads the chart and axes fields, so both must be set before
			// the loop below.
			axes = this.ChartContextItems;

			bool firstProperty = true;

			//Process all axes
			foreach(Dundas.Charting.WebControl.Axis axis in GetCurrentAxesCollection())
			{
				// A checked box restores Auto rather than forcing the axis on, so the chart can
				// still hide it when unused.
				axis.Enabled = (this.GetBoolValue(StringDecoder.Decode("ᒬᓋᒪᓡᓒᓜᒿᓒᓜᓒᓋᓕᓎ"))) ? Dundas.Charting.WebControl.AxisEnabled.Auto : Dundas.Charting.WebControl.AxisEnabled.False;
				axis.Margin = this.GetBoolValue(StringDecoder.Decode("ᒬᓋᒶᓊᓛᓐᓒᓗᒰᓛᓒᓍᓜ"));
				axis.Reverse = this.GetBoolValue(StringDecoder.Decode("ᒬᓋᒻᓎᓟᓎᓛᓜᓎᓍᒰᓛᓒᓍᓜ"));
				axis.Interlaced = this.GetBoolValue(StringDecoder.Decode("ᒬᓋᒲᓗᓝᓎᓛᓕᓊᓌᓎᓍᒰᓛᓒᓍᓜ"));
				axis.MajorGrid.Enabled = this.GetBoolValue(StringDecoder.Decode("ᒬᓋᒶᓊᓓᓘᓛᒰᓛᓒᓍᓜ"));
				axis.MinorGrid.Enabled = this.GetBoolValue(StringDecoder.Decode("ᒬᓋᒶᓒᓗᓘᓛᒰᓛᓒᓍᓜ"));

				//Get Axis format property
				string axisFormat = this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓛᓖᓊᓝ"));
				// An empty format value clears the label format in the else branch below.
				if(axisFormat != string.Empty)
				{
					//Set label format only if property is present
					if(IsDateTimeAxis(axis))
					{
						//Check for DATETIME AXIS
						if(axisFormat != StringDecoder.Decode("ᒓ"))
						{	// Set additional format
							// Date/time formats are taken as chosen, with no precision suffix.
							axis.LabelStyle.Format = axisFormat;
						}
					}
					else
					{
						//Check for normal axis
						if(axisFormat != StringDecoder.Decode("ᒓ"))
						{
							string currentFormat = axis.LabelStyle.Format;


							// Only the first letter of the stored format is compared, upper-cased,
							// so a stored "n2" matches a chosen "N".
							string currentFormatBase = ((currentFormat.Length > 0)? currentFormat.ToUpper().Substring(0,1) : "");
							string additionalFormat = this.GetRequestValue(StringDecoder.Decode("ᒹᓛᓎᓌᓒᓜᓒᓘᓗᒿᓊᓕᓞᓎ"));
							bool formatAdd = this.GetRequestValue(StringDecoder.Decode("ᒹᓛᓎᓌᓒᓜᓒᓘᓗᒿᓊᓕᓞᓎᒽᓊᓐ")) == StringDecoder.Decode("ᓂ");

							// A new format letter takes the submitted precision; the same letter
							// keeps the stored format unless the precision flag asks for a reset.
							if(currentFormatBase != axisFormat)
							{// Set new format and default format addition
								axis.LabelStyle.Format = axisFormat + additionalFormat;
							}
							else if(formatAdd == true)
							{
								//Reset to format addition
								axis.LabelStyle.Format = axisFormat + this.GetDoubleValue(StringDecoder.Decode("ᒹᓛᓎᓌᓒᓜᓒᓘᓗᒿᓊᓕᓞᓎ"));
							}

						}
					}
				}
				else
				{
					//Reset label format
					axis.LabelStyle.Format = string.Empty;
				}

				//Setup title and title font
				if(firstProperty)
				{
					// The title is written only to the first axis, so one typed title is not
					// copied onto every selected axis.
					axis.Title = this.GetRequestValue(StringDecoder.Decode("ᒪᓡᓒᓜᒽᓒᓝᓕᓎ"));
					firstProperty = false;
				}
				// Font and color are applied to every selected axis.
				axis.TitleFont = Dundas.Charting.WebControl.Ajax.DundasFontEditor.String2Font(this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒽᓢᓙᓎᒿᓊᓕᓞᓎ")));
				axis.TitleColor = DundasColorEditor.ParseColor(this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛᒿᓊᓕᓞᓎ")));
			}
		}

		#endregion ApplyChanges

		#region InitPage

		/// <summary>
		/// Initializes page elements.
		/// </summary>
		internal override void InitPage(Dundas.Charting.WebControl.Ajax.PropertyPagesClassControl control) 
		{
			//Call parent version
			base.InitPage(control);	

			//Set proper caption
			this.CaptionValue = StringDecoder.Decode("ᒪᓡᓒᓜ");
			
			//Set page image
			this.ImageUrl = Dundas.Charting.WebControl.ChartHttpHandler.GetImageUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᓊᓡᓒᓜ") + ((IsXAxis) ? StringDecoder.Decode("ᓡ") : StringDecoder.Decode("ᓢ")) + StringDecoder.Decode("ᓈᓙᓙᒗᓐᓒᓏ"), this.PropertyPagesControl.Chart);
		}
		
		#endregion InitPage

		#region Caption

		/// <summary>
		/// Gets or sets caption.
		/// </summary>
		internal override string Caption
		{
			get
			{
				return this.CaptionValue;
			}
			set
			{
				this.CaptionValue = value;
			}
		}
		internal override string GetCaption()
		{
			// The prefix tells the X and Y pages apart in the caption.
			string strCaptionPrefix = ((IsXAxis) ? StringDecoder.Decode("ᓁ") : StringDecoder.Decode("ᓂ")); 
			return string.Format(StringDecoder.Decode("ᓤᒚᓦᒉᓤᒙᓦ"), strCaptionPrefix, CaptionValue);
		}

		#endregion Caption
		
		#endregion PropertyPageBase interface methods

        #region Protected Methods

		/// <summary>
		/// PreRender event handler
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnPreRender(System.EventArgs e)
		{
			#region Setup internal collections

			base.OnPreRender(e);
			//Setup internal members
			chart = this.Chart;
			// GetCurrentAxesCollection reads these fields, so they must be set before it is
			// called.
			axes = this.ChartContextItems;

			textColor.Chart = this.Chart;
			axFormatAdd.Chart = this.Chart;
			font.Chart = this.Chart;


			// Process all selected items
			System.Collections.ArrayList axisArray = this.GetCurrentAxesCollection();

			#endregion Setup internal collections

			// With no matching axis the controls keep their current values.
			if(axisArray.Count > 0)
			{
				//Take first selected axis and use it to setup controls values
				Dundas.Charting.WebControl.Axis selectedAxis = (Dundas.Charting.WebControl.Axis)axisArray[0];

				// Auto and True both count as visible, the reverse of the mapping in ApplyChanges.
				visCheck.Checked = (selectedAxis.Enabled != Dundas.Charting.WebControl.AxisEnabled.False);
				axMajorCheck.Checked = selectedAxis.MajorGrid.Enabled;
				axMinorCheck.Checked = selectedAxis.MinorGrid.Enabled;
				axInterCheck.Checked = selectedAxis.Interlaced;
				axRevertCheck.Checked = selectedAxis.Reverse;
				marginCheck.Checked = selectedAxis.Margin;
				titleTextBox.Text = selectedAxis.Title;
				font.DialogFont = selectedAxis.TitleFont;
				textColor.Color = selectedAxis.TitleColor;

				this.dateTimeAxis = false;
				Dundas.Charting.WebControl.ChartValueTypes valueType = selectedAxis.GetAxesValuesType();
				if(valueType == Dundas.Charting.WebControl.ChartValueTypes.Date ||
					valueType == Dundas.Charting.WebControl.ChartValueTypes.Time ||  
					valueType == Dundas.Charting.WebControl.ChartValueTypes.DateTime)
				{
					this.dateTimeAxis = true;
				}

				// Precision applies only to numeric formats, so it is disabled for date/time axes.
				axFormatAdd.Enabled = !this.dateTimeAxis;
				string axisFormat = selectedAxis.LabelStyle.Format;

				//Fill list of format codes
				if(this.dateTimeAxis)
				{
					// The date/time list is rebuilt from scratch on each render.
					axFormat.Items.Clear();
					axFormat.Items.Add(new System.Web.UI.WebControls.ListItem(StringDecoder.Decode("ᒬᓞᓛᓛᓎᓗᓝ"),StringDecoder.Decode("ᒓ")));
					axFormat.Items.Add(new System.Web.UI.WebControls.ListItem(StringDecoder.Decode("ᒷᓘᓝᒼᓎᓝ"),""));
					axFormat.Items.Add(new System.Web.UI.WebControls.ListItem(StringDecoder.Decode("ᒼᓑᓘᓛᓝᒉᒭᓊᓝᓎ"),StringDecoder.Decode("ᓍ")));
					axFormat.Items.Add(new System.Web.UI.WebControls.ListItem(StringDecoder.Decode("ᒼᓑᓘᓛᓝᒉᒽᓒᓖᓎ"),StringDecoder.Decode("ᓝ")));
					axFormat.Items.Add(new System.Web.UI.WebControls.ListItem(StringDecoder.Decode("ᒵᓘᓗᓐᒉᒽᓒᓖᓎ"),StringDecoder.Decode("ᒽ")));
					axFormat.Items.Add(new System.Web.UI.WebControls.ListItem(StringDecoder.Decode("ᒰᓎᓗᓎᓛᓊᓕᒉᒭᓊᓝᓎᒘᒽᓒᓖᓎ"),StringDecoder.Decode("ᒰ")));
					axFormat.Items.Add(new System.Web.UI.WebControls.ListItem(StringDecoder.Decode("ᒶᓘᓗᓝᓑᒉᒭᓊᓢ"),StringDecoder.Decode("ᒶ")));
					axFormat.Items.Add(new System.Web.UI.WebControls.ListItem(StringDecoder.Decode("ᓂᓎᓊᓛᒉᒶᓘᓗᓝᓑ"),StringDecoder.Decode("ᓂ")));
				}
				else
				{
					// The numeric list gets an extra first item, so its first entry is at index 0
					// and the former first item moves to index 1.
					if(axFormat.Items.Count == 0 || axFormat.Items[0].Value != StringDecoder.Decode("ᒓ"))
					{
						axFormat.Items.Insert(0,new System.Web.UI.WebControls.ListItem(StringDecoder.Decode("ᒬᓞᓛᓛᓎᓗᓝ"),StringDecoder.Decode("ᒓ")));
					}
				}

				//Setup axis format
				if(axisFormat.Length > 0)
				{
					// The list is searched by the format's first character only.
					System.Web.UI.WebControls.ListItem item = axFormat.Items.FindByValue(axisFormat.Substring(0,1));
					// Formats longer than three characters, or with an unknown letter, fall back
					// to the first list item, as a custom format.
					if(item != null && axisFormat.Length <= 3)
					{
						item.Selected = true;
					}
					else
					{
						axFormat.Items[0].Selected = true;
					}
					if(!this.dateTimeAxis)
					{
						// The precision field is filled only for short numeric formats with a
						// known letter; for "N2" it gets 2.
						if(axisFormat.Length <= 3)
						{	
							if(item != null)
							{
								try
								{
									// A remainder that is empty or not a number leaves the
									// precision control as it was.
									axFormatAdd.Value = int.Parse(axisFormat.Substring(1));
								}
								catch{}
							}
						}
					}
				}
				else
				{
					//Set defaults
					axFormat.Items[1].Selected = true;
					// With no stored format, index 1 is chosen and precision resets to 0; in both
					// list layouts that is the second entry.
					axFormatAdd.Value = 0;
				}
			}
		}


        #endregion Protected Methods
    }
}
