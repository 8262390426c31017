// WSelectionList.js: a selection list (WSelectionList: a div .WList around its .WSelectionList) drawn from the
// data the server writes (Title, Columns, Rows). A row is a line of its values, each under its column's name
// (Data[k] is the value of Columns[k]; the first one leads the line). A row of Type 1 stands for the one row
// that follows it (Type 2), whose values it shows after its own; a row of Type 0 whose id is a group's (s…) holds
// the rows of Type 2 that follow it. The values of a row of Type 2 are those of the columns after the 13th. A click on a line selects it (event select,
// selected=i + its id; e + its id leaves it, in a list of several choices); in a list of one choice, a click on
// a group opens it. The server sends a page of rows (NbItemsPerPage from StartFrom, of NbTotalRows): « Précédents »
// and « Suivants » show the page before or after it (event data, s = its first row), in its place.
$.fn.wselectionlist = function (options) {
    return this.each(function () {
        var id = $(this).attr('id'), columns, line, list;
        var box = $(this).children('.WSelectionList');

        function choose(li) {
            var include = !(options.multiSelect && li.hasClass('selected'));
            if (!options.multiSelect)
                list.find('li').removeClass('selected');
            li.toggleClass('selected', include);
            sendEvent(id, 'select', 'selected=' + (include ? 'i' : 'e') + li.data('ref'), false, true);
            if (!options.multiSelect)
                box.closest('.WComboPopup').remove();
        }

        // The values of a row in li, each under its column's name; the first one of a line leads it (a photo's
        // number, sent as it is, is shown as its picture, as an image's address: a manual list's icon).
        function showRow(li, row, lead) {
            var first = row.Type == 2 ? 13 : 0;
            for (var k = 0; k < row.Data.length; k++) {
                var value = row.Data[k], column = columns[first + k];
                if (value == null || value === '' || !column)
                    continue;
                if (lead && k == 0 && column.DataType == 'RefPhoto')
                    value = "<img src='/core/photo?type=thumb&isDiapo=vrai&id=" + encodeURIComponent(value) + "' />";
                else if (lead && k == 0 && column.DataType == 'Image')
                    value = $('<img />').attr('src', value);
                showValue($('<span></span>').addClass(lead && k == 0 ? 'main' : 'value style' + column.Style).attr('title', column.Name).appendTo(li), value, column.DataType, column.ResultRewriting);
            }
        }

        // The entry that shows the page of the rows from start
        function page(text, start) {
            var li = $("<li class='clickable more'></li>").text(text).appendTo(list);
            OnClickDo(li, function () {
                $.ajax({ url: '/iw/ui?id=' + encodeURIComponent(id) + '&event=data&s=' + start, dataType: 'text', cache: false })
                    .done(function (data) { draw(eval('(' + data + ')')); })
                    .fail(requestFailed);
            });
        }

        function draw(data) {
            var start = +data.StartFrom, count = +data.NbItemsPerPage;
            columns = data.Columns;
            line = null;
            box.empty();
            $('<h2></h2>').text(data.Title).appendTo(box);
            list = $('<ul></ul>').appendTo(box);
            if (start > 0)
                page('Précédents', Math.max(0, start - count));
            $.each(data.Rows, function (i, row) {
                if (row.Type == 2 && line.hasClass('single')) {
                    line.data('ref', row.Id);
                    showRow(line, row, false);
                    return;
                }
                var li = $("<li class='clickable'></li>").data('ref', row.Id).toggleClass('selected', !!row.Selected);
                showRow(li, row, true);
                if (row.Type == 2) {
                    li.appendTo(line.children('ul'));
                    OnClickDo(li, function () { choose(li); });
                    return;
                }
                line = li.appendTo(list);
                if (row.Type == 1)
                    li.addClass('single');
                else if (row.Id.charAt(0) == 's')
                    li.addClass('group').append('<ul></ul>');
                OnClickDo(li, function () {
                    if (li.hasClass('group') && !options.multiSelect)
                        li.toggleClass('open');
                    else
                        choose(li);
                });
            });
            if (start + count < +data.NbTotalRows)
                page('Suivants', start + count);
        }

        draw(options.data);
    });
};
