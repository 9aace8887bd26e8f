/*
 * Renders an image component into a page drawing. The file named by Image_Path under the journal
 * folder is decrypted, decoded into a bitmap and re-encrypted. The part chosen by Begin_View_Frame
 * is recorded into a separate drawing in image pixel coordinates, along with any nested components
 * in Hot_Area_List. Each nested component is read from a decrypted .bak copy of its exfc file,
 * which sits beside the current one. That drawing is then scaled uniformly and shifted so the view
 * frame fits inside the component's pixel rectangle from its top-left corner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Xml.Serialization;

using MainFrame;
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using Service;

namespace Model.ComponentModel
{
    [XmlRoot("Model"), ModelName("PANIM")]
    public class PanimModel : CommonBaseModel
    {
        public bool Use_As_Printed_Page
        { get; set; }

        public string Image_Path
        { get; set; }

        public string Sub_Image_Path
        { get; set; }

        public int Image_Width
        { get; set; }

        public int Image_Height
        { get; set; }

        /// <summary>
        /// Rectangle text with one enclosing character at each end; for example "{10,20,300,200}"
        /// is read as x 10, y 20, width 300, height 200. Null means the whole image.
        /// </summary>
        public string Begin_View_Frame
        { get; set; }

        public string End_View_Frame
        { get; set; }

        public enumAnimationSpeed Animation_Speed
        { get; set; }

        public bool Touch_To_Scale
        { get; set; }

        public bool Show_Scroll
        { get; set; }

        public bool Need_Auto_Scroll
        { get; set; }

        public bool Auto_Scroll_Loop
        { get; set; }

        public enumAnimationSpeed Auto_Scroll_Speed
        { get; set; }

        /// <summary>
        /// Written as a Hot_Area_List element with one item element per entry; each Exfc_Name is
        /// relative to the folder of the exfc file being rendered.
        /// </summary>
        [XmlArray("Hot_Area_List"), XmlArrayItem("item")]
        public List<Hot_Area_List> Hot_Area_List
        { get;set; }

        /// <summary>
        /// Throws ArgumentException when Image_Path is null, a path leaves its base folder, the
        /// image cannot be decoded or drawing fails; exceptions from nested renders pass through
        /// after their .bak files are deleted.
        /// </summary>
        protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
        {
            if (Image_Path == null)
            {
                throw new System.ArgumentException("组件属性值异常！");
            }
            // Built by plain concatenation, so any separator must come from JournalPath or
            // Image_Path.
            string ImagePath = JournalPath + Image_Path;
            // Checked before decryption, so no file outside the journal folder is touched.
            if (!IsInsideFolder(JournalPath, ImagePath))
            {
                throw new System.ArgumentException("组件属性值异常！");
            }
            BitmapImage bitmapImage = null;
            EnDecode.ResoDecode(ImagePath, fxxml.EncryptedPluginRes);
            try
            {
                // Reading all bytes first leaves no file handle open, and the re-encode in
                // finally cannot change what the bitmap decodes.
                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = new MemoryStream(File.ReadAllBytes(ImagePath));
                bitmapImage.EndInit();
            }
            catch (System.Exception)
            {
                throw new System.ArgumentException("绘制组件图片失败，请检查图片文件！");
            }
            finally
            {
                EnDecode.ResoEncode(ImagePath, fxxml.EncryptedPluginRes);
            }
            Rect rect = ServiceFun.BoundBox2PixelRect(this.Bound_Box, fxxml.MainDpi);

            // Defaults to the whole image in pixels, so a null Begin_View_Frame shows everything.
            Rect beginViewFrameRect = new Rect(0.0f, 0.0f, bitmapImage.PixelWidth, bitmapImage.PixelHeight);
            if (Begin_View_Frame != null)
            {
                // Strips the first and last characters; "{10,20,300,200}" becomes "10,20,300,200",
                // which RectConverter reads as x, y, width, height.
                string str = Begin_View_Frame.Substring(1, Begin_View_Frame.Length - 2);
                RectConverter rectConvert = new RectConverter();
                beginViewFrameRect = (Rect)rectConvert.ConvertFromString(str);
            }
            { 
                // Recording into its own visual lets the clip, image and nested components share
                // image pixel space and then be transformed once as a whole.
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext tmpContext = visual.RenderOpen())
                {
                    RectangleGeometry rg = new RectangleGeometry();
                    rg.Rect = beginViewFrameRect;
                    tmpContext.PushClip(rg);
                    // The image is placed at the origin at its own pixel size, so view-frame
                    // coordinates address image pixels directly.
                    Rect imageRect = new Rect(0.0f, 0.0f, bitmapImage.PixelWidth, bitmapImage.PixelHeight);
                    try
                    {
                        ImageProcess.DrawImageSource(tmpContext, bitmapImage, imageRect, Stretch.Uniform);
                    }
                    catch (System.Exception)
                    {
                        throw new System.ArgumentException("绘制组件图片失败，请检查图片文件！");
                    }
                    // A missing or empty list just skips the sub-components.
                    if (Hot_Area_List != null && Hot_Area_List.Count != 0)
                    {
                        for (int i = 0; i < Hot_Area_List.Count; i++)
                        {
                            // The folder keeps its trailing backslash: "D:\book\p1.exfc" gives
                            // "D:\book\". With no backslash, LastIndexOf returns -1, the folder is
                            // "", and IsInsideFolder then uses the current directory.
                            string exfcFolder = Exfcfilepath.Substring(0, Exfcfilepath.LastIndexOf("\\") + 1);
                            string subExfcFile = exfcFolder + Hot_Area_List[i].Exfc_Name;
                            if (!IsInsideFolder(exfcFolder, subExfcFile))
                            {
                                throw new System.ArgumentException("组件属性值异常！");
                            }
                            string subExfcFileBak = subExfcFile + ".bak";

                            // The .bak file holds a decrypted copy, or a plain copy when exfc
                            // files are not encrypted.
                            EnDecode.ExfcDecode(subExfcFile, subExfcFileBak, fxxml.EncryptedExfc);

                            FXModel subFx = new FXModel();
                            // Nested components render at 72 DPI with the parent's encryption
                            // flags and plugin path, straight into the clipped image-space
                            // context.
                            subFx.MainDpi = 72;
                            subFx.EncryptedExfc = fxxml.EncryptedExfc;
                            subFx.EncryptedPluginRes = fxxml.EncryptedPluginRes;
                            subFx.EncryptedLogo = fxxml.EncryptedLogo;
                            subFx.AbsolutePluginResPath = fxxml.AbsolutePluginResPath;
                            try
                            {
                                ComponentParser.RenderSingleComponent(tmpContext, subExfcFileBak, null, JournalPath, subFx, HV, true);
                            }
                            finally
                            {
                                // The .bak file is removed even when the nested render throws.
                                File.Delete(subExfcFileBak);
                            } 
                        }
                    }

                    // Removes the clip pushed before the image was drawn.
                    tmpContext.Pop();
                }

                    ScaleTransform scaleTransform = new ScaleTransform();
                    // Uniform fit: a 400x300 target and an 800x400 frame give min(0.5, 0.75) =
                    // 0.5.
                    scaleTransform.ScaleX = Math.Min(rect.Width / beginViewFrameRect.Width, rect.Height / beginViewFrameRect.Height);
                    scaleTransform.ScaleY = scaleTransform.ScaleX;
                    scaleTransform.CenterX = 0.0f;
                    scaleTransform.CenterY = 0.0f;

                    
                    MatrixTransform transformMatrix = new MatrixTransform();
                    Matrix m = default(Matrix);
                    // With target (10,20), frame (200,100) and scale 0.5, the offset is (10-100,
                    // 20-50) = (-90,-30). The frame corner maps to (100,50) + (-90,-30) = (10,20).
                    m.OffsetX = rect.Left - beginViewFrameRect.Left * scaleTransform.ScaleX;    //先偏移再缩放
                    m.OffsetY = rect.Top - beginViewFrameRect.Top * scaleTransform.ScaleY;      //先偏移再缩放
                    transformMatrix.Matrix = m;
                    // The matrix is pushed before the scale, so content is scaled first and then
                    // shifted. The two Pops undo both in reverse order.
                    dc.PushTransform(transformMatrix);
                    dc.PushTransform(scaleTransform);
                    dc.DrawDrawing(visual.Drawing);
                    dc.Pop();
                    dc.Pop();
            }
        }

        /// <summary>
        /// Resolves both paths fully and compares them case-insensitively as a prefix. The trailing
        /// backslash stops base "C:\J" from matching "C:\J2\a". "C:\J\..\x.png" resolves to
        /// "C:\x.png" and is rejected.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder.Replace("/", "\\")).TrimEnd('\\') + "\\";
            return Path.GetFullPath(path.Replace("/", "\\")).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }



    [XmlRoot("Hot_Area_List")]
    public class Hot_Area_List
    {
        public string Exfc_Name { get; set; }
    }

}
