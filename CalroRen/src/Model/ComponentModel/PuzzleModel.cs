/*
 * Draws a puzzle component as a single still image: the poster image when one is set, otherwise
 * the first image in the list. The resource path is resolved against the journal path, and the
 * file is decoded in place before drawing and encoded again in a finally block. The image is
 * fitted into the component's bounding box, converted to pixels at the journal's main DPI.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Service;
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Drawing.Imaging;

namespace Model.ComponentModel
{
    //谜题组件
    [ModelName("PUZZLE")]
    [XmlRoot("Model")]
    public class PuzzleModel : CommonBaseModel
    {
        // poster图片Loc，优先级高。
        public string Poster_Loc { get; set; }
        //图片Loc，为相对路径
        [XmlArray("Puzzle_Image_List"), XmlArrayItem("item")]
        public List<Puzzle_Image_List> Puzzle_Image_List { get; set; }
        // 谜题排行榜参数信息
        public Rank Rank_Param { get; set; }
        /// <summary>
        /// 绘制谜题组件
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="Exfcfilepath"></param>
        /// <param name="HV"></param>
        /// <param name="JournalPath"></param>
        /// <param name="fxxml"></param>
		protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
        {
            // An empty image list fails here even when a poster is set.
            if (Puzzle_Image_List.Count == 0)
                throw new ArgumentException("组件属性值异常！");//如果组件属性值不存在，抛出异常

            // 统一使用Poster图片作为缩略图。
            string FileLoc = null;
            if (Poster_Loc != null)
                FileLoc = Poster_Loc;
            else
                FileLoc = Puzzle_Image_List[0].Image_Loc;

            // Resolved with the helper on ClickPlayModel, which that component uses as well.
            FileLoc = ClickPlayModel.ResolveResourcePath(JournalPath, FileLoc);

            Rect rect = ServiceFun.BoundBox2PixelRect(Bound_Box, fxxml.MainDpi);//计算boundbox


            //先对加密资源解密
            EnDecode.ResoDecode(FileLoc, fxxml.EncryptedPluginRes);

            try
            {
                // A uniform stretch keeps the image's aspect ratio inside rect and leaves empty
                // bands when the proportions differ.
                ImageProcess.DrawImageFile(dc, FileLoc, rect, Stretch.Uniform); //绘制图片
            }
            catch (System.Exception ex)
            {
                // The original error is replaced by a fixed message; the finally block still
                // re-encodes the file.
                throw new ArgumentException("绘制组件图片失败，请检查图片文件！");
            }
            finally
            {
                //最后再把明文资源变回加密资源
                EnDecode.ResoEncode(FileLoc, fxxml.EncryptedPluginRes);
            }

        }



    }
    [XmlRoot("Puzzle_Image_List")]
    public class Puzzle_Image_List
    {
        /// <summary>
        /// A relative location, resolved against the journal path when the component is drawn.
        /// </summary>
        public string Image_Loc { get; set; }

        public int Puzzle_Num { get; set; }

    }
    public class Rank
    {
        public int Rank_Num { get; set; }
        public enumRankOrder Rank_Order { get; set; }
        public string Rank_Dead_Line { get; set; }
    }

}
