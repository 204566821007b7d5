/*
 * Pairs a Color with a display name. The name comes from Color.Name, or is "Empty" for
 * Color.Empty. Only the name can be changed afterwards.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Ajax;
using System.Drawing;
using System.Drawing.Imaging;
using CU = System.Globalization.CultureInfo;
using System.Globalization;
namespace ChartCommands
{
    internal class NamedColor
    {
        private Color color;

        private string name;

        public NamedColor(Color color)
        {
            this.color = color;
            // Equality with Color.Empty decides which name is used, so only that exact value gets
            // "Empty".
            this.name = color != Color.Empty ? color.Name : "Empty";
        }

        public Color Color
        {
            get { return this.color; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
    }
}
