// The chart's client callbacks, served by ChartHttpHandler as dcwc.axd?res=SourceCode.Ajax.Callbacks.js.
// ChartCB sends a chart callback (the command and its arguments, with the form's fields as they are now, the open dialogs'
// among them) and puts the parts of the answer into the page: "[id:[!html!]]" into the element, "[javascript:[!code!]]" is
// run, "[menu:[!html!]]" is shown at the click, "[ds_popup@title@@rtl:[!html!]]" opens a dialog and
// "[ds_popup_update@id@title@@rtl:[!html!]]" fills the dialog that holds the element id again.
var ChartCB = {
 images: '',
 x: 0,
 y: 0,
 apply: function (result) {
  var re = /\[([^:\[\]]+):\[!([\s\S]*?)!\]\]/g, m;
  while ((m = re.exec(result)) != null) {
   if (m[1] == 'javascript') { try { (0, eval)(m[2]); } catch (e) { if (window.console) console.error(e); } continue; }
   if (m[1] == 'menu') { ChartCB.menu(m[2]); continue; }
   var popup = /^ds_popup(?:_update@([^@]*))?@([\s\S]*)@@(\d)$/.exec(m[1]);
   if (popup) { DundasChart.popup(popup[1], popup[2], m[2], popup[3] == '1'); continue; }
   var el = document.getElementById(m[1]);
   if (!el) continue;
   var src = /^<span src="([^"]*)"/.exec(m[2]);
   if (src && el.tagName == 'IMG') { el.src = src[1]; var map = /<map[\s\S]*<\/map>/.exec(m[2]); var old = document.getElementById(m[1] + 'ImageMap'); if (map && old) old.outerHTML = map[0]; }
   else if (el.tagName == 'INPUT') el.value = m[2];
   else el.outerHTML = m[2];
  }
 },
 call: function (e, id, arg) {
  e = e || window.event;
  if (e && e.pageX !== undefined) { ChartCB.x = e.pageX; ChartCB.y = e.pageY; }
  window.__theFormPostData = '';
  window.__theFormPostCollection = [];
  WebForm_InitCallback();
  WebForm_DoCallback(id, arg, ChartCB.apply, null, null, true);
  return false;
 },
 callAsync: function (e, id, arg) { return ChartCB.call(e, id, arg); },
 click: function (e, id, arg) { return ChartCB.call(e, id, arg); },
 // The point of the event in the element, as "x,y".
 getXY: function (e, el) {
  var r = el.getBoundingClientRect();
  return Math.round(e.clientX - r.left) + ',' + Math.round(e.clientY - r.top);
 },
 // A menu of the answer at the last click; the next click anywhere takes it away.
 menu: function (html) {
  var d = document.getElementById('ChartCBMenu');
  if (!d) {
   d = document.createElement('div');
   d.id = 'ChartCBMenu';
   d.style.position = 'absolute';
   d.style.zIndex = 2000;
   document.body.appendChild(d);
   document.addEventListener('click', function () { d.innerHTML = ''; });
  }
  d.style.left = ChartCB.x + 'px';
  d.style.top = ChartCB.y + 'px';
  d.innerHTML = html;
 }
};

// What the scroll bars' drag code calls: the event's place in the page, and a drag of the element by the mouse along its
// container's longer side; dropped, the element gets an event of the given kind whose detail is the distance moved in
// element lengths.
var Dundas = { Chart: { Control: { Callback: {
 getX: function (e) { return e.pageX; },
 getY: function (e) { return e.pageY; },
 initDrag: function (e, id, kind) {
  var el = document.getElementById(id) || document.getElementById(id.substring(0, id.lastIndexOf('_')));
  var across = el.parentNode.offsetWidth >= el.parentNode.offsetHeight, side = across ? 'left' : 'top';
  var at = function (m) { return across ? m.pageX : m.pageY; };
  var start = at(e), from = parseInt(el.style[side], 10) || 0, length = across ? el.offsetWidth : el.offsetHeight;
  var move = function (m) { el.style[side] = from + at(m) - start + 'px'; };
  var drop = function (m) {
   document.removeEventListener('mousemove', move);
   document.removeEventListener('mouseup', drop);
   el.dispatchEvent(new CustomEvent(kind, { detail: Math.round((at(m) - start) / length) }));
  };
  document.addEventListener('mousemove', move);
  document.addEventListener('mouseup', drop);
 }
} } } };
