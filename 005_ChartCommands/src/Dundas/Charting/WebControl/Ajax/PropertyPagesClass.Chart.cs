/*
 * Drives the chart's general property page. OnPreRender fills the palette and chart-type image
 * lists, the title text, the title position radio buttons and the font editors from the current
 * chart. It also stores the chart's three appearance values in a hidden field as a Triplet
 * serialized with the LOS formatter. On postback, ApplyChanges reads that Triplet and the other
 * posted values back and writes them onto the chart, so it relies on an earlier render of the same
 * page having filled the hidden field. Along the way ApplyChanges saves a limited set of chart
 * properties into the Stream field, and InitPage sets the page caption and icon.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Profile;
using System.Web.SessionState;
using System.ComponentModel;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.ChartTypes;
using Dundas.Charting.WebControl.Commands;
using ChartCommands;
using AjaxUtils = ChartCommands.ChartRenderingHelper;

namespace Dundas.Charting.WebControl.Ajax
{
	#region PropertyPages Base Class
	/// <summary>
	/// Base class for the property page controller
	/// </summary>
	[
	DesignTimeVisible(false),
	ToolboxItem(false)
	]
	internal class PropertyPagesChartClass : PropertyPageBase
	{
		#region Fields

		// General group

		internal MemoryStream	Stream;
		protected System.Web.UI.WebControls.Label GeneralLabel;
		protected System.Web.UI.WebControls.Label ChartTitleLabel;
		protected SelectListControl Palette;

		protected System.Web.UI.WebControls.Label ChartTypeLabel;
		protected SelectListControl ChartType;
		protected System.Web.UI.WebControls.Label StyleLabel;

		// Fonts & Colors group
		protected System.Web.UI.WebControls.Label TitleLabel;
		protected System.Web.UI.WebControls.TextBox ChartTitle;
		protected System.Web.UI.WebControls.Label PositionLabel;
		/// <summary>
		/// These radio button IDs must keep the form TP_Docking_Alignment, because OnPreRender
		/// rebuilds that string and finds the button through FindControl to preselect the title
		/// position.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Top_Near;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Top_Center;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Top_Far;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Left_Near;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Right_Near;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Left_Center;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Right_Center;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Left_Far;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Right_Far;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Bottom_Near;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Bottom_Center;
		protected System.Web.UI.HtmlControls.HtmlInputRadioButton TP_Bottom_Far;


		protected System.Web.UI.WebControls.Label FontLabel;
		protected System.Web.UI.WebControls.Label FontColorLabel;
		protected DundasColorEditor FontColor;
		protected System.Web.UI.WebControls.Label FontTypeLabel;
		protected DundasFontEditor FontType;

		// Hidden input with first, second & third values of the triplet
		protected System.Web.UI.WebControls.HiddenField Appearnce;

		// Chart Properties panel
		protected System.Web.UI.WebControls.Panel ChartProperties;

		#endregion
		#region Properties

        /// <summary>
        /// This is a shortcut property for getting to Profile object injected by the profile engine.
        /// Returns default profile object.
        /// </summary>
        protected DefaultProfile Profile { get { return (DefaultProfile)this.Context.Profile; } }

        /// <summary>
        /// This is a shortcut property for getting to the Application object.
        /// Returns the application instance of the current context.
        /// </summary>
        protected HttpApplication ApplicationInstance { get { return this.Context.ApplicationInstance; } }

		#endregion
	}
	
	#endregion

	#region PropertyPages Class
	/// <summary>
	/// Summary description for PropertyPagesChartClassControl
	/// </summary>
	[
	DesignTimeVisible(false),
	ToolboxItem(false)
	]
	internal class PropertyPagesChartClassControl : PropertyPagesChartClass
	{
		#region Internal Constants
		/// <summary>
		/// Request key read by ApplyChanges; it matches the name of the Appearnce hidden field that
		/// OnPreRender fills with the serialized Triplet.
		/// </summary>
		internal const string paletteField = "Appearnce";

		/// <summary>
		/// Property mask given to the chart serializer in ApplyChanges, so only chart back and
		/// border settings and the title color and font are written to Stream.
		/// </summary>
		internal const string serializableContent = "Chart.BackColor, Chart.Border*, Chart.Back*, Chart.BackHatch, Title.Color, Title.Font";
		
		#endregion Internal Constants

		#region Private Fields

		/// <summary>
		/// Set to true only when the posted PaletteTag equals "Y", and never cleared within this
		/// class, so it stays true for the rest of this control instance's life.
		/// </summary>
		private bool paletteApplied = false;

		#endregion Private Fields

		#region Event handlers

        /// <summary>
        /// Page_Load event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}

		#endregion
		#region Methods

		/// <summary>
		/// Returns Line whatever the chart or the posted values hold.
		/// </summary>
		internal SeriesChartType GetChartType()
		{
			return SeriesChartType.Line;
		}

		internal bool IsChartTypeChanged()
		{
			return false;
		}

		/// <summary>
		/// Checks if a title is added to the chart
		/// </summary>
		/// <returns></returns>
		private bool IsTitlePresent()
		{
			// ChartContext holds the currently selected chart objects; the loop stops at the first
			// Title found.
			foreach(object contextItem in ChartContext)
			{
				if(contextItem is Title)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Initialize all the controls on the page
		/// </summary>
		/// <param name="control"></param>
		internal override void InitPage(PropertyPagesClassControl control)
		{
			base.InitPage(control);
			// Caption and image of a page
			captionText = "Chart";
			// The page icon is resolved as an embedded resource URL through the chart HTTP
			// handler, for the chart that owns the page control.
			imageUrl = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::chart_pp.gif", PageControl.Chart);
		}

		internal bool IsPaletteApplied()
		{
			return paletteApplied;
		}

        /// <summary>
        /// Turns an alignment name into the suffix used in TP_ radio IDs; for example docking
        /// "Left" with "TopLeft" gives "Left_Top", and docking "Top" with "MiddleRight" gives
        /// "Top_Right".
        /// </summary>
        private string GetDockAlignment(string docking, string alignment)
        {
            if (alignment.EndsWith("Left")) alignment = "Left,Right".IndexOf(docking) != -1 ? "Top" : "Left";
            if (alignment.EndsWith("Right")) alignment = "Left,Right".IndexOf(docking) != -1 ? "Bottom" : "Right";
            // Runs after the Left and Right rewrites, whose results ("Top", "Left", "Bottom",
            // "Right") never end in Center, so it only catches names that already ended in Center.
            if (alignment.EndsWith("Center")) alignment = "Center";

            return docking + "_" + alignment;
        }

		#region ApplyChanges functionality
		internal override void ApplyChanges()
		{
			// Apply changes
			base.ApplyChanges();

			// Apply changes to chart
			HttpRequest request = HttpContext.Current.Request;	

			// Appearance
			string appearanceChanges = GetRequestValue(paletteField);
			// Unpacks what OnPreRender stored: First is ChartAppearance, Second is
			// CustomAppearance and Third is CustomAppearanceContent.
			System.Web.UI.Triplet triParsed = (System.Web.UI.Triplet)AjaxUtils.DeserializeWithLosFormatter(appearanceChanges);
        
			string paletteChanges = GetRequestValue("PaletteTag");
			// "Y" means a palette was picked on the client, so the custom appearance is cleared to
			// let the palette take over; otherwise the custom appearance from the previous render
			// is restored.
			if( paletteChanges == "Y" ) 
			{
				// Apply palette
				paletteApplied = true;
				// Remove custom appearance if it was applied
				this.Chart.CustomAppearance = String.Empty;
				this.Chart.CustomAppearanceContent = String.Empty;
			}
			else 
			{
				this.Chart.CustomAppearance = (string)triParsed.Second;
				this.Chart.CustomAppearanceContent = (string)triParsed.Third;
			}
			// The "Current" list item has an empty Value, so choosing it keeps the palette and
			// goes to the else branch.
			string chartAppearanceName = GetRequestValue("PaletteValue");
			// If palette was changed the apply it
			if(!String.IsNullOrEmpty(chartAppearanceName) && chartAppearanceName != this.Chart.Palette.ToString())
			{
				// Only a non-empty name that differs from the current Palette is applied;
				// Enum.Parse throws ArgumentException if the name is not a ChartAppearanceStyle
				// member.
				ChartThemes.ApplyAppearance(this.Chart, (ChartAppearanceStyle)Enum.Parse(typeof(ChartAppearanceStyle), chartAppearanceName) );
			}
			else
			{
				// Apply custom appearance file
				this.Chart.ChartAppearance = (string)triParsed.First;
				// Re-applies the restored appearance name only when it is non-empty.
				if(!String.IsNullOrEmpty(this.Chart.ChartAppearance))
					ChartThemes.ApplyAppearance(this.Chart, (ChartAppearanceStyle)Enum.Parse(typeof(ChartAppearanceStyle), this.Chart.ChartAppearance));
			}
			
			// Save chart characteristics
			this.Chart.Serializer.SerializableContent = serializableContent;
			// Clearing the exclusion list leaves serializableContent as the only filter; saving
			// after the appearance step means Stream holds the resulting colours.
			this.Chart.Serializer.NonSerializableContent = String.Empty;
			this.Chart.Serializer.Save(Stream);


			// Chart Type
			string chartType = GetRequestValue("ChartTypeValue");
			// The posted value is a command Name taken from the ChartType list; it is ignored when
			// the chart has no series or when no command has that name.
			if( !String.IsNullOrEmpty(chartType) && this.Chart.Series.Count > 0 )
			{
				Command chartCommand = this.Chart.UI.Commands.FindCommand( chartType );
				if( chartCommand != null )
					chartCommand.Execute( ChartContext );
			}

			// General
			if( this.Chart.Titles.Count > 0 )
			{
				this.Chart.Titles[0].Text = GetRequestValue("ChartTitle");
			}
			else
			{
				// With no title present, one is added here, so the Fonts and Colors block below
				// has a title to style.
				this.Chart.Titles.Add(GetRequestValue("ChartTitle"));
			}

			// Fonts & Colors
			if( this.Chart.Titles.Count > 0 )
			{
				Title title = this.Chart.Titles[0];
				string alignment = GetRequestValue("_placement_");
				if(!String.IsNullOrEmpty(alignment))
				{
					// The first three characters are dropped as a prefix; a value such as
					// "TP_Top_Near" becomes "Top_Near" and then splits into ["Top", "Near"].
					string placement = alignment.Substring(3);
					string[] placementArr = placement.Split('_');
					// Auto positioning lets the docking and alignment decide placement;
					// OnPreRender preselects a radio button only for auto-positioned titles.
					title.Position.Auto = true;
					Docking newDocking;
                    ContentAlignment newAlignment;
					AjaxUtils.ParseDockingAlignment(placementArr, out newDocking, out newAlignment);
					title.Docking = newDocking;
					title.Alignment = newAlignment;
				}
				// Font and color are overwritten only when a non-empty value was posted, so an
				// untouched editor keeps the title's existing settings.
				if(GetRequestValue("FontTypeValue") != String.Empty)
				{
					title.Font = DundasFontEditor.String2Font(GetRequestValue("FontTypeValue"));
				}
				if(GetRequestValue("FontColorValue") != String.Empty)
				{
					title.Color = DundasColorEditor.ParseColor(GetRequestValue("FontColorValue"));
				}
				// An empty color becomes Black; OnPreRender in turn leaves the color editor unset
				// for both Empty and Black, so the two ends agree.
				if(title.Color == Color.Empty) title.Color = Color.Black;
			}
		}
		#endregion ApplyChanges functionality

		#endregion

		#region OnPreRender functionality

		/// <summary>
		/// Called before the control is rendered
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
            base.OnPreRender(e);

			// Palette list
			//*******************************************************
			Palette.DropDownImageUrl = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::tbdown.gif", this.Chart);
			Palette.Width = new Unit( 130, UnitType.Pixel );
			Palette.ImageUrl = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::empty16x16b.gif", this.Chart);
			// The first list entry is a localized "Current" item with an empty Value, which
			// ApplyChanges treats as no palette change.
			Palette.Text = this.Chart.UI.LocalizationManager.GetControlText( Palette, "Current" );
			Palette.Value = String.Empty;
			Palette.Items.Add(new ImageLinkItem(this.Palette.Text, this.Palette.Value, this.Palette.ImageUrl));
			Command command;
			string currentPalette = String.Empty;
			// With a custom appearance active, currentPalette stays empty, so no named palette
			// item gets preselected below.
			if(String.IsNullOrEmpty(this.Chart.CustomAppearance))
				currentPalette = this.Chart.ChartAppearance;
			// Save two parts of Appearance field and an optional third - content .LOS file
			Triplet triState = new Triplet();
			triState.First = this.Chart.ChartAppearance;
			triState.Second = this.Chart.CustomAppearance;
			triState.Third = this.Chart.CustomAppearanceContent;
			// The serialized Triplet is sent to the client and comes back to ApplyChanges under
			// paletteField.
			this.Appearnce.Value = AjaxUtils.SerializeWithLosFormatter(triState);
			
			Command command1 = this.Chart.UI.Commands.FindCommand( ChartCommandType.SelectPaletteGroup );
			foreach (Command command2 in command1.SubCommands) 
			{
				// The default palette command is left out of the list; every other item's Value is
				// the command Name without its "SelectPalette" prefix.
				if(command2.CommandType != ChartCommandType.SelectPaletteDefault)
				{
					ImageLinkItem newItem = new ImageLinkItem(command2.Text, command2.Name.Replace("SelectPalette", ""), 
						ChartHttpHandler.GetChartCommandImageUrl(command2));
					newItem.Text = this.Chart.UI.LocalizationManager.GetControlText( Palette, newItem.Text );
					newItem.Flagged = true;
					Palette.Items.Add(newItem);

					// Matching uses the localized item text with spaces removed, compared against
					// ChartAppearance, and the matching item becomes the shown selection.
					if(newItem.Text.Replace(" ", "") == currentPalette)
					{
						this.Palette.ImageUrl = newItem.ImageUrl;
						this.Palette.Text = newItem.Text;
						this.Palette.Value = newItem.Value;
					}
				}
			}
			//*******************************************************
			// End of Palette

			// Chart Type list box
			//*******************************************************
			string strChartType = "Column";
			// With no series the type stays "Column"; otherwise the first Series in ChartContext
			// wins, and the chart's first series is the fallback.
			if(this.Chart.Series.Count > 0) 
			{
				Series currentSeries = this.Chart.Series[0];
				if( ChartContext != null)
				{
					foreach(object objSeries in ChartContext)
					{
						if(objSeries is Series)
						{
							currentSeries = (Series)objSeries;
							break;
						}
					}
				}
				strChartType = currentSeries.ChartType;
			}
			if(strChartType.StartsWith("100%")) 
			{
				// A "100%" prefix is moved to the end to form the command name; for example
				// "100%StackedColumn" becomes "StackedColumn100", looked up as
				// "SelectChartStackedColumn100".
				strChartType = strChartType.Substring(4) + "100";
			}

			command = this.Chart.UI.Commands.FindCommand( "SelectChart" + strChartType );
			// No built-in command matched, so custom chart types are searched by command Text, and
			// their icon is drawn from the chart type registry.
			if(command == null) 
			{
				// Couldn't find a command - find custom one
				foreach( Command newCommand in this.Chart.UI.Commands) 
				{
					if(newCommand.Text == "SelectChart" + strChartType) 
					{
						command = newCommand;
						ChartType.ImageUrl = GetCustomChartTypeImageUrl(strChartType,16,16);
						ChartType.Text = strChartType;
						break;
					}
				}
			}
			else 
			{
				ChartType.ImageUrl = ChartHttpHandler.GetChartCommandImageUrl( command );
				ChartType.Text = command.Text;
			}
			ChartType.Text = this.Chart.UI.LocalizationManager.GetControlText( ChartType, ChartType.Text );
			// Left empty when neither lookup found a command.
			ChartType.Value = command != null ? command.Name : String.Empty;
			ChartType.DropDownImageUrl = Palette.DropDownImageUrl;
			ChartType.Width = new Unit( 130, UnitType.Pixel );

			Command chartGroupCommand = this.Chart.UI.Commands.FindCommand( ChartCommandType.SelectChartGroup );
			string newName;
			string newImgUrl;
			ImageLinkItem newItem2;
			foreach (Command newCommand in chartGroupCommand.SubCommands) 
			{
				// Only commands enabled for the current selection are listed; user-defined
				// "SelectChart" commands lose that prefix and get a registry-rendered icon.
				if(newCommand.IsEnabled(ChartContext))
				{
					newName = newCommand.Text;
					newImgUrl = string.Empty;
					if(newName.StartsWith("SelectChart") && newCommand.CommandType == ChartCommandType.UserDefined)
					{
						newName = newName.Remove(0,"SelectChart".Length);
						newImgUrl = GetCustomChartTypeImageUrl(newName,16,16);
					}
					else
					{
						newImgUrl = ChartHttpHandler.GetChartCommandImageUrl(newCommand);
					}
					
						
					newItem2 = new ImageLinkItem(newName, newCommand.Name, newImgUrl);
					newItem2.Text = this.Chart.UI.LocalizationManager.GetControlText( ChartType, newItem2.Text );
					newItem2.Flagged = true;
					ChartType.Items.Add(newItem2);
				}
			}
			//*******************************************************
			// End of Chart Type list box

			// Font & Colors tab
			//*******************************************************
			FontColor.Chart = FontType.Chart = this.Chart;
			Title titleOne = null;
			if(this.Chart.Titles.Count > 0)
			{
				titleOne = this.Chart.Titles[0];
				this.ChartTitle.Text = titleOne.Text;
			}
			if(titleOne != null) 
			{
				if(titleOne.Position.Auto) 
				{
					// The radio ID is rebuilt from the title's docking and alignment, and nothing
					// is checked when no control has that ID.
					string key = "TP_" + AjaxUtils.AdjustDockingValue(titleOne.Docking.ToString(), titleOne.Alignment.ToString());
					HtmlInputRadioButton rb = FindControl(key) as HtmlInputRadioButton;
					if( rb != null) 
						rb.Checked = true;
				}
				// Black and Empty are not pushed into the color editor, mirroring the Black
				// default applied in ApplyChanges.
				if( titleOne.Color != Color.Empty && titleOne.Color != Color.Black )
				{
					FontColor.Color = titleOne.Color;
				}
				FontType.DialogFont = titleOne.Font;
			}
			if( IsTitlePresent() )
			{
				// When a Title is among the selected objects, the containers two levels above the
				// font editors are hidden.
				FontColor.Parent.Parent.Visible = false;
				FontType.Parent.Parent.Visible = false;
			}
		}

		/// <summary>
		/// Gets custom chart type image url by converts Bitmap to Image Url.
		/// </summary>
		/// <param name="customChartName">Custom chart type name.</param>
		/// <param name="imageWidth">Width of the image.</param>
		/// <param name="imageHeight">Height of image.</param>
		/// <returns>Image url.</returns>
		private string GetCustomChartTypeImageUrl(string customChartName, int imageWidth, int imageHeight)
		{
			// Get chart type regitry and find custom chart type by name
			ChartTypeRegistry chartTypeRegistry = (ChartTypeRegistry)this.Chart.GetService(typeof(ChartTypeRegistry) );
			// Looks up the registered custom chart type by name through the chart's
			// ChartTypeRegistry service.
			IChartType chartType = (IChartType)chartTypeRegistry.GetChartType(customChartName);

			// Create image for custom chart type and convert it to url
			System.Drawing.Image image = chartType.GetImage(chartTypeRegistry);
			// The Bitmap constructor scales the type's image to the requested size, 16 by 16 in
			// both callers.
			System.Drawing.Image resizedImage = new Bitmap(image, imageWidth, imageHeight);
			using(MemoryStream stream = new MemoryStream())
			{
				resizedImage.Save( stream, System.Drawing.Imaging.ImageFormat.Bmp );
				resizedImage.Dispose();
				// The handler builds a URL from the BMP bytes in the stream, keyed by the custom
				// chart name.
				return ChartHttpHandler.GetChartImageUrl(Chart, stream, ChartImageType.Bmp, customChartName);
			}
		}

		#endregion OnPreRender functionality
	}

	#endregion
}
