using System.Windows;

namespace Model.GeneralModel
{
    /// <summary>
    /// One page of the package in one orientation, with the images the INI file asks for it.
    /// TitleImgRect is in page pixels at scale 1.0.
    /// </summary>
    public class CebxPageModel
    {
        public PageModel Pagemodel { get; set; }
        public bool HavePreviewImg { get; set; }
        public bool HaveCoverImg { get; set; }
        public bool HaveThumbImg { get; set; }
        public bool HaveTitleImg { get; set; }
        public Rect TitleImgRect { get; set; }
    }
}
