/*
 * Two element path styles, LINE or CURVE; LINE is the zero default.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumElementPathStyle
    {
        LINE,
        CURVE
    }
}
