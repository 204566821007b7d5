namespace ChartCommands
{
	using System.Runtime.CompilerServices;
	using Dundas.Charting.WebControl;
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.SessionState;
	using System.Drawing.Design;
	using System.ComponentModel.Design;

	/// <summary>
	/// Image URL editor whose context comes from Chart.ImageUrlEditorContext whenever that is set, and otherwise from
	/// the designer.
	/// </summary>
	internal class ChartImageUrlEditor : ImageUrlEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object result;
			// A non-null Chart.ImageUrlEditorContext replaces the context passed in.
			if (Chart.ImageUrlEditorContext != null)
			{
				result = base.EditValue(Chart.ImageUrlEditorContext, provider, value);
			}
			else
			{
				result = base.EditValue(context, provider, value);
			}
			return result;
		}
	}
}
