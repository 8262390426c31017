// WScrollBar.js: the scroll bars of the pages' lists. No script of the web interface calls one: lists and grids
// scroll as the style sheets let them (overflow), by the mouse wheel too.
