namespace touchvg.WPF.Common
{
    /// <summary>
    /// 有效类型选项
    /// </summary>
    public enum WPFTouchvgTypeOptions
    {
        /// <summary>
        /// 批注
        /// </summary>
        Endorse
    }
}
