namespace Model.GeneralModel
{
    /// <summary>
    /// Plain settings holder with no logic. Left and Top are whole-pixel positions, and Zujiantimes
    /// is a scaling factor.
    /// </summary>
    public class ExfcImagesModel
    {
        /// <summary>
        /// 对应模板中的FrontImagePath属性
        /// </summary>
        public string Frontimagepath { get; set; }

        /// <summary>
        /// 前踢点生成比例
        /// </summary>
        public double Zujiantimes { get; set; }

        /// <summary>
        /// 期刊前踢点放置位置x坐标
        /// </summary>
        public int Left { get; set; }

        /// <summary>
        /// 期刊前踢点放置位置y坐标
        /// </summary>
        public int Top { get; set; }
    }
}
