// The image list boxes of the property pages (palette, chart type, gradient, hatch), served by ChartHttpHandler as
// dcwc.axd?res=SourceCode.Ajax.DundasImages.js: the box pulls its list down; an item clicked goes into the box (its image,
// its text, its value into the box's hidden field).
var DundasListBox = {
 pullDown: function (e, box) {
  var button = box.querySelector('input[type=button]'), list = box.nextElementSibling;
  if (!button || !button.disabled)
   list.style.display = list.style.display == 'none' ? 'block' : 'none';
 },
 over: function (item) { item.style.backgroundColor = '#c8d8f0'; },
 out: function (item) { item.style.backgroundColor = ''; },
 click: function (item) {
  var list = item.parentNode, box = list.previousElementSibling, image = box.querySelector('img');
  box.querySelector('input[type=hidden]').value = item.querySelector('span').textContent;
  box.querySelector('.ds_list_text').textContent = item.querySelector('.ds_list_text').textContent;
  if (image) image.src = item.querySelector('img').src;
  list.style.display = 'none';
 }
};
