/*
 * Shows and edits the X or Y axis settings of a chart on an ASP.NET property page: visibility,
 * major and minor grids, interlacing, reversal, margin, label format and precision, and the title
 * text, font and color. The base class only declares the page's controls. The derived control
 * turns the selected chart elements (ChartContext) into a list of axes through GetApplicableAxes.
 * At PreRender it fills the controls from the first axis, and ApplyChanges writes the posted
 * request values back to every axis in that list. XAxisMode decides whether X/X2 or Y/Y2 axes are
 * involved, and IsVisible decides whether the page appears for the current selection.
 */
using System;
using ChartCommands;
using AjaxUtils = ChartCommands.ChartRenderingHelper;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.ComponentModel;

namespace Dundas.Charting.WebControl.Ajax
{
	/// <summary>
	/// PropertyPagesClassControl class used to display chart control
	/// and to change appearance of the chart.
	/// </summary>
	internal class PropertyPagesAxisClass : PropertyPageBase
	{
		#region Designer Generated Code 
        /// <summary>
        /// Gets current anonymous user profile
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile
        {
            get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="T:System.Web.HttpApplication"></see> class instance for the current request.
        /// </summary>
        protected HttpApplication ApplicationInstance
        {
            get { return this.Context.ApplicationInstance; }
        }

		protected System.Web.UI.WebControls.Label GeneralLabel;
		protected System.Web.UI.WebControls.CheckBox CbAxisVisible;
		protected System.Web.UI.WebControls.Label ShowAxisLabel;
		protected System.Web.UI.WebControls.CheckBox CbMajorGrids;
		protected System.Web.UI.WebControls.Label MajorGridsLabel;
		protected System.Web.UI.WebControls.CheckBox CbMinorGrids;
		protected System.Web.UI.WebControls.Label MinorGridsLabel;
		protected System.Web.UI.WebControls.CheckBox CbInterlacedGrids;
		protected System.Web.UI.WebControls.Label InterlacedLabel;
		protected System.Web.UI.WebControls.CheckBox CbReversedGrids;
		protected System.Web.UI.WebControls.Label ReversedLabel;
		protected System.Web.UI.WebControls.CheckBox CbMarginGrids;
		protected System.Web.UI.WebControls.Label MarginLabel;
		protected System.Web.UI.HtmlControls.HtmlTable GeneralCont;
		protected System.Web.UI.WebControls.Label FormatLabel;
		/// <summary>
		/// Item values are label format codes; the first character of the axis format is matched
		/// against them, and "*" means keep the current format.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList Format;
		protected Ajax.DundasNumericEditor Precision;
		protected System.Web.UI.HtmlControls.HtmlTable FormatCont;



		protected System.Web.UI.WebControls.Label AxisTitleLabel;
		protected System.Web.UI.WebControls.Label TitleLabel;
		protected System.Web.UI.WebControls.TextBox AxisTitle;
		protected System.Web.UI.WebControls.Label FontLabel;
		protected System.Web.UI.WebControls.Label FontColorLabel;
		protected ChartCommands.DundasColorEditor FontColor;
		protected System.Web.UI.WebControls.Label FontTypeLabel;
		protected Ajax.DundasFontEditor FontType;
		protected System.Web.UI.WebControls.Panel ChartProperties;

		#endregion
	}

	/// <summary>
	/// PropertyPagesClassControl class used to display chart control
	/// and to change appearance of the chart.
	/// </summary>
	internal class PropertyPagesAxisClassControl : PropertyPagesAxisClass
	{
		#region Fields
		/// <summary>
		/// Cached copies of Chart and ChartContext; OnPreRender and ApplyChanges refresh them
		/// before calling GetApplicableAxes, which reads them.
		/// </summary>
		private Chart				chart;
		private IEnumerable			context;
		internal AxisName			axisName;
		/// <summary>
		/// Set during OnPreRender from the first applicable axis and drives the format list and the
		/// precision editor.
		/// </summary>
		private bool				isDateAxis;
		#endregion
		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public PropertyPagesAxisClassControl()
		{
			// Do nothing
		}
		#endregion

		#region Properties
		/// <summary>
		/// Determines whether is used in x- or y- axis mode.
		/// </summary>
		internal bool XAxisMode = true;
		#endregion

		#region Event Handler

		/// <summary>
		/// Page load event handler.
		/// </summary>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Event arguments.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// PreRender event handler. Fills all controls with values.
		/// </summary>
		/// <param name="e">EventArgs object.</param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			this.chart = this.Chart;
			this.context = this.ChartContext;

			// The editors are handed the chart before rendering.
			this.FontColor.Chart = this.Chart;
			this.Precision.Chart = this.Chart;
			this.FontType.Chart = this.Chart;
            ArrayList listOfApplicableAxes = GetApplicableAxes();
			// With no applicable axes, every control keeps its default state.
			if(listOfApplicableAxes.Count>0)
			{
				// Only the first axis is shown, even when several axes apply; ApplyChanges later
				// writes to all of them.
				Axis axis = (Axis)listOfApplicableAxes[0];
				// Both Auto and True count as visible.
				CbAxisVisible.Checked = axis.Enabled != AxisEnabled.False;
				CbMajorGrids.Checked = axis.MajorGrid.Enabled;
				CbMinorGrids.Checked = axis.MinorGrid.Enabled;
				CbInterlacedGrids.Checked = axis.Interlaced;
				CbReversedGrids.Checked = axis.Reverse;
				CbMarginGrids.Checked = axis.Margin;
				AxisTitle.Text = axis.Title;
				FontType.DialogFont = axis.TitleFont;
				FontColor.Color = axis.TitleColor;

				isDateAxis = false;
				ChartValueTypes valuesType = axis.GetAxisValuesType();
				if ( valuesType == ChartValueTypes.Date ||
					valuesType == ChartValueTypes.Time ||
					valuesType == ChartValueTypes.DateTime )
				{
					isDateAxis = true;
				}
				// Date formats carry no digit count, so precision is disabled for date axes.
				Precision.Enabled = !isDateAxis;

				string displayFormat = axis.LabelStyle.Format;
				if(isDateAxis)
				{
					// The date list is rebuilt from scratch: index 0 is "Current" ("*") and index
					// 1 is "NotSet" (empty), followed by the standard date/time codes.
					this.Format.Items.Clear();
					this.Format.Items.Add(new ListItem("Current", "*"));
					this.Format.Items.Add(new ListItem("NotSet", ""));
					this.Format.Items.Add(new ListItem("Short Date", "d"));
					this.Format.Items.Add(new ListItem("Short Time", "t"));
					this.Format.Items.Add(new ListItem("Long Time", "T"));
					this.Format.Items.Add(new ListItem("General Date/Time", "G"));
					this.Format.Items.Add(new ListItem("Month Day", "M"));
					this.Format.Items.Add(new ListItem("Year Month", "Y"));
				}
				else
				{
					// For numeric axes the existing items are kept and "Current" is put in front
					// of them.
					this.Format.Items.Insert(0, new ListItem("Current", "*"));
				}

				if(displayFormat.Length>0)
				{
					// Example: format "N2" looks up "N" and, being at most 3 characters long,
					// selects that item; a long custom format such as "#,##0.00" falls back to
					// "Current" at index 0.
					ListItem item = this.Format.Items.FindByValue(displayFormat.Substring(0,1));
					if(item != null && displayFormat.Length <= 3)
					{
						item.Selected = true;
					}
					else
					{
						this.Format.Items[0].Selected = true;
					}

					if(!isDateAxis && displayFormat.Length <= 3 && item != null)
					{
						try
						{
							// Example: "N2" gives precision 2; for "N" the substring is empty,
							// Parse throws, and the precision keeps its previous value.
							this.Precision.Value = Int32.Parse(displayFormat.Substring(1));
						}
						catch
						{
						}
					}
				}
				else
				{
					// An empty format selects index 1, which on date axes is "NotSet", and resets
					// precision to 0.
					this.Format.Items[1].Selected = true;
					this.Precision.Value = 0;
				}
			}
		}

		/// <summary>
		/// Checks whether series use specified axis
		/// </summary>
		/// <param name="series">Series object to check.</param>
		/// <param name="xAxis">True if X axis should be checked.</param>
		/// <returns>True if series uses axis.</returns>
		static private bool SeriesUseAxis(Series series, bool xAxis)
		{
			// These chart types draw no axes at all.
			if(series.Type == SeriesChartType.Doughnut ||
				series.Type == SeriesChartType.Pie ||
				series.Type == SeriesChartType.Funnel ||
				series.Type == SeriesChartType.Pyramid)
			{
				return false;
			}

			// Radar charts use only the Y axis.
			if(series.Type == SeriesChartType.Radar)
			{
				if(xAxis)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Gets an array of axes that are applicable in singleClicked
		/// chart element.
		/// </summary>
		/// <returns>Array of axes.</returns>
		private System.Collections.ArrayList GetApplicableAxes()
		{
			ArrayList result = new ArrayList();
			// Axes are not de-duplicated, so an axis reached through two selected elements appears
			// twice and is written twice.
			foreach(object element in this.context)
			{
				// Chart selected - both axes applicable
				if (element == null || element is Chart)
				{
					// A null or Chart selection means the primary axis of every chart area.
					foreach (ChartArea area in this.chart.ChartAreas)
					{
						if (this.XAxisMode)
						{
							result.Add(area.AxisX);
						}
						else
						{
							result.Add(area.AxisY);
						}
					}
				}
				// ChartArea is selected
				else if (element is ChartArea)
				{
					if (this.XAxisMode)
					{
						result.Add(((ChartArea)(element)).AxisX);
					}
					else
					{
						result.Add(((ChartArea)(element)).AxisY);
					}
				}
				// Axis selected
				else if (element is Axis || element is Grid)
				{
					Axis axis = null;
					if(element is Axis)
					{
						axis = (Axis)element;
					}
					else
					{
						// A selected grid stands for its owning axis.
						axis = ((Grid)element).axis;
					}

					// Secondary axes (X2/Y2) enter the list only when selected directly; chart and
					// area selections yield AxisX or AxisY.
					if((this.XAxisMode &&
						(axis.axisType == AxisName.X ||
						 axis.axisType == AxisName.X2)))
					{
						result.Add(axis);
					}
					else if(!this.XAxisMode &&
							(axis.axisType == AxisName.Y ||
							 axis.axisType == AxisName.Y2))
					{
						result.Add(axis);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Checks if axis is achearable of datetime type.
		/// </summary>
		/// <param name="axis">Axis object.</param>
		/// <returns>True if axis contains date time values.</returns>
		private bool IsDateExis(Axis axis)
		{
			// Same date test as the one in OnPreRender.
			ChartValueTypes valuesType = axis.GetAxisValuesType();
			if ( valuesType == ChartValueTypes.Date ||
				valuesType == ChartValueTypes.Time ||
				valuesType == ChartValueTypes.DateTime )
			{
				return true;
			}
			return false;
		}
		#endregion

		#region Overrides implementation

		/// <summary>
		/// Checks whether element described in PropertyPageBase class is visible in current situation.
		/// </summary>
		/// <returns>True if element is visible.</returns>
		internal override bool IsVisible()
		{
			Chart thisChart = this.Chart;
			bool xAxis = this.XAxisMode;
			// Returns true at the first element that qualifies; false if nothing matches or the
			// context is empty.
			foreach(object element in this.ChartContext)
			{
				// Chart selected - both axes applicable
				if (element == null || element is Chart)
				{
					// For a whole-chart selection only the first series is checked; a chart with
					// no series hides the page.
					if(thisChart.Series.Count>0 && SeriesUseAxis(thisChart.Series[0], xAxis))
					{
						return true;
					}
					continue;
				}
					// Chart area is selected
				else if (element is ChartArea)
				{
					foreach(Series series in thisChart.Series)
					{
						// Series are tied to the area by name.
						if(series.ChartArea == ((ChartArea)element).Name)
						{
							if(SeriesUseAxis(series, xAxis))
							{
								return true;
							}
						}
					}
				}
					// Axis or Grid  
				else if (element is Axis || element is Grid)
				{
					Axis axis = null;
					if(element is Axis)
					{
						axis = (Axis)element;
					}
					else
					{
						axis = ((Grid)element).axis;
					}

					if((xAxis &&
						(axis.axisType == AxisName.X ||
						axis.axisType == AxisName.X2 ) ))
					{
						return true;
					}
					
					if(!xAxis &&
						( axis.axisType == AxisName.Y ||
						axis.axisType == AxisName.Y2 ) )
					{
						return true;
					}
				}
			}

			return false;
			
		}

		/// <summary>
		/// Applyes changes made in the UI.
		/// </summary>
		internal override void ApplyChanges()
		{
			base.ApplyChanges();

			// Refreshes the cached fields, because GetApplicableAxes reads them rather than the
			// properties.
			this.chart = this.Chart;
			this.context = this.ChartContext;
			System.Collections.ArrayList axes = this.GetApplicableAxes();

            bool first = true;
            foreach (Axis axis in axes)
			{
				// Checked maps to Auto and unchecked maps to False; this page never sets True.
				axis.Enabled = (this.GetRequestBool("CbAxisVisible")) ? 
					AxisEnabled.Auto : AxisEnabled.False;

				axis.Margin = this.GetRequestBool("CbMarginGrids");
				axis.Reverse = this.GetRequestBool("CbReversedGrids");
				axis.Interlaced = this.GetRequestBool("CbInterlacedGrids");
				axis.MajorGrid.Enabled = this.GetRequestBool("CbMajorGrids");
				axis.MinorGrid.Enabled = this.GetRequestBool("CbMinorGrids");
		
				string text = (string)this.GetRequestValue("Format");
				
				// An empty value ("NotSet") clears the format.
				if(text != string.Empty)
				{
					if(this.IsDateExis(axis))
					{
						// "*" ("Current") leaves the existing format untouched.
						if(text != "*")
						{
							axis.LabelStyle.Format = text;
						}
					}
					else
					{
						if(text != "*")
						{
							string displayFormat = axis.LabelStyle.Format;
							// The current letter is upper-cased, so an existing "n2" compares as
							// "N".
							string curChar = displayFormat.Length>0 ?
								displayFormat.ToUpper().Substring(0,1) : "";
							string numbers = (string)this.GetRequestValue("PrecisionValue");
							bool changePrecValue = (string)this.GetRequestValue("PrecisionValueTag") == "Y";
							// Example: current "N2", posted "P" with numbers "3" gives "P3"; with
							// the same letter, precision changes only when PrecisionValueTag is
							// "Y".
							if(curChar != text)
							{
								axis.LabelStyle.Format = text+numbers;
							}
							else
							{
								if(changePrecValue)
								{
									axis.LabelStyle.Format = text + this.GetRequestDouble("PrecisionValue");
								}
							}
						}
					}
				}
				else
				{
					axis.LabelStyle.Format = string.Empty;
				}
                
                // The title goes only to the first axis; any other applicable axes keep their
                // titles.
                if (first)
                {
                    axis.Title = (string)this.GetRequestValue("AxisTitle");
                    first = false;
                }

				// Font and color are applied to every applicable axis.
				axis.TitleFont = DundasFontEditor.String2Font(this.GetRequestValue("FontTypeValue"));
				axis.TitleColor = DundasColorEditor.ParseColor(this.GetRequestValue("FontColorValue"));
			}
		}

		/// <summary>
		/// Initialization of the page.
		/// </summary>
		/// <param name="control">PropertyPagesClassControl object.</param>
		internal override void InitPage(PropertyPagesClassControl control)
		{
			base.InitPage(control);
			// The icon resource name follows the mode: axisx_pp.gif or axisy_pp.gif.
			this.captionText = "Axis";

			// Image URL
			this.imageUrl = ChartHttpHandler.GetResourceUrl( "SourceCode.Ajax.Images::axis" + 
				((XAxisMode)?"x":"y") + "_pp.gif", this.PageControl.Chart );
		}

		/// <summary>
		/// Caption text
		/// </summary>
		internal override string Caption
		{
			get
			{
				return this.captionText;
			}
			set
			{
				this.captionText = value;
			}
		}

		/// <summary>
		/// Gets caption text.
		/// </summary>
		/// <returns>Property pages caption text.</returns>
		internal override string GetCaption()
		{
			// Places the caption first, e.g. "Axis X" in X mode.
			return string.Format("{1} {0}", ( (this.XAxisMode)?"X":"Y" ), this.captionText );
		}
		#endregion
	}
}
