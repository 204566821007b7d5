using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using System.Web.UI;
using ChartCommands;
using Dundas.Charting.WebControl.Ajax;
using Dundas.Charting.WebControl.Ajax.ASP;

#pragma warning disable 1634, 1691
namespace Dundas.Charting.WebControl.SourceCode.Ajax
{
	/// <summary>
	/// Manager of user localization.
	/// </summary>
	public class LocalizationManager
	{
		/// <summary>
		/// The localization a dialog takes its texts from.
		/// </summary>
		internal LocalizationManager Resources { get { return this; } }

		#region Fields

		private bool _enabled = false;

		private bool _throwOnError = false;

		private bool _rightToLeft = false;

		/// <summary>
		/// Indicates that the localization file has been loaded.
		/// </summary>
		private bool isLocalizationFileLoaded = false;

		private Chart _chart = null;

		/// <summary>
		/// Represents time of the last localization pass. 
		/// </summary>
		internal DateTime lastUpdate;

		/// <summary>
		/// File name of the *.xml which will be read or created to 'translate' controls.
		/// </summary>
		private string cultureXmlPath = @"~/Translation.{0}.xml";

		private string currentCultureXmlPath = string.Empty;

		#endregion Fields

		#region Settings-to-be-localized collections

		/// <summary>
		/// Names of properties, which should be localized o any supported AJAX control.
		/// </summary>
		private readonly string[] CommonProperties = new string[] { 
            StringDecoder.Decode("ᒬᓊᓙᓝᓒᓘᓗ"),
            StringDecoder.Decode("ᒽᓎᓡᓝ"),
            StringDecoder.Decode("ᒽᓘᓙ"),
            StringDecoder.Decode("ᒵᓎᓏᓝ"),
            StringDecoder.Decode("ᓀᓒᓍᓝᓑ"),
            StringDecoder.Decode("ᒱᓎᓒᓐᓑᓝ")
        };

		/// <summary>
		/// Properties which are also written to the title attribute of the control.
		/// </summary>
		private readonly string[] TooltipProperties = new string[] { 
            StringDecoder.Decode("ᒽᓘᓙ"),
            StringDecoder.Decode("ᒵᓎᓏᓝ")
        };

		/// <summary>
		/// IDs of controls, which should not be written.
		/// </summary>
		private readonly string[] SkippedID = new string[] {
			StringDecoder.Decode("ᒬᓑᓊᓛᓝᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ"),
			StringDecoder.Decode("ᒫᓘᓡ"),
			StringDecoder.Decode("ᒹᓛᓘᓙᓎᓛᓝᓢᒹᓊᓐᓎᓜ")
		};

		/// <summary>
		/// IDs of controls, which items should not be written.
		/// </summary>
		private readonly string[] SkippedControlIDs = new string[] {
            StringDecoder.Decode("ᒯᓘᓗᓝᒼᓒᓣᓎ")
        };

		/// <summary>
		/// IDs of controls, which child controls should not be written.
		/// </summary>
		private readonly string[] SkippedContainerIDs = new string[] {
			StringDecoder.Decode("ᒹᓕᓊᓌᓎᓖᓎᓗᓝ")
		};

		/// <summary>
		/// Type names of controls, which items are localized.
		/// </summary>
		private readonly string[] ItemContainerTypeNames = new string[] {
			typeof(SelectListControl).Name,
			typeof(System.Web.UI.WebControls.DropDownList).Name,
			typeof(ChartElementEditor).Name,
			typeof(System.Web.UI.HtmlControls.HtmlSelect).Name,
			typeof(ColorSelectorDlg).Name
		};

		/// <summary>
		/// List of controls with changable text.
		/// </summary>
		private Hashtable changableControls = new Hashtable();

		/// <summary>
		/// Type names of controls, which items are localized.
		/// </summary>
		private ArrayList itemContainerTypes = new ArrayList();

		/// <summary>
		/// List of before defined elements.
		/// </summary>
		private List<string> elementIDs = new List<string>();

		/// <summary>
		/// List of after defined elements.
		/// </summary>
		private List<string> newElementIDs = new List<string>();

		/// <summary>
		/// Properties, which should be set on a control to write it.
		/// </summary>
		private readonly string[] RequiredProperties = new string[] {
			StringDecoder.Decode("ᒲᒭ")
		};

		/// <summary>
		/// Type names of controls, which should not be written.
		/// </summary>
		private readonly string[] SkippedStrings = new string[] {
			StringDecoder.Decode("ᒱᓝᓖᓕᒲᓗᓙᓞᓝᒱᓒᓍᓍᓎᓗ"),
			StringDecoder.Decode("ᒱᓝᓖᓕᒽᓊᓋᓕᓎ"),
			StringDecoder.Decode("ᒱᓝᓖᓕᒽᓊᓋᓕᓎᒻᓘᓠ"),
			StringDecoder.Decode("ᒱᓝᓖᓕᒽᓊᓋᓕᓎᒬᓎᓕᓕ"),
			StringDecoder.Decode("ᒽᓊᓋᓕᓎ"),
			StringDecoder.Decode("ᒽᓊᓋᓕᓎᒻᓘᓠ"),
			StringDecoder.Decode("ᒽᓊᓋᓕᓎᒬᓎᓕᓕ"),
			StringDecoder.Decode("ᒱᓝᓖᓕᒲᓖᓊᓐᓎ")
		};

		/// <summary>
		/// List of control with possibly changable property text.
		/// </summary>
		private readonly string[] ChangableControlProperty = new string[] {
							StringDecoder.Decode("ᒽᓘᓙ"),
							StringDecoder.Decode("ᒵᓎᓏᓝ"),
							StringDecoder.Decode("ᓀᓒᓍᓝᓑ"),
							StringDecoder.Decode("ᒱᓎᓒᓐᓑᓝ")
		};

		private XmlDocument xmlDoc = new XmlDocument();

		/// <summary>
		/// Controls, which are named by their type in the control path.
		/// </summary>
		private Type[] namedControlTypes = new Type[] {
			typeof(PropertyPageBase2),
			typeof(ColorSelectorDlg),
			typeof(FontSelectDlg),
			typeof(PropertyPages)
		};

		/// <summary>
		/// Controls, which use their type name as resource type.
		/// </summary>
		private Type[] controlOverrideTypes = new Type[] {
			typeof(PropertyPageBase2),
			typeof(PropertyPagesClass),
			typeof(ChartElementEditor),
			typeof(FontSelectDlg),
			typeof(ColorSelectorDlg)
		};
		#endregion Settings-to-be-localized collections

		#region Object model properties

		/// <summary>
		/// Indicates that localization is enabled.
		/// </summary>
		[
		Description("Indicates that localization is enabled."),
		DefaultValue(false)
		]
		public bool Enabled
		{
			get
			{
				return this._enabled;
			}
			set
			{
				this._enabled = value;
			}
		}

		/// <summary>
		/// Localization file virtual path.
		/// </summary>
		[
		Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DefaultValue(@"~/Translation.{0}.xml"),
		Description("Localization file virtual path.")
		]
		public string CultureXmlPath
		{
			get
			{
				return this.cultureXmlPath;
			}
			set
			{
				this.cultureXmlPath = value;
			}
		}

		/// <summary>
		/// Indicates that exception should be thrown on error
		/// </summary>
		[
		Description("Indicates that exception should be thrown on error"),
		DefaultValue(false)
		]
		public bool ThrowOnError
		{
			get
			{
				return this._throwOnError;
			}
			set
			{
				this._throwOnError = value;
			}
		}

		internal bool RightToLeft
		{
			get
			{
				return _rightToLeft;
			}
		}

		internal System.Globalization.CultureInfo CurrentCulture
		{
			get
			{
				return System.Threading.Thread.CurrentThread.CurrentUICulture;
			}
		}

		internal Chart OwnerChart
		{
			get { return _chart; }
		}

		internal void SetOwnerChart(Chart chart)
		{
			_chart = chart;
		}

		#endregion Object model properties

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		internal LocalizationManager()
		{
			// set controls, which could contain changable text
			ArrayList enabledTypes = new ArrayList();

			changableControls.Add(typeof(SelectListControl), enabledTypes);
			enabledTypes.AddRange(ChangableControlProperty);

			enabledTypes = new ArrayList();
			changableControls.Add(typeof(System.Web.UI.WebControls.DropDownList), enabledTypes);
			enabledTypes.AddRange(ChangableControlProperty);

			enabledTypes = new ArrayList();
			changableControls.Add(typeof(System.Web.UI.HtmlControls.HtmlSelect), enabledTypes);
			enabledTypes.AddRange(ChangableControlProperty);

			enabledTypes = new ArrayList();
			changableControls.Add(typeof(System.Web.UI.HtmlControls.HtmlButton), enabledTypes);
			enabledTypes.AddRange(ChangableControlProperty);
			enabledTypes.Add(StringDecoder.Decode("ᒿᓊᓕᓞᓎ"));

			enabledTypes = new ArrayList();
			changableControls.Add(typeof(System.Web.UI.HtmlControls.HtmlInputButton), enabledTypes);
			enabledTypes.AddRange(ChangableControlProperty);
			enabledTypes.Add(StringDecoder.Decode("ᒿᓊᓕᓞᓎ"));

			// set controls, which items are localized
			itemContainerTypes.AddRange(ItemContainerTypeNames);

			elementIDs.Add(StringDecoder.Decode("ᒾᓗᓒᓚᓞᓎᒲᒭ"));

			newElementIDs.Add(StringDecoder.Decode("ᒲᒭ"));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="chart">Chart object.</param>
		internal LocalizationManager(Chart chart)
			: this()
		{
			_chart = chart;
		}


		#endregion Constructor 

		#region Object model methods

		/// <summary>
		/// Save localized strings for current culture.
		/// </summary>
		public void Save()
		{
			// Only a missing owner chart is rejected; _chart.Series[0] below also requires the
			// chart to have at least one series.
			if (_chart == null)
			{
				throw new ArgumentException(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓗᓞᓕᓕ"));
			}

			Chart chart = _chart;

			bool enabled = this.Enabled;
			// Localization stays switched off while the dialogs are built and rendered, so the
			// file captures their built-in texts rather than texts from a loaded translation.
			this.Enabled = false;

			// The context arguments are the chart and its first series.
			object[] arguments = new object[] { _chart, _chart.Series[0] };

			using (PropertyPages propertyPagesDlg = new PropertyPages())
			{
				propertyPagesDlg.ID = chart.ID + StringDecoder.Decode("ᒹᒹᒯᓘᓛᓖ");
				propertyPagesDlg.InitializeAsUserControl(null);
				propertyPagesDlg.SetContext(chart, arguments, "");
				using (StringHtmlWriter writer = new StringHtmlWriter())
				{
					// Rendering into a discarded writer makes the dialog create its child
					// controls, so the control tree exists before WriteControlXml walks it.
					propertyPagesDlg.RenderControl(writer);
				}
				chart.Page.EnableEventValidation = false;

				// The culture name fills the {0} placeholder of the path.
				currentCultureXmlPath = String.Format(cultureXmlPath, this.CurrentCulture.Name);
				string realPath = System.Web.HttpContext.Current.Server.MapPath(currentCultureXmlPath);

				// This replaces any previously loaded translation document, so later lookups in
				// this instance read the freshly written template.
				xmlDoc = new XmlDocument();
				XmlElement elements = xmlDoc.CreateElement(StringDecoder.Decode("ᒭᓒᓊᓕᓘᓐᓜ"));
				xmlDoc.AppendChild(elements);

				// Color and font dialogs are written after the property pages into the same root,
				// each rendered first for the same reason.
				WriteControlXml(elements, propertyPagesDlg); 

				ColorSelectorDlg colorSelectorDlg = new ColorSelectorDlg();
				colorSelectorDlg.InitializeAsUserControl(null);
				using (StringHtmlWriter writer = new StringHtmlWriter())
				{
					colorSelectorDlg.RenderControl(writer);
				}

				FontSelectDlg fontDlg = new FontSelectDlg();
				fontDlg.InitializeAsUserControl(null);
				using (StringHtmlWriter writer = new StringHtmlWriter())
				{
					fontDlg.RenderControl(writer);
				}

				WriteControlXml(elements, colorSelectorDlg);
				WriteControlXml(elements, fontDlg);

				using (XmlTextWriter xmlTextWriter = new XmlTextWriter(realPath, System.Text.Encoding.Unicode))
				{
					xmlTextWriter.Formatting = Formatting.Indented;
					xmlDoc.WriteTo(xmlTextWriter);

					xmlTextWriter.Close();
				}
			}

			// The caller's Enabled setting comes back only when saving finishes normally.
			this.Enabled = enabled;
		}

		/// <summary>
		/// Save localized strings for current culture.
		/// </summary>
		/// <param name="fileName">Localization file uri.</param>
		public void Save(string fileName)
		{
			// The given path applies only for this one call; the configured path comes back
			// afterwards.
			string previousCultureXmlPath = cultureXmlPath;

			cultureXmlPath = fileName;

			Save();

			cultureXmlPath = previousCultureXmlPath;
		}

		/// <summary>
		/// Load localized strings for current culture from xml file.
		/// </summary>
		/// <param name="fileName">localization file uri.</param>
		public void Load(string fileName)
		{
			// The given path applies only for this one call; the configured path comes back
			// afterwards.
			string previousCultureXmlPath = cultureXmlPath;

			cultureXmlPath = fileName;
			
			Load();

			cultureXmlPath = previousCultureXmlPath;
		}

		/// <summary>
		/// Load localized strings for current culture from default location.
		/// </summary>
		public void Load()
		{
			// A disabled manager never reads a file, so isLocalizationFileLoaded stays false and
			// every lookup returns the original text.
			if (_enabled == false)
			{
				return;
			}
			// Check if culture has been changed

			string path = String.Format(cultureXmlPath, this.CurrentCulture);
			
			// Loading is skipped when the resolved path equals the last one, compared
			// case-insensitively, so repeated calls for the same culture cost nothing.
			if (
				string.Compare(currentCultureXmlPath, path, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				return;
			}

			// The path is recorded before loading, so a failed load for this culture is not
			// retried on the next call.
			currentCultureXmlPath = path;

			System.Diagnostics.Trace.WriteLine(string.Format(StringDecoder.Decode("ᒵᓘᓊᓍᒉᓕᓘᓌᓊᓕᓒᓣᓊᓝᓒᓘᓗᒉᓜᓝᓊᓛᓝᒣᒉᓤᒙᓦ"), DateTime.Now));

			string realPath = System.Web.HttpContext.Current.Server.MapPath(currentCultureXmlPath);

			try
			{
				// Clearing the resolver stops the document from fetching external DTDs or entities
				// during parsing.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(realPath);
				isLocalizationFileLoaded = true;
				XPathNavigator nav = xmlDoc.CreateNavigator();
				XPathNodeIterator langChild = nav.Select(StringDecoder.Decode("ᒘᒭᓒᓊᓕᓘᓐᓜ"));
				if (langChild.MoveNext())
				{
					string attr = langChild.Current.GetAttribute(StringDecoder.Decode("ᒻᓒᓐᓑᓝᒽᓘᒵᓎᓏᓝ"), "");

					if (!string.IsNullOrEmpty(attr))
					{
						_rightToLeft = Boolean.Parse(attr);
					}
				}
			}
			catch (IOException e)
			{
				// Only IOException is caught here; when ThrowOnError is false a missing or
				// unreadable file leaves localization unloaded. XML parse errors and a non-boolean
				// attribute value still propagate.
				if (ThrowOnError)
					throw e;
			}

			System.Diagnostics.Trace.WriteLine(string.Format(StringDecoder.Decode("ᒵᓘᓊᓍᒉᓕᓘᓌᓊᓕᓒᓣᓊᓝᓒᓘᓗᒉᓎᓗᓍᒣᒉᓤᒙᓦ"), DateTime.Now));

		}

		/// <summary>
		/// Locates corresponding node to control and sets its' xml attribute values to the control properties. 
		/// </summary>
		/// <param name="container">Parent xml child-element.</param>
		/// <param name="control">Control to configure properties.</param>
		internal void ApplyLocalization(XmlElement container, Control control)
		{
			// Nothing happens for a null control or node, or until a file has been loaded, which
			// also stops the recursion below when FindControl returns null.
			if (control == null || container == null || _enabled == false || isLocalizationFileLoaded == false)
			{
				return;
			}

			Type controlType = control.GetType();
			string[] localizedProperties = CommonProperties;

			// The lookup is by exact type, so a subclass of a listed control falls back to the
			// common property list.
			if (changableControls.ContainsKey(controlType))
			{
				localizedProperties = (string[])((ArrayList)this.changableControls[controlType]).ToArray(typeof(string));
			}

			// convert common (not special) properties

			for (int i = 0; i < localizedProperties.Length; i++)
			{
				// PrepareID maps a property name to its attribute name in the file through the
				// parallel elementIDs and newElementIDs lists; names without an entry pass through
				// unchanged.
				localizedProperties[i] = PrepareID(localizedProperties[i]);
			}

			PropertyInfo propInfo = controlType.GetProperty(StringDecoder.Decode("ᒻᓒᓐᓑᓝᒽᓘᒵᓎᓏᓝ"));
			if (propInfo != null)
			{
				// Every control that exposes this property receives the current direction, even
				// when the file has no entry for it.
				propInfo.SetValue(control, this._rightToLeft, null);
			}

			foreach (string localizedProperty in localizedProperties)
			{
				string strPropertyValue = container.GetAttribute(localizedProperty);
				if (!string.IsNullOrEmpty(strPropertyValue))
				{
					PropertyInfo prop = controlType.GetProperty(localizedProperty);
					MethodInfo propSetMethod = null;

					// For these properties the translated value is also merged into an attribute
					// of the control, in addition to the property being set below.
					List<string> tooltipProperties = new List<string>(TooltipProperties);

					if (tooltipProperties.Contains(localizedProperty) && control is System.Web.UI.IAttributeAccessor)
					{
						System.Web.UI.IAttributeAccessor controlToRem = control as System.Web.UI.IAttributeAccessor;
						string toolTip = controlToRem.GetAttribute(StringDecoder.Decode("ᓜᓝᓢᓕᓎ"));
						if (String.IsNullOrEmpty(toolTip))
						{
							toolTip = String.Format(StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗᒣᓛᓎᓕᓊᓝᓒᓟᓎᒤᓤᒙᓦᒣᓤᒚᓦᒤ"), localizedProperty.ToLower(), strPropertyValue);
						}
						else
						{
							if (!toolTip.Contains(StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗᒣ")))
							{
								toolTip += StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗᒣᓛᓎᓕᓊᓝᓒᓟᓎᒤ");
							}
							toolTip = String.Format(StringDecoder.Decode("ᓤᒙᓦᒣᓤᒚᓦᒤᓤᒛᓦ"), localizedProperty.ToLower(), strPropertyValue, toolTip);
						}
						controlToRem.SetAttribute(StringDecoder.Decode("ᓜᓝᓢᓕᓎ"), toolTip);
					}

					// Non-public instance properties are used only when no public property of that
					// name exists; their setter is taken even when it is non-public.
					if (prop == null)
					{
						// Try to load non-accessable property

						prop = controlType.GetProperty(localizedProperty, BindingFlags.NonPublic | BindingFlags.Instance);

						if (prop != null)
						{
							propSetMethod = prop.GetSetMethod(true);
						}
					}
					else
					{
						// Try to load accessable property

						propSetMethod = prop.GetSetMethod();
					}

					if (prop != null && propSetMethod != null)
					{
						// Check if there type converting is applyable

						Type propType = prop.PropertyType;
						// A Parse(string) method on the property type is preferred; the control is
						// passed as the target, which a static method ignores. Types without one
						// go through Convert.ChangeType, which throws on text it cannot convert.
						MethodInfo converter = propType.GetMethod(StringDecoder.Decode("ᒹᓊᓛᓜᓎ"), new Type[] { typeof(string) });
						object value = null;
						if (converter != null)
						{
							value = converter.Invoke(control, new object[] { strPropertyValue });
						}
						else
						{
							value = System.Convert.ChangeType(strPropertyValue, prop.PropertyType);
						}

						prop.SetValue(control, value, null);

						// A translated direction value is remembered so later controls in the same
						// pass get it too.
						if (StringDecoder.Decode("ᒻᓒᓐᓑᓝᒽᓘᒵᓎᓏᓝ") == localizedProperty)
						{
							this._rightToLeft = (bool)value;
						}
					}
				}
			}

			// Moving deeper to item container control

			if (container.HasChildNodes)
			{
				foreach (XmlNode child in container.ChildNodes)
				{
					if (child is XmlElement)
					{
						XmlElement childElement = (XmlElement)child;
						// An items element holds list-entry translations for this control itself;
						// any other child element is treated as a group of child control nodes.
						if (childElement.Name == StringDecoder.Decode("ᒲᓝᓎᓖᓜ"))
						{
							SetItemsLabels(childElement, control);
						}
						else
						{
							foreach (XmlNode item in child.ChildNodes)
							{
								if (item is XmlElement)
								{
									// Each child node must carry an ID attribute; it holds a full
									// control path, searched for anywhere under this control.
									Control subContorl = FindControl(control, item.Attributes[StringDecoder.Decode("ᒲᒭ")].Value);
									ApplyLocalization((XmlElement)item, subContorl);
								}
							}
						}
					}
				}
			}
		}

		#endregion Object model methods

		#region Internal methods

		/// <summary>
		/// Builds the path of the control used as its' id in the xml file.
		/// </summary>
		/// <param name="control">Current control.</param>
		/// <returns>Control path.</returns>
		internal string GetControlPath(Control control)
		{
			return GetControlPath(control, false);
		}

		/// <summary>
		/// Controls of the named types appear by type name, others by ID. Parents without an ID, or
		/// that are not naming containers, add no segment. For example, a PropertyPages dialog
		/// holding an unnamed panel with a text box "Title" yields "PropertyPages", the separator,
		/// then "Title".
		/// </summary>
		private string GetControlPath(Control control, bool isParent)
		{
			if (control == null)
			{
				return string.Empty;
			}

			string parentPath = GetControlPath(control.Parent, true);
			string name = string.Empty;

			foreach (Type namedType in namedControlTypes)
			{
				if (control.GetType().IsSubclassOf(namedType) || control.GetType().Equals(namedType))
				{
					name = control.GetType().Name;
					break;
				}
			}

			if (string.IsNullOrEmpty(name))
			{
				// A control whose own ID is empty takes its parent's path, so several controls can
				// share one path.
				if (string.IsNullOrEmpty(control.ID) || isParent && !(control is INamingContainer))
				{
					return parentPath;
				}

				name = control.ID;
			}

			if (!string.IsNullOrEmpty(parentPath))
			{
				return parentPath + StringDecoder.Decode("ᒍ") + name;
			}

			return name;
		}

		internal void Localize(Control control)
		{
			// lastUpdate is still at its default only before the first call, so the start is
			// traced once per instance.
			if (System.DateTime.MinValue == lastUpdate)
			{
				lastUpdate = DateTime.Now;

				System.Diagnostics.Trace.WriteLine(string.Format(StringDecoder.Decode("ᒵᓘᓌᓊᓕᓒᓣᓊᓝᓒᓘᓗᒉᓜᓝᓊᓛᓝᒉᒖᒉᓤᒙᓦᒣᓤᒚᓦᒣᓤᒛᓦᒗᓤᒜᓦ"), lastUpdate.Hour, lastUpdate.Minute, lastUpdate.Second, lastUpdate.Millisecond));
			}

			if (_enabled == false || isLocalizationFileLoaded == false)
			{
				return;
			}

			// A control with no node in the file yields null, which ApplyLocalization ignores.
			XmlElement registerControl = (XmlElement)GetConrolNode(control);
			
			ApplyLocalization(registerControl, control);
			
			lastUpdate = DateTime.Now;
		}

		/// <summary>
		/// Looks up a translated text for a property of a control type, falling back to nativeData
		/// when nothing matches.
		/// </summary>
		internal string GetLocalizedText(string propertyName, Type controlType, string nativeData)
		{
			string resourceTypeName;

			OverrideType(controlType, out resourceTypeName);

			return LookupXmlText(propertyName, resourceTypeName, nativeData);
		}

		internal string LookupXmlText(string propertyName, string resourceType, string nativeData)
		{
			if (_enabled == false || isLocalizationFileLoaded == false)
			{
				return nativeData;
			}

			XPathNavigator nav = xmlDoc.CreateNavigator();

			XPathNavigator resourceDataNav = nav;

			// The type, property name and original text are inserted into the query as they are.
			string query = String.Format(StringDecoder.Decode("ᒘᒘᓤᒙᓦᓄᒩᒲᒭᒦᒋᓤᒚᓦᒋᓆᒘᒲᓝᓎᓖᓜᒘᒓᓄᒩᓤᒛᓦᒦᒋᓤᒜᓦᒋᓆ"), resourceType, propertyName, StringDecoder.Decode("ᒮᓗᓐᓕᓒᓜᓑ"), nativeData);

			XPathNodeIterator resourceDataChildren = resourceDataNav.Select(query);

			// Only the first matching node is used; the loop body returns on its first pass.
			while (resourceDataChildren.MoveNext())
			{
				return resourceDataChildren.Current.GetAttribute(StringDecoder.Decode("ᒽᓛᓊᓗᓜᓕᓊᓝᓎᓍ"), "");
			}

			return nativeData;
		}

		internal string GetControlText(Control control, string nativeData)
		{
			string resourceType;
			OverrideType(control.GetType(), out resourceType);

			string propertyName = GetControlPath(control);

			return LookupXmlText(propertyName, resourceType, nativeData);
		}

		/// <summary>
		/// Checks if items of the control should be written.
		/// </summary>
		/// <param name="control">Control.</param>
		/// <returns>True if items should be written.</returns>
		private bool ExportsItems(Control control)
		{
			List<string> skippedControlIDs = new List<string>();
			skippedControlIDs.AddRange(SkippedControlIDs);

			if (skippedControlIDs.Contains(control.ID))
			{
				return false;
			}

			return itemContainerTypes.Contains(control.GetType().Name);
		}

		/// <summary>
		/// Check type being overrided and defines actual resource type.
		/// </summary>
		/// <param name="controlType">Original control type.</param>
		/// <param name="resourceTypeName">Override resource name.</param>
		/// <returns>Has overriden.</returns>
		private bool OverrideType(Type controlType, out string resourceTypeName)
		{
			// The default resource name is used for every type outside controlOverrideTypes, and
			// the method then returns false.
			resourceTypeName = StringDecoder.Decode("ᒮᓕᓎᓖᓎᓗᓝ");

			for (int i = 0; i < controlOverrideTypes.Length; i++)
			{
				// Subclasses count as well, and they report their own type name, not the listed
				// base type.
				if (controlType.IsSubclassOf(controlOverrideTypes[i]) || controlType.Equals(controlOverrideTypes[i]))
				{
					resourceTypeName = controlType.Name;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the first node in the document whose ID attribute equals the control's path, or
		/// null.
		/// </summary>
		private XmlNode GetConrolNode(Control control)
		{
			string controlID = this.GetControlPath(control);

			XPathNavigator nav = xmlDoc.CreateNavigator();

			XPathExpression query = nav.Compile(String.Format(StringDecoder.Decode("ᒘᒘᒓᓄᒩᒲᒭᒦᒋᓤᒙᓦᒋᓆ"), controlID));

			XPathNodeIterator resourceDataChildren = nav.Select(query);

			if (resourceDataChildren.Count == 0)
			{
				return null;
			}

			if (resourceDataChildren.MoveNext() && resourceDataChildren.Current is IHasXmlNode)
			{
				return ((IHasXmlNode)resourceDataChildren.Current).GetNode();
			}

			return null;
		}

		/// <summary>
		/// Checks if a node should be written for the control.
		/// </summary>
		/// <param name="control">Control.</param>
		/// <param name="originalType">Node name.</param>
		/// <returns>True if the node should be written.</returns>
		private bool CanWriteNode(Control control, out string originalType)
		{
			originalType = string.Empty;

			// Controls of the override types bypass the skipped-type, skipped-ID and
			// required-property checks, but are still written only once per path.
			if (OverrideType(control.GetType(), out originalType))
			{
				if (GetConrolNode(control) != null)
				{
					return false;
				}

				return true;
			}

			Type type = control.GetType();
			for (int i = 0; i < SkippedStrings.Length; i++)
			{
				if (type.Name == SkippedStrings[i])
				{
					return false;
				}
			}

			// A node already present for this path is not written again, which keeps a path that
			// several controls share from appearing twice.
			if (GetConrolNode(control) != null)
			{
				return false;
			}

			ArrayList skippedControlIDs = new ArrayList(this.SkippedID);

			if (skippedControlIDs.Contains(control.ID))
			{
				return false;
			}


			// Every required property must exist on the control and be non-null, otherwise the
			// control gets no node of its own.
			for (int i = 0; i < this.RequiredProperties.Length; i++)
			{
				PropertyInfo propInfo = type.GetProperty(RequiredProperties[i]);
				if (propInfo == null)
				{
					return false;
				}

				object val = propInfo.GetValue(control, null);
				if (val == null)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Doing renaming for elements
		/// </summary>
		/// <param name="array">Source names.</param>
		/// <param name="newArray">Target names.</param>
		/// <param name="name">Name to rename.</param>
		/// <returns>Renamed name or the name itself.</returns>
		private string DoElementRenaming(List<string> array, List<string> newArray, string name)
		{
			// The two lists are parallel: the name at an index in array is replaced by the entry
			// at the same index in newArray.
			int newElementIndex = array.IndexOf(name);
			if (-1 == newElementIndex)
			{
				return name;
			}

			return newArray[newElementIndex];
		}

		private string PrepareID(string id)
		{
			return DoElementRenaming(elementIDs, newElementIDs, id);
		}

		/// <summary>
		/// Write control properties to xml file.
		/// </summary>
		/// <param name="container">Parent node in xml document.</param>
		/// <param name="control">Localized control.</param>
		/// <returns>True if any node has been written.</returns>
		internal bool WriteControlXml(XmlElement container, Control control)
		{
			try
			{
				Type controlType = control.GetType();
				string nodeName = null;

				if (CanWriteNode(control, out nodeName))
				{
					// The element name is the resource type name produced by OverrideType.
					XmlElement element = xmlDoc.CreateElement(nodeName, xmlDoc.BaseURI);
					container.AppendChild(element);

					string[] localizedProperties = CommonProperties;

					if (changableControls.ContainsKey(controlType))
					{
						localizedProperties = (string[])((ArrayList)this.changableControls[controlType]).ToArray(typeof(string));
					}

					XmlAttribute idAttribute = xmlDoc.CreateAttribute(StringDecoder.Decode("ᒲᒭ"));
					idAttribute.Value = GetControlPath(control);
					element.Attributes.Append(idAttribute);

					for (int i = 0; i < localizedProperties.Length; i++)
					{
						string propertyName = localizedProperties[i];
						// Reads mirror ApplyLocalization: public property first, then a non-public
						// instance one. Null or empty values produce no attribute.
						PropertyInfo prop = controlType.GetProperty(propertyName);
						if (prop == null)
						{
							prop = controlType.GetProperty(propertyName, BindingFlags.NonPublic | BindingFlags.Instance);
						}

						if (prop != null)
						{
							object value = prop.GetValue(control, null);
							if (value != null)
							{
								string text = value.ToString();
								if (!string.IsNullOrEmpty(text))
								{
									propertyName = PrepareID(propertyName);
									XmlAttribute attribute = xmlDoc.CreateAttribute(propertyName);
									attribute.Value = text;
									element.Attributes.Append(attribute);
								}
							}
						}
					}

					// A children element is added first and removed again if none of the children
					// produced a node.
					if (control.Controls.Count > 0 && HasProperties(control))
					{
						XmlElement childrenElement = xmlDoc.CreateElement(StringDecoder.Decode("ᒬᓘᓗᓝᓛᓘᓕᓜ"));
						bool hasChildren = false;
						element.AppendChild(childrenElement);

						foreach (Control child in control.Controls)
						{
							hasChildren |= WriteControlXml(childrenElement, child);
						}

						if (!hasChildren)
						{
							element.RemoveChild(childrenElement);
						}
					}

					// Item entries are written only for the listed container type names, compared
					// by the type's short name, and not for skipped IDs.
					if (ExportsItems(control))
					{
						XmlElement itemsElement = AddItemsProperty(control);
						if (itemsElement != null)
						{
							element.AppendChild(itemsElement);
						}
					}

					return true;
				}

				// A control that gets no node of its own still has its children written directly
				// into the current container, flattening that level.
				if (control.Controls.Count > 0)
				{
					bool written = false;

					foreach (Control child in control.Controls)
					{
						written |= WriteControlXml(container, child);
					}

					return written;
				}
			}
			catch (Exception)
			{
				return false;
			}

			return false;
		}

		#endregion Internal methods

		#region Private methods

		/// <summary>
		/// Checks if child controls of the control should be written.
		/// </summary>
		/// <param name="control">Control.</param>
		/// <returns>True if child controls should be written.</returns>
		private bool HasProperties(Control control)
		{
			List<string> skipElementTypes = new List<string>();

			skipElementTypes.AddRange(SkippedContainerIDs);

			if (skipElementTypes.Contains(control.ID))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Creates xml node for a list item.
		/// </summary>
		/// <param name="nativeData">Original text.</param>
		/// <param name="resourceData">Translated text.</param>
		private XmlElement CreateNode(string nativeData, string resourceData)
		{
			XmlElement element = xmlDoc.CreateElement(StringDecoder.Decode("ᒲᓝᓎᓖ"));

			XmlAttribute attribute = xmlDoc.CreateAttribute(StringDecoder.Decode("ᒮᓗᓐᓕᓒᓜᓑ"));
			attribute.Value = nativeData;

			element.Attributes.Append(attribute);
			attribute = xmlDoc.CreateAttribute(StringDecoder.Decode("ᒽᓛᓊᓗᓜᓕᓊᓝᓎᓍ"));
			attribute.Value = resourceData;

			element.Attributes.Append(attribute);

			return element;
		}

		private XmlElement AddItemsProperty(Control control)
		{
			XmlElement selectedItemsElem = xmlDoc.CreateElement(StringDecoder.Decode("ᒲᓝᓎᓖᓜ"));

			PropertyInfo selectedItemsPropInfo = control.GetType().GetProperty(StringDecoder.Decode("ᒲᓝᓎᓖᓜ"));

			if (selectedItemsPropInfo == null)
			{
				return null;
			}

			ICollection itemsCollection = (ICollection)selectedItemsPropInfo.GetValue(control, null);

			if (itemsCollection == null)
			{
				return null;
			}

			foreach (object item in itemsCollection)
			{
				PropertyInfo itemTextInfo = item.GetType().GetProperty(StringDecoder.Decode("ᒽᓎᓡᓝ"));

				string itemText = (string)itemTextInfo.GetValue(item, null);

				// The original text goes into both attributes, so the file starts with each entry
				// untranslated for translators to edit.
				selectedItemsElem.AppendChild(this.CreateNode(itemText, itemText));
			}

			// A control whose collection is empty gets no items element.
			if (selectedItemsElem.ChildNodes.Count == 0)
			{
				return null;
			}

			return selectedItemsElem;
		}

		/// <summary>
		/// Finding control according to its id ( recursive ).
		/// </summary>
		/// <param name="root">Current control to search from.</param>
		/// <param name="id">ID of searched control.</param>
		/// <returns>Found control.</returns>
		private Control FindControl(Control root, string id)
		{
			// Path comparison is exact; the first control in depth-first order whose path matches
			// wins.
			if (GetControlPath(root) == id)
			{
				return root;
			}

			foreach (Control item in root.Controls)
			{
				Control foundControl = FindControl(item, id);

				if (foundControl != null)
				{
					return foundControl;
				}
			}

			return null;
		}

		/// <summary>
		/// Set UI labels from xml to items of list controls.
		/// </summary>
		/// <param name="rootItemsNode">Xml node.</param>
		/// <param name="control">Control which items should be localyzed.</param>
		private void SetItemsLabels(XmlElement rootItemsNode, Control control)
		{
			if (control is System.Web.UI.WebControls.DropDownList)
			{
				System.Web.UI.WebControls.DropDownList dd = control as System.Web.UI.WebControls.DropDownList;

				foreach (XmlNode xmlItemNode in rootItemsNode.ChildNodes)
				{
					// FindByText changes only the first entry with that text.
					System.Web.UI.WebControls.ListItem ddItem = dd.Items.FindByText(xmlItemNode.Attributes[StringDecoder.Decode("ᒮᓗᓐᓕᓒᓜᓑ")].Value);
					if (ddItem != null)
					{
						ddItem.Text = xmlItemNode.Attributes[StringDecoder.Decode("ᒽᓛᓊᓗᓜᓕᓊᓝᓎᓍ")].Value;
					}
				}
			}
			else if (control is SelectListControl)
			{
				SelectListControl list = control as SelectListControl;

				Dictionary<string, ImageLinkItem> listItems = new Dictionary<string, ImageLinkItem>();

				// Flagged entries are left untranslated; two unflagged entries with the same text
				// make Dictionary.Add throw.
				foreach (ImageLinkItem listItem in list.Items)
				{
					if (!listItem.Flagged)
					{
						listItems.Add(listItem.Text, listItem);
					}
				}

				if (listItems.Count > 0)
				{
					foreach (XmlNode xmlItemNode in rootItemsNode.ChildNodes)
					{
						if (xmlItemNode.Attributes != null && listItems.ContainsKey(xmlItemNode.Attributes[StringDecoder.Decode("ᒮᓗᓐᓕᓒᓜᓑ")].Value))
						{
							ImageLinkItem listItem = listItems[xmlItemNode.Attributes[StringDecoder.Decode("ᒮᓗᓐᓕᓒᓜᓑ")].Value];

							if (listItem != null)
							{
								listItem.Text = xmlItemNode.Attributes[StringDecoder.Decode("ᒽᓛᓊᓗᓜᓕᓊᓝᓎᓍ")].Value;
							}
						}
					}
				}
			}
			else if (control is ColorSelectorDlg)
			{
				ColorSelectorDlg dlg = control as ColorSelectorDlg;

				Dictionary<string, NamedColor> colorSchemePaletes = new Dictionary<string, NamedColor>();

				// Palette names are the match keys; duplicate names make Dictionary.Add throw.
				foreach (NamedColor palett in ((ColorPickerControl)dlg).Colors)
				{
					colorSchemePaletes.Add(palett.Name, palett);
				}

				foreach (XmlNode xmlItemNode in rootItemsNode.ChildNodes)
				{
					if (colorSchemePaletes.ContainsKey(xmlItemNode.Attributes[StringDecoder.Decode("ᒮᓗᓐᓕᓒᓜᓑ")].Value))
					{
						NamedColor palett = colorSchemePaletes[xmlItemNode.Attributes[StringDecoder.Decode("ᒮᓗᓐᓕᓒᓜᓑ")].Value];

						if (null != palett)
						{
							palett.Name = xmlItemNode.Attributes[StringDecoder.Decode("ᒽᓛᓊᓗᓜᓕᓊᓝᓎᓍ")].Value;
						}
					}
				}
			}
			else if (control is System.Web.UI.HtmlControls.HtmlSelect)
			{
				System.Web.UI.HtmlControls.HtmlSelect dd = (System.Web.UI.HtmlControls.HtmlSelect)control;

				Dictionary<string, System.Web.UI.WebControls.ListItem> ddItems = new Dictionary<string, System.Web.UI.WebControls.ListItem>();

				// Entries are matched by their current text; duplicate texts make Dictionary.Add
				// throw.
				foreach (System.Web.UI.WebControls.ListItem item in dd.Items)
				{
					ddItems.Add(item.Text, item);
				}

				foreach (XmlNode xmlItemNode in rootItemsNode.ChildNodes)
				{
					// Every item node must carry both text attributes, otherwise indexing them
					// throws.
					if (ddItems.ContainsKey(xmlItemNode.Attributes[StringDecoder.Decode("ᒮᓗᓐᓕᓒᓜᓑ")].Value))
					{
						System.Web.UI.WebControls.ListItem ddItem = ddItems[xmlItemNode.Attributes[StringDecoder.Decode("ᒮᓗᓐᓕᓒᓜᓑ")].Value];
						if (ddItem != null)
						{
							ddItem.Text = xmlItemNode.Attributes[StringDecoder.Decode("ᒽᓛᓊᓗᓜᓕᓊᓝᓎᓍ")].Value;
						}
					}
				}
			}
		}

		#endregion Private methods
	}
}
#pragma warning restore 1634, 1691
