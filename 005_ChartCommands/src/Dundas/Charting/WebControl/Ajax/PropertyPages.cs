namespace Dundas.Charting.WebControl.Ajax
{
	using System;
	using System.IO;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Reflection;
	using System.Globalization;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Windows.Forms;
	using ChartCommands;

	/// <summary>
	/// PropertyPages class represents configuration page
	/// for the chart.
	/// </summary>
	internal class PropertyPagesClass : System.Web.UI.UserControl
	{

		#region Control's members

		// Buttons table
		protected System.Web.UI.WebControls.Table Buttons;
		protected System.Web.UI.WebControls.Panel Container;

		// Control for "Ok" "Cancel" and "Apply" buttons 
		protected System.Web.UI.WebControls.Button	Button_Ok;		// "Ok" button
		protected System.Web.UI.WebControls.Button	Button_Cancel;	// Cancel buttons
		protected System.Web.UI.WebControls.Button	Button_Apply;	// Apply button
		protected System.Web.UI.WebControls.Table Table1;
		protected System.Web.UI.WebControls.Panel Panel1;
		
		#endregion
		
		#region ASP control Support properties

		/// <summary>
		/// Instance of a Profile object for the current request.
		/// </summary>
		/// <value>Instance of a Profile object for the current request.</value>
		protected System.Web.Profile.DefaultProfile Profile
		{
			get
			{
				return (System.Web.Profile.DefaultProfile)Context.Profile;
			}
		}

		/// <summary>
		/// The HttpApplication instance for the current request.
		/// </summary>
		/// <value>The HttpApplication instance for the current request.</value>
		protected System.Web.HttpApplication ApplicationInstance
		{
			get
			{
				return Context.ApplicationInstance;
			}
		}

		#endregion
	}

	/// <summary>
	/// PropertyPages class represents configuration page
	/// for the chart.
	/// </summary>
	internal class PropertyPagesClassControl : PropertyPagesClass
	{
		#region Fields

		// Parameters string
		private string				parameters = string.Empty;
		// List of disabled tab page indexes
		private ArrayList			disabledTabPageIndexes = new ArrayList();
		// Chart
		private Chart				chart = null;
		// Context passed into the property page.
		private object [] contextArray = null;
		// Indicates that control draws right to left
		private bool				mirror = false;
		// Localization manager
		private Dundas.Charting.WebControl.SourceCode.Ajax.LocalizationManager localizationManager;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		/// <value>The text associated with this control.</value>
		internal string Text
		{
			get
			{
				// Kept in ViewState so the title survives postbacks. It reads as empty until set.
				if( this.ViewState["PageTitle"] != null )
				{
					return (string)this.ViewState["PageTitle"];
				}
				
				return String.Empty;
			}
			set
			{
				this.ViewState["PageTitle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets chart.
		/// </summary>
		/// <value>A chart that is currently being viewed.</value>
		internal Chart Chart
		{
			get
			{
				return this.chart;
			}
			set
			{
				this.chart = value;
			}
		}

		/// <summary>
		/// Gets chart context.
		/// </summary>
		/// <value>Chart context currently being edited.</value>
		internal object ChartContext
		{
			get
			{
				return this.contextArray;
			}
		}
		

		/// <summary>
		/// Gets or sets a value indicating if the text should be displayed from right to left.
		/// </summary>
		/// <value>Wether the text is displayed from right to left.</value>
		public bool RightToLeft
		{
			get
			{
				return this.mirror;
			}
			set
			{
				// return if no change
				if( this.mirror == value ) 
					return;

				// Set new value
				this.mirror = value;

				// Set attribute text direction
				if(!this.mirror)
					this.Attributes.CssStyle.Remove( HtmlTextWriterStyle.Direction );
				else
					this.Attributes.CssStyle.Add( HtmlTextWriterStyle.Direction, "rtl" );
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Checks if the property page of the specified type is currently
		/// hosted inside the Property Pages control.
		/// </summary>
		/// <param name="pageType">Type to veriy.</param>
		/// <returns>True if property page of a given type is hosted.</returns>
		internal bool ContainPage(Type pageType)
		{
			return (this.GetPropertyPage(pageType) != null);
		}

		/// <summary>
		/// Returns a pot page of the specified type.
		/// </summary>
		/// <param name="pageType">Type of the property page.</param>
		/// <returns>Property Page of the specified type.</returns>
		internal PropertyPageBase GetPropertyPage(Type pageType)
		{
			// Returns the first page of the type or of a derived type, or null when none is
			// hosted.
			foreach(PropertyPageBase page in this.Container.Controls)
			{
				if(pageType.IsInstanceOfType(page))
				{
					return page;
				}

			}
			return null;
		}
		
        /// <summary>
        /// Returns the current chart type of the chart in
        /// the property dialog.
        /// </summary>
        /// <returns>The current series chart type.</returns>
        internal SeriesChartType GetChartSeriesType()
        {
            SeriesChartType chartType = SeriesChartType.Line;
	
	        // Line is the default when there is no chart or no series. A hosted series page whose
	        // IsChartTypeChanged returns true overrides it, and the last such page wins.
	        if( chart != null && chart.Series.Count > 0 )
	        {
		        chartType = chart.Series[0].Type;		
	        }
		    
		    // Check if series page is hosted		    
		    foreach(PropertyPageBase page in this.Container.Controls)
			{
			    if(page is PropertyPagesChartClassControl)
			    {
			        PropertyPagesChartClassControl seriesPage = (PropertyPagesChartClassControl)page;
			        if(seriesPage.IsChartTypeChanged())
			        {
			            chartType = seriesPage.GetChartType();
			        }
			    }
			}

            return chartType;
        }

		/// <summary>
		/// Returns the context name based on the specified context.
		/// </summary>
		/// <param name="chart">Chart object.</param>
		/// <param name="context">Context object.</param>
		/// <returns>Context name.</returns>
		private string GetContextName(Chart chart, object context)
		{
			string name = string.Empty;
			if(context == null || context is Chart)
			{
				name = ChartUI.GetString("PropertyPage_SetTextChart");			
			}
			else if(context is ChartArea)
			{
				name = ChartUI.GetString("PropertyPage_SetTextChartArea");
				// The quoted name is added only when several areas exist. Annotations and series
				// always get their name.
				if(chart.ChartAreas.Count > 1)
				{
					name += " \"" + ((ChartArea)context).Name + StringDecoder.Decode("ᒋ");
				}
			}
			else if(context is Legend)
			{
				name = ChartUI.GetString("PropertyPage_SetTextLegend");
				if(chart.Legends.Count > 1)
				{
					name += " \"" + ((Legend)context).Name + StringDecoder.Decode("ᒋ");
				}
			}
			else if(context is Title)
			{
				name = ChartUI.GetString("PropertyPage_SetTextTitle");
				if(chart.Titles.Count > 1)
				{
					name += " \"" + ((Title)context).Text + StringDecoder.Decode("ᒋ");
				}
			}
			else if(context is Annotation)
			{
				name = ChartUI.GetString("PropertyPage_SetTextAnnotation");
				name += " \"" + ((Annotation)context).Name + StringDecoder.Decode("ᒋ");
			}
			else if(context is Series)
			{
				name = ChartUI.GetString("PropertyPage_SetTextSeries");
				name += " \"" + ((Series)context).Name + StringDecoder.Decode("ᒋ");
			}
			else if(context is Axis)
			{
				name = ChartUI.GetString("PropertyPage_SetTextAxis");
				// Axis types other than X, X2, Y and Y2 get no suffix.
				if(((Axis)context).Type == AxisName.X)
				{
					name += " X";
				}
				else if(((Axis)context).Type == AxisName.X2)
				{
					name += " X2";
				}
				else if(((Axis)context).Type == AxisName.Y)
				{
					name += " Y";
				}
				else if(((Axis)context).Type == AxisName.Y2)
				{
					name += " Y2";
				}
			}
			else if(context is Grid)
			{
				name = ChartUI.GetString("PropertyPage_SetTextGrid");
			}
			if(name.Length > 25)
			{
				// Long names are cut to 22 characters plus "...", so the result is at most 25
				// characters. For example, a 30-character name becomes 25.
				name = name.Substring(0, 22) + "...";
			}
			return name;
		}

		/// <summary>
		/// Sets parameters.
		/// </summary>
		/// <param name="parameters">Parameters string.</param>
		internal void SetParameters(string parameters)
		{
			// Clear previous settings
			this.disabledTabPageIndexes.Clear();
			
			this.parameters = parameters;

			// Parse disable tab pages
			if(parameters.Length > 0)
			{
				// Parse string
				string [] parameterArray = parameters.Split(new char[]{','});
				foreach(string param in parameterArray)
				{
					string parameterString =  param.Trim();
					// The prefix match is case-sensitive.
					if(parameterString.StartsWith("DisablePage="))
					{
						// Get parameter
						parameterString = parameterString.Substring(12);
						parameterString = parameterString.Trim(new char[]{' ', '='});
						
						// Parse parameter
						try
						{
							// Entries that fail to parse are skipped silently. A repeated index is
							// stored twice, which the Contains check tolerates.
							this.disabledTabPageIndexes.Add(int.Parse(parameterString, CultureInfo.InvariantCulture));
						}
						catch
						{
						}
					}
				}
			}
		}
		/// <summary>
		/// Creates the specific property page control based
		/// on the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>Property Page control</returns>
		private PropertyPageBase CreatePropertiesControl(int index)
		{
			// Chart tab
			if(index == 0)
				return new Dundas.Charting.WebControl.Ajax.ASP.PropertyPagesChart();
			// Legend tab
			if(index == 1)
				return new Dundas.Charting.WebControl.Ajax.ASP.PropertyPagesLegend();
			// 3D Options tab
			if(index == 2)
				return new Dundas.Charting.WebControl.Ajax.ASP.PropertyPages3D();
			// Label tab
			if(index == 3)
				return new Dundas.Charting.WebControl.Ajax.ASP.PropertyPagesLabel();
			// Appearance tab
			if(index == 4)
				return new Dundas.Charting.WebControl.Ajax.ASP.PropertyPagesAppearance();
			// Primary Axis tab
			if(index == 5)
				return new Dundas.Charting.WebControl.Ajax.ASP.PropertyPagesAxis();
			// Secondary Axis tab
			if(index == 6)
			{
				// The secondary axis tab reuses the axis page with XAxisMode turned off.
				Dundas.Charting.WebControl.Ajax.ASP.PropertyPagesAxis axisTab = new Dundas.Charting.WebControl.Ajax.ASP.PropertyPagesAxis();
				axisTab.XAxisMode = false;
				return axisTab;
			}
			// Error Bars tab
			if(index == 7)
				return new Dundas.Charting.WebControl.Ajax.ASP.PropertyPagesErrorBar();
			// Data tab
			if(index == 8)
				return new Dundas.Charting.WebControl.Ajax.ASP.PropertyPagesFormulas();
			
			return null;
		}
		/// <summary>
		/// Sets property dialog chart and context objects.
		/// </summary>
		/// <param name="chart">Chart object.</param>
		/// <param name="context">Context object.</param>
		public void SetContext(Chart chart, object context)
		{
			this.chart = chart;
			this.contextArray = null;
			// An array is used as is. Any other value, including null, is wrapped in a one-element
			// array, so contextArray is never null afterwards.
			if(context is object [])
			{
				this.contextArray = (object[])context;
			}
			else
			{
				this.contextArray = new object[1];
				this.contextArray.SetValue(context, 0);
			}

			// The chart must not be null. A custom title is HTML-encoded, and the default title is
			// used only when the custom one is empty.
			if(chart.UI.PropertyDialogTitle != string.Empty)
			{
				this.Text = HttpUtility.HtmlEncode(chart.UI.PropertyDialogTitle);
			}
			else
			{
				this.Text = StringDecoder.Decode("ᒬᓑᓊᓛᓝ");
			}
			// Modify form caption based on the selected object type
			if(this.contextArray.Length > 0)
			{
				// An empty context array leaves the title without a suffix. A null context is
				// named as the chart.
				this.Text = this.Text + " - " + this.GetContextName(chart, this.contextArray[0]);
			}

			// Create all property pages
			for(int index = 0; index < 9; index++)
			{
				// Check if page is not disabled
				if(!this.disabledTabPageIndexes.Contains(index))
				{
					// Indexes 0 to 8 all map to a page, so this is never null here. Disabled
					// indexes outside that range have no effect.
					PropertyPageBase page = CreatePropertiesControl(index);
					// The ID comes from the tab index, not the position, so it stays the same when
					// earlier pages are disabled, e.g. "pageControl5".
					page.ID = "pageControl" + index.ToString();
					page.InitPage(this);
					// Pages that report themselves not visible after InitPage are dropped and get
					// no tab button.
					if( page.IsVisible() ) {
						page.Display = false;
						this.Container.Controls.Add( page );
					}
				}
			}

			// Remove all non-tabpage controls
			if(this.Container.Controls.Count > 0)
			{
				// The index moves on only when a control is kept, because RemoveAt shifts every
				// later control down one place. After this loop the container holds only property
				// pages, which the foreach casts in this class rely on.
				for(int controlIndex = 0; controlIndex < this.Container.Controls.Count; )
				{
					if( this.Container.Controls[controlIndex] is PropertyPageBase == false ) {
						this.Container.Controls.RemoveAt( controlIndex );
					} else {
						++controlIndex;
					}
				}
				// Make first page visible
				((PropertyPageBase)this.Container.Controls[0]).Display = true;
			}
		}

		/// <summary>
		/// Setup scripts AFTER pages are placed on this form
		/// </summary>
		private void PreInitialize()
		{
			// Setup buttons click handlers; their calls carry the point the dialog was opened at, as the toolbar's do.
			ChartToolbar toolbar = ChartToolbar.Create(this.chart);
			System.Drawing.Point point = this.chart.CallbackManager.HitTestQuery.GetPointParam();
			string apply_callback_string = "javascript:" + this.chart.CallbackManager.GetCallbackMethodReference( ChartCallbackManager.CommandPrefix + StringDecoder.Decode("ᓌᓖᓍ") , toolbar.CreateCommandStub("Properties", "__apply__@" + this.parameters, false, point) );
			this.parameters.Contains( "RefreshStyle" );
			this.Button_Apply.OnClientClick = apply_callback_string;

			// Apply sends the Properties callback to apply the values, OK to commit them. OK and
			// Cancel also close the dialog.
			string ok_callback_string = "javascript:" + 
				this.chart.CallbackManager.GetCallbackMethodReference( ChartCallbackManager.CommandPrefix + StringDecoder.Decode("ᓌᓖᓍ") , toolbar.CreateCommandStub("Properties", "__commit__@" + this.parameters, false, point) ) + "ChartPropDialog.Close();";
			this.Button_Ok.OnClientClick = ok_callback_string;

			string cancel_string = "javascript:" + 
				"ChartPropDialog.Close();";
			this.Button_Cancel.OnClientClick = cancel_string;
		}

		internal void RegisterCloseScript()
		{
			// Depends on PreInitialize having set the Cancel script. "return false;" is stripped
			// before the script is embedded.
			this.Chart.CallbackManager.AddCallbackOutput("CloseScript", "RegisterClose('" + this.Button_Cancel.OnClientClick.Replace("return false;", "") + StringDecoder.Decode("ᓦᒤ"));
		}

		/// <summary>
		/// Generate a single TableCell button with IMG and TEXT for the specified PageBase.
		/// </summary>
		/// <param name="pageBase"></param>
		/// <returns></returns>
		private System.Web.UI.WebControls.TableCell GenerateButton( PropertyPageBase pageBase )
		{
			System.Web.UI.WebControls.TableCell td = new System.Web.UI.WebControls.TableCell();
			td.Wrap = false;
			
			// Only the first page is switched to inline layout in SetContext, so its button starts
			// out selected.
			bool selected = pageBase.Display;
			td.CssClass = selected ? "pagedTabButtonSelected" : "pagedTabButtonNormal";

			System.Web.UI.HtmlControls.HtmlImage img = new System.Web.UI.HtmlControls.HtmlImage();
			img.Src = pageBase.GetImageUrl();
			img.Style["vertical-align"] = "middle";
			img.Style["padding-right"] = "3px";
			td.Controls.Add( img );

			// Spaces become non-breaking so captions stay on one line, matching Wrap = false.
			System.Web.UI.LiteralControl literalControl = new System.Web.UI.LiteralControl( "&nbsp;" + pageBase.GetCaption().Replace( " " , "&nbsp;" ) + "&nbsp;&nbsp;" );
			td.Controls.Add( literalControl ); 

			td.Attributes["onclick"] = StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓜᓎᓕᓎᓌᓝᒹᓊᓐᓎᒑᓝᓑᓒᓜᒒᒤ");
			td.Attributes["onmouseover"] = "this.className = 'pagedTabButtonMouseOver';";
			td.Attributes["onmouseout"] = "this.className = 'pagedTabButtonMouseOut';";
			// This attribute carries the client ID of the page's first child control. That child
			// must be a WebControl, or the cast throws.
			td.Attributes[StringDecoder.Decode("ᓙᓊᓐᓎᓗᓊᓖᓎ")] = ((System.Web.UI.WebControls.WebControl)pageBase.Controls[0]).ClientID;

			return td;
		}

		/// <summary>
		/// Sets property dialog chart and context objects.
		/// </summary>
		/// <param name="chart">Chart object.</param>
		/// <param name="selectedObject">Context object.</param>
		/// <param name="parameters">String of parameters to specify various settings.</param>
		internal void SetContext(Chart chart, object selectedObject, string parameters)
		{
			// Order matters here. Parameters must be parsed before SetContext reads the disabled
			// page list, and PreInitialize needs both the chart and the parameters string.
			Container.Controls.Clear();
			this.Container.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
			this.SetParameters(parameters);

			this.SetContext(chart, selectedObject);

			this.PreInitialize();

			// Retrieve localization manager.
			localizationManager = chart.UI.LocalizationManager;
		}

		/// <summary>
		///  This function overrides HtmlControl().Render
		/// </summary>
		protected override void Render( System.Web.UI.HtmlTextWriter writer ) {

			// Load localization
			localizationManager.Load();

			this.localizationManager.Localize( this );
			// Each page is localized after DeployControls so the deployed controls are translated
			// too. Buttons are added in page order, into a first row that must already exist.
			foreach( PropertyPageBase page in Container.Controls ) {
				page.RightToLeft = this.RightToLeft;
				page.DeployControls();
				this.localizationManager.Localize( page );

				this.Buttons.Rows[0].Cells.Add( GenerateButton( page ) );
			}

			// This carries the text direction set by RightToLeft onto the rendered element.
			foreach (string key in this.Attributes.CssStyle.Keys)
			{
				writer.AddStyleAttribute(key, this.Attributes.CssStyle[key]);
			}

			base.Render( writer );
		}

		/// <summary>
		/// Update the chart with the newly created appearance file.
		/// </summary>
		internal void ApplyChart()
		{
			using(System.IO.MemoryStream chartEditor = new MemoryStream())
			{
				MemoryStream chartOriginal = new MemoryStream();
				this.Chart.Serializer.SetEditorMode(true);
				string nonSerializableContent = string.Empty;
				// PropertyPagesChartClass pages write their edited state into chartEditor. Every
				// page then applies its changes to the chart.
				foreach( PropertyPageBase page in this.Container.Controls ) {
					if (page is PropertyPagesChartClass)
					{
						((PropertyPagesChartClass)page).Stream = chartEditor;
						page.ApplyChanges();
					}
					else
					{
						page.ApplyChanges();
					}	
				}

				// Without a base appearance no difference is computed and no custom appearance is
				// stored; the applied changes remain on the chart.
				if(!string.IsNullOrEmpty(this.Chart.ChartAppearance))
				{
					// Save current chart state
					this.Chart.Serializer.SerializableContent = StringDecoder.Decode("ᒬᓑᓊᓛᓝᒗᒫᓊᓌᓔᒬᓘᓕᓘᓛᒕᒉᒬᓑᓊᓛᓝᒗᒫᓘᓛᓍᓎᓛᒓᒕᒉᒬᓑᓊᓛᓝᒗᒫᓊᓌᓔᒓᒕᒉᒬᓑᓊᓛᓝᒗᒫᓊᓌᓔᒱᓊᓝᓌᓑᒕᒉᒽᓒᓝᓕᓎᒗᒬᓘᓕᓘᓛᒕᒉᒽᓒᓝᓕᓎᒗᒯᓘᓗᓝ");
					this.Chart.Serializer.NonSerializableContent = nonSerializableContent;
					this.Chart.Serializer.Save(chartOriginal);
				
					// Content filters and editor mode are reset so that later saves serialize
					// normally.
					this.Chart.Serializer.SerializableContent = string.Empty;
					this.Chart.Serializer.NonSerializableContent = string.Empty;
					this.Chart.Serializer.SetEditorMode(false);

					// Rewind both appearance streams
					chartEditor.Seek(0, SeekOrigin.Begin);
					// Both streams are positioned at their end after saving and must be rewound
					// before loading.
					chartOriginal.Seek(0, SeekOrigin.Begin);

					System.Xml.XmlDocument nodeEditor = new System.Xml.XmlDocument();
					System.Xml.XmlDocument nodeOriginal = new System.Xml.XmlDocument();
					// No external resources are resolved while the serialized XML is loaded.
					nodeEditor.XmlResolver = null;
					nodeOriginal.XmlResolver = null;

					nodeEditor.Load(chartEditor);
					nodeOriginal.Load(chartOriginal);

					string xmlString = null;

					// Any exception during comparison or saving is swallowed, and the method
					// returns normally.
					try
					{
						// Compare two nodes and get only the difference
						System.Xml.XmlNode initNode = nodeEditor.FirstChild;
						System.Xml.XmlNode finalNode = nodeOriginal.FirstChild;

						xmlString = this.CompareElements(initNode, finalNode);

						// Only a non-empty difference replaces the custom appearance, so an
						// unchanged dialog keeps the previous one.
						if(!string.IsNullOrEmpty(xmlString))
						{
							StringBuilder sb = new StringBuilder();
							StringWriter writer = new StringWriter(sb);

							this.Chart.Serializer.SerializableContent = xmlString;
							this.Chart.Serializer.Save(writer);

							// The full serialized difference is stored as Base64 of its UTF-8
							// bytes, and the raw difference string is kept beside it.
							this.Chart.CustomAppearance = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(sb.ToString()));
							this.Chart.CustomAppearanceContent = xmlString;
							this.Chart.Serializer.SerializableContent = string.Empty;
						}
					    
					}
					catch(Exception)
					{
						// Do nothing
					}
					
				}
				else
				{
					this.Chart.Serializer.SetEditorMode(false);
				}
			}

		}

		/// <summary>
		/// Returns the difference between the two specified nodes in the custom format.
		/// </summary>
		/// <param name="initNode">Initial node to compare.</param>
		/// <param name="finalNode">Final node to compare.</param>
		/// <returns>Return the difference between two nodes.</returns>
		private string CompareElements(System.Xml.XmlNode initNode, System.Xml.XmlNode finalNode)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			// Check attributes
			foreach(System.Xml.XmlAttribute attr in initNode.Attributes)
			{
				System.Xml.XmlAttribute tmp = finalNode.Attributes[attr.Name];

				string nodePath = this.GetNodePath(attr);

				// The path is the element path plus the attribute name. For example, BackColor on
				// <Legend> under the root <Chart> gives "Chart.Legend.BackColor", and BackColor on
				// the root itself gives "Chart.BackColor".
				if(tmp == null || !this.CompareChartValues(string.Format("{1}.{0}", attr.Name, nodePath), attr.Value, tmp.Value))
				{
					string propertyPath = nodePath;
					int dotIndex = nodePath.LastIndexOf(".");
					if(dotIndex > -1)
					{
						propertyPath = nodePath.Substring(dotIndex + 1);
						builder.AppendFormat(StringDecoder.Decode("ᒕᓤᒙᓦᒗᒓ"), propertyPath);
					}
					else
					{
						builder.AppendFormat("\r\n<{0}.{1} />", propertyPath, attr.Name);
					}
				}
			}

			// Check all child nodes of the init node
			for(int index = 0; index < initNode.ChildNodes.Count; index++)
			{
				System.Xml.XmlNode tmp = initNode.ChildNodes[index];

				if(tmp.NodeType != System.Xml.XmlNodeType.Attribute)
				{
				
					// Children are paired by position rather than by name, so both documents must
					// list their child nodes in the same order. Attributes above are paired by
					// name instead.
					System.Xml.XmlNode nextNode = finalNode.ChildNodes[index];

					string value = this.CompareElements(tmp, nextNode);

					if(!string.IsNullOrEmpty(value))
					{
						builder.AppendFormat("\r\n<{0}>", value);
					}
				}
			}
		
			if(builder.Length > 0)
			{
				// Removes one character of the leading line break. An empty result stays empty,
				// and ApplyChart treats that as no change.
				builder = builder.Remove(0, 1);
			}
		
			return builder.ToString();
		}

		private bool CompareChartValues(string propertyPath, string value1, string value2)
		{
			Type chartType = this.Chart.GetType();
			// This assumes the path starts with a root name as long as the chart's type name.
			// "Chart.Legend.BackColor" becomes "Legend.BackColor".
			string subPropertyPath = propertyPath.Substring(chartType.Name.Length + 1);

			Type targetType = this.GetPropertyType(this.Chart, subPropertyPath);

			// Colors are compared by ARGB value, so a named form and a numeric form of the same
			// color count as unchanged.
			if((targetType != null) && (targetType.Name == "Color"))
			{
				System.Drawing.ColorConverter converter = new System.Drawing.ColorConverter();
				System.Drawing.Color color = (System.Drawing.Color)converter.ConvertFromString(value1);	

				System.Drawing.Color color2 = (System.Drawing.Color)converter.ConvertFromString(value2);	
				
				return (color.ToArgb() == color2.ToArgb());
			}
			else
			{
				return (value1 == value2);
			}
		}

		private Type GetPropertyType(object objectInstance, string propertyPath)
		{
			int dotIndex = propertyPath.IndexOf(".");

			string propertyName = propertyPath;
			Type objectType = objectInstance.GetType();

			if(dotIndex > -1)
			{
				propertyName = propertyName.Substring(0, dotIndex);

				string subProperties = propertyPath.Substring(dotIndex + 1);

				// Get the property
				PropertyInfo subProperty;
				// A collection segment must be followed by the type name of its Item property,
				// e.g. "Legends.Legend.BackColor". The first element is inspected, or a new
				// default instance when the collection is empty.
				if(objectInstance is IList)
				{
					subProperty = objectType.GetProperty("Item");
					if(subProperty.PropertyType.Name != propertyName)
					{
						return null;
					}

					if(((IList)objectInstance).Count > 0)
					{
						objectInstance = ((IList)objectInstance)[0];
					}
					else
					{
						objectInstance = System.Activator.CreateInstance(subProperty.PropertyType);
					}
				}
				else
				{
					subProperty = objectType.GetProperty(propertyName);
					objectInstance = subProperty != null ? subProperty.GetValue(objectInstance, null) : null;
				}

				if(subProperty != null)
				{
					return this.GetPropertyType(objectInstance, subProperties);
				}
			}
			else
			{
				PropertyInfo property = objectType.GetProperty(propertyPath);

				if(property != null)
				{
					return property.PropertyType;
				}

			}
		
			// A null result means the type is unknown, and the caller then falls back to a plain
			// string comparison.
			return null;
		}

		private string GetNodePath(System.Xml.XmlNode xmlNode)
		{
			System.Xml.XmlNode parentNode = this.GetParentNode(xmlNode);

			// The path stops at the document node, so the root element's own path is empty.
			if((parentNode is System.Xml.XmlDocument) || (parentNode == null))
			{
				return string.Empty;
			}
			else
			{
				string parentPath = this.GetNodePath(parentNode);

				if(!string.IsNullOrEmpty(parentPath))
				{
					return string.Format("{0}.{1}", parentPath, parentNode.Name);
				}
				else
				{
					return parentNode.Name;
				}
			}
		}

		private System.Xml.XmlNode GetParentNode(System.Xml.XmlNode xmlNode)
		{
			if(xmlNode == null)
			{
				return null;
			}

			if(xmlNode is System.Xml.XmlAttribute)
			{
				// An attribute's ParentNode is always null in System.Xml, so its owning element is
				// used instead.
				return ((System.Xml.XmlAttribute)xmlNode).OwnerElement;
			}
			else
			{
				return xmlNode.ParentNode;
			}
		}

		#endregion
	}

}
