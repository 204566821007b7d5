/*
 * Renders a Menu:ContextMenu element, preceded by processing instructions that bind the Menu
 * prefix to ContextMenu.htc, and writes the ContextmenuID property as an attribute of the same
 * name.
 */
using System.Web.UI;
using System.Xml.Serialization;


namespace System.Web.UI.WebControls
{
	public class Contextmenu:WebControl
	{
		private string _ContextmenuID;
  
		public Contextmenu():base("Menu:ContextMenu")
		{
		}
		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<?XML:NAMESPACE PREFIX='Menu' />\n<?IMPORT NAMESPACE=Menu IMPLEMENTATION=\"ContextMenu.htc\" />");

			base.Render (writer);
		}
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute("ContextmenuID",_ContextmenuID);

			base.AddAttributesToRender (writer);
		}


		public string ContextmenuID
		{
			get
			{
				return _ContextmenuID;
			}
			set
			{
				_ContextmenuID = value ;
			}
		}
	}
}
