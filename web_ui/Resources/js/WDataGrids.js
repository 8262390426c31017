// WDataGrids.js: a data grid (WDataGrid: a div .WList whose data, griddata, the server sets before it calls
// MakeWDataGrid, which a resize of the window calls again) drawn as a table under its title (Title): a column
// per column (Columns: Title, Legend, Type, ResultRewriting), followed, for a detailed column (Detail: the
// indexes of its values in a row's SubData), by a column per detail (Details: their names); a line per row
// (Rows: Data, SubData), then the total's (Total, under TotalTitle); lines and columns swapped if Inverted.
function MakeWDataGrid(selector) {
    var grid = $(selector);
    if (!grid.length)
        return;
    var data = grid.data('griddata');
    if (typeof data == 'string')
        grid.data('griddata', data = $.parseJSON(data));

    var columns = [], rows = data.Rows.slice();
    $.each(data.Columns, function (c, column) {
        var kind = $.inArray(column.Type, ['Money', 'UnitPrice', 'Quantity', 'Percentage', 'Multiplic']) >= 0 ? 'num' : '';
        columns.push({ title: column.Title, legend: column.Legend, kind: kind, column: column, value: function (row) { return row.Data[c]; } });
        $.each(column.Detail || [], function (d, index) {
            columns.push({ title: data.Details[d], legend: column.Title, kind: kind + ' detail', column: column, value: function (row) { return row.SubData ? row.SubData[index] : ''; } });
        });
    });
    if (data.Total)
        rows.push($.extend({ total: true }, data.Total));

    function cell(tag, column, row) {
        var td = $('<' + tag + '></' + tag + '>').addClass(column.kind);
        if (!row)
            return td.text(column.title).attr('title', column.legend);
        var value = column.value(row);
        if (value == null)
            value = '';
        if (row.total && column === columns[0] && value === '')
            value = data.TotalTitle;
        return showValue(td, value, column.column.Type, value === '' ? null : column.column.ResultRewriting);
    }

    var table = $("<table class='WDataGrid'></table>");
    if (data.Inverted == 1)
        $.each(columns, function (c, column) {
            var tr = $('<tr></tr>').append(cell('th', column)).appendTo(table);
            $.each(rows, function (r, row) { cell('td', column, row).toggleClass('total', !!row.total).appendTo(tr); });
        });
    else {
        var head = $('<tr></tr>').appendTo(table);
        $.each(columns, function (c, column) { cell('th', column).appendTo(head); });
        $.each(rows, function (r, row) {
            var tr = $('<tr></tr>').toggleClass('total', !!row.total).appendTo(table);
            $.each(columns, function (c, column) { cell('td', column, row).appendTo(tr); });
        });
    }

    grid.children('h2, table').remove();
    grid.append($('<h2></h2>').text(data.Title), table);
}
