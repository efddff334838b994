using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A request of the site's as the libraries see it, and files under the application folder.
    /// </summary>
    static class Web
    {
        static Web()
        {
            // What a host sets for its application: without it System.Web's configuration fails.
            AppDomain.CurrentDomain.SetData(".appDomain", "*");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // Outside a host System.Web's configuration finds no web.config: keep reading this
            // assembly's own config (App.config), as a site reads its web.config.
            ConfigurationManager.RefreshSection("appSettings");
            FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object own = system.GetValue(null);
            Request("http://localhost/", "");
            system.SetValue(null, own);
        }

        public static StringWriter Request(string url, string query)
        {
            StringWriter writer = new StringWriter();
            HttpContext.Current = new HttpContext(new HttpRequest("", url, query), new HttpResponse(writer));
            return writer;
        }

        public static string File(string name, string text)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
            return path;
        }
    }
}
