/*
 * Abstract base for components read from a "Model" XML element. Each subclass draws its own
 * content in RenderComponentCore. RenderComponent wraps that call and, when Logo_Loc is set,
 * passes the same drawing context to a LogoModel. The layout fields here, such as Bound_Box, are
 * read by the subclasses and by the logo renderer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CalroRen.Service;
using Model.GeneralModel;
using System.Windows;
using Model.ComponentModel.EnumConstants;
using Service;

namespace Model.ComponentModel
{
    [XmlRootAttribute("Model")]
    public abstract class CommonBaseModel
    {
        public string Function_Type { get; set; }
        public int ID { get; set; }
        public string Bound_Box { get; set; }
        public string Border { get; set; }
        public float Border_Width { get; set; }
        public string Border_Color { get; set; }
        public string Logo_Loc { get; set; }
        public LogoPos Logo_Pos { get; set; }
        public float Logo_Scale { get; set; }

        [XmlArrayItemAttribute("item")]
        [XmlArray("Animation_Array")]
        public List<ImageModel> Animation_Array { get; set; }

        /// <summary>
        /// Frees a GDI bitmap handle from Bitmap.GetHbitmap once CreateBitmapSourceFromHBitmap has
        /// copied it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        protected static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Called from RenderComponent, which adds the logo pass after it.
        /// </summary>
        protected abstract void RenderComponentCore(System.Windows.Media.DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, String JournalPath, FXModel fxxml);
        public void RenderComponent(System.Windows.Media.DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, String JournalPath, FXModel fxxml)
        {
            RenderComponentCore(dc, Exfcfilepath, HV, JournalPath, fxxml);
            // The logo is drawn after the component content so it sits on top rather than being
            // covered.
            if (Logo_Loc != null)
            {
                LogoModel lm = new LogoModel();
                lm.RenderLogo(dc, Exfcfilepath, this, JournalPath, fxxml);
            }
        }
    }
}
