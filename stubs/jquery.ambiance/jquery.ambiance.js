// Stand-in for jquery.ambiance, the jQuery notification plug-in the web interface's pages ask for
// (/iw/js/jquery.ambiance.js), which no package registry serves: $.ambiance({ message, title, type, timeout })
// shows the message in a box at the top right of the page (#ambiance-notification; class ambiance-<type>),
// which a click or the timeout (seconds, 5 by default; 0 keeps it) removes. Its only caller is base.js.
(function ($) {
    $.ambiance = function (options) {
        var settings = $.extend({ message: '', title: '', type: 'default', timeout: 5 }, options);
        var container = $('#ambiance-notification');
        if (!container.length)
            container = $("<div id='ambiance-notification'></div>").appendTo('body');
        var note = $("<div class='ambiance'></div>").addClass('ambiance-' + settings.type).appendTo(container);
        if (settings.title)
            $("<div class='ambiance-title'></div>").text(settings.title).appendTo(note);
        $('<div></div>').text(settings.message).appendTo(note);
        note.click(function () { note.remove(); });
        if (settings.timeout)
            setTimeout(function () { note.remove(); }, settings.timeout * 1000);
        return note;
    };
})(jQuery);
