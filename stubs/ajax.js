// Stand-in client of the page-method library (see stubs/Ajax.cs): the proxies call
// AjaxClient.invoke, and pages call new AjaxObject(pageUrl, callback).CallServerMethodAsync(name, {args}).
// A call with a callback is asynchronous and hands it {value, error}; without one it returns {value, error}.
var AjaxClient = {
    handler: '/ajax.ashx',
    send: function (query, method, args, callback) {
        var xhr = new XMLHttpRequest();
        var async = typeof callback === 'function';
        xhr.open('POST', AjaxClient.handler + '?' + query, async);
        xhr.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
        xhr.setRequestHeader('X-AjaxMethod', method);
        var result = null;
        var done = function () {
            try { result = JSON.parse(xhr.responseText); }
            catch (e) { result = { value: null, error: { Message: xhr.status + ' ' + xhr.statusText } }; }
            if (async) callback(result);
        };
        if (async) xhr.onreadystatechange = function () { if (xhr.readyState === 4) done(); };
        xhr.send(JSON.stringify(args));
        if (!async) done();
        return result;
    },
    invoke: function (type, method, names, argv) {
        var args = {}, callback = null;
        for (var i = 0; i < argv.length; i++) {
            if (i === argv.length - 1 && typeof argv[i] === 'function') callback = argv[i];
            else if (i < names.length) args[names[i]] = argv[i];
        }
        return AjaxClient.send('type=' + encodeURIComponent(type), method, args, callback);
    }
};

function AjaxObject(pageUrl, callback) {
    this.page = new URL(pageUrl, window.location.href).pathname;
    this.callback = callback;
}
AjaxObject.prototype.CallServerMethodAsync = function (method, args) {
    var named = {};
    for (var k in args) if (k !== 'Page') named[k] = args[k];
    return AjaxClient.send('page=' + encodeURIComponent(this.page), method, named, this.callback || function () { });
};
