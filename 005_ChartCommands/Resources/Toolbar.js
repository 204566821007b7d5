// The toolbar's client script, served by ChartHttpHandler as dcwc.axd?res=SourceCode.Ajax.Toolbar.js: the buttons' hover,
// their drop-down menus, the commands that answer with a page, the chart's context menu, copy to the clipboard, and $get
// for the script that sets the buttons' state after a callback.
function $get(id) { return document.getElementById(id); }

function _ch_tbOver(cell) { cell.style.backgroundColor = '#dde7f3'; }
function _ch_tbOut(cell) { cell.style.backgroundColor = ''; }
function _ch_tbMenuOver(cell) { _ch_tbOver(cell); }
function _ch_tbMenuOut(cell) { _ch_tbOut(cell); }

function _ch_show_menu(id, arg) { return ChartCB.call(window.event, id, arg); }

// Posts the page for a command that answers with a page: into a hidden frame (ShowPage: the answer prints itself there),
// into a new window (ShowWindow), or else in this window (a file to save).
function _ch_show_page(id, arg, how) {
 var form = window.theForm || document.forms[0], target = form.target;
 if (how == 'ShowPage') {
  if (!document.getElementById('_ch_print')) {
   var frame = document.createElement('iframe');
   frame.id = frame.name = '_ch_print';
   frame.style.cssText = 'position:absolute;width:0;height:0;border:0';
   document.body.appendChild(frame);
  }
  form.target = '_ch_print';
 }
 else if (how == 'ShowWindow')
  form.target = '_blank';
 __doPostBack(id, arg);
 form.target = target;
 form.__EVENTTARGET.value = form.__EVENTARGUMENT.value = '';
 return false;
}

var ChartToolbar = {
 // Puts the html (the chart's image, or a series as text) on the clipboard.
 copyClpBoard: function (html) {
  var d = document.createElement('div');
  d.style.cssText = 'position:absolute;left:-10000px';
  d.innerHTML = html;
  document.body.appendChild(d);
  var range = document.createRange(), selection = window.getSelection();
  range.selectNodeContents(d);
  selection.removeAllRanges();
  selection.addRange(range);
  document.execCommand('copy');
  selection.removeAllRanges();
  document.body.removeChild(d);
 },
 // The chart's right-click: its context menu at the click, in place of the browser's.
 callCntx: function (e, id, arg) { ChartCB.call(e, id, arg); return false; }
};
