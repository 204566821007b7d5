/*
 * An internal subclass of Table that adds nothing to the base table control.
 */
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

namespace Jurassic.Project.Platform.WebControls
{
	internal class WebTable:Table
	{
		public WebTable()
		{
		}
	}
}
