// Stand-in for the Ajax.NET library that AjaxConfig was written for, which no package registry
// serves: the [AjaxMethod] attribute and a handler factory that a site registers for ajax/*.ashx.
// A request to ajax/Namespace.Type,Assembly.ashx?method=Name invokes that method of the type, if
// it is marked [AjaxMethod], with its arguments taken from the form or query string by parameter
// name, and writes the string it returns.
using System;
using System.Reflection;
using System.Web;

namespace Ajax
{
    [AttributeUsage(AttributeTargets.Method)]
    public class AjaxMethodAttribute : Attribute
    {
    }

    public class AjaxHandlerFactory : IHttpHandlerFactory, IHttpHandler
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            return this;
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
        }

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            string typeName = VirtualPathUtility.GetFileName(request.FilePath);
            Type type = Type.GetType(typeName.Substring(0, typeName.Length - ".ashx".Length));
            MethodInfo method = type == null ? null : type.GetMethod(Value(request, "method") ?? "", BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            if (method == null || !method.IsDefined(typeof(AjaxMethodAttribute), false))
            {
                throw new HttpException(404, "No Ajax method " + Value(request, "method") + " on " + typeName);
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                string value = Value(request, parameters[i].Name);
                arguments[i] = value == null ? null : Convert.ChangeType(value, parameters[i].ParameterType);
            }
            object result = method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type), arguments);
            context.Response.ContentType = "text/plain";
            context.Response.Write(result);
        }

        private static string Value(HttpRequest request, string name)
        {
            return request.Form[name] ?? request.QueryString[name];
        }
    }
}
