/*
 * Reads the whole embedded resource Qcms.CD.txt as UTF-8 text. Each read of CD opens and decodes
 * the stream again, and nothing is cached.
 */
using System.IO;
using System.Text;

namespace Qcms
{
    /// <summary>
    /// 资源: CD 分词词典 (CD.txt, 每行一个词)
    /// </summary>
    internal class Resource1
    {
        internal static string CD
        {
            get
            {
                using (StreamReader sr = new StreamReader(typeof(Resource1).Assembly.GetManifestResourceStream("Qcms.CD.txt"), Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
        }
    }
}
