// The compiled markup of the chart dialogs' user controls: the ASP.* classes that the dialogs create
// with new (PropertyPages and its tabs). Each derives from its code-behind class and, in
// FrameworkInitialize, builds its control tree from its .ascx in the example site
// (~/PropertyPages/<Name>.ascx) and binds the code-behind's fields to the controls of the same ID,
// as the page compiler's generated class does.
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;

namespace Dundas.Charting.WebControl.Ajax.ASP
{
	internal static class AscxMarkup
	{
		internal static string Folder = "~/PropertyPages/";

		/// <summary>Builds the control tree of the named .ascx into owner once, and binds owner's fields.</summary>
		internal static void Build(Control owner, ref bool built, string name)
		{
			if (built) return;
			built = true;
			string text = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Folder + name + ".ascx"));
			text = Regex.Replace(text, "<%@[^%]*%>", "").Replace("&nbsp;", "&#160;");
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<root xmlns:asp=\"asp\" xmlns:chart=\"chart\">" + text + "</root>");
			foreach (XmlNode node in doc.DocumentElement.ChildNodes) Add(owner, owner, node);
			for (Type type = owner.GetType(); type != typeof(UserControl); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (!typeof(Control).IsAssignableFrom(field.FieldType)) continue;
					Control control = owner.FindControl(field.Name);
					if (control != null && field.FieldType.IsInstanceOfType(control)) field.SetValue(owner, control);
				}
		}

		static void Add(Control owner, Control parent, XmlNode node)
		{
			if (node is XmlText || node is XmlWhitespace || node is XmlSignificantWhitespace)
			{
				if (node.Value.Trim().Length > 0) parent.Controls.Add(new LiteralControl(HttpUtility.HtmlEncode(node.Value)));
				return;
			}
			XmlElement element = node as XmlElement;
			if (element == null) return;
			if (element.LocalName == "ListItem" || element.LocalName == "option")
			{
				ListItem item = new ListItem(element.InnerText, element.HasAttribute("Value") ? element.GetAttribute("Value") : element.HasAttribute("value") ? element.GetAttribute("value") : element.InnerText);
				if (parent is HtmlSelect) ((HtmlSelect)parent).Items.Add(item); else ((ListControl)parent).Items.Add(item);
				return;
			}
			if (element.GetAttribute("runat") != "server")
			{
				// Plain HTML: written as it stands, its server controls inside it.
				System.Text.StringBuilder open = new System.Text.StringBuilder("<" + element.LocalName);
				foreach (XmlAttribute a in element.Attributes) open.Append(" " + a.Name + "=\"" + HttpUtility.HtmlAttributeEncode(a.Value) + "\"");
				parent.Controls.Add(new LiteralControl(open.Append(element.HasChildNodes ? ">" : " />").ToString()));
				if (!element.HasChildNodes) return;
				foreach (XmlNode child in element.ChildNodes) Add(owner, parent, child);
				parent.Controls.Add(new LiteralControl("</" + element.LocalName + ">"));
				return;
			}
			Control control = Create(element);
			foreach (XmlAttribute a in element.Attributes)
			{
				if (a.Name == "runat" || a.Name.StartsWith("xmlns")) continue;
				if (string.Equals(a.Name, "id", StringComparison.OrdinalIgnoreCase)) { control.ID = a.Value; continue; }
				PropertyInfo property = control.GetType().GetProperty(a.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
				if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0 && !(control is HtmlControl && property.PropertyType == typeof(string) && property.Name != "Name" && property.Name != "Src"))
					property.SetValue(control, System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(a.Value), null);
				else
					((IAttributeAccessor)control).SetAttribute(a.Name, a.Value);
			}
			// A radio group is named within its user control, as the page compiler's controls post it
			// (Mono's HtmlInputRadioButton renders the bare name).
			HtmlInputRadioButton radio = control as HtmlInputRadioButton;
			if (radio != null && radio.Name.Length > 0) radio.Name = owner.UniqueID + "$" + radio.Name;
			parent.Controls.Add(control);
			foreach (XmlNode child in element.ChildNodes) Add(owner, control, child);
		}

		static Control Create(XmlElement element)
		{
			if (element.Prefix == "asp")
				return (Control)Activator.CreateInstance(typeof(System.Web.UI.WebControls.WebControl).Assembly.GetType("System.Web.UI.WebControls." + element.LocalName, true));
			if (element.Prefix == "chart")
			{
				Type type = typeof(AscxMarkup).Assembly.GetType("Dundas.Charting.WebControl.Ajax." + element.LocalName) ?? typeof(AscxMarkup).Assembly.GetType("ChartCommands." + element.LocalName, true);
				return (Control)Activator.CreateInstance(type, true);
			}
			switch (element.LocalName.ToLowerInvariant())
			{
				case "table": return new HtmlTable();
				case "tr": return new HtmlTableRow();
				case "td": return new HtmlTableCell();
				case "img": return new HtmlImage();
				case "select": return new HtmlSelect();
				case "input":
					switch (element.GetAttribute("type").ToLowerInvariant())
					{
						case "radio": return new HtmlInputRadioButton();
						case "checkbox": return new HtmlInputCheckBox();
						case "hidden": return new HtmlInputHidden();
						case "button": return new HtmlInputButton("button");
						default: return new HtmlInputText();
					}
				default: return new HtmlGenericControl(element.LocalName);
			}
		}
	}
}
