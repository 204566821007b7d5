using System;
using ChartCommands;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Collections.Specialized;

namespace Dundas.Charting.WebControl.Commands
{
	/// <summary>
	/// Base class that represents the command.
	/// </summary>
	internal class CommandExecutor
	{
		#region Private and Internal Fields

		/// <summary>
		/// Type enum of command.
		/// </summary>
		protected ChartCommandType type = ChartCommandType.UserDefined;
					
		/// <summary>
		/// Style of a Toggle command
		/// </summary>
		protected ToggleStyle style;

		/// <summary>
		/// Command name
		/// </summary>
		protected string name = string.Empty;
		
		/// <summary>
		/// Command user friendly text.
		/// </summary>
		protected string	text = string.Empty;
		
		/// <summary>
		/// Command's description for status bar.
		/// </summary>
		protected string	description = string.Empty;
		
		/// <summary>
		/// Command's shortcut.
		/// </summary>
		protected System.Windows.Forms.Shortcut shortcut = Shortcut.None;

		/// <summary>
		/// Command's image.
		/// </summary>
		protected string 	imageName = null;

		/// <summary>
		/// Command string parameters
		/// </summary>
		protected StringDictionary Params = new StringDictionary();
	
		#endregion // Private and Internal Fields

		#region Internal properties

		/// <summary>
		/// Command type 
		/// </summary>
		internal ChartCommandType Type
		{
			get { return this.type; }
		}
		

		/// <summary>
		/// Commands name
		/// </summary>
		internal string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Command text
		/// </summary>
		internal string Text
		{
			get { return this.text; }
		}

		/// <summary>
		/// Command description
		/// </summary>
		internal string Description
		{
			get { return this.description; }
		}

		/// <summary>
		/// Commands shortcut
		/// </summary>
		internal System.Windows.Forms.Shortcut Shortcut
		{
			get { return this.shortcut; }
		}

		/// <summary>
		/// Commands image
		/// </summary>
		internal string ImageName
		{
			get { return this.GetImageName(); }
		}

		/// <summary>
		/// CommandPopupStyle of a command.
		/// </summary>
		internal CommandPopupStyle PopUpStyle
		{
			get { return this.GetCommandPopupStyle(); }
		}

		/// <summary>
		/// Supported elements of a command.
		/// </summary>
		internal ContextElementType SupportedElements
		{
			get { return this.GetSupportedElements(); }
		}

		/// <summary>
		/// Registered sub commands of a command.
		/// </summary>
		internal CommandExecutor[] SubCommands
		{
			get 
			{
				ArrayList cmds = new ArrayList();
				CommandExecutor cmd;
				// GetCommand throws for an unregistered type, so one bad sub command type makes
				// this whole property throw; the null check never filters anything.
				foreach(ChartCommandType cmdType in this.GetSubCommandTypes())
				{
					cmd = CommandRegistry.GetCommand(cmdType);
					if(cmd != null)
					{
						cmds.Add(cmd);
					}
				}
				
				return (CommandExecutor[])cmds.ToArray(typeof(CommandExecutor));
			}
		}

		/// <summary>
		/// Command Interface type of a command.
		/// </summary>
		internal CommandInterfaceType CommandInterfaceType
		{
			get { return this.GetCommandIType(); }
		}

		#endregion

		#region Constructors
		
		/// <summary>
		/// Constructs Command base class
		/// </summary>
		internal CommandExecutor(ChartCommandType type)
		{
			this.type = type;
			// This is a virtual call from the constructor, so an override runs before the derived
			// class's own constructor body and sees its fields still at their defaults.
			this.SetDefaultItems();
		}
		
		#endregion

		#region Internal methods
				
		/// <summary>
		/// Indicates whether command supports automatic enable/disable and automatic check/uncheck states
		/// support.
		/// </summary>
		/// <returns>True if command supports automatic state support.</returns>
		internal virtual bool IsSupportState()
		{
			return false;
		}
		
		/// <summary>
		/// Gets toggle state of a command.
		/// </summary>
		/// <param name="cmd">Command that represents this method.</param>
		/// <param name="context">Chart object.</param>
		/// <param name="parameters">Command's parameters.</param>
		/// <returns>True if command is on otherwise false.</returns>
		internal virtual bool GetToggleState(Command cmd, object context, string parameters)
		{
			return false;
		}

		/// <summary>
		/// Gets enable state of a command using the command's parameters.
		/// </summary>
		/// <param name="cmd">Command that represents this method.</param>
		/// <param name="context">Chart object.</param>
		/// <returns>True if command is enabled otherwise false.</returns>
		internal bool GetEnableState(Command cmd, object context)
		{
			return this.GetEnableState(cmd, context, cmd.Parameters);
		}

		/// <summary>
		/// Gets enable state of a command.
		/// </summary>
		/// <returns>True if command is enabled otherwise false.</returns>
		internal virtual bool GetEnableState(Command cmd, object context,string parameters)
		{
			// Commands without automatic state support are always enabled
			if(!this.IsSupportState())
			{						
				// Commands without automatic state support are always enabled.
				return true;
			}

			// Check if context has elements of proper type
			ICollection mergeContext = this.CreateMergeContext(cmd, context, parameters, ContextElementType.None);

			// An empty merge context leaves this true, so a command with no matching elements
			// counts as enabled.
			bool enable = true;
			foreach(ObjectInfo info in mergeContext)
			{
				// All elements must accept the supported element types; a single element that does
				// not accept them disables the command.
				enable = enable && (info.HasElementOf(this.GetSupportedElements()));
			}
			return enable;

		}

		/// <summary>
		/// Executes command
		/// </summary>
		/// <returns>result of command execution</returns>
		internal virtual CommandResult Execute(Command cmd, object selectedObject, string parameters )
		{

			if(cmd.ChartUI == null)
			{
				// This reports failure in the result instead of throwing.
				return new CommandResult(false, ChartUI.GetFormattedString("CommandChartNotInitialized"));
			}
		
			return new CommandResult();
		}

		#endregion

		#region Protected and Private methods
		
		/// <summary>
		/// Subordinates command list that are implicitly executed/queried along with
		/// this command.
		/// </summary>
		/// <returns>List of subordinate commands in order.</returns>
		protected internal virtual ChartCommandType[] GetSubCommandTypes()
		{
			return new ChartCommandType[]{};
		}

		/// <summary>
		/// ContextElementType of a command.
		/// </summary>
		/// <returns>ContextElementType of a command.</returns>
		protected internal virtual ContextElementType GetSupportedElements()
		{
			return ContextElementType.Any;
		}

		/// <summary>
		/// CommandInterfaceType of a command.
		/// </summary>
		/// <returns>CommandInterfaceType of a command.</returns>
		protected internal virtual CommandInterfaceType GetCommandIType()
		{
			return CommandInterfaceType.Executable;
		}

		/// <summary>
		/// CommandPopupStyle of a command.
		/// </summary>
		/// <returns>CommandPopupStyle of a command.</returns>
		protected internal virtual CommandPopupStyle GetCommandPopupStyle()
		{
			return CommandPopupStyle.Menu;
		}

		/// <summary>
		/// Setups default items for command.
		/// </summary>
		protected virtual void SetDefaultItems()
		{
			// Shortcut
			string shortcutStr = string.Empty;
					
			// Setup command items
			this.name = ((ChartCommandType)type).ToString();
			// Resource keys take the form "<Name>.<Property>", for example "Print.Text"; missing
			// keys yield an empty string.
			this.description = this.LoadProperty("Description");
			this.text = this.LoadProperty("Text");
			this.imageName = this.LoadProperty("Image");
			if(this.imageName == string.Empty)
			{
				// With no "Image" resource the command name is used as the image name, so
				// imageName is never empty after this point.
				this.imageName = this.name;
			}
			shortcutStr = this.LoadProperty("Shortcut");
			if(shortcutStr != string.Empty)
			{
				// Parsing ignores case, and a shortcut string that names no Shortcut value throws
				// from the constructor.
				this.shortcut = (Shortcut)Enum.Parse(typeof(Shortcut),shortcutStr, true);
			}
		}

		/// <summary>
		/// Returns command's image.
		/// </summary>
		/// <returns>Image object.</returns>
		protected virtual string GetImageName()
		{
			// Get image from embeded image
			if(this.imageName != string.Empty)
			{
				// For example, an image named "Print" becomes "<ChartUI
				// namespace>.SourceCode.Commands.Images::Print".
				return string.Format("{0}.{1}::{2}", typeof(ChartUI).Namespace, "SourceCode.Commands.Images", this.imageName);
			}

			return this.imageName;
		}

		/// <summary>
		/// Loads property from string resource.
		/// </summary>
		/// <param name="propertyName">Propery name.</param>
		/// <returns>String value of a property.</returns>
		protected string LoadProperty(string propertyName)
		{
			// Read property
			string value =  ChartUI.StringRes.GetString(string.Format("{0}.{1}", this.name, propertyName));
			if(value == null)
			{
				return string.Empty;
			}
			return value;
		}

		/// <summary>
		/// Parses string in following format ParamName=ParamValue[,ParamName=ParamValue], returns Dictionary.
		/// </summary>
		/// <param name="p">String that represents parameters</param>
		/// <returns>Dictionary of parameters.</returns>
		static internal StringDictionary ParseParams(string p)
		{
			StringDictionary pc = new StringDictionary();
			string newName = "";
		
			// The used ',' cannot be present as a value of any parameters, so escape it.
			p = p.Replace("\\,", ";");
			string[] newValue;
			foreach(string t in p.Split(','))
			{
				// Only the first '=' separates name from value; any text after a second '=' is
				// dropped, and pieces with no '=' are ignored.
				newValue=t.Split('=');
				if(newValue.Length>1)
				{
					// Names are trimmed and lowercased, and a repeated name keeps its last value.
					newName=newValue[0].Trim().ToLower();
					pc[newName]=newValue[1].Trim().Replace(";", ","); // Restore the escaped ','
				}
			}
			return pc;
		}//ParseParams 

		/// <summary>
		/// Returns chart elements of the specified type.
		/// </summary>
		internal ArrayList GetChartElements(Command cmd, ContextElementType contextType, bool first)
		{
			// Extract elements
			ArrayList list = new ArrayList();
			Chart ch = cmd.ChartUI.ChartObj;
			switch(contextType)
			{
				case ContextElementType.ChartArea:
					if(ch.ChartAreas.Count > 0)
					{
					if(first)
					{
							list.Add(ObjectInfo.Get(ch.ChartAreas[0], ch));
					}
					else
					{
						foreach(ChartArea area in ch.ChartAreas)
						{
							list.Add(ObjectInfo.Get(area, ch));
								}
						}
					}
					break;
				case ContextElementType.Legend:
					if(ch.Legends.Count > 0)
					{
						if(first)
						{
							list.Add(ObjectInfo.Get(ch.Legends[0], ch));
						}
						else
						{
							foreach(Legend legend in ch.Legends)
							{
								list.Add(ObjectInfo.Get(legend, ch));
							}
						}
					}
					break;
				case ContextElementType.Series:
					if(ch.Series.Count > 0)
					{
						SeriesFormulaRegistry formulaReg = cmd.ChartUI.SeriesFormulaRegistry;
						if(first)
						{
							foreach(Series series in ch.Series)
							{
								// Only series with no parent formula series are returned, so
								// derived indicator series are left out; with first set, this is
								// the first such series.
								if(formulaReg.GetParentSeries(series) == null)
								{
									list.Add(ObjectInfo.Get(series, ch));
									break;
								}
							}
						}
						else
						{
							foreach(Series series in ch.Series)
							{
								if(formulaReg.GetParentSeries(series) == null)
								{
									list.Add(ObjectInfo.Get(series, ch));
								}
							}
						}
					}
					break;
				case ContextElementType.Title:
					if(ch.Titles.Count > 0)
					{
						if(first)
						{
							list.Add(ObjectInfo.Get(ch.Titles[0], ch));
						}
						else
						{
							foreach(Title title in ch.Titles)
							{
								list.Add(ObjectInfo.Get(title, ch));
							}
						}
					}
					break;
			}
			return list;
		}//GetChartElements

		/// <summary>
		/// Merges context object with parameters.
		/// </summary>
		/// <param name="cmd">Command itself.</param>
		/// <param name="context">Context sent to the GetToggleState/GetEnableState command (original).</param>
		/// <param name="parameters">Parameters passed </param>
		/// <param name="contextFilter">Merges object only with specified context.</param>
    	/// <returns>Collection of objects.</returns>
		internal ArrayList CreateMergeContext(Command cmd, object context, string parameters, ContextElementType contextFilter)
		{
			// Keying by the element itself removes duplicates between the context and the
			// parameters, but the ArrayList returned from Values is in hash order, not insertion
			// order.
			Hashtable  ret = new Hashtable();
			Chart ch = cmd.ChartUI.ChartObj;
			// Mask that indicates objects allowed in context
			ContextElementType mask = cmd.GetSupportedElements();
			// A filter other than None replaces the command's own supported element mask instead
			// of narrowing it.
			if(contextFilter != ContextElementType.None)
			{
				mask = contextFilter;
			}
			
			// Merge context 
			ObjectInfo info;
			object contextObject;
			if(context != null)
			{
				// Handle collection of elements
				if(context is IEnumerable)
				{
					foreach(object o in (IEnumerable)context)
					{
						info = ObjectInfo.Get(o, ch);
						contextObject = info.GetElement();
						if(contextObject != null && info.HasElementOf(mask) && !ret.ContainsKey(contextObject))
						{
							ret.Add(contextObject ,info);
						}
					}
				}
				else 
				{
					info = ObjectInfo.Get(context, ch);
					contextObject = info.GetElement();
					if(contextObject != null && info.HasElementOf(mask) && !ret.ContainsKey(contextObject))
					{
						ret.Add(contextObject, info);
					}
				}
			}

			// Handle command parameter area
			object tempObject;
			// The mask's flag names are lowercased and renamed so they match parameter names such
			// as "area" and "axes"; a parameter applies only if its name appears in this string.
			string context2 = mask.ToString().ToLower().
				Replace("chartarea", "area").Replace("axis", "axes");

			if(parameters != null && parameters != String.Empty)
			{
				StringDictionary paramDic = CommandExecutor.ParseParams(parameters);
				foreach(string paramName in paramDic.Keys)
				{
					// The match is by substring, so any parameter name found inside the mask text
					// passes this test.
					if(context2.IndexOf(paramName) != -1)
					{
						// The values were already unescaped by ParseParams, so a name that held an
						// escaped comma is split here as well.
						string[] objNames = paramDic[paramName].Split(new char[]{','});
						if(paramName.CompareTo("area") == 0)
						{
							foreach(string name in objNames)
							{
								if(ch.ChartAreas.GetIndex(name) != -1)
								{
									tempObject = ch.ChartAreas[name];
									if(!ret.ContainsKey(tempObject))
									{
										ret.Add(tempObject, ObjectInfo.Get(tempObject, ch));
									}
								}
							}
						}
						else if(paramName.CompareTo("series") == 0)
						{
							foreach(string name in objNames)
							{
								if(ch.Series.GetIndex(name) != -1)
								{
									tempObject = ch.Series[name];
									if(!ret.ContainsKey(tempObject))
									{
										ret.Add(tempObject, ObjectInfo.Get(tempObject, ch));
									}
								}
							}
						}
						else if(paramName.CompareTo("title") == 0)
						{
							foreach(string name in objNames)
							{
								try
								{
									// Titles are chosen by zero-based index; text that does not
									// parse, and indexes out of range, are skipped without error.
									int index = int.Parse(name);
									if(index >= 0 && index < ch.Titles.Count)
									{
										tempObject = ch.Titles[index];
										if(!ret.ContainsKey(tempObject))
										{
											ret.Add(tempObject, ObjectInfo.Get(tempObject, ch));
										}
									}
								}
								catch
								{
								}
							}
						}
						else if(paramName.CompareTo("legend") == 0)
						{
							foreach(string name in objNames)
							{
								if(ch.Legends.GetIndex(name) != -1)
								{
									tempObject = ch.Legends[name];
									if(!ret.ContainsKey(tempObject))
									{
										ret.Add(tempObject, ObjectInfo.Get(tempObject, ch));
									}
								}
							}
						}
						else if(paramName.CompareTo("annotation") == 0)
						{
							foreach(string name in objNames)
							{
								foreach(Annotation a in ch.Annotations)
								{
									// Every annotation with a matching name is added, not only the
									// first one.
									if(a.Name == name )
									{
										tempObject = a;
										if(!ret.ContainsKey(tempObject))
										{
											ret.Add(tempObject, ObjectInfo.Get(tempObject, ch));
										}
									}
								}
							}
						}
						else if( paramName.CompareTo("axes") == 0)
						{
							// Parse first area name and second Axe name
							foreach(string name in objNames)
							{
								string[] names = name.Split(':');
								if(names.Length == 2 && ch.ChartAreas.GetIndex(names[0]) != -1)
								{
									ChartArea area = ch.ChartAreas[names[0]];
									Axis axe = null;
									// Axis names must be lowercase "x", "x1", "x2", "y", "y1" or
									// "y2"; any other name is ignored.
									if(names[1] == "x" || names[1] == "x1")
									{
										axe = area.AxisX;
									}
									else if(names[1] == "x2")
									{
										axe = area.AxisX2;
									}
									else if(names[1] == "y" || names[1] == "y1")
									{
										axe = area.AxisY;
									}
									else if(names[1] == "y2")
									{
										axe = area.AxisY2;
									}
									if(axe != null && !ret.ContainsKey(axe))
									{
										ret.Add(axe, ObjectInfo.Get(axe, ch));
									}
								}
							}
						}
						else if( paramName.CompareTo("point") == 0)
						{
							// Parse first series name and second point index
							foreach(string name in objNames)
							{
								string[] names = name.Split(':');
								if(names.Length == 2 && ch.Series.GetIndex(names[0]) != -1)
								{
									Series series = ch.Series[names[0]];
									try
									{
										// Point entries take the form "series:index"; a bad index
										// is ignored without error.
										int pointIndex = int.Parse(names[1]);
										if(pointIndex >= 0 && pointIndex < series.Points.Count)
										{
											DataPoint point = series.Points[pointIndex];
											if(!ret.ContainsKey(point))
											{
												ret.Add(point, ObjectInfo.Get(point, ch));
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

			// Return objects
			return new ArrayList(ret.Values);
		}//CreateMergeContext
		#endregion
	}
}
