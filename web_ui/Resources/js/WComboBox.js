// WComboBox.js: a selection list shown as a combo box (WSelectionList outside its form's own list, a div
// .WComboBox holding its title): a click opens the list below it, as the server renders it (event getcontent);
// a click elsewhere closes it, and so does a choice in a list of one choice (WSelectionList.js).
$.fn.wiselectionlist = function () {
    return this.each(function () {
        var combo = $(this);
        OnClickDo(combo.children('.combohead'), function () {
            $('.WComboPopup').remove();
            var popup = $("<div class='WComboPopup'></div>").appendTo('body')
                .css({ top: combo.offset().top + combo.outerHeight(), left: combo.offset().left, minWidth: combo.outerWidth() });
            $.ajax({ url: '/iw/ui?id=' + encodeURIComponent(combo.attr('id')) + '&event=getcontent', dataType: 'html', cache: false })
                .done(function (html) { popup.html(html); })
                .fail(function (xhr) { popup.remove(); requestFailed(xhr); });
        });
    });
};

$(document).click(function (e) {
    if (!$(e.target).closest('.WComboPopup').length)
        $('.WComboPopup').remove();
});
