/* modalBox: shows an element centred over the page and hides it again ($(el).modalBox('show'|'hide')). */
(function ($) {
  $.fn.modalBox = function (action) {
    return this.each(function () {
      var box = $(this);
      if (action == 'hide') { box.hide(); return; }
      box.css({ position: 'fixed', left: '50%', top: '30%', transform: 'translate(-50%, -30%)', 'z-index': 1000 }).show();
    });
  };
})(jQuery);
