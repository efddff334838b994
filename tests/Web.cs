using System;
using System.IO;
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
