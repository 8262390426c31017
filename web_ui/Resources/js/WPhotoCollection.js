// WPhotoCollection.js: a collection of photos (WPhotoCollection: a div holding an empty ul
// .WPhotoCollectionList), filled with the photos whose numbers the server gives (photos), as /core/photo serves them.
$.fn.wphotocollection = function (options) {
    return this.each(function () {
        var list = $(this).children('.WPhotoCollectionList').empty();
        $.each(options.photos, function (i, no) {
            if (no)
                $('<li><img/></li>').appendTo(list).children('img').attr('src', '/core/photo?id=' + encodeURIComponent(no) + '&type=small');
        });
    });
};
