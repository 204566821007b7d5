// The chart library's own resources that its code reads by name, in their plainest working form.
namespace Dundas.Charting.WebControl.Resources
{
	/// <summary>Common texts.</summary>
	internal static class Common
	{
		/// <summary>Parameters given to a toolbar item added for a new user command.</summary>
		internal const string CommandSeparatorText = "";
	}
}

namespace Dundas.Charting.WebControl.SourceCode.Ajax
{
	/// <summary>The client script blocks of the chart's dialogs.</summary>
	internal static class Images
	{
		/// <summary>
		/// The main client block: it sends a chart callback (the command and its arguments) and puts the
		/// parts of the answer ("[id:[!html!]]" for an element, "[javascript:[!code!]]" to run) into the page.
		/// "(image)" stands for the URL of the dialogs' images.
		/// </summary>
		internal const string DialogPattern = @"<script type=""text/javascript"">
var ChartCB = {
 images: '(image)',
 apply: function (result) {
  var re = /\[([^:\[\]]+):\[!([\s\S]*?)!\]\]/g, m;
  while ((m = re.exec(result)) != null) {
   if (m[1] == 'javascript') { try { eval(m[2]); } catch (e) { } continue; }
   if (m[1] == 'menu') { var d = document.getElementById('ChartCBMenu'); if (!d) { d = document.createElement('div'); d.id = 'ChartCBMenu'; d.style.position = 'absolute'; document.body.appendChild(d); } d.innerHTML = m[2]; d.onclick = function () { d.innerHTML = ''; }; continue; }
   var el = document.getElementById(m[1]);
   if (!el) continue;
   var src = /^<span src=""([^""]*)""/.exec(m[2]);
   if (src && el.tagName == 'IMG') { el.src = src[1]; var map = /<map[\s\S]*<\/map>/.exec(m[2]); var old = document.getElementById(m[1] + 'ImageMap'); if (map && old) old.outerHTML = map[0]; }
   else if (el.tagName == 'INPUT') el.value = m[2];
   else el.outerHTML = m[2];
  }
 },
 call: function (e, id, arg) { WebForm_DoCallback(id, arg, ChartCB.apply, null, null, true); return false; },
 callAsync: function (e, id, arg) { return ChartCB.call(e, id, arg); },
 click: function (e, id, arg) { return ChartCB.call(e, id, arg); }
};
function _ch_show_menu(id, arg) { return ChartCB.call(null, id, arg); }
function _ch_show_page(id, arg) { __doPostBack(id, arg); return false; }
function _ch_tbOver(cell) { }
function _ch_tbOut(cell) { }
</script>";
	}
}
