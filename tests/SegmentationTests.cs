using Xunit;

namespace Tests
{
    public class SegmentationTests
    {
        [Fact]
        public void SplitsTextIntoDictionaryWords()
        {
            Web.Request("http://localhost/a.aspx", "");
            Assert.Equal("中华人民\t共和国\t今天\t天气\t", new Qcms.participle("中华人民共和国今天天气好").Show());
            Assert.Equal(new[] { "数据库", "软件", "" }, new Qcms.participle("数据库软件").Show(true));
            // A word met twice is cut twice; no text gives no words.
            Assert.Equal("今天\t天气\t今天\t", new Qcms.participle("今天天气好今天").Show());
            Assert.Equal(new[] { "" }, new Qcms.participle("").Show(true));
        }
    }
}
