// base.js: the functions that the scripts the web interface's C# side writes call (085 Base, Controls,
// Containers; 084's forms through them): clicks, the events an element sends back to /iw/ui, the user's menu,
// the workspaces and their switcher (#WssL).

// fn runs on a click of the elements (a tap on a touch screen clicks too)
function OnClickDo(elements, fn) {
    elements.click(function (e) {
        fn.call(this, e);
        return false;
    });
}

// A request the server refused or could not answer: without session or server, the page says it is
// disconnected (#gdisconnected); else a notice gives the server's error.
function requestFailed(xhr) {
    if (xhr.status == 0 || xhr.status == 403)
        $('#gdisconnected').show();
    else
        $.ambiance({ message: $('<div></div>').html(xhr.responseText).find('.fe-titre').text() || xhr.status + ' ' + xhr.statusText, type: 'error' });
}

// Sends the event eventName of the element id, with its arguments (a query string), to the server (/iw/ui),
// which answers the script that shows what follows; the general spinner covers the page meanwhile, the local
// one marks the element.
function sendEvent(id, eventName, args, generalSpinner, localSpinner) {
    var element = $('#' + id);
    if (generalSpinner)
        $('#spinner').show();
    if (localSpinner)
        element.addClass('loading');
    return $.ajax({ url: '/iw/ui?id=' + encodeURIComponent(id) + '&event=' + encodeURIComponent(eventName) + (args ? '&' + args : ''), dataType: 'text', cache: false })
        .done(function (script) { $.globalEval(script); })
        .fail(requestFailed)
        .always(function () {
            if (generalSpinner)
                $('#spinner').hide();
            if (localSpinner)
                element.removeClass('loading');
        });
}

// A value of a list or a grid in its element: images and photos come as markup, the other values as text, in
// their column's rewriting if it has one ({0} the value)
function showValue(element, value, type, rewriting) {
    if (type == 'Image' || type == 'RefPhoto')
        return element.html(value);
    if (rewriting)
        return element.html(rewriting.replace('{0}', $('<div></div>').text(value).html()));
    return element.text(value);
}

// The user's menu (WMenu): its entries open the forms of the plug-ins
function expandMenu() {
    $('#WMenu').show();
}

function retractMenu() {
    $('#WMenu').hide();
}

// The close button of a form (WForm): the server steps back to its parent form or closes its workspace
function closeForm(id) {
    sendEvent(id, 'close', '', true, false);
}

// A new workspace (the form a menu entry opened, WWorkspace) shown in place of the others
function insertWS(html) {
    $('#mainContent > .WWorkspace').hide();
    $('#mainContent').append(html);
}

// The workspace id shows its new current form
function updateWS(id, html) {
    $('#' + id).html(html);
}

// The switcher's entry of a workspace (args: Id, Title, Image of its current form), made the current one
function signalWS(args, current) {
    var entry = $('#ws-' + args.Id);
    if (!entry.length) {
        entry = $("<li class='clickable'><img/><span></span></li>").attr('id', 'ws-' + args.Id).appendTo('#WssL');
        OnClickDo(entry, function () { switchWS(args.Id); });
    }
    entry.children('img').attr('src', args.Image);
    entry.children('span').text(args.Title);
    if (current) {
        $('#WssL > li').removeClass('current');
        entry.addClass('current');
    }
}

// Shows the workspace id, read from the server (/iw/workspace) if the page has not got it yet
function switchWS(id) {
    $('#mainContent > .WWorkspace').hide();
    if ($('#' + id).length) {
        $('#' + id).show();
        $('#WssL > li').removeClass('current');
        $('#ws-' + id).addClass('current');
    }
    else
        $.ajax({ url: '/iw/workspace?id=' + encodeURIComponent(id), dataType: 'html', cache: false })
            .done(function (html) { $('#mainContent').append(html); })
            .fail(requestFailed);
}

// A closed workspace: another one is shown, or the menu when none is left
function closeWS(id) {
    $('#' + id).remove();
    $('#ws-' + id).remove();
    var next = $('#WssL > li').first();
    if (next.length)
        switchWS(next.attr('id').substring(3));
    else
        expandMenu();
}

// test-touch=yes: the gestures seen, in the page's #touchlog
function logTouchEvent(ev) {
    $('#touchlog_gesture').text(ev.type);
    if (ev.gesture) {
        $('#touchlog_rotation').text(ev.gesture.rotation);
        $('#touchlog_scale').text(ev.gesture.scale);
        $('#touchlog_distance').text(ev.gesture.distance);
        $('#touchlog_direction').text(ev.gesture.direction);
    }
}
