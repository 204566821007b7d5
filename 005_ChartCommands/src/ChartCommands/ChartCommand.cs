using System;
using System.Web.UI;
using System.IO;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing.Design;
using System.Drawing;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	/// <summary>
	/// Class represent all parameters of given command.
	/// </summary>
	internal class ChartCommand
	{

		#region Fields

		/// <summary>
		/// Command toggle style.
		/// </summary>
		protected ToggleStyle ToggleMode;

		/// <summary>
		/// Command key combination.
		/// </summary>
		protected System.Windows.Forms.Shortcut Hotkey;
		
		/// <summary>
		/// Command image name or resource name.
		/// </summary>
		protected string ImageKey;

		/// <summary>
		/// Command string name or standard type.
		/// </summary>
		protected ChartCommandType CommandType = ChartCommandType.UserDefined;
			
		/// <summary>
		/// Command type name.
		/// </summary>
		protected string TypeName = string.Empty;

		/// <summary>
		/// Command text.
		/// </summary>
		protected string Label2 = string.Empty;
		
		/// <summary>
		/// Command hint text.
		/// </summary>
		protected string ToolTip2 = string.Empty;

        /// <summary>
        /// Stores command parameters dictionary.
        /// </summary>
        protected StringDictionary Attributes = new StringDictionary();
		
		#endregion

		#region Constructors

		/// <summary>
		/// Base constructor for every command; derived classes pass their standard type here. The
		/// type must be set before SetDefaultItems runs, because the resource keys are built from
		/// TypeName, which is taken from CommandType.
		/// </summary>
		internal ChartCommand(ChartCommandType type)
		{
			this.CommandType = type;
            // Set default items (must be here)
			this.SetDefaultItems();
		}

		#endregion

		#region Properties
        
		/// <summary>
		/// Standard or user-defined
		/// </summary>
		internal ChartCommandType Type { get {return this.CommandType;}}

		/// <summary>
		/// Command Name
		/// </summary>
		internal string BuildDisplayName { get {return this.TypeName;}}

		/// <summary>
		/// Command Text
		/// </summary>
        internal string Label { get { return this.Label2; } }

		/// <summary>
		/// Command Hint
		/// </summary>
		internal string ToolTip {get {return this.ToolTip2;}}
		
		/// <summary>
		/// Command Short Key
		/// </summary>
		internal System.Windows.Forms.Shortcut ShortCut { get {return this.Hotkey;}}

		/// <summary>
		/// Command Image File Name / Image Resource Name
		/// </summary>
		internal string ImageName { get {return this.GetImageName();}}

		/// <summary>
		/// Popup Style 
		/// </summary>
		internal CommandPopupStyle PopupStyle { get {return this.GetCommandPopupStyle();}}

		/// <summary>
		/// Elements wich this commands supports
		/// </summary>
		internal ContextElementType SupportedElements {get {return this.GetSupportedElements();}}

		/// <summary>
		/// Get all sub-commands
		/// </summary>
		internal ChartCommand[] SubCommands 
		{
			// A new array is built on every read, so cache the result rather than reading the
			// property inside a loop. Sub-command types that the factory cannot resolve to a tool
			// are skipped without error.
			get 
			{
				ArrayList commandTypeList = new ArrayList();

                foreach (ChartCommandType standardCommandType in this.GetSubCommandTypes())
				{
                    ChartCommand chartCommandTool = CommandFactory.GetToolByType(standardCommandType);
                    if (chartCommandTool != null)
					{
						// Add command to list
                        commandTypeList.Add(chartCommandTool);
					}
				}

                return (ChartCommand[])commandTypeList.ToArray(typeof(ChartCommand));
			}
		}

		/// <summary>
		/// Command Interface
		/// </summary>
		internal CommandInterfaceType Interface {get {return this.GetCommandIType();}}
		#endregion

        

        #region Main Methods
        /// <summary>
        /// Defaults to false, and then GetEnableState reports the command as enabled without
        /// collecting any targets. A derived command must return true for its supported-element
        /// check to take effect.
        /// </summary>
        virtual internal bool IsSupportState()
        {
            return false;
        }

		/// <summary>
		/// Gets toggle state of a command.
		/// </summary>
		/// <param name="cmd">Command.</param>
		/// <param name="context">Context of the command.</param>
		internal virtual bool GetToggleState(Command cmd, object context, string parameters)
		{
			// Commands are not toggle by default
			return false;
		}

		/// <summary>
		/// Gets the enabled state of a command.
		/// </summary>
		/// <param name="cmd">Command.</param>
        /// <param name="context">Context of the command.</param>
		internal bool IsEnabled(Command cmd, object context)
		{
			return this.GetEnableState(cmd, context, cmd.Parameters);
		}

		/// <summary>
		/// Gets the enabled state of a command.
		/// Certain commands might not be available for a given chart configuration.
		/// Ex. Legend is not available when there is more than one chart area.
		/// </summary>
        /// <param name="cmd">Command.</param>
        /// <param name="context">Context of the command.</param>
        internal virtual bool GetEnableState(Command cmd, object context, string parameters)
		{
            // Commands that opt out of state checking are always enabled; this avoids walking the
            // chart for them.
            if (!this.IsSupportState())
            {
                return true;
            }

			// Passing None means the command's own ContextElementType is used as the filter, not
			// an override.
			ICollection boList = this.CollectTargets(cmd, context, parameters, ContextElementType.None);

			// All targets must be valid for the command to be enabled. An empty target list leaves
			// the result true, so a command with no selection stays enabled.
			bool result = true;
			foreach(CommandVisibilityFilter bo in boList)
			{
                result = result && bo.IsValidElement(this.GetSupportedElements());
			}

			return result;
		}

		/// <summary>
		/// Execute command.
		/// </summary>
		/// <param name="cmd">Command.</param>
        /// <param name="selectedObject">Context object.</param>
		/// <param name="parameters">Command parameters.</param>
        /// <returns>State of the command execution and log string error message.</returns>
        internal virtual CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
			// A command must be attached to a chart UI before it runs. Without one the call fails
			// with a localized message and no exception is thrown.
			if(cmd.ChartUI == null)
			{
				return new CommandResult(false, ChartUI.FormatResourceString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ"), new object[0]));
			}

            // Execution successful
			return new CommandResult();
		}
		#endregion

		#region Default protected methods
		/// <summary>
		/// Get sub commands if the main inteface supports popup menu.
		/// See <see cref="PopupStyle"/>.
		/// </summary>
        protected internal virtual ChartCommandType[] GetSubCommandTypes()
		{
			return new ChartCommandType[0];
		}

		/// <summary>
		/// Gets a list of elements this command supports. Chart will enable/disable command accordingly.
		/// </summary>
		/// <returns>List of elements thsi command supports</returns>
        protected internal virtual ContextElementType GetSupportedElements()
		{
			return ContextElementType.Any;
		}

		/// <summary>
		/// Gets command interface type if its a custom command.
		/// </summary>
		/// <returns>Command interface type.</returns>
        protected internal virtual CommandInterfaceType GetCommandIType()
		{
			return CommandInterfaceType.Executable;
		}

		/// <summary>
		/// Gets Popup Style
		/// </summary>
		/// <returns></returns>
        protected internal virtual CommandPopupStyle GetCommandPopupStyle()
		{
			return CommandPopupStyle.Menu;
		}

		/// <summary>
		/// Sets the default text, hint, image and shortcut of the command from the string resources.
		/// </summary>
		protected virtual void SetDefaultItems()
		{
			// Each value is looked up under a key built from TypeName and the item name. Missing
			// resources come back as empty strings, not null.
			string shortcut = string.Empty;
			this.TypeName = this.CommandType.ToString();
			this.ToolTip2 = this.LocalizeText(StringDecoder.Decode("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
			this.Label2 = this.LocalizeText(StringDecoder.Decode("ᒽᓎᓡᓝ"));
			this.ImageKey = this.LocalizeText(StringDecoder.Decode("ᒲᓖᓊᓐᓎ"));
			// When no image resource exists, the command type name is used as the image key.
			if (this.ImageKey == string.Empty)
			{
				this.ImageKey = this.TypeName;
			}
			shortcut = this.LocalizeText(StringDecoder.Decode("ᒼᓑᓘᓛᓝᓌᓞᓝ"));
			// A non-empty shortcut string must match a Shortcut member name, ignoring case. Any
			// other text makes Enum.Parse throw, and that exception escapes the constructor.
			if (shortcut != string.Empty)
			{
				this.Hotkey = (System.Windows.Forms.Shortcut)Enum.Parse(typeof(System.Windows.Forms.Shortcut), shortcut, true);
			}
		}

		/// <summary>
		/// Gets the image resource name of the command.
		/// </summary>
		protected virtual string GetImageName()
		{
			// A non-empty key is expanded into a full embedded-resource path under the ChartUI
			// namespace. An empty key is returned as it is.
			if (this.ImageKey != string.Empty)
			{
				return string.Format(StringDecoder.Decode("ᓤᒙᓦᒗᓤᒚᓦᒣᒣᓤᒛᓦ"), typeof(ChartUI).Namespace, StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒬᓘᓖᓖᓊᓗᓍᓜᒗᒲᓖᓊᓐᓎᓜ"), this.ImageKey);
			}
			return this.ImageKey;
		}

		/// <summary>
		/// Gets a localized string of the command for the given item.
		/// </summary>
		/// <param name="item">Item name.</param>
		/// <returns>Localized string or an empty string.</returns>
		protected string LocalizeText(string item)
		{
			// A missing resource key gives null, which is turned into an empty string so callers
			// can compare against string.Empty.
			string text = ChartUI.StringRes.GetString(string.Format(StringDecoder.Decode("ᓤᒙᓦᒗᓤᒚᓦ"), this.TypeName, item));
			if (text == null)
			{
				return string.Empty;
			}
			return text;
		}

		/// <summary>
		/// Parses command parameters into a name/value dictionary.
		/// </summary>
		/// <param name="parameters">Parameters of the command.</param>
		/// <returns>Dictionary with lower case names.</returns>
		internal static StringDictionary ParseParameters(string parameters)
		{
			// The input must not be null, because Replace is called on it directly. Values are
			// split on commas, so an escaped sequence is swapped for a placeholder first and
			// restored in each value afterwards. Names are trimmed and lowercased; values are only
			// trimmed.
			StringDictionary result = new StringDictionary();
			string name = string.Empty;
			parameters = parameters.Replace(StringDecoder.Decode("ᓅᒕ"), StringDecoder.Decode("ᒤ"));
			foreach (string pair in parameters.Split(','))
			{
				string[] parts = pair.Split('=');
				// Pairs without '=' are ignored. Text after a second '=' is dropped. A repeated
				// name overwrites the earlier value, so the last one wins.
				if (parts.Length > 1)
				{
					name = parts[0].Trim().ToLower();
					result[name] = parts[1].Trim().Replace(StringDecoder.Decode("ᒤ"), StringDecoder.Decode("ᒕ"));
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the chart elements of the given type.
		/// </summary>
		/// <param name="cmd">Command</param>
		/// <param name="chartElementType">Type of the chart element.</param>
		/// <param name="firstOnly">Indicates if only the first element is returned.</param>
		/// <returns>List of element wrappers.</returns>
		internal ArrayList CollectElements(Command cmd, ContextElementType chartElementType, bool firstOnly)
		{
			// Element types not handled by the switch give an empty list, not an error. Requires
			// cmd.ChartUI to be non-null.
			ArrayList result = new ArrayList();
			Chart chart = cmd.ChartUI.Chart;
			ChartSeriesState seriesState;
			switch (chartElementType)
			{
				case ContextElementType.ChartArea:
					if (chart.ChartAreas.Count > 0)
					{
						if (firstOnly)
						{
							result.Add(CommandVisibilityFilter.Create(chart.ChartAreas[0], chart));
						}
						else
						{
							foreach (ChartArea area in chart.ChartAreas)
							{
								result.Add(CommandVisibilityFilter.Create(area, chart));
							}
						}
					}
					break;
				case ContextElementType.Legend:
					if (chart.Legends.Count > 0)
					{
						if (firstOnly)
						{
							result.Add(CommandVisibilityFilter.Create(chart.Legends[0], chart));
						}
						else
						{
							foreach (Legend legend in chart.Legends)
							{
								result.Add(CommandVisibilityFilter.Create(legend, chart));
							}
						}
					}
					break;
				case ContextElementType.Series:
					if (chart.Series.Count > 0)
					{
						// Only series for which the series state has no info are returned. With
						// firstOnly, this means the first such series, not necessarily Series[0].
						seriesState = cmd.ChartUI.SeriesState;
						if (firstOnly)
						{
							foreach (Series series in chart.Series)
							{
								if (seriesState.GetSeriesInfo(series) == null)
								{
									result.Add(CommandVisibilityFilter.Create(series, chart));
									break;
								}
							}
						}
						else
						{
							foreach (Series series in chart.Series)
							{
								if (seriesState.GetSeriesInfo(series) == null)
								{
									result.Add(CommandVisibilityFilter.Create(series, chart));
								}
							}
						}
					}
					break;
				case ContextElementType.Title:
					if (chart.Titles.Count > 0)
					{
						if (firstOnly)
						{
							result.Add(CommandVisibilityFilter.Create(chart.Titles[0], chart));
						}
						else
						{
							foreach (Title title in chart.Titles)
							{
								result.Add(CommandVisibilityFilter.Create(title, chart));
							}
						}
					}
					break;
			}
			return result;
		}

        /// <summary>
        /// Gets a list of selected chart elements from the context and the parameters of the command.
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="context">Context of the command.</param>
        /// <param name="parameters">Parameters of the command.</param>
        /// <param name="chartElementType">Type of the chart element.</param>
        /// <returns>List of element wrappers.</returns>
        internal ArrayList CollectTargets(Command cmd, object context, string parameters, ContextElementType chartElementType)
        {
            // Keyed by identifier or by element instance, so an element reached through both the
            // context and the parameters is added only once. Because a Hashtable is used, the
            // order of the returned elements is not defined.
            Hashtable result = new Hashtable();

            // Get Chart From Command ////////////////////////////////////////
            Chart chart = cmd.ChartUI.Chart;
            // Supported Elements ////////////////////////////////////////////
			ContextElementType supportedElements = cmd.ContextElementType;
			// An explicit element type overrides the filter taken from the command's own context
			// type.
			if (chartElementType != ContextElementType.None) 
			{
				supportedElements = chartElementType;
			}
            // Selected Object from Context //////////////////////////////////
			if (context != null) 
			{
				// The context may be a single object or a collection. An element is kept only when
				// it has a non-null identifier and passes the supported-element filter.
				if(context is IEnumerable)
				{
					foreach(object obj in (IEnumerable)context) 
					{
						CommandVisibilityFilter boContext = CommandVisibilityFilter.Create(obj, chart);


						// Get (if exists) object identifier
						object objName = boContext.GetIdentifier();
						if(objName != null && boContext.IsValidElement(supportedElements) && !result.ContainsKey(objName)) 
						{
							result.Add(objName, boContext);
						}
					}
				}
				else
				{
					CommandVisibilityFilter boContext = CommandVisibilityFilter.Create(context, chart);

					// Get (if exists) object identifier
					object objName = boContext.GetIdentifier();
					if(objName != null && boContext.IsValidElement(supportedElements) && !result.ContainsKey(objName)) 
					{
						result.Add(objName, boContext);
					}
				}
			}

			// The flags text is normalized so that parameter names can be matched with IndexOf.
			// Because this is a substring test, a name that is any substring of the flags text
			// passes this check. Only the specific names handled below add any elements.
			string supportedNames = supportedElements.ToString().ToLower().Replace(StringDecoder.Decode("ᓌᓑᓊᓛᓝᓊᓛᓎᓊ"), StringDecoder.Decode("ᓊᓛᓎᓊ")).Replace(StringDecoder.Decode("ᓊᓡᓒᓜ"), "axis");

			// Get Objects from Parameters ///////////////////////////////////
			if(parameters != null && parameters != string.Empty)
			{
				StringDictionary indexList = ChartCommand.ParseParameters(parameters);
				foreach(string pName in indexList.Keys)
				{
                    if(supportedNames.IndexOf(pName) != -1)
                    {
                        // Values were split on commas during parsing, so a list here arrives only
                        // if a comma in the value was escaped.
                        string[] objList = indexList[pName].Split(',');
                        if(pName.CompareTo(StringDecoder.Decode("ᓊᓛᓎᓊ"))==0)
                        {
				            foreach(string aName in objList)
				            {
                                if(chart.ChartAreas.GetIndex(aName) != -1)
					            {
						            ChartArea area = chart.ChartAreas[aName];
						            if(!result.ContainsKey(area))
                                    {
                                        result.Add(area, CommandVisibilityFilter.Create(area, chart));
                                    }
					            }
				            }
                        }
                        else if(pName.CompareTo("series")==0)
                        {
				            foreach(string sName in objList)
				            {
                                if(chart.Series.GetIndex(sName) != -1)
					            {
						            Series series = chart.Series[sName];
						            if(!result.ContainsKey(series))
                                    {
                                        result.Add(series, CommandVisibilityFilter.Create(series, chart));
                                    }
					            }
				            }
                        }
                        else if(pName.CompareTo("title")==0)
                        {
				            foreach(string tName in objList)
				            {
                                // Title indexes that are not numbers, or are out of range, are
                                // ignored silently. For example, "title=0" selects Titles[0],
                                // while "title=x" selects nothing.
                                try
                                {
                                    int titleIndex = int.Parse(tName);

                                    if(titleIndex >= 0 && titleIndex < chart.Titles.Count)
					                {
						                Title title = (Title)chart.Titles[titleIndex];
						                if(!result.ContainsKey(title))
                                        {
                                            result.Add(title, CommandVisibilityFilter.Create(title, chart));
                                        }
					                }
                                }
                                catch
                                {
                                }
				            }
                        }
                        else if(pName.CompareTo("legend")==0)
                        {
				            foreach(string lName in objList)
				            {
                                if(chart.Legends.GetIndex(lName) != -1)
					            {
						            Legend legend = chart.Legends[lName];
						            if(!result.ContainsKey(legend))
                                    {
                                        result.Add(legend, CommandVisibilityFilter.Create(legend, chart));
                                    }
					            }
				            }
                        }
                        else if(pName.CompareTo("annotation")==0)
                        {
				            foreach(string aName in objList)
				            {
                                // Every annotation whose name matches is added, so duplicate names
                                // each contribute an element.
                                foreach(Annotation annotation in chart.Annotations)
						        {
                                    if(annotation.Name == aName)
                                    {
						                Annotation obj = annotation;
						                if(!result.ContainsKey(obj))
                                        {
                                            result.Add(obj, CommandVisibilityFilter.Create(obj, chart));
                                        }
                                    }
                                }
				            }
                        }
                        else if(pName.CompareTo("axis")==0)
                        {
				            foreach(string aName in objList)
				            {
                                // Axis entries take the form "area:axis". For example,
                                // "Default:y2" selects AxisY2 of the area named Default. An
                                // unknown axis token leaves ax null, and the entry is skipped.
                                string[] axis = aName.Split(':');
                                if(axis.Length == 2 && chart.ChartAreas.GetIndex(axis[0]) != -1)
                                {
					                ChartArea area = chart.ChartAreas[axis[0]];
					                Axis ax = null;
					                if(axis[1] == "x" || axis[1] == StringDecoder.Decode("ᓡᒚ"))
						                ax = area.AxisX;
					                else if(axis[1] == "x2")
						                ax = area.AxisX2;
					                else if(axis[1] == "y" || axis[1] == StringDecoder.Decode("ᓢᒚ"))
						                ax = area.AxisY;
					                else if(axis[1] == "y2")
						                ax = area.AxisY2;

					                if(ax != null && !result.ContainsKey(ax))
                                    {
                                        result.Add(ax, CommandVisibilityFilter.Create(ax, chart));
                                    }
                                }
				            }
                        }
                        else if(pName.CompareTo("point")==0)
                        {
					        // Point parameter is set
					        foreach(string pointName in objList)
					        {
                                // Point entries take the form "series:index". For example,
                                // "Series1:3" selects Points[3]. Indexes that are not numbers, or
                                // are out of range, are ignored.
                                string[] point = pointName.Split(':');
                                if(point.Length == 2 && chart.Series.GetIndex(point[0]) != -1)
                                {
					                Series s = chart.Series[point[0]];
						            try
						            {
                                        int index = int.Parse(point[1]);
                                        if(index >= 0 && index < s.Points.Count)
                                        {
						                    DataPoint p = s.Points[index];
						                    if(!result.ContainsKey(p))
                                            {
                                                result.Add(p, CommandVisibilityFilter.Create(p, chart));
                                            }
					                    }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Each element is returned once, in hash order.
            return new ArrayList(result.Values);
        }
        #endregion
        
	}
}
