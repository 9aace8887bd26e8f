/*
 * Makes page preview images, web page snapshots and composite page images, and passes work to two
 * native DLLs. GenSingleImage packs its flags into an FXModel and hands the job to GenThumbImg,
 * and GenSingleTitleImage crops and resizes that result. GenWebImage captures a URL through
 * SaveWebImage and fits it to a target size. GenCebxWebImage first rasterises a page: CEBX files
 * go through CebxParser, and other files go through RenderCebxtoJpg. It then pastes a fitted web
 * capture onto that page at a box given in millimetres and scales the result. Each method returns
 * 0 on success and a nonzero code on failure, and most of them rewrite the output file in place
 * step by step.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Model.GeneralModel;
using System.Windows;
using Service;
using System.Windows.Controls;
using Model.ComponentModel;
using CalroRen;
using System.Drawing;

namespace MainFrame
{
    /// <summary>
    /// Has no fields, so each call works only with its arguments, files on disk and static helpers.
    /// </summary>
    public class GenPrePostImg
    {
        [DllImport("PCViewerDLLWrapper.dll", EntryPoint = "_Optimize3D@4", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int Optimize3D(string infilename);

        [DllImport("CebxtoPngDllImg.dll", EntryPoint = "_GenEmptyCebxWithExfc@20", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int GenEmptyCebxWithExfc(Int32 CebxPixelWidth, Int32 CebxPixelHeight, Int32 dpi, string ExfcPath, string CebxPath);


        /// <summary>
        /// 生成前后增踢四图（195*290）
        /// </summary>
        /// <returns>错误信息</returns>
        public int GenSingleImage(string szJournalPath, string Cebxpath, string szPreviewImageName, double Scale, bool EncryptedExfc, bool EncryptedPluginRes, bool AbsolutePluginResPath, int dpi)
        {
            int errorcode = 0;
            // Only the three flags and the DPI are set here, and every other FXModel member keeps
            // its default before GenThumbImg reads it.
            FXModel FXxml = new FXModel();
            FXxml.EncryptedExfc = EncryptedExfc;
            FXxml.EncryptedPluginRes = EncryptedPluginRes;
            FXxml.AbsolutePluginResPath = AbsolutePluginResPath;
            FXxml.MainDpi = dpi;
            GenThumbImg GenThumbImgOperator = new GenThumbImg();
            // The caller gets GenThumbImg's code unchanged.
            errorcode = GenThumbImgOperator.GenSingleImg(szJournalPath, Cebxpath, szPreviewImageName, Scale, FXxml);

            return errorcode;
        }

        /// <summary>
        /// 生成报头页图（400*150）
        /// </summary>
        /// <returns>错误信息</returns>
        public int GenSingleTitleImage(string szJournalPath, string Cebxpath, string szPreviewImageName, double Scale, bool EncryptedExfc, bool EncryptedPluginRes, bool AbsolutePluginResPath, int dpi
            ,Rect titleRect,int titwid, int tithei)
        {
            int errorcode = 0;
            // The full image is rendered first at szPreviewImageName, and the two steps below then
            // rewrite that same file.
            errorcode = GenSingleImage(szJournalPath, Cebxpath, szPreviewImageName, Scale, EncryptedExfc, EncryptedPluginRes, AbsolutePluginResPath, dpi);
            // The crop and zoom run whatever code GenSingleImage returned, and the titleRect
            // values are truncated to int before the crop.
            ImageProcess.CutPicture(szPreviewImageName, (int)titleRect.Left, (int)titleRect.Top, (int)titleRect.Width, (int)titleRect.Height, szPreviewImageName);
            ImageProcess.ZoomPictureToSize(szPreviewImageName, titwid, tithei, szPreviewImageName);

            return errorcode;
        }
        /// <summary>
        /// 生成一张指定网页指定大小的图片export http image
        /// </summary>
        /// <param name="url">网页URL</param>
        /// <param name="width">输出图片宽度</param>
        /// <param name="height">输出图片高度</param>
        /// <param name="rectx">截取x</param>
        /// <param name="recty">截取y</param>
        /// <param name="rectwidth">截取宽度</param>
        /// <param name="rectheight">截取高度</param>
        /// <param name="ScaleToFit">网页进行缩放以适合图片大小</param>
        /// <param name="ImagePath">输出路径</param>
        public int GenWebImage(string url, int width, int height, int rectx, int recty, int rectwidth, int rectheight, bool ScaleToFit, int waittime, string ImagePath)
        {
            // Every failure here gives -1. Each later step checks errorcode, so once it is nonzero
            // the work stops, and the file at ImagePath is deleted before return.
            int errorcode = 0;
            //参数检测
            if (string.IsNullOrEmpty(ImagePath))
            {
                errorcode = -1;
            }
            if (errorcode == 0)
            {
                // Requiring a backslash and at least 8 characters also keeps the LastIndexOf-based
                // Substring calls and the last-four-characters cut below in range.
                if (ImagePath.IndexOf("\\") < 0 || ImagePath.Length < 8)
                    errorcode = -1;
            }
            if (errorcode == 0)
            {
                // The folder part must already exist, because it is not created.
                if (!System.IO.Directory.Exists(ImagePath.Substring(0, ImagePath.LastIndexOf("\\"))))
                    errorcode = -1;
            }
            if (errorcode == 0)
            {
                string sfilename = ImagePath.Substring(ImagePath.LastIndexOf("\\") + 1, ImagePath.Length - ImagePath.LastIndexOf("\\") - 1);
                // The name and extension are cut at the last backslash and the last four
                // characters, so "C:\out\a.png" gives "a.png" and ".png". Either case of .jpg or
                // .png is accepted.
                string extension = ImagePath.Substring(ImagePath.Length - 4, 4);
                if ((!extension.Equals(".jpg", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".png", StringComparison.OrdinalIgnoreCase)) || !ServiceFun.IsFileNameValid(sfilename))
                    errorcode = -1;
            }
            // This check runs even after a path error. Both sizes must lie in 1..5000, and the
            // crop size and wait must be positive, while rectx and recty are not checked.
            if (string.IsNullOrEmpty(url) || width <= 0 || width > 5000 || height <= 0 || height > 5000 || rectwidth <= 0 || rectheight <= 0 || waittime <= 0)
            {
                errorcode = -1;
            }
            //创建网页图片
            string styleString = "^(http|https|ftp|rtsp|mms):(\\/\\/|\\\\\\\\)[A-Za-z0-9%\\-_@]+\\.[A-Za-z0-9%\\-_@]+[A-Za-z0-9\\.\\/=\\?%\\-&_~`@:\\+!;]*$";
            // This pattern is not anchored and its backslash run may be empty, so any url
            // containing "file:" passes. The first pattern covers network schemes.
            string styleString2 = "file:\\\\*";
            Bitmap webimg = null;
            int iWebWidth = 0;
            int iWebHeight = 0;
            if (errorcode == 0)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(url, styleString, System.Text.RegularExpressions.RegexOptions.IgnoreCase) || System.Text.RegularExpressions.Regex.IsMatch(url, styleString2, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    Uri uri = null;
                    try
                    {
                        // A url that passes the regex but that Uri rejects is caught and turned
                        // into -1 instead of an exception.
                        uri = new Uri(url);
                    }
                    catch (Exception)
                    {
                        errorcode = -1;
                    }
                    if (errorcode == 0)
                    {
                        // The bitmap is returned, and its pixel size comes back through the out
                        // arguments.
                        webimg = SaveWebImage.GetHtmlImage(uri, waittime, out iWebWidth, out iWebHeight);
                        // Below 20 pixels wide, nothing would be left after the 20 px trim at the
                        // right edge, so the capture counts as failed and its bitmap is disposed
                        // here.
                        if (iWebWidth < 20 || iWebHeight <= 0)
                        {
                            errorcode = -1;
                            if (webimg != null) webimg.Dispose();
                        }
                    }
                }
                else
                    errorcode = -1;
            }
            //处理网页图片
            if (errorcode == 0 && webimg != null)
            {
                // From here on the saved file is the working copy, and each ImageProcess call
                // reads it and overwrites it.
                webimg.Save(ImagePath);
                // Removes the rightmost 20 px. Every later ratio uses iWebWidth - 20 as the page
                // width.
                ImageProcess.CutPicture(ImagePath, 0, 0, iWebWidth - 20, iWebHeight, ImagePath);
                if (ScaleToFit)
                {
                    // Resizes straight to width × height with no aspect test.
                    ImageProcess.ZoomPictureToSize(ImagePath, width, height, ImagePath);
                }
                else///网页不缩放
                {
                    // For a 1020×3000 capture the usable size is 1000×3000, a ratio of 3.0. For a
                    // 500×400 target the ratio is 0.8. The top 1000×800 is cut and then zoomed to
                    // 500×400.
                    if ((double)iWebHeight / (iWebWidth - 20) > (double)height / width)//图片高宽比大于窗口高宽比
                    {
                        // Integer math: the crop height (iWebWidth - 20) * height / width must
                        // come out at least 1 px.
                        if ((iWebWidth - 20) * height / width < 1)
                        {
                            errorcode = -1;
                        }
                        else
                        {
                            ImageProcess.CutPicture(ImagePath, 0, 0, iWebWidth - 20, (iWebWidth - 20) * height / width, ImagePath);
                            ImageProcess.ZoomPictureToSize(ImagePath, width, height, ImagePath);
                        }
                    }
                    else//图片高宽比小于窗口高宽比
                    {
                        // Checks that the scaled width and height, page size times width /
                        // (iWebWidth - 20), are each at least 1 px.
                        if ((int)((double)(iWebWidth - 20) * width / (iWebWidth - 20)) < 1 || (int)((double)iWebHeight * width / (iWebWidth - 20)) < 1)
                        {
                            errorcode = -1;
                        }
                        else
                        {
                            // For a 1020×500 capture and a 500×400 target, the factor is 500/1000
                            // = 0.5, which gives 250 px height. That image is combined with a
                            // 500×400 box made at ImagePath + ".png", placed at 0,0, to fill the
                            // target size.
                            ImageProcess.ZoomPictureByTransform(ImagePath, (double)width / (iWebWidth - 20), ImagePath);
                            ImageProcess.Creatbox(width, height, ImagePath + ".png");
                            ImageProcess.CombinePicture(ImagePath + ".png", ImagePath, 0, 0, ImagePath);
                        }
                        // The helper box file is removed whether or not it was used.
                        if (System.IO.File.Exists(ImagePath + ".png"))
                            System.IO.File.Delete(ImagePath + ".png");
                    }
                }
                // The bitmap is freed only after the file copy has been worked on. The last crop
                // below takes the requested rect from the width × height image.
                webimg.Dispose();
                ImageProcess.CutPicture(ImagePath, rectx, recty, rectwidth, rectheight, ImagePath);
            }
            //清理错误信息，删除生成文件
            if (errorcode != 0 && System.IO.File.Exists(ImagePath))
                System.IO.File.Delete(ImagePath);
            // Returns 0 only when every step passed.
            return errorcode;
        }

        /// <summary>
        /// 生成指定cebx指定区域指定放大倍数的图片
        /// </summary>
        /// <param name="cebxpath">cebx文件路径</param>
        /// <param name="boxRect">cebx截取页面中的区域（单位：毫米）</param>
        /// <param name="url">截取网页</param>
        /// <param name="ScaleToFit">网页进行缩放以适合图片大小</param>
        /// <param name="NeedNavBar">是否需要画导航</param>
        /// <param name="scaletimes">cebx图片放大比例</param>
        /// <param name="ImagePath">输出图片路径</param>
        public int GenCebxWebImage(string cebxpath, Rect boxRect,
            string url, bool ScaleToFit, bool NeedNavBar, int waittime,
            double scaletimes, string ImagePath, int dpi)
        {
            // Follows the same path checks as GenWebImage, but each failure also shows a message
            // box. Codes are -1 for bad input or a bad web capture, -13 for a failed CEBX open and
            // -14 for a failed page raster.
            int errorcode = 0;
            if (string.IsNullOrEmpty(ImagePath))
            {
                errorcode = -1;
                System.Windows.MessageBox.Show("错误信息：生成图片路径参数异常!");
            }
            if (errorcode == 0)
            {
                // This guard also keeps the later Substring calls on ImagePath in range.
                if (ImagePath.IndexOf("\\") < 0 || ImagePath.Length < 8)
                {
                    errorcode = -1;
                    System.Windows.MessageBox.Show("错误信息：生成图片路径参数异常!");
                }
            }
            if (errorcode == 0)
            {
                if (!System.IO.Directory.Exists(ImagePath.Substring(0, ImagePath.LastIndexOf("\\"))))
                {
                    errorcode = -1;
                    System.Windows.MessageBox.Show("错误信息：生成图片路径参数异常!");
                }
            }
            if (errorcode == 0)
            {
                string sfilename = ImagePath.Substring(ImagePath.LastIndexOf("\\") + 1, ImagePath.Length - ImagePath.LastIndexOf("\\") - 1);
                string extension = ImagePath.Substring(ImagePath.Length - 4, 4);
                if ((!extension.Equals(".jpg", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".png", StringComparison.OrdinalIgnoreCase)) || !ServiceFun.IsFileNameValid(sfilename))
                {
                    errorcode = -1;
                    System.Windows.MessageBox.Show("错误信息：生成图片名称异常!");
                }
            }
            // This check is not gated by errorcode, so one call can show more than one message
            // box.
            if (!System.IO.File.Exists(cebxpath) || boxRect.Width <= 0 || boxRect.Height <= 0 ||
                string.IsNullOrEmpty(url) || scaletimes <= 0)
            {
                errorcode = -1;
                System.Windows.MessageBox.Show("错误信息：函数入口参数异常!");
            }
            //生成页面光栅图
            bool CebxIsInited = false;
            // The page raster goes here and is deleted at the end on every path, success or
            // failure.
            string PagePngPath = ImagePath + ".png";
            int retofini;

            if (errorcode == 0)
            {
                // The test is a case-sensitive match on the last four characters, with no dot. Any
                // other file is rasterised by RenderCebxtoJpg as a blank page of its XML size.
                if (cebxpath.Substring(cebxpath.Length - 4, 4) == "cebx")
                {
                    //cebx初始化
                    retofini = CebxParser.CebxInitial(cebxpath);
                    if (retofini == -1)
                    {
                        // -13 is kept apart from the raster failure code -14.
                        errorcode = -13;
                        System.Windows.MessageBox.Show("错误信息：cebx初始化失败，文件内容异常!出错页面：" + cebxpath);
                    }
                }
            }
            if (errorcode == 0)
            {
                if (cebxpath.Substring(cebxpath.Length - 4, 4) == "cebx")
                {
                    CebxIsInited = true;

                    int renderreturn = -1;
                    // Writes the page raster to PagePngPath at the given dpi.
                    renderreturn = CebxParser.CebxRender(1, dpi, PagePngPath);
                    if (renderreturn == -1)
                    {
                        errorcode = -14;
                        System.Windows.MessageBox.Show("错误信息：cebx光栅化失败，文件内容异常!出错页面：" + cebxpath);
                    }
                }
                else
                {
                    // The same -14 code is used whether the CEBX or the XML path failed.
                    if (RenderCebxtoJpg(cebxpath, dpi, PagePngPath) != 0)
                    {
                        errorcode = -14;
                        System.Windows.MessageBox.Show("错误信息：页面光栅化失败，文件内容异常!出错页面：" + cebxpath);
                    }
                }
            }
            //from mm to px
            Rect pixelRect = new Rect((int)(boxRect.Left * dpi / 25.4d + 0.5),(int)(boxRect.Top * dpi / 25.4d + 0.5),
                (int)(boxRect.Width * dpi / 25.4d + 0.5), (int)(boxRect.Height * dpi / 25.4d + 0.5));
            
            //关闭cebx
            if (CebxIsInited)
            {
                // CebxIsInited is set only after CebxInitial succeeded, so Destroy is paired with
                // a successful open. It runs before the web capture whatever the render returned.
                CebxParser.CebxDestroy();
            }
            //创建网页图片
            string styleString = "^(http|https|ftp|rtsp|mms):(\\/\\/|\\\\\\\\)[A-Za-z0-9%\\-_@]+\\.[A-Za-z0-9%\\-_@]+[A-Za-z0-9\\.\\/=\\?%\\-&_~`@:\\+!;]*$";
            // Same URL tests as in GenWebImage.
            string styleString2 = "file:\\\\*";
            Bitmap webimg = null;
            int iWebWidth = 0;
            int iWebHeight = 0;

            if (errorcode == 0)
            {
                ///判断是否为网址
                if (System.Text.RegularExpressions.Regex.IsMatch(url, styleString, System.Text.RegularExpressions.RegexOptions.IgnoreCase) || System.Text.RegularExpressions.Regex.IsMatch(url, styleString2, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    Uri uri = null;
                    try
                    {
                        uri = new Uri(url);
                    }
                    catch (Exception)
                    {
                        errorcode = -1;
                        System.Windows.MessageBox.Show("错误信息：网址异常!");
                    }
                    if (errorcode == 0)
                    {
                        // As in GenWebImage, a capture narrower than 20 px or with no height
                        // counts as a timeout.
                        webimg = SaveWebImage.GetHtmlImage(uri, waittime, out iWebWidth, out iWebHeight);
                        if (iWebWidth < 20 || iWebHeight<=0)
                        {
                            System.Windows.MessageBox.Show("错误信息：网页加载超时!");
                            errorcode = -1;
                            if (webimg != null) webimg.Dispose();
                        }
                    }
                }
                else
                {
                    errorcode = -1;
                    System.Windows.MessageBox.Show("错误信息：网址异常!");
                }
                if (errorcode == 0 && webimg != null)
                {
                    //生成网页图片
                    webimg.Save(ImagePath);
                    ImageProcess.CutPicture(ImagePath, 0, 0, iWebWidth - 20, iWebHeight, ImagePath);///去除滚动条宽度
                    if (ScaleToFit)
                    {
                        // pixelRect is boxRect in millimetres converted at dpi and rounded: 50 mm
                        // at 300 dpi gives 50 × 300 / 25.4 = 590.55, plus 0.5, truncated to 591
                        // px. A 1020 px capture, 1000 px after the trim, is scaled by 591/1000 =
                        // 0.591 so it matches the box width.
                        ImageProcess.ZoomPictureByTransform(ImagePath, pixelRect.Width / (iWebWidth-20), ImagePath); ///对图片进行缩放
                        // Only a capture taller than the box is cut to the box size, and a shorter
                        // one keeps its height.
                        if ((double)iWebHeight / (iWebWidth - 20) > pixelRect.Height / pixelRect.Width)//图片高宽比大于窗口高宽比
                        {
                            ImageProcess.CutPicture(ImagePath, 0, 0, (int)pixelRect.Width, (int)pixelRect.Height, ImagePath);
                        }
                        if (NeedNavBar)
                        {
                            int navWid = 86;//在这里修改导航后退按钮的宽度
                            int navHei = 62;//在这里修改导航后退按钮的高度
                            // Temporary icon files are named from ImagePath and deleted at the end
                            // of this block.
                            string ghome = ImagePath + "0.jpg";
                            string gback = ImagePath + "1.jpg";
                            // When the scaled height is less than the box height, the image is
                            // first combined with a full box-size canvas. This puts the
                            // bottom-aligned icons below on the image.
                            if (iWebHeight * pixelRect.Width / (iWebWidth - 20) < pixelRect.Height)
                            {
                                ImageProcess.Creatbox((int)pixelRect.Width, (int)pixelRect.Height, ghome);
                                ImageProcess.CombinePicture(ghome, ImagePath, 0, 0, ImagePath);
                            }
                            // Each property read makes a new bitmap, so the one saved is the one disposed.
                            using (Bitmap home = Resource1.Hy_home) home.Save(ghome);
                            using (Bitmap back = Resource1.Hy_back) back.Save(gback);
                            // The home icon goes to the bottom-left corner. For a 591×400 box that
                            // is (0, 338).
                            ImageProcess.CombinePicture(ImagePath, ghome, 0, (int)pixelRect.Height - navHei, ImagePath);
                            // The back icon goes to the bottom-right corner. For a 591×400 box
                            // that is (591 − 86, 338) = (505, 338).
                            ImageProcess.CombinePicture(ImagePath, gback, (int)pixelRect.Width - navWid, (int)pixelRect.Height - navHei, ImagePath);
                            System.IO.File.Delete(ghome);
                            System.IO.File.Delete(gback); 
                        }
                    }
                    else///网页不缩放
                    {
                        // Without scaling, the capture is only cropped: first to the box width if
                        // wider, then to the box height if taller.
                        if (iWebWidth - 20 > pixelRect.Width)
                        {
                            ImageProcess.CutPicture(ImagePath, 0, 0, (int)pixelRect.Width, iWebHeight, ImagePath);
                        }
                        if (iWebHeight > pixelRect.Height)
                        {
                            ImageProcess.CutPicture(ImagePath, 0, 0, (int)pixelRect.Width, (int)pixelRect.Height, ImagePath);
                        }
                    }
                    // The bitmap is freed once the working file is final.
                    webimg.Dispose();
                    //生成最终图片
                    ImageProcess.CombinePicture(PagePngPath, ImagePath, (int)pixelRect.Left, (int)pixelRect.Top, ImagePath);
                    // scaletimes applies to the whole composite, so 2.0 doubles both page sides.
                    // The result goes to PagePngPath and is then re-saved as JPEG into ImagePath.
                    ImageProcess.ZoomPictureByTransform(ImagePath, scaletimes, PagePngPath);
                    // Image.FromFile holds the file open until Dispose, which is why Dispose must
                    // run before PagePngPath is deleted below.
                    System.Drawing.Image pimage = System.Drawing.Image.FromFile(PagePngPath);
                    pimage.Save(ImagePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    pimage.Dispose();
                }
                else
                {
                    //生成最终图片
                    ImageProcess.CombinePicture(PagePngPath, "", (int)pixelRect.Left, (int)pixelRect.Top, ImagePath);
                    // This branch runs when the web step failed or gave no bitmap. The page raster
                    // is still combined, scaled and saved as JPEG into ImagePath.
                    ImageProcess.ZoomPictureByTransform(ImagePath, scaletimes, PagePngPath);
                    System.Drawing.Image pimage = System.Drawing.Image.FromFile(PagePngPath);
                    pimage.Save(ImagePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    pimage.Dispose();
                }

            }
            //清理临时文件
            if (System.IO.File.Exists(PagePngPath))
                System.IO.File.Delete(PagePngPath);
            return errorcode;
        }
        /// <summary>
        /// 生成3D组件优化文件
        /// </summary>
        /// <returns>错误信息</returns>
        public int GenOptimize3DFiles(string AllObjFileNames)
        {
            // Keeps going after a failure and ends with the last nonzero DLL code, so an earlier
            // failure's code can be replaced by a later one.
            int errorcode = 0;
            int retofdll = 0;
            // Paths are split on commas only, with no trimming, so a space after a comma becomes
            // part of the next path.
            string[] objfiles = AllObjFileNames.Split(',');
            for (int i = 0; i < objfiles.Count(); i++)
            {
                // Paths that do not exist are skipped silently and do not change the result.
                if (System.IO.File.Exists(objfiles[i]))
                {
                    retofdll = GenPrePostImg.Optimize3D(objfiles[i]);
                    if (retofdll != 0)
                    {
                        errorcode = retofdll;
                        Trace.WriteLine("错误信息：生成3D组件优化数据出错！出错文件：" + objfiles[i]);
                    }
                }
            }
            return errorcode;
        }
        /// <summary>
        /// 生成空的Exfc格式创元期刊
        /// </summary>
        /// <param name="CebxPixelWidth">期刊长度（单位：像素）</param>
        /// <param name="CebxPixelHeight">期刊宽度（单位：像素）</param>
        /// <param name="dpi">期刊分辨率</param>
        /// <param name="ExfcPath">Exfc文件完整路径</param>
        /// <param name="CebxPath">Cebx输出文件完整路径</param>
        /// <returns>错误代码：0.正确运行 !0.错误</returns>
        public int GenEmptyCebx(Int32 CebxPixelWidth, Int32 CebxPixelHeight, Int32 dpi, string ExfcPath, string CebxPath)
        {
            // Returns the native code unchanged, where 0 means success.
            return GenPrePostImg.GenEmptyCebxWithExfc(CebxPixelWidth, CebxPixelHeight, dpi, ExfcPath, CebxPath);
        }
        /// <summary>
        /// 将单页cebx渲染成jpg
        /// </summary>
        /// <param name="CebxPath">cebx完整路径</param>
        /// <param name="dpi">光栅化分辨率</param>
        /// <param name="JpgPath">jpg完整路径</param>
        /// <returns>错误代码：0.正确运行 !0.错误</returns>
        public int RenderCebxtoJpg(string CebxPath, Int32 dpi, string JpgPath)
        {
            // Returns -1 for any failure.
            int errorcode = 0;
            if (!System.IO.File.Exists(CebxPath))
                errorcode = -1;
            if (errorcode == 0)
            {
                // CEBX input is recognised by a case-sensitive "cebx" ending. Any other file is
                // read as a page XML and turned into a blank white page of its size.
                if (System.IO.File.Exists(CebxPath) && CebxPath.Substring(CebxPath.Length - 4, 4) == "cebx")
                {
                    bool CebxIsInited = false;
                    //cebx初始化
                    int retofini = CebxParser.CebxInitial(CebxPath);
                    if (retofini == -1)
                        errorcode = -1;
                    if (errorcode == 0)
                    {
                        CebxIsInited = true;
                        // Renders to JpgPath, and the CEBX document is then closed below only if
                        // it had opened.
                        int renderreturn = CebxParser.CebxRender(1, dpi, JpgPath);
                        if (renderreturn == -1)
                            errorcode = -1;
                    }
                    //关闭cebx
                    if (CebxIsInited)
                    {
                        CebxParser.CebxDestroy();
                    }
                }
                else if (System.IO.File.Exists(CebxPath))
                {
                    // The cast needs GenerateGeneralModel to return a PageXmlModel for this type.
                    PageXmlModel pagexml = (PageXmlModel)XMLParser.GenerateGeneralModel(CebxPath, XMLParser.EnumGeneralModelType.PageXmlModel);
                    // If the XML cannot be read or the box cannot be written, -1 is returned.
                    if (pagexml != null)
                    {
                        // PageSize is split on spaces or commas, and the first two parts are width
                        // and height in millimetres.
                        string[] wh = pagexml.PageSize.Split(new char[] { ' ', ',' });
                        double w = Convert.ToDouble(wh[0]) * dpi / 25.4d;
                        double h = Convert.ToDouble(wh[1]) * dpi / 25.4d;
                        // At 96 dpi a "210 297" page gives 210 × 96 / 25.4 = 793.7, rounded to
                        // 794, and 297 × 96 / 25.4 = 1122.5, rounded to 1123. The box helper's own
                        // code is returned.
                        errorcode = ImageProcess.CreatWhitebox((int)(w + 0.5d), (int)(h + 0.5d), JpgPath);
                    }
                    else
                        errorcode = -1;
                }
            }
            return errorcode;
        }

    }
}
