/*
 * Holds a 3D component's settings, read under root element Model and tagged 3D. Its page render
 * override is empty, so it draws nothing on the page.
 */
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using System.Windows.Media;

namespace Model.ComponentModel
{
    /// <summary>
    /// 3D组件model类
    /// </summary>
    [ModelName("3D")]
    [System.Xml.Serialization.XmlRoot("Model")]
    public class _3DModel : CommonBaseModel
    {
        public string _3DFilePath { get; set; }

        public string AllowScale { get; set; }

        public string InitAngleDegree { get; set; }

        public string InitScale { get; set; }

        protected override void RenderComponentCore(DrawingContext dc, string Exfcfilepath, enumPageOrientation HV, string JournalPath, FXModel fxxml)
        {
        }
    }
}
