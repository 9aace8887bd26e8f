/*
 * Carries settings read from a "Model" XML element, with no logic.
 */
namespace Model.GeneralModel
{
    [System.Xml.Serialization.XmlRootAttribute("Model")]
    public class MainModel
    {
        public int MagPage { get; set; }
        public enumPageCotentType PageCotentType { get; set; }
        public string VerticalViewSize { get; set; }
        public string HorizontalViewSize { get; set; }
        public int Resolution { get; set; }
        public int PageDirection { get; set; }
        public string DocBaseLoc { get; set; }
        public string DocInfoName { get; set; }
        public string PageBaseLoc { get; set; }
        public string PageInfoName { get; set; }
        public string AdBaseLoc { get; set; }
        public string AdPageInfoName { get; set; }
        public string PluginResBaseLoc { get; set; }

        /// <summary>
        /// The enum is nested, so other code names it MainModel.enumPageCotentType. JPG is fixed at
        /// 0 and PDF at 1, so an int cast maps to these values.
        /// </summary>
        public enum enumPageCotentType
        {
            JPG = 0,
            PDF = 1
        }
    }
}
