// The chart's dialogs, served by ChartHttpHandler as dcwc.axd?res=SourceCode.Ajax.DundasChart.js: the pop-ups that hold the
// property, colour and font dialogs the chart's callbacks answer with (inside the page's form, so that their fields go with
// the next callback), the property pages' tabs, greyed fields, numeric editors and formulas, and the colour and font dialogs.
(function () {
 var style = document.createElement('style');
 style.textContent = '.ds_dialog{position:absolute;z-index:1000;background:#fff;border:1px solid #555;box-shadow:3px 3px 8px #888;font:12px Arial,sans-serif}'
  + '.ds_dialog_title{background:#3c6ea5;color:#fff;font-weight:bold;padding:3px 6px;cursor:move}.ds_dialog_title img{float:right;cursor:pointer}'
  + '.ds_dialog_body{padding:6px}.pagedTabButtons td{border:1px solid #aaa;border-bottom:0;padding:3px 5px;cursor:pointer;background:#eee}'
  + '.pagedTabContainer{border:1px solid #aaa;padding:6px}.ds_clr_list{height:200px;overflow:auto}.ds_clr_sel{background:#c8d8f0}'
  + '.ds_clr_cell{width:20px;height:12px;border:1px solid #777}.ds_clr_preview{height:30px;border:1px solid #777}'
  + '.DundasColorEditor_border{border:1px solid #777;width:60px;height:14px}.DundasColorEditor_border div{height:14px!important}'
  + '.ds_list_div{cursor:pointer;white-space:nowrap}.ChartButtonInternalClicked{background:#c8d8f0}';
 document.head.appendChild(style);
})();

function DundasDialog(title, rtl) {
 var d = this.element = document.createElement('div'), self = this;
 d.className = 'ds_dialog';
 d.dir = rtl ? 'rtl' : 'ltr';
 d.innerHTML = '<div class="ds_dialog_title"><img alt="x" /><span></span></div><div class="ds_dialog_body"></div>';
 d.firstChild.firstChild.src = ChartCB.images;
 d.firstChild.firstChild.onclick = function () { self.close(); };
 // Moved by its title bar.
 d.firstChild.onmousedown = function (e) {
  var x = e.pageX - d.offsetLeft, y = e.pageY - d.offsetTop;
  var move = function (m) { d.style.left = m.pageX - x + 'px'; d.style.top = m.pageY - y + 'px'; };
  var drop = function () { document.removeEventListener('mousemove', move); document.removeEventListener('mouseup', drop); };
  document.addEventListener('mousemove', move);
  document.addEventListener('mouseup', drop);
  return false;
 };
 this.body = d.lastChild;
 this.setTitle(title);
 (window.theForm || document.forms[0]).appendChild(d);
 d.style.top = window.pageYOffset + 30 + 25 * DundasChart.dialogs.length + 'px';
 d.style.left = 20 + 25 * DundasChart.dialogs.length + 'px';
 DundasChart.dialogs.push(this);
}
DundasDialog.prototype.setTitle = function (title) { this.element.firstChild.lastChild.textContent = title; };
DundasDialog.prototype.close = function () {
 this.element.parentNode.removeChild(this.element);
 DundasChart.dialogs.splice(DundasChart.dialogs.indexOf(this), 1);
};

var DundasChart = {
 dialogs: [],
 // Opens a dialog with the html, or (id given) puts the html into the dialog that holds the element id, on the same tab.
 popup: function (id, title, html, rtl) {
  if (!id) {
   new DundasDialog(title, rtl).body.innerHTML = html;
   return;
  }
  var old = document.getElementById(id), dialog = DundasChart.dialogs.filter(function (d) { return old && d.body.contains(old); })[0];
  if (!dialog) return;
  var tabs = dialog.body.querySelector('[selectedpage]'), page = tabs && tabs.getAttribute('selectedpage');
  dialog.setTitle(title);
  dialog.body.innerHTML = html;
  var tab = page && dialog.body.querySelector('[pagename="' + page + '"]');
  if (tab) Dundas_PP.selectPage(tab);
 },
 topDialog: function () { return DundasChart.dialogs[DundasChart.dialogs.length - 1]; }
};

// The property dialog's OK and Cancel: it closes with the colour or font dialog opened from it.
var ChartPropDialog = {
 Close: function () { while (DundasChart.dialogs.length) DundasChart.dialogs[0].close(); }
};

var Dundas_PP = {
 // Shows the page of the tab, hides the others.
 selectPage: function (tab) {
  var tabs = tab.parentNode.cells;
  for (var i = 0; i < tabs.length; i++) {
   var on = tabs[i] == tab, page = document.getElementById(tabs[i].getAttribute('pagename'));
   if (page) page.style.display = on ? '' : 'none';
   tabs[i].className = on ? 'pagedTabButtonSelected' : 'pagedTabButtonNormal';
   tabs[i].style.fontWeight = on ? 'bold' : '';
   tabs[i].style.background = on ? '#fff' : '';
  }
  tab.parentNode.setAttribute('selectedpage', tab.getAttribute('pagename'));
 },
 // Greys (or not) the fields and labels in the elements of the ids, all but the fields of except and their labels.
 disableElm: function (ids, disabled, except) {
  var keep = ',' + (except || '') + ',';
  ids.split(',').forEach(function (id) {
   var box = document.getElementById(id);
   if (box) Array.prototype.forEach.call(box.querySelectorAll('input,select,textarea,span,label'), function (el) {
    if (el.type == 'hidden' || keep.indexOf(',' + el.id.replace(/Label$/, '') + ',') >= 0) return;
    if (el.tagName == 'SPAN' || el.tagName == 'LABEL') el.style.color = disabled ? 'gray' : '';
    else el.disabled = disabled;
   });
  });
 },
 disableContrById: function (id, disabled) {
  var el = document.getElementById(id);
  if (el) el.disabled = disabled;
 },
 // The numeric editors: digits, sign and the decimal separator only; the arrows step by the increment within the range;
 // a number out of the range is refused and the nearest end of the range put in its place.
 nEditKey: function (e, v) { return e.key.length > 1 || /[0-9-]/.test(e.key) || e.key == v.delimiter; },
 range: function (v) { return [isNaN(v.min) ? -Infinity : v.min, isNaN(v.max) ? Infinity : v.max]; },
 // The value, or the nearest end of the range when it lies outside.
 clamp: function (range, value) { return Math.min(range[1], Math.max(range[0], value)); },
 nEditInc: function (v, up) {
  var el = document.getElementById(v.elementName), range = Dundas_PP.range(v);
  if (el.disabled) return false;
  el.value = Dundas_PP.clamp(range, (parseFloat(el.value) || 0) + (up ? v.increment : -v.increment));
  if (el.onchange) el.onchange();
  return false;
 },
 nEditCheck: function (v) {
  var el = document.getElementById(v.elementName), range = Dundas_PP.range(v), value = parseFloat(el.value.replace(v.delimiter, '.'));
  if (value >= range[0] && value <= range[1]) return true;
  alert('The value must be from ' + v.min + ' to ' + v.max + '.');
  el.value = Dundas_PP.clamp(range, isNaN(value) ? 0 : value);
  return false;
 },
 // A formula chosen (or None): the other choices cleared, its parameters open (or greyed), the automatic legend text set.
 processFmls: function (choice) {
  var prefix = choice.id.substring(0, choice.id.lastIndexOf('_Formula')), table = document.getElementById(prefix + '_FormulaTable');
  var none = document.getElementById(prefix + '_FormulaNone');
  Array.prototype.forEach.call(table.querySelectorAll('input[type=radio]'), function (r) { r.checked = r == choice; });
  none.checked = none == choice;
  table.getAttribute('editors').split(',').forEach(function (id) { Dundas_PP.disableContrById(id, none.checked); });
  var series = table.getAttribute('series').split(','), automatic = document.getElementById(series[1]);
  if (automatic.checked) document.getElementById(series[2]).value = none.checked ? '' : choice.getAttribute('legendText') + ' (' + series[0] + ')';
 },
 processFmlsCheck: function (automatic, tableId, legendTextId) {
  document.getElementById(legendTextId).disabled = automatic.checked;
  var chosen = document.getElementById(tableId).querySelector('input[type=radio]:checked');
  if (automatic.checked && chosen) Dundas_PP.processFmls(chosen);
 }
};

// The colour editor's "...": the chart's colour dialog for the editor and its colour.
function launchDundasColorPicker(chart, command, editor) {
 return ChartCB.call(null, chart, command.substring(0, command.lastIndexOf('-') + 1) + 'clrdlg::' + editor + '/' + document.getElementById(editor + 'Value').value);
}

// The colour dialog: a named colour clicked or the numbers typed show in the preview; OK puts the colour (A,R,G,B) into the
// editor it was opened for.
function DundasColorSelectObj(id) { this.id = id; }
DundasColorSelectObj.prototype = {
 editor: function (name) { return document.getElementById(this.id + '_' + name + 'EditorValue'); },
 argb: function () { return ['alpha', 'red', 'green', 'blue'].map(function (c) { return parseInt(this.editor(c).value, 10) || 0; }, this); },
 colorClick: function (row) {
  var cell = row.querySelector('.ds_clr_cell'), rgb = cell.style.backgroundColor.match(/\d+/g) || [0, 0, 0];
  var selected = row.parentNode.querySelector('.ds_clr_sel');
  if (selected) selected.className = '';
  row.className = 'ds_clr_sel';
  this.editor('alpha').value = cell.getAttribute('t');
  this.editor('red').value = rgb[0];
  this.editor('green').value = rgb[1];
  this.editor('blue').value = rgb[2];
  this.updateColorPanel();
 },
 validate: function (input) {
  Dundas_PP.nEditCheck(window[input.id.replace(/Value$/, '_Validator')]);
  this.updateColorPanel();
 },
 updateColorPanel: function () {
  var c = this.argb(), panel = document.getElementById(this.id + '_previewPanel');
  panel.style.backgroundColor = 'rgb(' + c[1] + ',' + c[2] + ',' + c[3] + ')';
  panel.style.opacity = c[0] / 255;
 },
 apply: function (editor) {
  var c = this.argb(), panel = document.getElementById(editor + '_Panel');
  document.getElementById(editor + 'Value').value = c.join(',');
  panel.style.backgroundColor = 'rgb(' + c[1] + ',' + c[2] + ',' + c[3] + ')';
  panel.style.width = Math.round(c[0] / 2.55) + '%';
  this.close();
 },
 close: function () { DundasChart.topDialog().close(); }
};

// The font dialog (its elements start with the id up to its last "_"): OK puts the font chosen ("Family, 10pt, style=Bold")
// into the editor it was opened for.
function DundasSelectFontObj(id) { this.id = id.substring(0, id.lastIndexOf('_') + 1); }
DundasSelectFontObj.prototype = {
 apply: function (editor) {
  var id = this.id, styles = ['Bold', 'Italic', 'Underline', 'Strikeout'].filter(function (s) { return document.getElementById(id + s + 'CheckBox').checked; });
  var font = document.getElementById(id + 'FamilySelect').value + ', ' + document.getElementById(id + 'SizeSelect').value + 'pt'
   + (styles.length ? ', style=' + styles.join(', ') : '');
  document.getElementById(editor + 'Value').value = font;
  document.getElementById(editor + '_fe_panel').textContent = font;
  this.close();
 },
 close: function () { DundasChart.topDialog().close(); }
};
