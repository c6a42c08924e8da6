// Stand-in for the pages' pop-up calendar widget (Pop.PopCalendar(input), gfPop.fPopCalendar(input)):
// a small month grid under the input; clicking a day writes it into the input as dd/MM/yyyy.
var Pop = {
    PopCalendar: function (input) {
        if (typeof input === 'string') input = document.getElementById(input);
        var old = document.getElementById('popCalendar');
        if (old) old.parentNode.removeChild(old);
        var m = /^(\d{1,2})\/(\d{1,2})\/(\d{4})$/.exec(input.value);
        var shown = m ? new Date(+m[3], +m[2] - 1, 1) : new Date();
        shown.setDate(1);
        var box = document.createElement('div');
        box.id = 'popCalendar';
        box.style.cssText = 'position:absolute;background:#fff;border:1px solid #778899;padding:4px;z-index:1000;font-size:12px';
        var r = input.getBoundingClientRect();
        box.style.left = (r.left + window.scrollX) + 'px';
        box.style.top = (r.bottom + window.scrollY) + 'px';
        var two = function (n) { return (n < 10 ? '0' : '') + n; };
        var draw = function () {
            var y = shown.getFullYear(), mo = shown.getMonth();
            var html = "<table cellspacing='0' cellpadding='2'><tr><td><a href='#' data-step='-1'>&lt;</a></td><td colspan='5' align='center'>"
                + shown.toLocaleString('en', { month: 'long' }) + ' ' + y + "</td><td><a href='#' data-step='1'>&gt;</a></td></tr><tr>";
            var first = new Date(y, mo, 1).getDay(), days = new Date(y, mo + 1, 0).getDate();
            for (var i = 0; i < first; i++) html += '<td></td>';
            for (var d = 1; d <= days; d++) {
                html += "<td align='right'><a href='#' data-day='" + d + "'>" + d + '</a></td>';
                if ((first + d) % 7 === 0) html += '</tr><tr>';
            }
            box.innerHTML = html + '</tr></table>';
        };
        box.onclick = function (e) {
            var t = e.target;
            e.preventDefault();
            if (t.getAttribute('data-step')) { shown.setMonth(shown.getMonth() + +t.getAttribute('data-step')); draw(); }
            else if (t.getAttribute('data-day')) {
                input.value = two(+t.getAttribute('data-day')) + '/' + two(shown.getMonth() + 1) + '/' + shown.getFullYear();
                box.parentNode.removeChild(box);
                if (input.onchange) input.onchange();
            }
        };
        draw();
        document.body.appendChild(box);
    }
};
var gfPop = { fPopCalendar: Pop.PopCalendar };
