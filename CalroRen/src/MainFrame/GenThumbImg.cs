/*
 * Renders the images for one journal package: package metadata is parsed into an FXModel and a
 * list of page entries, and each entry then gets its preview, cover, thumbnail and title JPEGs at
 * the paths and scales given in INIModel. GenAllImge runs ParseJournalData and then
 * GenSingleCebxImgs for every entry, while GenSingleCebxIDImgs does the same for one page picked
 * by ID and orientation. GenSingleCebxImgs builds smaller images from files it has already
 * written, by copying, zooming or cropping them, and calls GenSingleImg to render from source only
 * when no suitable file exists. GenSingleImg draws the page background and its components into a
 * WPF DrawingVisual and saves it. In PDF mode it keeps one PDF rendering environment open between
 * calls on the same instance, tracked by mRipEnvInitialed and mPDFPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Drawing;
using Model.ComponentModel;
using Model.GeneralModel;
using CalroRen.Service;
using Service;
using System.Diagnostics;
using Model;
using Model.ComponentModel.EnumConstants;

namespace MainFrame
{
    /// <summary>
    /// 生成FX缩略图类
    /// 需要传入包数据路径、临时目录、生成参数
    /// </summary>
    public class GenThumbImg
    {
        /// <summary>
        /// Read once, when the type is first used. The running WPF application must be CalroRen.App;
        /// otherwise the cast yields null and type initialization fails.
        /// </summary>
        private static string strTempDir = (System.Windows.Application.Current as CalroRen.App).FPCImgTempPath;

        /// <summary>
        /// Per-instance temporary directory for backgrounds rendered from PDF, e.g. strTempDir +
        /// "PdfImgDirab12cd34.efg\\". No separator is inserted before "PdfImgDir". GenSingleImg
        /// creates the directory only when it renders from PDF.
        /// </summary>
        private  string pdfimgTempPath = strTempDir + "PdfImgDir" + Path.GetRandomFileName() + "\\";

        /// <summary>
        /// Becomes true once this instance has called PDFParser.RipPdfEnvInitial. Together with
        /// mPDFPath it decides whether GenSingleImg can reuse the open environment or must rebuild
        /// it.
        /// </summary>
        public bool mRipEnvInitialed = false;

        /// <summary>
        /// PDF file the current rendering environment was opened with. It is compared with each
        /// page's PDF so that a switch between the H and V files is detected.
        /// </summary>
        private string mPDFPath = string.Empty;

        /// <summary>
        /// Returns 0 on success. If parsing fails, its code is returned and nothing is rendered.
        /// Otherwise every entry is rendered even after a failure, and the last nonzero page code
        /// wins, so pages returning 0, -1, 0 give -1.
        /// </summary>
        public int GenAllImge(INIModel IniModel) 
        {
            int iReturn = 0;
            Trace.WriteLine("-->>进入生成生成图函数");
            //解析期刊数据
            List<CebxPageModel> CebxIndexList= new List<CebxPageModel>();
            FXModel fxxml = new FXModel();
            // The FXModel created above is replaced by the out value that ParseJournalData
            // assigns.
            iReturn = ParseJournalData(IniModel, out fxxml, out CebxIndexList);
            #region 按位置信息生成预览，缩略和标题图
            if (iReturn == 0)
            {
                for (int i = 0; i < CebxIndexList.Count(); i++)
                {
                    int iRe = GenSingleCebxImgs(CebxIndexList[i], fxxml, IniModel);
                    if (iRe != 0)
                    {
                        iReturn = iRe;
                    }
                }
            }
            #endregion
            return iReturn;
        }


        /// <summary>
        /// 解析期刊的所有数据
        /// </summary>
        /// <param name="IniModel"></param>
        /// <param name="fxxml"></param>
        /// <param name="CebxIndexList"></param>
        /// <returns></returns>
        public int ParseJournalData(INIModel IniModel, out FXModel fxxml, out List<CebxPageModel> CebxIndexList)
        {
            // Each parse step runs only when every earlier step returned 0, so the first failing
            // code is returned. After a failure, later outputs keep their initial values, such as
            // the empty CebxIndexList.
            int iReturn = 0;
            CebxIndexList = new List<CebxPageModel>();
            string strPackdataPath = IniModel.PackDataPath.PackPath;
            List<PageModel> CebxPageList = new List<PageModel>();

            // fxxml comes only from this call, so ParseFXXml must assign it whatever it returns.
            iReturn = MainInfoParser.ParseFXXml(strPackdataPath, out fxxml);

            MainModel mainxml = new MainModel();
            StructInfoModel Struct = new StructInfoModel();
            string szPreviewPath=null;
            string szThumbPath = null;
            #region 解析FXMain.xml

            if (iReturn == 0)
            {
                iReturn = MainInfoParser.ParseMainXml(strPackdataPath, out mainxml);
            }
            if (iReturn == 0)
            {
                // GenSingleImg later reads MainDpi to size pages in pixels. It reads
                // PageCotentType to choose between a JPEG background beside the page file (value
                // 0) and one rendered from the package PDF.
                fxxml.MainDpi = mainxml.Resolution;
                fxxml.PageCotentType = mainxml.PageCotentType;
            }
            #endregion
            #region 解析fps结构
            if (iReturn == 0)
            {
                iReturn = MainInfoParser.ParseStructInfo(strPackdataPath, mainxml, out Struct);
            }
            #endregion
            
            #region 解析页面与广告列表
            if (iReturn == 0)
            {
                // The "Page" and "Ad" calls read the page list and the ad list. Their preview
                // paths are passed on to GetImgInfoCebxhas below.
                iReturn = MainInfoParser.ParsePageAdInfo(strPackdataPath, mainxml, "Page", out szPreviewPath, out szThumbPath);
            }
            string szAdPreviewPath = null, szAdThumbPath =null;
            if (iReturn == 0)
            {
                iReturn = MainInfoParser.ParsePageAdInfo(strPackdataPath, mainxml, "Ad", out szAdPreviewPath,out szAdThumbPath);
            }
            #endregion
            if (iReturn == 0)
            {
                // Builds one entry per page image to produce, carrying the Have*Img flags and the
                // title rectangle that GenSingleCebxImgs acts on.
                iReturn = MainInfoParser.GetImgInfoCebxhas(strPackdataPath, mainxml, szPreviewPath, szAdPreviewPath, Struct, IniModel, out CebxIndexList);
            }
            return iReturn;
        }

        /// <summary>
        /// 按PageID生成单张缩略方式（主要按快捷键方式生成缩略图）
        /// </summary>
        /// <param name="PageID"></param>
        /// <param name="HV"></param>
        /// <param name="CebxIndexList"></param>
        /// <param name="IniModel"></param>
        /// <param name="fxxml"></param>
        /// <returns></returns>
        public int GenSingleCebxIDImgs(int PageID, enumPageOrientation HV, List<CebxPageModel> CebxIndexList, INIModel IniModel, FXModel fxxml)
        {
            int iReturn = 0;
            CebxPageModel ThisCebx = new CebxPageModel();
            // Linear search that takes the first entry matching both PageID and orientation, e.g.
            // page 12 with H.
            for (int i = 0; i < CebxIndexList.Count(); i++)
            {
                if (CebxIndexList[i].Pagemodel.PageID == PageID && CebxIndexList[i].Pagemodel.HV == HV)
                {
                    ThisCebx = CebxIndexList[i];
                    break;
                }
            }
            // If nothing matched, the default-constructed CebxPageModel is passed on as it is, and
            // what gets generated then depends on that type's defaults.
            iReturn = GenSingleCebxImgs(ThisCebx, fxxml, IniModel);
            return iReturn;
        }

        /// <summary>
        /// 按单个cebx生成预览，封面，缩略，标题队列的生成
        /// </summary>
        /// <param name="ThisCebx"></param>
        /// <param name="fxxml"></param>
        /// <param name="IniModel"></param>
        /// <returns></returns>
        public int GenSingleCebxImgs(CebxPageModel ThisCebx, FXModel fxxml, INIModel IniModel)
        {
            // The order of the four sections matters. Cover and thumbnail may be derived from the
            // preview file, and the title is cut from the thumbnail, preview or cover in that
            // priority. finalreturn keeps the last nonzero render code, while copy, zoom and cut
            // failures surface as exceptions.
            int finalreturn = 0;
            int iReturn = 0;
            string strPackdataPath = IniModel.PackDataPath.PackPath;
            //需要产生的缩略图有4种 预览、封面、缩略、标题
            //下面依次生成
            string szPreviewPath=null;
            string szPreviewImageName = null;
            double dPreviewScale = 1.0;
            string[] szCoverImagePath = null;
            double[] dCoverScale = null;
            string szThumbPath = null;
            string szThumbImageName = null;
            double dThumbScale = 0.5;
            string szTitlePath = null;
            string szTitleImageName = null;
            int X = 0;
            int Y = 0;
            int Width = 1;
            int Height = 1;
            double TitleWidth = 64.0;
            double TitleHight = 64.0;
            #region 预览图
            if (ThisCebx.HavePreviewImg)
            {
                szPreviewPath = IniModel.PreviewModel.PreviewImgPath;
                // The preview is named by PageID alone, e.g. "<PreviewImgPath>\12.jpg", so the H
                // and V entries of one page write the same file.
                szPreviewImageName = szPreviewPath + "\\" + ThisCebx.Pagemodel.PageID.ToString() + ".jpg";
                dPreviewScale = IniModel.PreviewModel.PreviewScale;
                iReturn = GenSingleImg(strPackdataPath, ThisCebx.Pagemodel.CebxPath, szPreviewImageName, dPreviewScale, fxxml);
                if (iReturn != 0)
                {
                    finalreturn = iReturn;
                }
            }
            #endregion
            #region 封面
            if (ThisCebx.HaveCoverImg)
            {
                // Cover paths and scales are parallel arrays in which index 0 is the base image,
                // so both need at least one element.
                szCoverImagePath = IniModel.CoverModel.CoverImgPathName;
                dCoverScale = IniModel.CoverModel.CoverScale;
                if (ThisCebx.HavePreviewImg)
                {
                    // The scales are compared with exact double equality. With preview 1.0, a
                    // cover at 1.0 is copied, a cover at 0.5 is the preview zoomed by 0.5/1.0, and
                    // a cover at 2.0 is rendered fresh, since enlarging the preview would lose
                    // detail.
                    if (dCoverScale[0] == dPreviewScale)
                    {
                        File.Copy(szPreviewImageName, szCoverImagePath[0], true);
                    }
                    else if (dCoverScale[0] < dPreviewScale)
                    {
                        ImageProcess.ZoomPictureByTransform(szPreviewImageName, dCoverScale[0] / dPreviewScale, szCoverImagePath[0]);
                    }
                    else
                    {
                        iReturn = GenSingleImg(strPackdataPath, ThisCebx.Pagemodel.CebxPath, szCoverImagePath[0], dCoverScale[0], fxxml);
                        if (iReturn != 0)
                        {
                            finalreturn = iReturn;
                        }
                    }
                }
                else
                {
                    iReturn = GenSingleImg(strPackdataPath, ThisCebx.Pagemodel.CebxPath, szCoverImagePath[0], dCoverScale[0], fxxml);
                    if (iReturn != 0)
                    {
                        finalreturn = iReturn;
                    }
                }
                // Extra cover sizes are derived from cover 0 by their ratio. Scales {1.0, 0.25}
                // make cover 1 equal to cover 0 zoomed by 0.25. szCoverImagePath needs at least as
                // many entries as dCoverScale.
                for (int i = 1; i < dCoverScale.Count(); i++)//多倍率的图片放缩
                {
                    ImageProcess.ZoomPictureByTransform(szCoverImagePath[0], dCoverScale[i] / dCoverScale[0], szCoverImagePath[i]);
                }
            }
            #endregion
            #region 缩略
            if (ThisCebx.HaveThumbImg)
            {
                szThumbPath = IniModel.ThumbModel.ThumbImgPath;
                dThumbScale = IniModel.ThumbModel.ThumbScale;
                // Unlike the preview, the name includes the orientation, e.g. "Thumb_12_H.jpg".
                szThumbImageName = szThumbPath + "\\Thumb_" + ThisCebx.Pagemodel.PageID.ToString() + "_" + ThisCebx.Pagemodel.HV + ".jpg";
                // Uses the same choice as the cover, relative to the preview: zoom down when the
                // preview is larger, copy when the scales are equal, and render from source when
                // there is no preview or the thumbnail is larger.
                if (ThisCebx.HavePreviewImg && dPreviewScale > dThumbScale)
                {
                        ImageProcess.ZoomPictureByTransform(szPreviewImageName, dThumbScale / dPreviewScale, szThumbImageName);
                }
                else if (ThisCebx.HavePreviewImg && dPreviewScale == dThumbScale)
                {
                    File.Copy(szPreviewImageName, szThumbImageName, true);

                }
                else
                {
                    iReturn = GenSingleImg(strPackdataPath, ThisCebx.Pagemodel.CebxPath, szThumbImageName, dThumbScale, fxxml);
                    if (iReturn != 0)
                    {
                        finalreturn = iReturn;
                    }
                }
            }
            #endregion
            #region 标题图
            if (ThisCebx.HaveTitleImg)
            {
                szTitlePath = IniModel.TitleModel.TitleImgPath;
                // The title rectangle is in page pixels at scale 1.0 and is truncated to int. Each
                // source below multiplies it by that source's own scale.
                Rect r = ThisCebx.TitleImgRect;
                X = (int)r.Left;
                Y = (int)r.Top;
                Width = (int)r.Width;
                Height = (int)ThisCebx.TitleImgRect.Height;

                //放缩比例
                double dScaleForTitle = 1.0;
                TitleWidth = IniModel.TitleModel.TitleWidth;
                TitleHight = IniModel.TitleModel.TitleHeight;

                szTitleImageName = szTitlePath + "\\" + ThisCebx.Pagemodel.PageID.ToString() + ".jpg";
                // With thumbnail scale 0.5, the rectangle (100,40,300,60) becomes the cut
                // (50,20,150,30) taken from the thumbnail file.
                if (ThisCebx.HaveThumbImg)
                {
                    dScaleForTitle = dThumbScale;
                    Service.ImageProcess.CutPicture(szThumbImageName, (int)(X * dScaleForTitle), (int)(Y * dScaleForTitle), (int)(Width * dScaleForTitle), (int)(Height * dScaleForTitle), szTitleImageName);
                    // The cut is resized to TitleWidth×TitleHight and written over the same file.
                    ImageProcess.ZoomPictureToSize(szTitleImageName, TitleWidth, TitleHight, szTitleImageName);
                }
                else if (ThisCebx.HavePreviewImg)
                {
                    dScaleForTitle = dPreviewScale;
                    Service.ImageProcess.CutPicture(szPreviewImageName, (int)(X * dScaleForTitle), (int)(Y * dScaleForTitle), (int)(Width * dScaleForTitle), (int)(Height * dScaleForTitle), szTitleImageName);
                    //标题图要放缩
                    ImageProcess.ZoomPictureToSize(szTitleImageName, TitleWidth, TitleHight, szTitleImageName);
                }
                else if (ThisCebx.HaveCoverImg)
                {
                    dScaleForTitle = dCoverScale[0];
                    Service.ImageProcess.CutPicture(szCoverImagePath[0], (int)(X * dScaleForTitle), (int)(Y * dScaleForTitle), (int)(Width * dScaleForTitle), (int)(Height * dScaleForTitle), szTitleImageName);
                    //标题图要放缩
                    ImageProcess.ZoomPictureToSize(szTitleImageName, TitleWidth, TitleHight, szTitleImageName);
                }
                else
                {
                    // With no other image to cut from, the full page is rendered at scale 1.0 into
                    // the title file. A render error is recorded, but the cut and resize still run
                    // on whatever file results.
                    iReturn = GenSingleImg(strPackdataPath, ThisCebx.Pagemodel.CebxPath, szTitleImageName, 1.0, fxxml);
                    if (iReturn != 0)
                    {
                        finalreturn = iReturn;
                    }
                    // The rectangle is used unscaled because this image was rendered at 1.0. The
                    // file is cropped in place.
                    Service.ImageProcess.CutPicture(szTitleImageName, X, Y, Width, Height, szTitleImageName);
                    //标题图要放缩
                    ImageProcess.ZoomPictureToSize(szTitleImageName, TitleWidth, TitleHight, szTitleImageName);
                }
            }
            #endregion
            return finalreturn;
        }

        /// <summary>
        /// 生成单张图片
        /// </summary>
        /// <param name="szJournalPath"></param>
        /// <param name="Cebxpath"></param>
        /// <param name="szPreviewImageName"></param>
        /// <param name="Scale"></param>
        /// <param name="fxxml"></param>
        /// <returns></returns>
        public int GenSingleImg(string szJournalPath, string Cebxpath, string szPreviewImageName, double Scale, FXModel fxxml)
        {
            // The return value is 0 or -1 (background) or the component renderer's code. A
            // non-numeric page suffix throws FormatException from Convert.ToInt32, and a file name
            // not ending in H or V throws ArgumentException.
            int iReturn = 0;
            PageModel CebxModel = new PageModel();
            CebxModel.CebxPath = Cebxpath;
            //提取页码
            string szTemp1 = Path.GetDirectoryName(Cebxpath);


            // PageID is the text after the last "_" in the parent directory name, so
            // "...\Page_012\P012H.cebx" gives 12. With no "_" in the name, LastIndexOf returns -1
            // and the whole directory name is parsed.
            CebxModel.PageID = Convert.ToInt32(szTemp1.Substring(szTemp1.LastIndexOf("_") + 1, szTemp1.Length - szTemp1.LastIndexOf("_") - 1));
            //提取版面
            szTemp1 = Path.GetFileNameWithoutExtension(Cebxpath);
            // The orientation is the last character of the file name without extension, e.g.
            // "P012H" gives "H". The check is case-sensitive.
            string szHV = szTemp1.Substring(szTemp1.Length - 1, 1);
            if (szHV != "H" && szHV != "V")
            {
                throw new ArgumentException("cebx/xml文件名称异常！");
            }
            CebxModel.HV = (szHV == "H" ? enumPageOrientation.H : enumPageOrientation.V);
            //根据绘制背景的方法给PageModel.BackImagePath赋值
            if (fxxml.PageCotentType == 0)
            {
                //赋值给背景图路径
                CebxModel.BackImgPath = Cebxpath.Substring(0, Cebxpath.LastIndexOf("."))+".jpg";
            }
            else
            {
                // The background is rendered from AllPages_H.pdf or AllPages_V.pdf in the package.
                // Page 12 V goes to "<pdfimgTempPath>Page_12Page_V.jpg". CreateDirectory does
                // nothing if the directory already exists.
                Directory.CreateDirectory(pdfimgTempPath);
                CebxModel.BackImgPath = pdfimgTempPath + "Page_" + CebxModel.PageID.ToString() + "Page_" + szHV + ".jpg"; 
                //赋值给背景图路径
                string szpdfpath = szJournalPath + "\\JournalData\\Page\\" + "AllPages_#.pdf".Replace("#", szHV);

                // When the PDF is missing, BackImgPath names a file that is never written. Later
                // steps then size the page from the XML and paint a white background.
                if (File.Exists(szpdfpath))
                {
                    if (!mRipEnvInitialed)
                    {
                        Trace.WriteLine("进入!mRipEnvInitialed");
                        PDFParser.RipPdfEnvInitial(szpdfpath);
                        this.mPDFPath = szpdfpath;
                        this.mRipEnvInitialed = true;
                    }
                    // Moving between the H and V PDFs destroys and rebuilds the environment, so
                    // alternating orientations rebuild it on every page.
                    if (mRipEnvInitialed && this.mPDFPath != szpdfpath)
                    {
                        Trace.WriteLine("进入mRipEnvInitialed && mPDFPath != pdffilepath");
                        Trace.WriteLine("pdffilepath:" + szpdfpath + " mPDFPath:" + this.mPDFPath);
                        PDFParser.RipPdfEnvDestroy();
                        PDFParser.RipPdfEnvInitial(szpdfpath);
                        this.mPDFPath = szpdfpath;
                    }
                    Trace.WriteLine("即将进入RenderPdf：pdfpath:" + this.mPDFPath + "backimgpath：" + CebxModel.BackImgPath + "pageID:" + CebxModel.PageID.ToString());
                    // Renders page PageID of the open PDF at MainDpi into BackImgPath.
                    PDFParser.RenderPdf(CebxModel.BackImgPath, fxxml.MainDpi, CebxModel.PageID);
                    Trace.WriteLine("执行完RenderPdf");
                }
            }
            #region 获取Cebx数据
            // The format is chosen by the last four characters, compared case-sensitively: "cebx"
            // goes to CebxParser, and anything else is treated as page XML.
            if (CebxModel.CebxPath.Substring(CebxModel.CebxPath.Length - 4, 4) == "cebx")
            {
                CebxModel = CebxParser.ParseExfc(CebxModel);
            }
            else
            {
                CebxModel = PageXmlParser.ParseExfc(CebxModel);
            }
            #endregion
            #region 获取Exfc中相关信息
            double dWidth = 0.0;
            double dHeight = 0.0;
            // Page size comes from the background image. If the image is absent, a .cebx page
            // stays 0×0. If it cannot be loaded, the size is forced to 1024×768.
            if (CebxModel.CebxPath.Substring(CebxModel.CebxPath.Length - 4, 4) == "cebx")
            {
                if (File.Exists(CebxModel.BackImgPath))
                {
                    try
                    {
                        // BitmapImage.Width and Height are in WPF device-independent units (1/96
                        // inch), so they depend on the DPI stored in the image, not only on its
                        // pixel count.
                        BitmapImage backImg = new BitmapImage(new Uri(CebxModel.BackImgPath));
                        dWidth = backImg.Width;
                        dHeight = backImg.Height;
                    }
                    catch (Exception)
                    {
                        //若发现异常，则强制指定大小
                        dWidth = 1024;
                        dHeight = 768;
                    }
                }
            }
            else
            {
                PageXmlModel xml = (PageXmlModel)XMLParser.GenerateGeneralModel(Cebxpath, XMLParser.EnumGeneralModelType.PageXmlModel);
                // Copies the animation IDs from the page XML into the model passed to the
                // component renderer.
                if (xml != null) CebxModel.AnimationIDList = xml.AnimationIDList;
                if (File.Exists(CebxModel.BackImgPath))
                {
                    try
                    {
                        BitmapImage backImg = new BitmapImage(new Uri(CebxModel.BackImgPath));
                        dWidth = backImg.Width;
                        dHeight = backImg.Height;
                    }
                    catch (Exception)
                    {
                        //若发现异常，则强制指定大小
                        dWidth = 1024;
                        dHeight = 768;
                    }
                }
                else if (xml != null)
                {
                    // PageSize is split on space or comma and read as millimetres. "210 297" at
                    // MainDpi 96 gives about 793.7×1122.5 pixels.
                    string[] strsize = xml.PageSize.Split(new char[] { ' ', ',' });

                    dWidth = Convert.ToDouble(strsize[0]) * fxxml.MainDpi / 25.4;
                    dHeight = Convert.ToDouble(strsize[1]) * fxxml.MainDpi / 25.4;
                }
            }
            #endregion
            // r is the unscaled page rectangle. Scaling comes from the transform pushed below, so
            // the output is r×Scale truncated, e.g. 800×600 at 0.5 gives 400×300.
            System.Windows.Rect r = new System.Windows.Rect(0, 0, dWidth, dHeight);
            // The temporary file appends a second extension, e.g. "12.jpg.jpg". It is re-encoded
            // into szPreviewImageName and then deleted.
            string szTempImageName = szPreviewImageName + ".jpg";
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();
            
        
            try
            {
                // The scale applies to everything drawn until the Pop, covering both the
                // background and the components.
                drawingContext.PushTransform(new ScaleTransform(Scale, Scale));
                //首先绘制背景
                try
                {
                    if (File.Exists(CebxModel.BackImgPath))
                    {
                        
                        ImageProcess.DrawImageFile(drawingContext, CebxModel.BackImgPath, r, System.Windows.Media.Stretch.Uniform);
                        
                    }
                    else
                    {
                        drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.White), null, r);
                    }
                }
                catch (Exception)
                {
                    Trace.WriteLine("错误信息：背景图片异常！出错页面：" + CebxModel.PageID.ToString() + CebxModel.HV.ToString());
                    // A later RenderComponentsinPage result replaces this -1 whenever ExfcPath is
                    // non-null.
                    iReturn = -1;
                }
                //绘制组件
                if (CebxModel.ExfcPath != null)
                {
                    try
                    {
                        // Components are drawn over the background in page coordinates and pick up
                        // the same scale transform.
                        iReturn = ComponentParser.RenderComponentsinPage(drawingContext, CebxModel, szJournalPath, fxxml);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("错误信息：" + e.Message + " 出错页面：" + CebxModel.PageID.ToString() + CebxModel.HV.ToString());
                        iReturn = -1;
                    }
                }
                // Must stay before Close to balance the PushTransform.
                drawingContext.Pop();
            }
            finally
            {
                // Close ends the drawing even if rendering throws. Save must come after Close,
                // because the visual's content is only available once the context is closed.
                if (drawingContext != null)
                    drawingContext.Close();
            }
            // The width and height passed here are truncated, so a 0×0 page gives a zero-size
            // image.
            ImageProcess.Save(drawingVisual, (int)(r.Width * Scale), (int)(r.Height * Scale), szTempImageName);
            if (File.Exists(szTempImageName))
            {
                //流使图片成为已打开状态，需要进行以下转换
                // Image.FromFile keeps the file locked until Dispose, so Dispose must come before
                // the Delete; the using also releases it when Save throws.
                using (System.Drawing.Image tempImage = System.Drawing.Image.FromFile(szTempImageName))
                    tempImage.Save(szPreviewImageName, System.Drawing.Imaging.ImageFormat.Jpeg);
                // Runs only after the using block has disposed the image, so the file lock is
                // already released.
                File.Delete(szTempImageName);
            }
            System.GC.Collect();
            return iReturn;
        }


   }

   
}
