/*
 * WPF image helpers. The file-to-file methods compose pictures into a DrawingVisual, rasterize it
 * with a Pbgra32 RenderTargetBitmap and write a PNG. Methods wrapped in try/catch return 0 on
 * success and -1 when anything throws, while the void ones let exceptions reach the caller. The
 * layer methods instead draw into a DrawingContext the caller owns and leave it open, so several
 * layers can be stacked before the caller closes and renders it. DrawImageFile and Scale both go
 * through DrawImageSource for stretch-aware drawing, and ClipImage and Save cover in-memory
 * cropping and PNG output.
 */
using Model.GeneralModel;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Service
{
    public static class ImageProcess
    {
        /// <summary>
        /// Writes a fully transparent width x height PNG, because the visual is rendered with no
        /// content. Returns 0, or -1 if anything throws, for example a non-positive size or a
        /// fileout path that cannot be created.
        /// </summary>
        public static int Creatbox(int width, int height, string fileout)
        {
            int ret = 0;
            try
            {
                DrawingVisual drawVisual = new DrawingVisual();
                drawVisual.RenderOpen();       
                RenderTargetBitmap bmp = new RenderTargetBitmap(width, height, 0, 0, PixelFormats.Pbgra32);
                bmp.Render(drawVisual);   
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bmp)); 
                FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.ReadWrite);  
                encoder.Save(fs);   
                fs.Close();
            }
            catch (Exception e)
            {                		
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Same output path as Creatbox, but the canvas is first filled with opaque white (alpha
        /// 255), giving a solid white width x height PNG.
        /// </summary>
        public static int CreatWhitebox(int width, int height, string fileout)
        {
            int ret = 0;
            try
            {
                DrawingVisual drawVisual = new DrawingVisual();
                DrawingContext drawContext = drawVisual.RenderOpen();
                SolidColorBrush drawbrush = new SolidColorBrush();        
                drawbrush.Color = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
                drawContext.DrawRectangle(drawbrush, null, new Rect(0.0, 0.0, width, height));
                // Closing the context commits the rectangle to the visual; rendering before Close
                // would give an empty image.
                drawContext.Close();
                RenderTargetBitmap bmp = new RenderTargetBitmap(width, height, 0, 0, PixelFormats.Pbgra32);
                bmp.Render(drawVisual);       
                PngBitmapEncoder encoder = new PngBitmapEncoder();    
                encoder.Frames.Add(BitmapFrame.Create(bmp));      
                FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.ReadWrite);  
                encoder.Save(fs);        
                fs.Close();    
            }
            catch (Exception e)
            {                   
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Crops the width x height region whose top-left is (x, y) from filein and saves it to
        /// fileout.
        /// </summary>
        public static int CutPicture(string filein, int x, int y, int width, int height, string fileout)
        {
            int ret = 0;
            try
            {
                DrawingVisual drawVisual = new DrawingVisual();
                DrawingContext drawContext = drawVisual.RenderOpen();
                BitmapImage bmp = new BitmapImage();
                // The file is read fully into memory and OnLoad decodes it during EndInit, so the
                // stream can be disposed afterwards and filein is not held open.
                MemoryStream ms = new MemoryStream(File.ReadAllBytes(filein));
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.BeginInit();
                bmp.StreamSource = ms;
                bmp.EndInit();
                // Drawing at (-x, -y) moves source pixel (x, y) to the canvas origin, and the
                // width x height target keeps only what lands inside it. Example: x=100, y=50,
                // width=200, height=100 keeps source columns 100..299 and rows 50..149; any part
                // outside the source stays transparent.
                drawContext.DrawImage(bmp, new System.Windows.Rect(-x, -y, bmp.PixelWidth, bmp.PixelHeight));     
                drawContext.Close();
                RenderTargetBitmap drawbmp = new RenderTargetBitmap(width, height, 0, 0, PixelFormats.Pbgra32);
                drawbmp.Render(drawVisual);       
                PngBitmapEncoder encoder = new PngBitmapEncoder();           
                encoder.Frames.Add(BitmapFrame.Create(drawbmp));      
                FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.ReadWrite);  
                encoder.Save(fs);        
                fs.Close();     
                ms.Dispose();

            }
            catch (Exception e)
            {
                
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Stretches the image to exactly newwidth x newheight, ignoring its aspect ratio.
        /// </summary>
        public static int ZoomPictureToSize(string filein, double newwidth, double newheight, string fileout)
        {
            int ret = 0;
            try
            {
                DrawingVisual drawVisual = new DrawingVisual();
                DrawingContext drawContext = drawVisual.RenderOpen();
                BitmapImage bmp = new BitmapImage();
                MemoryStream ms = new MemoryStream(File.ReadAllBytes(filein));
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.BeginInit();
                bmp.StreamSource = ms;
                bmp.EndInit();
                bmp.Freeze();
                drawContext.DrawImage(bmp, new System.Windows.Rect(0, 0, newwidth, newheight));    
                drawContext.Close();
                // The canvas size is truncated to whole pixels, e.g. 150.7 becomes 150, so a
                // fractional drawn edge is cut off.
                RenderTargetBitmap drawbmp = new RenderTargetBitmap((int)newwidth, (int)newheight, 0, 0, PixelFormats.Pbgra32);
                drawbmp.Render(drawVisual);     
                PngBitmapEncoder encoder = new PngBitmapEncoder();            
                encoder.Frames.Add(BitmapFrame.Create(drawbmp));       
                FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.ReadWrite);
                encoder.Save(fs);
                fs.Close();
                ms.Dispose();

            }
            catch (Exception e)
            {
                
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Scales both axes by times, so a 400x300 image with times 1.5 becomes 600x450.
        /// </summary>
        public static int ZoomPicture(string filein, double times, string fileout)
        {
            int ret = 0;
            try
            {
                DrawingVisual drawVisual = new DrawingVisual();
                DrawingContext drawContext = drawVisual.RenderOpen();
                BitmapImage bmp = new BitmapImage();
                MemoryStream ms = new MemoryStream(File.ReadAllBytes(filein));
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.BeginInit();
                bmp.StreamSource = ms;
                bmp.EndInit();
                bmp.Freeze();
                drawContext.DrawImage(bmp, new System.Windows.Rect(0, 0, bmp.PixelWidth * times, bmp.PixelHeight * times));     
                drawContext.Close();
                // The (int) casts truncate: with times 0.333 a 100-pixel side draws at 33.3 on a
                // 33-pixel canvas. A side that truncates to zero makes the constructor throw,
                // which the catch turns into -1.
                RenderTargetBitmap drawbmp = new RenderTargetBitmap((int)(bmp.PixelWidth * times), (int)(bmp.PixelHeight* times), 0, 0, PixelFormats.Pbgra32);
                drawbmp.Render(drawVisual);     
                PngBitmapEncoder encoder = new PngBitmapEncoder();     
                encoder.Frames.Add(BitmapFrame.Create(drawbmp));               
                FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.ReadWrite);
                encoder.Save(fs);
                fs.Close();
                ms.Dispose();

            }
            catch (Exception e)
            {
                       
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Gives the same output size as ZoomPicture, but draws the image at native size and scales
        /// the whole visual with a ScaleTransform instead of enlarging the destination rectangle.
        /// </summary>
        public static int ZoomPictureByTransform(string filein, double times, string fileout)
        {
            int ret = 0;
            try
            {
                DrawingVisual drawVisual = new DrawingVisual();
                DrawingContext drawContext = drawVisual.RenderOpen();
                BitmapImage bmp = new System.Windows.Media.Imaging.BitmapImage();
                MemoryStream ms = new MemoryStream(File.ReadAllBytes(filein));
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.BeginInit();
                bmp.StreamSource = ms;
                bmp.EndInit();
                bmp.Freeze();
                drawContext.DrawImage(bmp, new System.Windows.Rect(0, 0, bmp.PixelWidth, bmp.PixelHeight));      
                drawContext.Close();
                ScaleTransform scaletrans=new ScaleTransform();
                scaletrans.ScaleX = times;
                scaletrans.ScaleY = times;
                // The transform is set on the visual after its context is closed; Render applies
                // it while rasterizing, so the scaled content fills the canvas sized below.
                drawVisual.Transform = scaletrans;
                RenderTargetBitmap drawbmp = new RenderTargetBitmap((int)(bmp.PixelWidth * times), (int)(bmp.PixelHeight * times), 0, 0, System.Windows.Media.PixelFormats.Pbgra32);
                drawbmp.Render(drawVisual);       
                PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();        
                encoder.Frames.Add(BitmapFrame.Create(drawbmp));     
                FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.ReadWrite);
                encoder.Save(fs);
                fs.Close();
                ms.Dispose();

            }
            catch (Exception e)
            {
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Stream variant of ZoomPictureByTransform with no try/catch and no return code, so every
        /// failure propagates to the caller.
        /// </summary>
        public static void ZoomPictureStream(MemoryStream streamin, double times, string fileout)
        {
            DrawingVisual drawVisual = new DrawingVisual();
            DrawingContext drawContext = drawVisual.RenderOpen();
            BitmapImage bmp = new System.Windows.Media.Imaging.BitmapImage();
            bmp.BeginInit();
            // ToArray copies the whole buffer regardless of the stream's Position, so a caller's
            // stream that was already read to its end still decodes.
            bmp.StreamSource = new MemoryStream(streamin.ToArray());
            bmp.EndInit();
            drawContext.DrawImage(bmp, new System.Windows.Rect(0, 0, bmp.PixelWidth, bmp.PixelHeight));
            drawContext.Close();
            ScaleTransform scaletrans = new ScaleTransform();
            scaletrans.ScaleX = times;
            scaletrans.ScaleY = times;
            drawVisual.Transform = scaletrans;
            RenderTargetBitmap drawbmp = new RenderTargetBitmap((int)(bmp.PixelWidth * times), (int)(bmp.PixelHeight * times), 0, 0, System.Windows.Media.PixelFormats.Pbgra32);
            drawbmp.Render(drawVisual);
            PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(drawbmp));
            FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.ReadWrite);
            encoder.Save(fs);
            fs.Close();
        }

        /// <summary>
        /// Overlays frontfile on backfile at (posx, posy) and saves the result. The back image
        /// fixes the output size, so any part of the front image past its edges is cut off.
        /// </summary>
        public static int CombinePicture(string backfile, string frontfile, int posx, int posy, string fileout)
        {
            int ret = 0;
            try
            {
                DrawingVisual drawVisual = new DrawingVisual();
                DrawingContext drawContext = drawVisual.RenderOpen();
                BitmapImage bmpback = new BitmapImage();
                MemoryStream msback = new MemoryStream(File.ReadAllBytes(backfile));
                bmpback.BeginInit();
                 bmpback.CacheOption = BitmapCacheOption.Default;
                bmpback.StreamSource = msback;
                bmpback.EndInit();
                bmpback.Freeze();
                drawContext.DrawImage(bmpback, new Rect(0, 0, bmpback.PixelWidth, bmpback.PixelHeight));
                BitmapImage bmpfront = null;
                MemoryStream msfront = null;
                // An empty frontfile skips the overlay and just re-encodes the back image as PNG.
                // A null frontfile is not equal to "", so it reaches File.ReadAllBytes, throws,
                // and the method returns -1.
                if (frontfile != "")
                {
                    bmpfront = new BitmapImage();
                    msfront = new MemoryStream(File.ReadAllBytes(frontfile));
                    bmpfront.CacheOption = BitmapCacheOption.OnLoad;
                    bmpfront.BeginInit();
                    bmpfront.StreamSource = msfront;
                    bmpfront.EndInit();
                    bmpfront.Freeze();
                    drawContext.DrawImage(bmpfront, new Rect(posx, posy, bmpfront.PixelWidth, bmpfront.PixelHeight));
                }
                drawContext.Close();
                // Example: on an 800x600 background, a 300x300 front image at (600, 400) keeps
                // only its top-left 200x200.
                RenderTargetBitmap drawbmp = new RenderTargetBitmap(bmpback.PixelWidth, bmpback.PixelHeight, 0, 0, PixelFormats.Pbgra32);
                drawbmp.Render(drawVisual);
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(drawbmp));
                FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.Write);
                encoder.Save(fs);
                fs.Close();
                fs.Dispose();
                if (msfront != null)
                {
                    msfront.Dispose();
                }
                msback.Dispose();
            }
            catch (Exception e)
            {
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Draws textcontent over a copy of filein and saves it to fileout at the original pixel
        /// size. There is no catch, so exceptions propagate.
        /// </summary>
        public static void AddText(string filein, string textcontent, string fontname,
            int fontsize, byte textcolorr, byte textcolorg, byte textcolorb,
            string alignment, int posx, int posy, int textwidth, int textheight, string fileout)
        {
            DrawingVisual drawVisual = new DrawingVisual();
            DrawingContext drawContext = drawVisual.RenderOpen();
            BitmapImage bmp = new BitmapImage();
            MemoryStream ms = new MemoryStream(File.ReadAllBytes(filein));
            bmp.CacheOption = BitmapCacheOption.OnLoad;
            bmp.BeginInit();
            bmp.StreamSource = ms;
            bmp.EndInit();
            bmp.Freeze();
            drawContext.DrawImage(bmp, new System.Windows.Rect(0, 0, bmp.PixelWidth, bmp.PixelHeight));
            SolidColorBrush drawbrush = new SolidColorBrush();
            drawbrush.Color = System.Windows.Media.Color.FromRgb(textcolorr, textcolorg, textcolorb);
            // Culture is fixed to en-us and flow to left-to-right, whatever the system settings.
            FormattedText drawtext = new FormattedText(textcontent, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(fontname), fontsize, drawbrush);
            // MaxTextWidth wraps the text into lines no wider than textwidth, starting at posx.
            drawtext.MaxTextWidth = textwidth;
            // Matching is exact and case-sensitive; any other alignment value keeps the
            // FormattedText default alignment.
            if (alignment == "LEFT")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Left);
            }
            if (alignment == "CENTER")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Center);
            }
            if (alignment == "RIGHT")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Right);
            }
            drawtext.Trimming = TextTrimming.None;
            drawContext.DrawText(drawtext, new System.Windows.Point(posx, posy));
            drawContext.Close();
            RenderTargetBitmap drawbmp = new RenderTargetBitmap(bmp.PixelWidth, bmp.PixelHeight, 0, 0, PixelFormats.Pbgra32);
            drawbmp.Render(drawVisual);
            PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(drawbmp));    
            FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.ReadWrite);
            encoder.Save(fs);
            fs.Close();
            ms.Dispose();
        }

        /// <summary>
        /// Same as the other AddText, but takes a fractional fontsize and no text height.
        /// </summary>
        public static void AddText(string filein, string textcontent, string fontname,
            double fontsize, byte textcolorr, byte textcolorg, byte textcolorb,
            string alignment, int posx, int posy, int textwidth, string fileout)
        {
            DrawingVisual drawVisual = new DrawingVisual();
            DrawingContext drawContext = drawVisual.RenderOpen();
            BitmapImage bmp = new BitmapImage();
            MemoryStream ms = new MemoryStream(File.ReadAllBytes(filein));
            bmp.CacheOption = BitmapCacheOption.OnLoad;
            bmp.BeginInit();
            bmp.StreamSource = ms;
            bmp.EndInit();
            bmp.Freeze();
            drawContext.DrawImage(bmp, new System.Windows.Rect(0, 0, bmp.PixelWidth, bmp.PixelHeight));
            SolidColorBrush drawbrush = new SolidColorBrush();
            drawbrush.Color = System.Windows.Media.Color.FromRgb(textcolorr, textcolorg, textcolorb);
            FormattedText drawtext = new FormattedText(textcontent, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(fontname), fontsize, drawbrush);
            drawtext.MaxTextWidth = textwidth;
            if (alignment == "LEFT")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Left);
            }
            if (alignment == "CENTER")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Center);
            }
            if (alignment == "RIGHT")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Right);
            }
            drawtext.Trimming = TextTrimming.None;
            drawContext.DrawText(drawtext, new System.Windows.Point(posx, posy));
            drawContext.Close();
            RenderTargetBitmap drawbmp = new RenderTargetBitmap(bmp.PixelWidth, bmp.PixelHeight, 0, 0, PixelFormats.Pbgra32);
            drawbmp.Render(drawVisual);     
            PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();   
            encoder.Frames.Add(BitmapFrame.Create(drawbmp));       
            FileStream fs = new FileStream(fileout, FileMode.Create, FileAccess.ReadWrite);
            encoder.Save(fs);
            fs.Close();
            ms.Dispose();
        }

        /// <summary>
        /// Decodes stream and draws it into the caller's open context with its top-left at (left,
        /// top), scaled by Scale on both axes. The context is not closed, so the caller can add
        /// more layers before closing and rendering. Example: an 800x600 image with Scale 0.5 at
        /// (10, 20) covers (10, 20, 400, 300). Always returns 0.
        /// </summary>
        public static int DrawZoomImagelayer(string imagefile, ref DrawingContext drawContect, MemoryStream stream, double Scale, int left, int top)
        {
            BitmapImage img = new BitmapImage();
            img.CacheOption = BitmapCacheOption.Default;
            img.BeginInit();
            img.StreamSource =stream;
            img.EndInit();       
            drawContect.DrawImage(img, new System.Windows.Rect(left, top, img.PixelWidth * Scale, img.PixelHeight * Scale));       
            return 0;
        }

        /// <summary>
        /// Unscaled counterpart of DrawZoomImagelayer: the image keeps its pixel width and height,
        /// with its top-left at (left, top).
        /// </summary>
        public static int DrawImagelayer(string imagefile, ref DrawingContext drawContect,  MemoryStream stream, int left, int top)
        {
            BitmapImage img = new BitmapImage();
            img.CacheOption = BitmapCacheOption.Default;
            img.BeginInit();
            img.StreamSource=stream;
            img.EndInit();
            drawContect.DrawImage(img, new System.Windows.Rect(left, top, img.PixelWidth, img.PixelHeight));
            return 0;
        }

        /// <summary>
        /// Adds a text layer to the caller's open context without closing it, coloured from three
        /// byte channels. Always returns 0.
        /// </summary>
        public static int Drawtxtlayer(ref DrawingContext drawContect, string textcontent, string fontname,
            double fontsize, byte textcolorr, byte textcolorg, byte textcolorb,
            string alignment, int posx, int posy, int textwidth, int textheight)
        {
            SolidColorBrush drawbrush = new SolidColorBrush();
            drawbrush.Color = System.Windows.Media.Color.FromRgb(textcolorr, textcolorg, textcolorb);
            FormattedText drawtext = new FormattedText(textcontent, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(fontname), fontsize, drawbrush);
            drawtext.MaxTextWidth = textwidth;
            // Unlike the other overload, the text block is also limited in height to textheight.
            drawtext.MaxTextHeight = textheight;
            if (alignment == "LEFT")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Left);
            }
            if (alignment == "CENTER")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Center);
            }
            if (alignment == "RIGHT")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Right);
            }
            drawtext.Trimming = TextTrimming.None;
            drawContect.DrawText(drawtext, new System.Windows.Point(posx, posy));
            return 0;
        }

        /// <summary>
        /// RGBColor variant; each component is cast to byte, so values are expected in 0..255.
        /// </summary>
        public static int Drawtxtlayer(ref DrawingContext drawContect, string textcontent, string fontname,
            double fontsize, RGBColor rgbcolor, string alignment, int posx, int posy, int textwidth)
        {
            SolidColorBrush drawbrush = new SolidColorBrush();
            drawbrush.Color = System.Windows.Media.Color.FromRgb((byte)rgbcolor.R, (byte)rgbcolor.G, (byte)rgbcolor.B);
            FormattedText drawtext = new FormattedText(textcontent, System.Globalization.CultureInfo.GetCultureInfo("en-us"), System.Windows.FlowDirection.LeftToRight, new Typeface(fontname), fontsize, drawbrush);
            drawtext.MaxTextWidth = textwidth;
            if (alignment == "LEFT")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Left);
            }
            if (alignment == "CENTER")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Center);
            }
            if (alignment == "RIGHT")
            {
                drawtext.TextAlignment = (System.Windows.TextAlignment.Right);
            }
            drawtext.Trimming = TextTrimming.None;
            drawContect.DrawText(drawtext, new System.Windows.Point(posx, posy));
            return 0;
        }

        /// <summary>
        /// Draws img inside rect according to stretch, clipped to rect so nothing spills outside.
        /// Fill, and any mode not listed, leaves rect unchanged, so the image is stretched to rect
        /// exactly. Rect is a struct, so the adjustments never reach the caller's value.
        /// </summary>
        public static void DrawImageSource(this DrawingContext dc, BitmapSource img, Rect rect, Stretch stretch = Stretch.Uniform)
        {
            // The clip is pushed before drawing and popped after it, keeping the caller's context
            // balanced.
            dc.PushClip(new RectangleGeometry(rect));
            switch (stretch)
            {
                // None draws at native pixel size anchored at rect's top-left, cropped by the
                // clip.
                case Stretch.None:
                    rect.Width = img.PixelWidth;
                    rect.Height = img.PixelHeight;
                    break;
                case Stretch.Uniform:
                    // Uniform: if the image is relatively wider than rect, fit the width and
                    // centre vertically, else fit the height and centre horizontally. Example: a
                    // 400x200 image in (0, 0, 300, 300) gives h = 150 and Y = 75, so it is drawn
                    // at (0, 75, 300, 150).
                    if (img.PixelWidth / (double)img.PixelHeight >= rect.Width / rect.Height)
                    {
                        double h = img.PixelHeight * rect.Width / img.PixelWidth;
                        rect.Y += (rect.Height - h) / 2;
                        rect.Height = h;
                    }
                    else
                    {
                        double w = img.PixelWidth * rect.Height / img.PixelHeight;
                        rect.X += (rect.Width - w) / 2;
                        rect.Width = w;
                    }
                    break;
                case Stretch.UniformToFill:
                    // UniformToFill reverses the choice so the image covers rect and the clip
                    // trims the overflow. Example: the same 400x200 image in (0, 0, 300, 300)
                    // gives w = 600 and X = -150, so only its middle 300 columns show.
                    if (img.PixelWidth / (double)img.PixelHeight >= rect.Width / rect.Height)
                    {
                        double w = img.PixelWidth * rect.Height / img.PixelHeight;
                        rect.X += (rect.Width - w) / 2;
                        rect.Width = w;
                    }
                    else
                    {
                        double h = img.PixelHeight * rect.Width / img.PixelWidth;
                        rect.Y += (rect.Height - h) / 2;
                        rect.Height = h;
                    }
                    break;
            }
            dc.DrawImage(img, rect);
            dc.Pop();
        }

        /// <summary>
        /// Loads filename fully into memory, freezes the bitmap and draws it through
        /// DrawImageSource; WeiBoModel renders its share image through this method with
        /// Stretch.Uniform.
        /// </summary>
        public static void DrawImageFile(this DrawingContext dc, string filename, Rect rect, Stretch stretch = Stretch.Uniform)
        {
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            bmp.StreamSource = new MemoryStream(File.ReadAllBytes(filename));
            bmp.EndInit();
            bmp.Freeze();
            dc.DrawImageSource(bmp, rect, stretch);
        }

        /// <summary>
        /// Returns the part of img inside rect as a new in-memory bitmap of rect's truncated size,
        /// by drawing the image at negative offsets as CutPicture does. Example: rect (50, 20, 100,
        /// 80) yields a 100x80 bitmap whose origin is source pixel (50, 20).
        /// </summary>
        public static BitmapSource ClipImage(BitmapSource img, Rect rect)
        {
            var drawing = new DrawingVisual();
            using (var dc = drawing.RenderOpen())
            {
                dc.PushClip(new RectangleGeometry(new Rect(0, 0, rect.Width, rect.Height)));
                dc.DrawImage(img, new Rect(-rect.X, -rect.Y, img.PixelWidth, img.PixelHeight));
                dc.Pop();
            }
            RenderTargetBitmap dest = new RenderTargetBitmap((int)rect.Width, (int)rect.Height, 0, 0, PixelFormats.Pbgra32);
            dest.Render(drawing);
            return dest;
        }

        /// <summary>
        /// Rasterizes a visual whose context has already been closed into a Width x Height PNG. The
        /// using block closes the file even if encoding throws, and exceptions propagate to the
        /// caller.
        /// </summary>
        public static void Save(this DrawingVisual drawVisual,int Width,int Height, string saveimagepath)
        {
            RenderTargetBitmap drawbmp = new RenderTargetBitmap(Width, Height, 0, 0, PixelFormats.Pbgra32);
            drawbmp.Render(drawVisual);
            PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(drawbmp));            
            using (FileStream fs = new FileStream(saveimagepath, FileMode.Create, FileAccess.Write))
            {
                encoder.Save(fs);
            }
        }

        /// <summary>
        /// Draws img into rect with DrawImageSource and returns a bitmap of rect's size whose
        /// origin is (0, 0), so a non-zero rect.X or rect.Y shifts the image and trims it at the
        /// far edges. Example: a 400x400 image scaled into (0, 0, 200, 100) with Uniform is drawn
        /// at (50, 0, 100, 100), centred between transparent sides.
        /// </summary>
        public static BitmapSource Scale(this BitmapSource img, Rect rect, Stretch stretch = Stretch.Uniform)
        {
            var drawing = new DrawingVisual();
            using (var dc = drawing.RenderOpen())
            {
                dc.DrawImageSource(img, rect, stretch);
            }
            RenderTargetBitmap dest = new RenderTargetBitmap((int)rect.Width, (int)rect.Height, 0, 0, PixelFormats.Pbgra32);
            dest.Render(drawing);
            return dest;
        }

    }
}
