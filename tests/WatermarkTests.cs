/*
 * Paints a blue 200×100 photo and a red 20×20 mark into the images folder, then runs
 * WatermarkConfig with text, an image or both. It checks where reddish pixels land in the saved
 * JPEG. Folder rewrites both source files on each call, and Deal reads back the output that
 * DealImage writes beside the source.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Britevex.Sm_Images;
using Xunit;

namespace Tests
{
    public class WatermarkTests
    {
        static string Folder()
        {
            string folder = new Britevex.BasicConfig().MapFile() + "/images/";
            System.IO.Directory.CreateDirectory(folder);
            using (Bitmap photo = new Bitmap(200, 100))
            using (Graphics g = Graphics.FromImage(photo))
            {
                g.Clear(Color.Blue);
                photo.Save(folder + "photo.png", ImageFormat.Png);
            }
            using (Bitmap mark = new Bitmap(20, 20))
            using (Graphics g = Graphics.FromImage(mark))
            {
                g.Clear(Color.Red);
                mark.Save(folder + "mark.png", ImageFormat.Png);
            }
            return folder;
        }

        static Bitmap Deal(string text, string image)
        {
            WatermarkConfig watermark = new WatermarkConfig();
            watermark.PublicWorkingDirectory = Folder();
            watermark.PublicImageName = "photo.png";
            // A null argument leaves the property unset, so WatermarkConfig keeps its own value
            // for it.
            if (image != null) watermark.PublicImageWater = image;
            if (text != null) watermark.PublicFontString = text;
            watermark.DealImage();
            // The output name is the source name followed by "_melody.jpg".
            return new Bitmap(watermark.PublicWorkingDirectory + "photo.png_melody.jpg");
        }

        static bool Marked(Bitmap result, Rectangle area)
        {
            // A blue pixel has a red value of 0, so any pixel with red above 60 counts as drawn by
            // the watermark.
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (result.GetPixel(x, y).R > 60) return true;
            return false;
        }

        [Fact]
        public void WritesTextImageOrBothOntoTheImage()
        {
            using (Bitmap text = Deal("水印文字", null))
            {
                Assert.Equal(new Size(200, 100), text.Size);
                // Text alone lands in the bottom 30 rows (y 70–99) and leaves the top 40 rows
                // unmarked.
                Assert.True(Marked(text, new Rectangle(0, 70, 200, 30)));
                Assert.False(Marked(text, new Rectangle(0, 0, 200, 40)));
            }
            using (Bitmap image = Deal(null, "mark.png"))
            {
                // The image mark alone sits near the bottom-right corner, covering x 172–187 and y
                // 72–87, and the top-left quarter stays clear.
                Assert.True(Marked(image, new Rectangle(172, 72, 16, 16)));
                Assert.False(Marked(image, new Rectangle(0, 0, 100, 100)));
            }
            using (Bitmap both = Deal("水印文字", "mark.png"))
            {
                // With both, the mark moves to the top-right at y 12–27 while the text stays at
                // the bottom. The spot the mark took alone is no longer red.
                Assert.True(Marked(both, new Rectangle(172, 12, 16, 16)));
                Assert.True(Marked(both, new Rectangle(0, 70, 200, 30)));
                Assert.False(Marked(both, new Rectangle(172, 72, 16, 5)));
            }
        }
    }
}
