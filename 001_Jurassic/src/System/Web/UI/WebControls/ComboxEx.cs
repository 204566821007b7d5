/*
 * Renders a Box:ComBobox element, preceded by processing instructions that bind the Box prefix to
 * ComboBox.htc.
 */
using System.Web.UI;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.ComponentModel.Design;

namespace System.Web.UI.WebControls
{
	public class ComboxEx:WebControl
	{
		public ComboxEx():base("Box:ComBobox")
		{
		}

		protected override void  Render(HtmlTextWriter writer)
		{
			writer.Write("<?XML:NAMESPACE PREFIX='Box' />\n<?IMPORT NAMESPACE=Box IMPLEMENTATION=\"ComboBox.htc\" />");

			base.Render (writer);

		}

	}
}
