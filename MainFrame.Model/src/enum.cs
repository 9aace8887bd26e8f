namespace MainFrame.Model
{
    public enum EnumDirection
    {
        Horizontal,//水平
        Vertical,//垂直
        BOTH //水平和垂直
    }

    //整版文件数据xml根节点方向
    public enum EnumPageMainDirection
    {
        /// <summary>
        /// 纵向
        /// </summary>
        PORTRAIT,
        /// <summary>
        /// 横向
        /// </summary>
        LANDSCAPE
    }
}
