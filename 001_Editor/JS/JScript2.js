// Toolbar of the Editor control: one button for each icon class that Editor.cs styles, drawn before
// the textarea #textfield in #text. Each button changes the textarea's text; there is no rich-text
// engine.
$(function () {
    var area = $('#text #textfield');
    if (!area.length) return;
    var field = area[0];

    function wrap(before, after) {
        var start = field.selectionStart, end = field.selectionEnd, text = field.value;
        field.value = text.substring(0, start) + before + text.substring(start, end) + after + text.substring(end);
        field.selectionStart = start + before.length;
        field.selectionEnd = end + before.length;
        field.focus();
    }

    function ask(question, answer, make) {
        var value = window.prompt(question, answer);
        if (value) make(value.replace(/"/g, '&quot;'));
    }

    var actions = {
        forecolor: function () { ask('Colour', '#ff0000', function (c) { wrap('<font color="' + c + '">', '</font>'); }); },
        backcolor: function () { ask('Background colour', '#ffff00', function (c) { wrap('<span style="background-color:' + c + '">', '</span>'); }); },
        picture: function () { ask('Image URL', 'http://', function (u) { wrap('<img src="' + u + '" />', ''); }); },
        table: function () {
            ask('Rows,columns', '2,2', function (v) {
                var size = v.split(','), rows = parseInt(size[0], 10) || 1, cols = parseInt(size[1], 10) || 1, html = '<table border="1">';
                for (var r = 0; r < rows; r++) html += '<tr>' + new Array(cols + 1).join('<td>&nbsp;</td>') + '</tr>';
                wrap(html + '</table>', '');
            });
        },
        swf: function () { ask('Flash URL', 'http://', function (u) { wrap('<embed src="' + u + '" type="application/x-shockwave-flash"></embed>', ''); }); },
        preview: function () {
            var view = window.open('', 'preview');
            view.document.write(field.value);
            view.document.close();
        },
        html: function () {
            var source = $('#textsource');
            if (source.length) source.remove();
            else area.after($('<pre id="textsource"></pre>').text(field.value));
        }
    };

    var bar = $('<div id="toolbar"></div>');
    $.each(actions, function (name, act) {
        $('<span></span>').addClass(name).attr('title', name)
            .hover(function () { $(this).toggleClass('over'); })
            .click(act).appendTo(bar);
    });
    area.before(bar);
});
