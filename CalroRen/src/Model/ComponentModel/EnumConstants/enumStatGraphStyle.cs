/*
 * Three statistics graph styles, HISTOGRAM, ROUND and LINE; HISTOGRAM is zero.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumStatGraphStyle
    {
        HISTOGRAM,
        ROUND,
        LINE
    }
}
