/*
 * End-to-end tests against the example site over HTTP. Site is a class fixture that is created
 * once for SiteTests. Its constructor copies the test pages into the site, runs the start script
 * and polls a page until it answers, and Dispose stops the script. Ajax posts form fields to the
 * handler for AjaxConfig methods, Upload posts a multipart form to a test page, and the other
 * tests fetch pages and match their markup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The example site started by example/start (SQL Server stand-in, fastcgi-mono-server4, nginx on
    /// 127.0.0.1:8080), with the pages of tests/pages under /tests/.
    /// </summary>
    public class Site : IDisposable
    {
        public const string Url = "http://127.0.0.1:8080/";
        /// <summary>
        /// The nearest directory above the test binaries that holds an example folder.
        /// SqlServerTests uses it too.
        /// </summary>
        public static readonly string Root = FindRoot();
        readonly Process start;

        static string FindRoot()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "example"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            return root;
        }

        public Site()
        {
            Directory.CreateDirectory(Path.Combine(Root, "example/tests"));
            // Overwriting keeps example/tests in step with tests/pages on each run.
            foreach (string page in Directory.GetFiles(Path.Combine(Root, "tests/pages")))
                File.Copy(page, Path.Combine(Root, "example/tests", Path.GetFileName(page)), true);
            start = Process.Start(new ProcessStartInfo("bash", "example/start") { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true });
            // Polls once a second for up to ninety seconds. Until then a WebException is swallowed
            // and retried; after the deadline the filter no longer matches and the constructor
            // fails with that exception.
            for (DateTime end = DateTime.Now.AddSeconds(90); ; System.Threading.Thread.Sleep(1000))
            {
                try
                {
                    new WebClient().DownloadString(Url + "tests/form.aspx");
                    return;
                }
                catch (WebException) when (DateTime.Now < end)
                {
                }
            }
        }

        public void Dispose()
        {
            // Sends SIGTERM through kill, waits for kill itself, and then waits for the script to
            // exit.
            Process.Start("kill", "-TERM " + start.Id).WaitForExit();
            start.WaitForExit();
        }
    }

    public class SiteTests : IClassFixture<Site>
    {
        /// <summary>
        /// The method name goes in the query string and the arguments go as form fields, which the
        /// handler matches to parameter names. A cookie header can be added for methods that read
        /// cookies.
        /// </summary>
        static string Ajax(string method, string body, string cookie = null)
        {
            WebClient client = new WebClient { Encoding = Encoding.UTF8 };
            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            if (cookie != null) client.Headers[HttpRequestHeader.Cookie] = cookie;
            try
            {
                string text = client.UploadString(Site.Url + "ajax/Britevex.AjaxConfig,Britevex.ashx?method=" + method, body);
                // For DeleteUser the Set-Cookie header is appended after a |, so the cookie it
                // clears can be checked.
                return method == "DeleteUser" ? text + "|" + client.ResponseHeaders["Set-Cookie"] : text;
            }
            catch (WebException e)
            {
                // An error status is returned by its name, such as InternalServerError, instead of
                // failing the test.
                return ((HttpWebResponse)e.Response).StatusCode.ToString();
            }
        }

        [Fact]
        public void AjaxMethodsAnswerThroughTheHandler()
        {
            Assert.Equal("用户名已被占用", Ajax("CheckUsername", "uname=admin"));
            Assert.Equal("可以使用", Ajax("CheckUsername", "uname=nobody"));
            Assert.Equal("不能为空", Ajax("CheckValidateId", "vid="));
            // The code check ignores case: ab12 matches the cookie AB12, while ab13 is refused.
            Assert.Equal("可以使用", Ajax("CheckValidateId", "vid=ab12", "ValidateCode=AB12"));
            Assert.Equal("验证码错误!", Ajax("CheckValidateId", "vid=ab13", "ValidateCode=AB12"));
            // Without the cookie the method fails on the server, which shows up as status 500.
            Assert.Equal("InternalServerError", Ajax("CheckValidateId", "vid=ab12"));
            Assert.Equal("使用条款：注册即表示同意本站的服务条款。\n", Ajax("LoadViewlicense", ""));
            Assert.Equal("", Ajax("IsCheckEmail", "val=li@mail.com"));
            Assert.Equal("邮件格式错误", Ajax("IsCheckEmail", "val=li"));
            Assert.Equal("是中文", Ajax("IsCheckChinese", "val=%E4%B8%AD%E6%96%87"));
            Assert.Equal("error", Ajax("CheckChineseSpace", "val=a+b"));
            Assert.Equal("Default.aspx", Ajax("GetBraleDexLink", ""));
            Assert.Matches("^success\\|UserName=;.* expires=", Ajax("DeleteUser", "", "UserName=li"));
        }

        static string Upload(string job, string name)
        {
            // A post back of the page's form, as a browser sends it: __EVENTTARGET and the file.
            string body = "--b\r\nContent-Disposition: form-data; name=\"__EVENTTARGET\"\r\n\r\n\r\n"
                + "--b\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + name + "\"\r\n"
                + "Content-Type: application/octet-stream\r\n\r\ncontent of " + name + "\r\n--b--\r\n";
            // The boundary in the header must match the --b lines of the body.
            WebClient client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=b";
            return Encoding.UTF8.GetString(client.UploadData(Site.Url + "tests/upload.aspx?job=" + job, Encoding.UTF8.GetBytes(body)));
        }

        static void AssertSaved(string savedName, string name)
        {
            // The saved name is seventeen digits with the .gif extension kept, under uploads/
            // relative to the site folder.
            Assert.Matches(@"^uploads/\d{17}\.gif$", savedName);
            Assert.Equal("content of " + name, File.ReadAllText(Path.Combine(Site.Root, "example", savedName)));
        }

        [Fact]
        public void WebUploadSavesAllowedFilesUnderTheSite()
        {
            string[] saved = Upload("WebUpload", "photo.gif").Split('|');
            AssertSaved(saved[0], "photo.gif");
            // The second field is the error message, which is empty on success.
            Assert.Equal("", saved[1]);
            // A second upload in the same second gets a name of its own.
            Assert.NotEqual(saved[0], Upload("WebUpload", "photo.gif").Split('|')[0]);
            // Refused types save nothing: script files served by the site are not among them.
            Assert.Equal("|Sorry you not upload ,File type is incorrect", Upload("WebUpload", "script.exe"));
            Assert.Equal("|Sorry you not upload ,File type is incorrect", Upload("WebUpload", "page.html"));
        }

        [Fact]
        public void FileUpConfigSavesAllowedFilesUnderTheSite()
        {
            string[] saved = Upload("FileUpConfig", "photo.gif").Split('|');
            AssertSaved(saved[0], "photo.gif");
            // FileUpConfig puts a success flag between the name and the message.
            Assert.Equal(new[] { "True", "" }, new[] { saved[1], saved[2] });
            Assert.Equal("|False|上传失败，格式不允许！", Upload("FileUpConfig", "script.exe"));
            Assert.Equal("|False|上传失败，格式不允许！", Upload("FileUpConfig", "page.htm"));
            // A name without an extension fails with a different message from a refused type.
            Assert.Equal("|False|上传失败！", Upload("FileUpConfig", "README"));
        }

        [Fact]
        public void FormActionIsTheRawUrl()
        {
            string html = new WebClient().DownloadString(Site.Url + "tests/form.aspx?id=5&x=1");
            // The form posts back to the raw URL with its query string, and & is encoded in the
            // attribute.
            Assert.Contains("action=\"/tests/form.aspx?id=5&amp;x=1\"", html);
        }

        [Fact]
        public void EditorPostsBackItsText()
        {
            WebClient client = new WebClient { Encoding = Encoding.UTF8 };
            string page = client.DownloadString(Site.Url + "Default.aspx");
            // Sending back the view state from the first GET makes the POST a postback.
            string state = System.Text.RegularExpressions.Regex.Match(page, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            string posted = client.UploadString(Site.Url + "Default.aspx", "__VIEWSTATE=" + Uri.EscapeDataString(state) + "&textfield=" + Uri.EscapeDataString("<b>你好</b>"));
            Assert.Contains("<span id=\"posted\">&lt;b&gt;你好&lt;/b&gt;</span>", posted);
        }
    }
}
