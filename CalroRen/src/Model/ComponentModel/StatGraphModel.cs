/*
 * Holds a statistics-graph component's settings, read under root element Model and tagged STATS.
 * To render, it asks GetComponentImgformHostWnd for a snapshot image of the graph built from the
 * template file, draws it uniformly into the component's box, and removes the temporary files.
 */
using System;
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using Service;
using System.Windows;
using System.Windows.Media;

namespace Model.ComponentModel
{
    /// <summary>
    /// 统计图组件model类
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Model")]
    [ModelName("STATS")]
    public class StatGraphModel : CommonBaseModel
    {
        public enumStatGraphStyle Style { get; set; }

        public enumAnimationSpeed Speed { get; set; }

        public string Data_Path { get; set; }

        public enumOrientation Orientation { get; set; }

        public string Text_Color { get; set; }

        public bool Text_Animation { get; set; }

        public string _3D { get; set; }

        protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
        {
            // GetTempFileName creates an empty .tmp file. The .jpg name derived from it is a
            // separate file, so both have to be deleted.
            string tempfile = System.IO.Path.GetTempFileName();
            string tempimgpath = System.IO.Path.ChangeExtension(tempfile, ".jpg");
            Rect boundboxrect = ServiceFun.BoundBox2PixelRect(this.Bound_Box, fxxml.MainDpi);
            // The snapshot is requested at 8 px wider and 34 px taller than the box, and
            // Stretch.Uniform then fits it back into the box.
            GetComponentImgformHostWnd.GenerateExtendedFunctionStaticEffectImage(tempimgpath, (int)boundboxrect.Width + 8, (int)boundboxrect.Height + 34, Exfcfilepath, "STATS", fxxml.AbsolutePluginResPath);
            try
            {
                ImageProcess.DrawImageFile(dc, tempimgpath, boundboxrect, Stretch.Uniform);
            }
            catch (System.Exception)
            {
                // Any draw error becomes an ArgumentException.
                throw new ArgumentException("绘图图表失败!");
            }
            finally
            {
                // Runs in finally so the temporary image and the .tmp file behind its name are
                // removed even when drawing fails.
                System.IO.File.Delete(tempimgpath);
                System.IO.File.Delete(tempfile);
            }
        }
    }
}
