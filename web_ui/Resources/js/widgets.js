// widgets.js: the jQuery plug-ins of the page's parts that the C# side calls at load (WPage, WForm).

// The page's tray (#stray, beside the workspace switcher)
$.fn.tray = function () {
    return this.addClass('tray');
};

// A form (WForm): its workspace's entry in the switcher takes its title and image (data-options), as current
$.fn.wform = function () {
    return this.each(function () {
        var options = $(this).data('options');
        if (options)
            signalWS(options, true);
    });
};
