/*
 * Draws a hyperlink component as a screenshot of its web page. The address is first resolved to a
 * local file under the journal folder or to an http address. SaveWebImage then captures it with a
 * 20 second limit, and the GDI bitmap becomes a WPF BitmapSource with a 20 pixel strip cut from
 * its right edge. The image is cropped, or the box shortened, so that page and box share one
 * aspect ratio before drawing, and Need_Nav_Bar adds two icons on the box's bottom corners. An
 * unusable address or a failed capture ends in an ArgumentException.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace Model.ComponentModel
{
    /// <summary>
    /// Filled from an XML element named Model and tagged HYLNK through ModelName.
    /// </summary>
    [ModelName("HYLNK")]
    [XmlRoot("Model")]
    public class HylnkModel : CommonBaseModel
    {
        //网址
        public string URL { get; set; }
      
        //是否本地沙盒资源
        public Boolean Local_File { get; set; }
        //是否允许Safari中打开
        public Boolean Allow_Safari { get; set; }
        //是否自动适应大小
        public Boolean Scale_To_Fit { get; set; }
        //是否需要导航工具栏
        public Boolean Need_Nav_Bar { get; set; }

        //是否允许交互
        public Boolean Allow_Interact { get; set; }

        protected override void RenderComponentCore(System.Windows.Media.DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, string JournalPath, GeneralModel.FXModel fxxml)
        {
            // The address is completed in a local, so the URL property keeps the value read.
            string url = URL;
            if (String.IsNullOrEmpty(URL))
            {
                throw new ArgumentException("网址属性值异常！");
            }
            else
            {
                //url相对地址 需要转换
                if (Local_File)//关系到资源，需要根据FX决定
                {
                    // This is plain concatenation, so JournalPath must end with a separator for
                    // the file to be found.
                    if (!File.Exists(JournalPath + this.URL))
                    {
                        throw new ArgumentException("找不到网页资源!");
                    }
                    else
                    {
                        url = @"file:\" + JournalPath + this.URL;
                    }
                }
                else
                {
                    if (!URL.StartsWith("http"))
                    {
                        url = "http://" + URL;
                    }
                }
            }
            //网页图片截取      
            System.Drawing.Bitmap htmlImage = null;
            int pageWidth = 0, pageHeight = 0;
            //默认超时时间20s,根据具体页面调整。
            Uri uri = null;
            try
            {
                // Malformed text makes the Uri constructor throw. The message is shown to the user
                // and rethrown as the same ArgumentException used for an empty address.
                uri = new Uri(url);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                throw new ArgumentException("网址属性值异常!");
            }
            //指定bound_box区域截图
            var boundBox = Service.ServiceFun.BoundBox2PixelRect(Bound_Box, fxxml.MainDpi);
            htmlImage = Service.SaveWebImage.GetHtmlImage(uri, 20, out pageWidth, out pageHeight);
            if (htmlImage != null)
            {
                
                //将位图转为BitmapSource方法2
                IntPtr hBitmap = htmlImage.GetHbitmap();
                BitmapSource bitSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                                                            IntPtr.Zero, System.Windows.Int32Rect.Empty,
                                                            BitmapSizeOptions.FromEmptyOptions());
                // GetHbitmap creates a GDI object owned by the caller, so the handle is released
                // once the BitmapSource has been built from it; otherwise each render leaks a GDI
                // handle.
                DeleteObject(hBitmap);
                //剪掉滚动条区
                var clipIamgeRect = new System.Windows.Rect(0, 0, pageWidth - 20, pageHeight);
                bitSource = Service.ImageProcess.ClipImage(bitSource, clipIamgeRect);
                // Keeps pageWidth equal to the clipped width, so the ratios below use the visible
                // page.
                pageWidth -= 20;
                Scale_To_Fit = true;
                if (Scale_To_Fit)//需要缩放到适应
                {
                    // Compares height-to-width ratios, with 1.0 forcing floating division. A
                    // 1000x3000 page in a 500x400 box gives 3.0 > 0.8, so the top 1000x800 of the
                    // page is kept. A 1000x500 page in the same box gives 0.5 < 0.8, so the box
                    // height becomes 500*500/1000 = 250 and the page fills its width.
                    if (1.0 * pageHeight / pageWidth > boundBox.Height / boundBox.Width)
                    {
                        //太长
                        var cliprect = new System.Windows.Rect(0, 0, pageWidth, pageWidth * boundBox.Height / boundBox.Width);
                        bitSource = Service.ImageProcess.ClipImage(bitSource, cliprect);
                    }
                    else
                    {
                        //太宽短
                        boundBox.Height = boundBox.Width * pageHeight / pageWidth;
                    }
                    //按整个画面大小绘制
                    Service.ImageProcess.DrawImageSource(dc, bitSource, boundBox, System.Windows.Media.Stretch.Uniform);
                }
                else //不需要适应,因为图片被放大了，需要截取一部分
                {

                    Service.ImageProcess.DrawImageSource(dc, bitSource, boundBox, System.Windows.Media.Stretch.None);
                }
                htmlImage.Dispose();
            }
            else
            {
                throw new ArgumentException("网址加载超时，截图失败!");
            }

            //　超链到web地址打一些小标示
            if (Need_Nav_Bar)//画一个小标记
            {
                //绘制图片区域
                int rectWidth = 86, rectHeight = 62;
                // Both 86x62 icon rectangles sit on the bottom edge of boundBox, which may have
                // been shortened above. The first is at the left corner and the second at the
                // right.
                System.Windows.Rect targetRect = new System.Windows.Rect(boundBox.Left, boundBox.Top + boundBox.Height - rectHeight, rectWidth, rectHeight);
                System.Windows.Rect targetRect2 = new System.Windows.Rect(boundBox.Left + boundBox.Width - rectWidth, boundBox.Top + boundBox.Height - rectHeight, rectWidth, rectHeight);//向右偏移

                System.Drawing.Bitmap hybitmap1 = CalroRen.Resource1.Hy_home;
                System.Drawing.Bitmap hybitmap2 = CalroRen.Resource1.Hy_back;
                IntPtr hBitmap1 = hybitmap1.GetHbitmap(), hBitmap2 = hybitmap2.GetHbitmap();
                BitmapSource hyb1 = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap1,
                IntPtr.Zero, System.Windows.Int32Rect.Empty,
             BitmapSizeOptions.FromEmptyOptions());
                BitmapSource hyb2 = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap2,
                            IntPtr.Zero, System.Windows.Int32Rect.Empty,
                            BitmapSizeOptions.FromEmptyOptions());
                // The same ownership rule applies: both GDI handles are freed after conversion.
                DeleteObject(hBitmap1);
                DeleteObject(hBitmap2);
                //绘图
                Service.ImageProcess.DrawImageSource(dc, hyb1, targetRect, System.Windows.Media.Stretch.Uniform);
                Service.ImageProcess.DrawImageSource(dc, hyb2, targetRect2, System.Windows.Media.Stretch.Uniform);
            }
        }
    }
}
