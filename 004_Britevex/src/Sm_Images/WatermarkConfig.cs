/*
 * Stamps a JPEG copy of an image with text, with another image, or with both. The caller sets the
 * directory and image name, then the watermark image and/or text, then calls DealImage. The last
 * watermark setter decides the mode, unless both values are non-empty, in which case IsDouble
 * switches to the combined mode. Each drawing method copies the source into a new 24-bit bitmap,
 * draws on it and saves the result beside the source under the source name plus "_melody.jpg".
 * File paths are formed by plain concatenation of the directory and the names, so the directory
 * needs its own trailing separator.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
namespace Britevex.Sm_Images
{
    public class WatermarkConfig
    {
        /// <summary>
        /// Starts as NONE, the enum's first member, so DealImage does nothing until a watermark
        /// setter has run.
        /// </summary>
        private DealType dealtype;
        private enum DealType
        {
            NONE,
            WaterImage,
            WaterFont,
            DoubleDo
        }
        public WatermarkConfig()
        {

        }
        /// <summary>
        /// Joined directly to file names: "img/" + "a.jpg" reads img/a.jpg and writes
        /// img/a.jpg_melody.jpg.
        /// </summary>
        private string WorkingDirectory = string.Empty;
        /// <summary>
        /// 目录
        /// </summary>
        public string PublicWorkingDirectory
        {
            get { return this.WorkingDirectory; }
            set { this.WorkingDirectory = value; }
        }
        private string ImageName = string.Empty;
        /// <summary>
        /// 图片路径
        /// </summary>
        public string  PublicImageName 
        {
            get { return this.ImageName; }
            set { this.ImageName = value; }
        }
        private string ImageWater = string.Empty;
        /// <summary>
        /// 图片加水印
        /// </summary>
        public string PublicImageWater 
        {
            get { return this.ImageWater; }
            // Any assignment, even an empty string, switches the mode to WaterImage and overrides
            // an earlier WaterFont.
            set
            {
                this.dealtype = DealType.WaterImage;
                this.ImageWater = value;
            }
        }
        private string FontString = string.Empty;
        /// <summary>
        /// 文字加水印
        /// </summary>
        public string PublicFontString 
        {
            
        get { return this.FontString; }
            // Any assignment switches the mode to WaterFont and overrides an earlier WaterImage.
            set
            {
                this.dealtype = DealType.WaterFont;
                this.FontString = value;
            }
        }

        /// <summary>
        /// 图片加水印方法
        /// </summary>
        public void DealImage()
        {
            // Must run before the switch so that setting both values selects the combined drawing.
            this.IsDouble();
            switch (this.dealtype)
            {
                case DealType.WaterFont:
                    this.WriteFont();
                    break;
                case DealType.WaterImage:
                    this.WriteImg();
                    break;
                case DealType.DoubleDo:
                    this.WriteFontAndImg();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置处理方式（双重处理或单一处理）
        /// </summary>
        private void IsDouble()
        {
            // Appending "" turns null into "", so null and empty both count as unset. This only
            // raises the mode to DoubleDo and never lowers it.
            if (this.ImageWater + "" != "" && this.FontString + "" != "")
            {
                this.dealtype = DealType.DoubleDo;
            }
        }

        #region 功能部份
        #region 链接图片以外的方法
        /// <summary>
        /// 图片加字
        /// </summary>
        private void WriteFont()
        {
            // Image.FromFile holds the source file open until the image is disposed.
            Image image = Image.FromFile(this.WorkingDirectory + this.ImageName);

            
            int yuan_width = image.Width;
            int yuan_height = image.Height;
            // Redrawing into a 24-bit bitmap gives Graphics a non-indexed surface;
            // Graphics.FromImage throws for indexed pixel formats. The copy also drops any source
            // transparency.
            Bitmap bitmap = new Bitmap(yuan_width, yuan_height, PixelFormat.Format24bppRgb);
            // Copying the DPI keeps the output at the source's physical size.
            bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics g = Graphics.FromImage(bitmap);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.DrawImage(image,
                new Rectangle(0, 0, yuan_width, yuan_height),
                0, 0, yuan_width, yuan_height,
                GraphicsUnit.Pixel);

            // Sizes are tried from largest to smallest, and the first whose measured width is
            // under the image width is kept. On a 100 px image, text measuring 120, 105 and then
            // 90 px stops at 12. If none fit, the loop ends on size 4.
            int[] sizes = new int[] { 16, 14, 12, 10, 8, 6, 4 };
            Font font = null;
            SizeF crSize = new SizeF();
            for (int i = 0; i < sizes.Length; i++)
            {
                font = new Font("黑体", sizes[i], FontStyle.Bold);
                crSize = g.MeasureString(FontString, font);

                if ((ushort)crSize.Width < (ushort)yuan_width)
                    break;
            }

            // The text sits 5% of the height above the bottom, less half the text height. For a
            // height of 400 and text 30 px high, fPosY = 400 - 20 - 15 = 365.
            int ypixel_from_sbottom = (int)(yuan_height * .05);
            float fPosY = yuan_height - ypixel_from_sbottom - (crSize.Height / 2);
            // Integer division: 503 / 5 = 100. With centre alignment the text is centred on that
            // x, in the left fifth of the image.
            float fPostX = yuan_width / 5;
            StringFormat StrFormat = new StringFormat();
            StrFormat.Alignment = StringAlignment.Center;

            // A black copy at alpha 153 (60%) is drawn first, 1 px right and down, so that the
            // white copy drawn over it gets a shadow.
            SolidBrush semiTransBrush2 = new SolidBrush(Color.FromArgb(153, 0, 0, 0));
            g.DrawString(FontString, font, semiTransBrush2, new PointF(fPostX + 1, fPosY + 1), StrFormat);

            SolidBrush semiTransBrush = new SolidBrush(Color.FromArgb(153, 255, 255, 255));
            g.DrawString(FontString, font, semiTransBrush, new PointF(fPostX, fPosY), StrFormat);

            // The composed bitmap replaces the source in this variable, so the save and the final
            // dispose act on it.
            image.Dispose();
            image = bitmap;
           
            g.Dispose();
            font.Dispose();
            semiTransBrush.Dispose();
            semiTransBrush2.Dispose();
          
            // The output is always JPEG, whatever the source format, and its name keeps the full
            // source name, for example a.jpg_melody.jpg.
            image.Save(WorkingDirectory + ImageName + "_melody.jpg", ImageFormat.Jpeg);
            image.Dispose();
        }
        /// <summary>
        /// 图片加图片
        /// </summary>
        private void WriteImg()
        {
            Image image = Image.FromFile(WorkingDirectory + ImageName);
           
          
            int yuan_width = image.Width;
            int yuan_height = image.Height;
            Bitmap bitmap = new Bitmap(yuan_width, yuan_height, PixelFormat.Format24bppRgb);
            bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics g = Graphics.FromImage(bitmap);
         
            // The watermark is loaded from the same working directory as the source.
            Image imgWater = new Bitmap(WorkingDirectory + ImageWater);

          
            int wtr_width = imgWater.Width;
            int wtr_height = imgWater.Height;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.DrawImage(image, new Rectangle(0, 0, yuan_width, yuan_height), 0, 0, yuan_width, yuan_height, GraphicsUnit.Pixel);
            // The watermark is drawn on a copy of the composed bitmap. The first bitmap and its
            // Graphics are disposed once the copy is made.
            Bitmap bitmap_w = new Bitmap(bitmap);
            bitmap_w.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics g_w = Graphics.FromImage(bitmap_w);

            ImageAttributes imgattr = new ImageAttributes();
            ColorMap rmp = new ColorMap();
            // Opaque pure-green pixels in the watermark become fully transparent, so green acts as
            // a colour key.
            rmp.OldColor = Color.FromArgb(255, 0, 255, 0);
            rmp.NewColor = Color.FromArgb(0, 0, 0, 0);
            ColorMap[] remaptable = { rmp };

            imgattr.SetRemapTable(remaptable, ColorAdjustType.Bitmap);

            // The identity matrix with 0.3 in the alpha cell scales the watermark's alpha to 30%.
            // An opaque pixel ends at about 77 of 255, and colours are unchanged.
            float[][] colorMatrixElements = {
                                             new float[] {1.0f,  0.0f,  0.0f,  0.0f, 0.0f},
                                             new float[] {0.0f,  1.0f,  0.0f,  0.0f, 0.0f},
                                             new float[] {0.0f,  0.0f,  1.0f,  0.0f, 0.0f},
                                             new float[] {0.0f,  0.0f,  0.0f,  0.3f,   0.0f},
                                             new float[] {0.0f,  0.0f,  0.0f,  0.0f,   1.0f}
								         }; //透明的量

            ColorMatrix wmColorMatrix = new ColorMatrix(colorMatrixElements);

            imgattr.SetColorMatrix(wmColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);


            // Bottom-right corner with a 10 px margin: an 800x600 image with a 100x50 watermark
            // places it at (690, 540).
            int xPosOfWm = yuan_width - wtr_width - 10;
            int yPosOfWm = yuan_height - wtr_height - 10;

                g_w.DrawImage(imgWater, new Rectangle(xPosOfWm, yPosOfWm, wtr_width, wtr_height)
                , 0, 0, wtr_width, wtr_height, GraphicsUnit.Pixel,
                    imgattr);

            image.Dispose();
            image = bitmap_w;

            g.Dispose();
            g_w.Dispose();
            bitmap.Dispose();

            image.Save(WorkingDirectory + ImageName + "_melody.jpg", ImageFormat.Jpeg);


            image.Dispose(); //释放图片资源
            imgWater.Dispose();



        }
        #endregion
        #region 一次加文字图片
        /// <summary>
        /// 图片加字和图片
        /// </summary>
        private void WriteFontAndImg()
        {

            Image image = Image.FromFile(WorkingDirectory + ImageName); 
            //创建位图 
            int yuan_width = image.Width;
            int yuan_height = image.Height;
            Bitmap bitmap = new Bitmap(yuan_width, yuan_height, PixelFormat.Format24bppRgb);
            bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics g = Graphics.FromImage(bitmap);

            Image imgWater = new Bitmap(WorkingDirectory + ImageWater);
            int wtr_width = imgWater.Width;
            int wtr_height = imgWater.Height;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.DrawImage(image,
                new Rectangle(0, 0, yuan_width, yuan_height),
                0, 0, yuan_width, yuan_height,
                GraphicsUnit.Pixel);
		
		    //调整大小的字
            int[] sizes = new int[] { 16, 14, 12, 10, 8, 6, 4 };
            Font font = null;
            SizeF crSize = new SizeF();
            for (int i = 0; i < sizes.Length; i++)
            {
                font = new Font("黑体", sizes[i], FontStyle.Bold);
                crSize = g.MeasureString(FontString, font);

                if ((ushort)crSize.Width < (ushort)yuan_width)
                    break;
            }

            int ypixel_from_sbottom = (int)(yuan_height * .05);
            float fPosY = yuan_height - ypixel_from_sbottom - (crSize.Height / 2);
            // Centred on the middle of the width, unlike WriteFont's fifth: an 800 px width gives
            // x = 400.
            float fPostX = yuan_width / 2 ; 
            StringFormat StrFormat = new StringFormat();
            StrFormat.Alignment = StringAlignment.Center;

            SolidBrush semiTransBrush2 = new SolidBrush(Color.FromArgb(153, 0, 0, 0));
            g.DrawString(FontString, font, semiTransBrush2, new PointF(fPostX + 1, fPosY + 1), StrFormat);

            SolidBrush semiTransBrush = new SolidBrush(Color.FromArgb(153, 255, 255, 255));
            g.DrawString(FontString, font, semiTransBrush, new PointF(fPostX, fPosY), StrFormat);
		
            //加图
            Bitmap bitmap_w = new Bitmap(bitmap);
            bitmap_w.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics g_w = Graphics.FromImage(bitmap_w);

            ImageAttributes imgattr = new ImageAttributes();
            ColorMap rmp = new ColorMap();
            rmp.OldColor = Color.FromArgb(255, 0, 255, 0);
            rmp.NewColor = Color.FromArgb(0, 0, 0, 0);
            ColorMap[] remaptable = { rmp };

            imgattr.SetRemapTable(remaptable, ColorAdjustType.Bitmap);

            float[][] colorMatrixElements = {
                                             new float[] {1.0f,  0.0f,  0.0f,  0.0f, 0.0f},
                                             new float[] {0.0f,  1.0f,  0.0f,  0.0f, 0.0f},
                                             new float[] {0.0f,  0.0f,  1.0f,  0.0f, 0.0f},
                                             new float[] {0.0f,  0.0f,  0.0f,  0.3f,   0.0f},
                                             new float[] {0.0f,  0.0f,  0.0f,  0.0f,   1.0f}
								         }; //透明的量

            ColorMatrix wmColorMatrix = new ColorMatrix(colorMatrixElements);

            imgattr.SetColorMatrix(wmColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);


            int xPosOfWm = yuan_width - wtr_width - 10;
            // Here the watermark goes top-right, 10 px from the top and right edges, above the
            // text near the bottom.
            int yPosOfWm = 10;

                g_w.DrawImage(imgWater, new Rectangle(xPosOfWm, yPosOfWm, wtr_width, wtr_height)
                , 0, 0, wtr_width, wtr_height, GraphicsUnit.Pixel,
                    imgattr);
		
		    //真相大白生成
		    image.Dispose();
		    image=bitmap_w;

            g.Dispose();
            g_w.Dispose();
            bitmap.Dispose();
            font.Dispose();
            semiTransBrush.Dispose();
            semiTransBrush2.Dispose();

            image.Save(WorkingDirectory + ImageName + "_melody.jpg", ImageFormat.Jpeg);

            image.Dispose(); //释放图片资源
            imgWater.Dispose();
        }
        #endregion
        #region 垃圾删除
        /// <summary>
        /// Only forces a garbage collection; no file is deleted.
        /// </summary>
        public void ImageDelet()
        {
            System.GC.Collect();
        }
        #endregion
        #endregion
    }
}
