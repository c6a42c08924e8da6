// Stand-in for the page-method library the pages call through the namespace Ajax (no package
// registry serves it). It registers a page type, serves that type's client proxy script and runs
// the type's [AjaxMethod] members for the browser, with the session access the attribute asks for.
// The client side (TypeName.method(args..., callback), AjaxObject) is stubs/ajax.js.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;
using System.Web.SessionState;
using System.Web.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ajax
{
    public enum HttpSessionStateRequirement { None, Read, ReadWrite }

    [AttributeUsage(AttributeTargets.Method)]
    public class AjaxMethodAttribute : Attribute
    {
        public HttpSessionStateRequirement Requirement { get; private set; }
        public AjaxMethodAttribute() : this(HttpSessionStateRequirement.None) { }
        public AjaxMethodAttribute(HttpSessionStateRequirement requirement) { Requirement = requirement; }
    }

    public static class Utility
    {
        public const string HandlerPath = "~/ajax.ashx";

        // Adds the type's proxy script to the page being processed.
        public static void RegisterTypeForAjax(Type type)
        {
            Page page = HttpContext.Current.Handler as Page;
            if (page == null)
                return;
            string url = page.ResolveUrl(HandlerPath) + "?type=" + HttpUtility.UrlEncode(type.FullName + "," + type.Assembly.GetName().Name);
            page.ClientScript.RegisterClientScriptInclude(typeof(Utility), type.FullName, url);
        }
    }

    // Serves proxies (GET ?type=) and runs methods (POST ?type= or ?page=, header X-AjaxMethod).
    public class AjaxHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            Type type = ResolveType(context.Request);
            if (context.Request.HttpMethod != "POST")
                return new ProxyHandler(type);
            string name = context.Request.Headers["X-AjaxMethod"];
            MethodInfo method = type == null ? null : type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == name && m.IsDefined(typeof(AjaxMethodAttribute), true));
            if (method == null)
                throw new HttpException(404, "No page method " + name);
            var attribute = (AjaxMethodAttribute)method.GetCustomAttributes(typeof(AjaxMethodAttribute), true)[0];
            switch (attribute.Requirement)
            {
                case HttpSessionStateRequirement.ReadWrite: return new ReadWriteInvokeHandler(type, method);
                case HttpSessionStateRequirement.Read: return new ReadOnlyInvokeHandler(type, method);
                default: return new InvokeHandler(type, method);
            }
        }

        public void ReleaseHandler(IHttpHandler handler) { }

        static Type ResolveType(HttpRequest request)
        {
            Type type = null;
            if (request.QueryString["type"] != null)
                type = Type.GetType(request.QueryString["type"], false);
            else if (request.QueryString["page"] != null)
                type = BuildManager.GetCompiledType(request.QueryString["page"]);
            if (type == null || !typeof(Page).IsAssignableFrom(type))
                throw new HttpException(404, "No page type");
            return type;
        }
    }

    class ProxyHandler : IHttpHandler
    {
        readonly Type type;
        public ProxyHandler(Type type) { this.type = type; }
        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            string key = type.FullName + "," + type.Assembly.GetName().Name;
            var js = new StringBuilder();
            js.AppendFormat("var {0} = window.{0} || {{}};\n", type.Name);
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                         .Where(m => m.IsDefined(typeof(AjaxMethodAttribute), true)))
            {
                string names = JsonConvert.SerializeObject(m.GetParameters().Select(p => p.Name).ToArray());
                js.AppendFormat("{0}.{1} = function() {{ return AjaxClient.invoke({2}, '{1}', {3}, arguments); }};\n",
                    type.Name, m.Name, JsonConvert.SerializeObject(key), names);
            }
            context.Response.ContentType = "application/javascript";
            context.Response.Write(js.ToString());
        }
    }

    class InvokeHandler : IHttpHandler
    {
        readonly Type type;
        readonly MethodInfo method;
        public InvokeHandler(Type type, MethodInfo method) { this.type = type; this.method = method; }
        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            object value = null, error = null;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JObject args = string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body);
                object[] values = method.GetParameters().Select(p => Convert(args[p.Name], p.ParameterType)).ToArray();
                value = method.Invoke(Activator.CreateInstance(type), values);
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                error = new { Message = inner.Message, Type = inner.GetType().FullName };
            }
            context.Response.ContentType = "application/json";
            context.Response.Write(JsonConvert.SerializeObject(new { value = value, error = error }));
        }

        static object Convert(JToken token, Type target)
        {
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
                return target.IsValueType ? Activator.CreateInstance(target) : null;
            return token.ToObject(target);
        }
    }

    class ReadOnlyInvokeHandler : InvokeHandler, IReadOnlySessionState
    {
        public ReadOnlyInvokeHandler(Type type, MethodInfo method) : base(type, method) { }
    }

    class ReadWriteInvokeHandler : InvokeHandler, IRequiresSessionState
    {
        public ReadWriteInvokeHandler(Type type, MethodInfo method) : base(type, method) { }
    }
}
