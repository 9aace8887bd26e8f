/*
 * Holds one page's ID, orientation and image-presence flags together with its list of CEBX page
 * models; it carries data only.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Model.GeneralModel
{
    public class IdPageModel
    {
        // 当前页ID
        public int PageID { get; set; }
        // 0 竖版 1 横板
        public int HV { get; set; }
        // 是否存在预览图标识
        public bool HavePreviewImg { get; set; }
        // 是否存在页封面图片标识
        public bool HaveCoverImg { get; set; }
        // 是否存在页标题图片标识
        public bool HaveTitleImg { get; set; }
        //CEBX页列表
        public List<PageModel> CebxPagelist { get; set; }
    }
}
