/*
 * Span renders a plain SPAN element; WebiFrameControl renders a full-size borderless iframe that
 * loads the current page again with Type=Child.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;

namespace Jurassic.Project.Platform.WebControls
{
	internal class Span : WebControl
	{
		public Span() : base("SPAN")
		{
		}
	}

	internal class WebiFrameControl:WebControl
	{
		public WebiFrameControl(): base("Iframe")
		{
		}
		protected override void  AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
		{
			string path = Page.Request.Path;

			string[] pathItems = path.Split('/');
			// Keeps only the last path segment, so for /app/edit/Form.aspx the frame loads
			// Form.aspx?Type=Child relative to the current folder.
			string resultPath = pathItems[pathItems.Length - 1];

			writer.AddStyleAttribute("width","100%");
			writer.AddStyleAttribute("height","100%");
			writer.AddAttribute("src", resultPath + "?Type=Child");
			writer.AddAttribute("LinkName", resultPath + "?Type=Child");
			writer.AddAttribute("frameBorder", "0");
			writer.AddAttribute("scrolling", "no");

			base.AddAttributesToRender (writer);

		}

	}
}
