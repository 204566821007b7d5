/*
 * Declares an internal enumeration with two values, Page and Session, for choosing where view
 * state is stored.
 */
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Drawing.Design;
using System.Runtime.ExceptionServices;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;

namespace Dundas.Charting.WebControl
{
	internal enum ViewStateStorageType
	{
		/// <summary>
		/// Page is explicitly 0, so it is the default for any unset field of this type; Session
		/// implicitly takes 1.
		/// </summary>
		Page = 0,
		Session,
	}
}
