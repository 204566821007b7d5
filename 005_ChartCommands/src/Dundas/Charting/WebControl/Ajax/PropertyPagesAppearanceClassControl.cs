/*
 * Runs the Appearance tab of the chart property pages. Before rendering, it finds the first
 * supported chart element in the selected context and decides which of the background, border and
 * font sections apply to it. It then loads that element's colors, width, dash style, font and
 * autofit flag into the editors. On postback, ApplyChanges reads the posted editor values and
 * writes them to every supported element in the context through name-based property helpers.
 * Several property names are tried per setting because element types name the same setting
 * differently. InitPage must run before the other members, because it stores the parent control
 * that Chart and ChartContext read through.
 */
using System;
using ChartCommands;
using AjaxUtils = ChartCommands.ChartRenderingHelper;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Dundas.Charting.WebControl.Ajax.ASP;

namespace Dundas.Charting.WebControl.Ajax
{
	/// <summary>
	/// Summary description for PropertyPagesAppearance.
	/// </summary>
	internal class PropertyPagesAppearanceClassControl : PropertyPagesAppearanceClass
	{
		#region Local fields

		// Used to store currently selected colors or image transparency value for 
		// not initialized color values. Used to preserve for param 
		// while processing PostBack.
		private Color backColor = Color.Empty;
		/// <summary>
		/// Each color stays Color.Empty when the selected element exposes none of the matching
		/// properties, and that empty value is then shown in its editor.
		/// </summary>
		private Color backColor2 = Color.Empty;
		private Color lineColor = Color.Empty;
		private Color fontColor = Color.Empty;
		/// <summary>
		/// Shown in the font editor when the element has neither Font nor TextFont: the chart's
		/// default family at size 8.
		/// </summary>
		private Font font = new Font( ChartPicture.GetDefaultFontFamilyName(), 8 );

		/// <summary>
		/// Reference to the Chart control
		/// </summary>
		private Chart chart;

		/// <summary>
		/// Reference to the ChartContext property value (chart objects)
		/// </summary>
		private IEnumerable context;

		#endregion // Local fields

		#region Events

		/// <summary>
		/// Page Load event.
		/// </summary>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Event arguments.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}

		#endregion // Events

		#region User Methods

		/// <summary>
		/// Gets value indicating if the property page is visible and can be displayed in the UI
		/// </summary>
		/// <returns>True if property page can be used in the UI</returns>
		internal override bool IsVisible()
		{
			// Returns true as soon as one entry is null or is one of the eight supported element
			// types. A null entry stands for the chart itself. A context that is empty or holds
			// only other types returns false and hides the page.
			foreach (object element in this.ChartContext)
			{
				if (element == null ||
					element is Chart ||
					element is ChartArea ||
					element is Series ||
					element is Title ||
					element is Annotation ||
					element is Axis ||
					element is Grid ||
					element is Legend)
				{
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Applies new values to the selected element
		/// </summary>
		/// <param name="element">Chart UI element</param>
		public void ApplyChanges(object element)
		{
			// Check if the chart contains selected palette group
			// If yes - do not apply the changes
			if (element is Chart)
			{
				// When the chart itself is edited and the chart page is present and reports an
				// applied palette, the method returns before any property is written, so the
				// palette's colors stay in place.
				PropertyPagesChart page = this.PageControl.GetPropertyPage(typeof(PropertyPagesChart)) as PropertyPagesChart;
				if (page != null && page.IsPaletteApplied())
					return;
			}

			//
			// Apply final changes
			//
			// Get property arrays of the element object
			Type type = element.GetType();

			// Background
			Color newColor = DundasColorEditor.ParseColor(this.GetRequestValue("BackColorValue"));
			// The same posted background color goes to BackColor and to Color; an element type
			// that declares both gets both set.
			if(type.GetProperty("BackColor") != null)
			{
				AjaxUtils.SetPropertyValue(
					element,
					"BackColor",
					newColor);
			}
			if(type.GetProperty("Color") != null)
			{
				AjaxUtils.SetPropertyValue(
					element,
					"Color",
					newColor);
			}

			// The second color is written only as a gradient end color; no other property name is
			// tried for it.
			newColor = DundasColorEditor.ParseColor(this.GetRequestValue("BackColor2Value"));
			if(type.GetProperty("BackGradientEndColor") != null)
			{
				AjaxUtils.SetPropertyValue(
					element,
					"BackGradientEndColor",
					newColor);
			}

            // Enum.Parse ignores case here. An empty or unknown posted name makes it throw, so a
            // value must be posted whenever the element type has BackGradientType, and likewise
            // BackHatchStyle below.
            if (type.GetProperty("BackGradientType") != null)
            {
                AjaxUtils.SetPropertyValue(
                    element,
                    "BackGradientType",
                    (GradientType)Enum.Parse(
                        typeof(GradientType),
                        this.GetRequestValue("BackGradientValue"), true));
            }

            if (type.GetProperty("BackHatchStyle") != null)
            {
                AjaxUtils.SetPropertyValue(
                    element,
                    "BackHatchStyle",
                    (ChartHatchStyle)Enum.Parse(
                        typeof(ChartHatchStyle),
                        this.GetRequestValue("BackHatchValue"), true));
            }

			// Border
			Color clr = DundasColorEditor.ParseColor(this.GetRequestValue("BorderColorValue"));
			// For line-like series, Color is the line itself, so the border color overwrites the
			// Color set above from BackColorValue. Example: for a Spline series, Color first gets
			// BackColorValue and then ends as BorderColorValue.
			if(AjaxUtils.GetPropertyValue(element, "Color") != null && element is Series)
			{		
				if(((Series)element).Type == SeriesChartType.Line || ((Series)element).Type == SeriesChartType.FastLine || 
					((Series)element).Type == SeriesChartType.PointAndFigure || ((Series)element).Type == SeriesChartType.Polar ||
					((Series)element).Type == SeriesChartType.Spline || ((Series)element).Type == SeriesChartType.StepLine ||
					((Series)element).Type == SeriesChartType.Stock || ((Series)element).Type == SeriesChartType.ThreeLineBreak)
				{
					AjaxUtils.SetPropertyValue(element,"Color", clr);
				}
				else
				{
					// Other series types get the color on only the first of BorderLineColor,
					// LineColor and BorderColor for which GetPropertyValue returns non-null.
					if(AjaxUtils.GetPropertyValue(element, "BorderLineColor") != null)
					{
						AjaxUtils.SetPropertyValue(
							element,
							"BorderLineColor",
							clr);
					}
					else
					{
						if(AjaxUtils.GetPropertyValue(element, "LineColor") != null)
						{
							AjaxUtils.SetPropertyValue(
								element,
								"LineColor",
								clr);
						}
						else
						{
							if(AjaxUtils.GetPropertyValue(element, "BorderColor") != null)
							{
								AjaxUtils.SetPropertyValue(
									element,
									"BorderColor",
									clr);
							}
						}
					}
				}
			}
			else
			{
				// Non-series elements use the same first-match order: BorderLineColor, then
				// LineColor, then BorderColor.
				if(AjaxUtils.GetPropertyValue(element, "BorderLineColor") != null)
				{
					AjaxUtils.SetPropertyValue(
						element,
						"BorderLineColor",
						clr);
				}
				else
				{
					if(AjaxUtils.GetPropertyValue(element, "LineColor") != null)
					{
						AjaxUtils.SetPropertyValue(
							element,
							"LineColor",
							clr);
					}
					else
					{
						if(AjaxUtils.GetPropertyValue(element, "BorderColor") != null)
						{
							AjaxUtils.SetPropertyValue(
								element,
								"BorderColor",
								clr);
						}
					}
				}
			}

			// The cast truncates toward zero, so a posted "2.7" becomes 2. The value goes to the
			// first of BorderLineWidth, BorderWidth and LineWidth, the same order OnPreRender
			// reads.
			int width = (int)this.GetRequestDouble( "BorderWidthValue" );
			if(AjaxUtils.GetPropertyValue(element, "BorderLineWidth") != null)
			{
				AjaxUtils.SetPropertyValue(
					element,
					"BorderLineWidth",
					width);
			}
			else
			{
				if(AjaxUtils.GetPropertyValue(element, "BorderWidth") != null)
				{
					AjaxUtils.SetPropertyValue(
						element,
						"BorderWidth",
						width);
				}
				else
				{
					if(AjaxUtils.GetPropertyValue(element, "LineWidth") != null)
					{
						AjaxUtils.SetPropertyValue(
							element,
							"LineWidth",
							width);
					}
				}
			}

			// The dash style is parsed before any target property is checked. An empty or unknown
			// BorderStyle value therefore throws even for an element with no dash style property.
			ChartDashStyle dash = (ChartDashStyle)Enum.Parse( typeof( ChartDashStyle ), this.GetRequestValue( "BorderStyle" ), true );
			if(AjaxUtils.GetPropertyValue(element, "BorderLineStyle") != null)
			{
				AjaxUtils.SetPropertyValue(
					element,
					"BorderLineStyle",
					dash);
			}
			else
			{
				if(AjaxUtils.GetPropertyValue(element, "BorderStyle") != null)
				{
					AjaxUtils.SetPropertyValue(
						element,
						"BorderStyle",
						dash);
				}
				else
				{
					if(AjaxUtils.GetPropertyValue(element, "LineStyle") != null)
					{
						AjaxUtils.SetPropertyValue(
							element,
							"LineStyle",
							dash);
					}
				}
			}

			// Font
			object labelStyle = element;
			// For an axis, the font color and font go to its LabelStyle object. The autofit flag
			// further down is still written to the axis itself.
			if(element is Axis)
				labelStyle = ((Axis)element).LabelStyle;
            // A series is skipped here when the page control contains a label page. OnPreRender
            // disables the font section in that same case.
            if (!(labelStyle is Series && this.PageControl.ContainPage(typeof(PropertyPagesLabel))))
            {

                newColor = DundasColorEditor.ParseColor(this.GetRequestValue("FontColorValue"));
                // Tried in the order FontColor, TextColor, Color; only the first property found
                // receives the color.
                if (AjaxUtils.GetPropertyValue(labelStyle, "FontColor") != null)
                {
                    AjaxUtils.SetPropertyValue(
                        labelStyle,
                        "FontColor",
                        newColor);
                }
                else
                {
                    if (AjaxUtils.GetPropertyValue(labelStyle, "TextColor") != null)
                    {
                        AjaxUtils.SetPropertyValue(
                            labelStyle,
                            "TextColor",
                            newColor);
                    }
                    else
                    {
                        if (AjaxUtils.GetPropertyValue(labelStyle, "Color") != null)
                        {
                            AjaxUtils.SetPropertyValue(
                                labelStyle,
                                "Color",
                                newColor);
                        }
                    }
                }

                // Apply currently selected font
                object fontStyle = element;
                if (element is Axis)
                    fontStyle = ((Axis)element).LabelStyle;
                // For a Chart target only the font is skipped; the color and autofit lookups
                // around it still run.
                if (!(fontStyle is Chart))
                {
                    Font newFont = DundasFontEditor.String2Font(this.GetRequestValue("FontTypeValue"));

                    if (AjaxUtils.GetPropertyValue(fontStyle, "Font") != null)
                    {
                        AjaxUtils.SetPropertyValue(fontStyle, "Font", newFont);
                    }
                    else
                    {
                        if (AjaxUtils.GetPropertyValue(fontStyle, "TextFont") != null)
                        {
                            AjaxUtils.SetPropertyValue(
                                fontStyle,
                                "TextFont",
                                newFont);
                        }
                    }
                }

                // GetRequestValue returns an empty string rather than null. An unchecked box,
                // which a browser leaves out of the post, therefore reads as false.
                bool fontAutoSize = this.GetRequestValue("FontAutoSize").ToLower() == "on";
                if (AjaxUtils.GetPropertyValue(element, "AutoFitText") != null)
                {
                    AjaxUtils.SetPropertyValue(
                        element,
                        "AutoFitText",
                        fontAutoSize);
                }
                else
                {
                    if (AjaxUtils.GetPropertyValue(element, "LabelsAutoFit") != null)
                    {
                        AjaxUtils.SetPropertyValue(
                            element,
                            "LabelsAutoFit",
                            fontAutoSize);
                    }
                }
            }
		}

		/// <summary>
		/// Applies new values to the selected element
		/// </summary>
		internal override void ApplyChanges()
		{
			// Unlike OnPreRender, which shows only the first supported entry, this loop writes the
			// same posted values to every supported entry. A null entry is replaced by the chart,
			// and entries of other types are ignored.
			base.ApplyChanges();

			// Retrieve what was selected
			foreach (object objSelected in this.ChartContext)
			{
				if (objSelected == null)
				{
					this.ApplyChanges(this.Chart);
				}
				else if (objSelected is Chart ||
					objSelected is ChartArea ||
					objSelected is Series ||
					objSelected is Title ||
					objSelected is Annotation ||
					objSelected is Axis ||
					objSelected is Grid ||
					objSelected is Legend)
				{
					this.ApplyChanges(objSelected);
				}
			}
		}

		#endregion // User Methods

		#region Methods

		/// <summary>
		/// Initializes the property page
		/// </summary>
		/// <param name="control">Main UI control</param>
		internal override void InitPage(PropertyPagesClassControl control)
		{
			// The base call stores the parent control first; the Chart lookup below reads through
			// it, so this order is required.
			base.InitPage(control);

			// Set control properties
			this.captionText = "Appearance";

			// Get appearance command image
			Command appearanceCmd = this.Chart.UI.Commands.FindCommand(ChartCommandType.SelectPaletteGroup);
			// Without a SelectPaletteGroup command, the image URL keeps its initial empty value.
			if (appearanceCmd != null)
			{
				this.imageUrl = ChartHttpHandler.GetChartCommandImageUrl(appearanceCmd);
			}

			// Instantiate control
			this.EnsureChildControls();
		}

		/// <summary>
		/// Updates values in the controls
		/// </summary>
		private void PrepareControls()
		{
			// Insert current chart control to each UI editor
			// Some editors contain the list of patterns that should be initialized
			// on the page (dynamically)
			foreach (DundasNumericEditor numericEditor in
				this.GetElementsByType(this.Controls, typeof(DundasNumericEditor)))
			{
				// GetElementsByType searches the whole control tree, so editors nested inside the
				// section tables are reached too.
				numericEditor.Chart = Chart;
			}
			foreach (DundasColorEditor colorEditor in
				this.GetElementsByType(this.Controls, typeof(DundasColorEditor)))
			{
				colorEditor.Chart = Chart;
			}
			foreach (ChartElementEditor hatchesEditor in
				this.GetElementsByType(this.Controls, typeof(ChartElementEditor)))
			{
				hatchesEditor.Chart = Chart;
			}
			// The font editor is assigned through its field rather than through a type search.
			FontType.Chart = this.Chart;

			// Fill in dash style combo box list
			foreach( string str in Enum.GetNames( typeof( ChartDashStyle ) ) )
			{
				// The enum name is both the text and the value of each item. That is what
				// FindByValue in OnPreRender and Enum.Parse in ApplyChanges look up.
				this.BorderStyle.Items.Add( new System.Web.UI.WebControls.ListItem( str , str ) );
			}

			// Register java-script event handler for background color controls
			string bgScript = "Dundas_PP.updateGC(event,'{0}','{1}','{2}','{3}');";
			// {0} is the chart's unique ID and {1} the callback prefix plus "clrgh::". {2} holds
			// both color editor client IDs joined by a comma. {3} lists the gradient and hatch
			// editors as client ID, "!g!" or "!h!", unique ID, and a script expression that reads
			// each element's lid attribute when the handler runs.
			object[] Paramz = {
								 this.Chart.UniqueID,
								 ChartCallbackManager.CommandPrefix + "clrgh::",
								 BackColor.ClientID + "," + BackColor2.ClientID,
								 BackGradient.ClientID+"!g!"+BackGradient.UniqueID+"!'+document.getElementById('"+BackGradient.ClientID+"').lid+',"+BackHatch.ClientID+"!h!"+BackHatch.UniqueID+"!'+document.getElementById('"+BackHatch.ClientID+"').lid+'" };
			string bgClrScript = String.Format(CultureInfo.InvariantCulture,bgScript,Paramz);
			// Both background color editors carry the same handler text, whose arguments name both
			// colors and both pattern editors.
			BackColor.ColorValue = bgClrScript;
			BackColor2.ColorValue = bgClrScript;
		}

		/// <summary>
		/// Page render event (overriden).
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnPreRender(EventArgs e)
		{
			// The editors and the dash list are prepared before values are loaded, so the current
			// dash style can be selected in the list further down.
			base.OnPreRender(e);
			this.PrepareControls();

			//
			// Find the selected element.
			// A null entry in the context stands for the chart itself.
			//
			this.chart = this.Chart;
			// Only the first null or supported entry is shown, and a null entry maps to the chart.
			// If no entry matches, selectedElement stays null and the lookups below receive null.
			this.context = this.ChartContext;
			object selectedElement = null;
			foreach (object element in this.context)
			{
				if (element == null)
				{
					selectedElement = this.chart;
					break;
				}
				else if (element is Chart ||
					element is ChartArea ||
					element is Series ||
					element is Title ||
					element is Annotation ||
					element is Axis ||
					element is Grid ||
					element is Legend)
				{
					selectedElement = element;
					break;
				}
			}

			// Determine what elements should be enabled/disabled
			bool backEnabled = true;
			bool borderEnabled = true;
			bool fontEnabled = true;
			bool fontSizeEnabled = true;

			// Axis and Grid never show background settings. A line-like series loses them only
			// when its ChartArea name is found and that area is not 3D. Example: a Line series in
			// a 3D area keeps the background enabled, and so does a series whose area name is not
			// found.
			if(selectedElement is Axis || selectedElement is Grid)
				backEnabled = false;
			else if(selectedElement is Series)
			{
				Series s = (Series)selectedElement;
				if(s.Type == SeriesChartType.FastLine || s.Type == SeriesChartType.Line || 
					s.Type == SeriesChartType.PointAndFigure || s.Type == SeriesChartType.Polar ||
					s.Type == SeriesChartType.Spline || s.Type == SeriesChartType.StepLine ||
					s.Type == SeriesChartType.Stock || s.Type == SeriesChartType.ThreeLineBreak)
				{
					if(this.chart.ChartAreas.GetIndex(s.ChartArea) >= 0)
						if(!this.chart.ChartAreas[s.ChartArea].Area3DStyle.Enable3D)
							backEnabled = false;
				}
			}

			// Chart, Grid and ChartArea lose the whole font section. Series, Title and Annotation
			// keep the font but lose autofit. Axis and Legend keep both.
			if(selectedElement is Chart || selectedElement is Grid || selectedElement is ChartArea)
				fontEnabled = false;
			else if(selectedElement is Series || selectedElement is Title || selectedElement is Annotation)
				fontSizeEnabled = false;

			if(selectedElement is Series && this.PageControl.ContainPage(typeof(PropertyPagesLabel)))
				fontEnabled = false;

			// Each section is switched twice: the HTML table through Disabled, and each editor
			// through Enabled. borderEnabled is never cleared above, so the border section is
			// always on.
			this.BackgroundContainer.Disabled = !backEnabled;
			BackColor.Enabled = 
				BackColor2.Enabled = 
				BackGradient.Enabled = 
				BackHatch.Enabled = backEnabled;

			this.BorderContainer.Disabled = !borderEnabled;
			BorderColor.Enabled =
				BorderStyle.Enabled =
				BorderWidth.Enabled = borderEnabled;

			this.FontContainer.Disabled = !fontEnabled;
			FontColor.Enabled =
				FontType.Enabled = fontEnabled;
			// Autofit follows fontSizeEnabled alone. For a Chart, FontContainer is disabled while
			// FontAutoSize stays enabled.
			FontAutoSize.Enabled = fontSizeEnabled;

			//
			// Get and set proper values for all controls
			//
			// Background
			if(backEnabled)		
			{
				// Color values
				if(AjaxUtils.GetPropertyValue(selectedElement, "BackColor") != null)
					this.backColor = (Color)AjaxUtils.GetPropertyValue(selectedElement, "BackColor");
				else if(AjaxUtils.GetPropertyValue(selectedElement, "Color") != null)
					this.backColor = (Color)AjaxUtils.GetPropertyValue(selectedElement, "Color");
				// BackColor is preferred over Color. backColor2 keeps Color.Empty when there is no
				// gradient end color.
				if(AjaxUtils.GetPropertyValue(selectedElement, "BackGradientEndColor") != null)
					this.backColor2 = (Color)AjaxUtils.GetPropertyValue(selectedElement, "BackGradientEndColor");

				this.BackColor.Color = this.backColor;
				this.BackColor2.Color = this.backColor2;

				// Background gradient
				if(AjaxUtils.GetPropertyValue(selectedElement, "BackGradientType") != null)
				{
					// The gradient and hatch previews use both colors read above. An element
					// without the matching property hides that editor instead.
					GradientType gradient = (GradientType)AjaxUtils.GetPropertyValue(selectedElement, "BackGradientType");
					this.BackGradient.GradientType = gradient;
					this.BackGradient.Color1 = this.backColor;
					this.BackGradient.Color2 = this.backColor2;
				}
				else
				{
					this.BackGradient.Visible = false;
				}

				// Background Hatch
				if(AjaxUtils.GetPropertyValue(selectedElement, "BackHatchStyle") != null)
				{
					ChartHatchStyle hstyle = (ChartHatchStyle)AjaxUtils.GetPropertyValue(selectedElement, "BackHatchStyle");
					this.BackHatch.HatchStyle = hstyle;
					this.BackHatch.Color1 = this.backColor;
					this.BackHatch.Color2 = this.backColor2;
				}
				else
				{
					this.BackHatch.Visible = false;
				}
			}

			// Border
			if(borderEnabled)
			{
				// Line color
				if(backEnabled == false && AjaxUtils.GetPropertyValue(selectedElement, "Color") != null)
					this.lineColor = (Color)AjaxUtils.GetPropertyValue(selectedElement, "Color");
				else if(AjaxUtils.GetPropertyValue(selectedElement, "BorderLineColor") != null)
					this.lineColor = (Color)AjaxUtils.GetPropertyValue(selectedElement, "BorderLineColor");
				else if(AjaxUtils.GetPropertyValue(selectedElement, "LineColor") != null)
					this.lineColor = (Color)AjaxUtils.GetPropertyValue(selectedElement, "LineColor");
				else if(AjaxUtils.GetPropertyValue(selectedElement, "BorderColor") != null)
					this.lineColor = (Color)AjaxUtils.GetPropertyValue(selectedElement, "BorderColor");

				// When the background is disabled, the value shown comes from Color if the element
				// has it. For a Line series in a 2D area, this matches where ApplyChanges writes
				// the border color. Otherwise the value comes from the first of BorderLineColor,
				// LineColor and BorderColor.
				this.BorderColor.Color = this.lineColor;

				// Border Width
				int width = 1;
				// Width stays 1 when none of the three width properties is found.
				if(AjaxUtils.GetPropertyValue(selectedElement, "BorderLineWidth") != null)
					width = (int)AjaxUtils.GetPropertyValue(selectedElement, "BorderLineWidth");
				else if(AjaxUtils.GetPropertyValue(selectedElement, "BorderWidth") != null)
					width = (int)AjaxUtils.GetPropertyValue(selectedElement, "BorderWidth");
				else if(AjaxUtils.GetPropertyValue(selectedElement, "LineWidth") != null)
					width = (int)AjaxUtils.GetPropertyValue(selectedElement, "LineWidth");

				this.BorderWidth.Value = width;

				// Border dash style
				ChartDashStyle dashStyle = ChartDashStyle.NotSet;
				// Stays NotSet when no dash style property is found. NotSet is one of the enum
				// names added to the list, so a matching item exists.
				if(AjaxUtils.GetPropertyValue(selectedElement, "BorderLineStyle") != null)
					dashStyle = (ChartDashStyle)AjaxUtils.GetPropertyValue(selectedElement, "BorderLineStyle");
				else if(AjaxUtils.GetPropertyValue(selectedElement, "BorderStyle") != null)
					dashStyle = (ChartDashStyle)AjaxUtils.GetPropertyValue(selectedElement, "BorderStyle");
				else if(AjaxUtils.GetPropertyValue(selectedElement, "LineStyle") != null)
					dashStyle = (ChartDashStyle)AjaxUtils.GetPropertyValue(selectedElement, "LineStyle");
				// Update control
				ListItem item = this.BorderStyle.Items.FindByValue( Enum.GetName( typeof( ChartDashStyle ), dashStyle ) );
				// A name missing from the list leaves the selection unchanged.
				if( item != null )
					item.Selected = true;
			}

			// Font
			if(fontEnabled)
			{
				object labelStyle = selectedElement;

				// Matches ApplyChanges: an axis's font settings are read from its LabelStyle.
				if(selectedElement is Axis)
					labelStyle = ((Axis)selectedElement).LabelStyle;

				// Update controls : Font Color
				if(AjaxUtils.GetPropertyValue(labelStyle, "FontColor") != null)
					this.fontColor = (Color)AjaxUtils.GetPropertyValue(labelStyle, "FontColor");
				else if(AjaxUtils.GetPropertyValue(labelStyle, "Color") != null)
					this.fontColor = (Color)AjaxUtils.GetPropertyValue(labelStyle, "Color");
				else if(AjaxUtils.GetPropertyValue(labelStyle, "TextColor") != null)
					this.fontColor = (Color)AjaxUtils.GetPropertyValue(labelStyle, "TextColor");

				// Update controls : Font
				this.FontColor.Color = this.fontColor;
				// Falls back to the default 8-point font field when neither Font nor TextFont is
				// found.
				if(AjaxUtils.GetPropertyValue(labelStyle, "Font") != null)
					this.font = (Font)AjaxUtils.GetPropertyValue(labelStyle, "Font");
				else if(AjaxUtils.GetPropertyValue(labelStyle, "TextFont") != null)
					this.font = (Font)AjaxUtils.GetPropertyValue(labelStyle, "TextFont");

				this.FontType.DialogFont = this.font;

				//
				// Font autofit
				//
				bool autofit = false;
				// Autofit is read only when the checkbox is enabled. A Title, for example, always
				// shows it unchecked.
				if(fontSizeEnabled)
				{
					if(AjaxUtils.GetPropertyValue(selectedElement, "AutoFitText") != null)
						autofit = (bool)AjaxUtils.GetPropertyValue(selectedElement, "AutoFitText");
					else if(AjaxUtils.GetPropertyValue(selectedElement, "LabelsAutoFit") != null)
						autofit = (bool)AjaxUtils.GetPropertyValue(selectedElement, "LabelsAutoFit");
				}

				// Autofit is read from the selected element itself, not from an axis's LabelStyle.
				this.FontAutoSize.Checked = autofit;
			}
		}

		#endregion
	}
}
