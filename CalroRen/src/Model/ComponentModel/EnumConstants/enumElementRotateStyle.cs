/*
 * Two element rotation styles, LOOP and REVERSE; LOOP is the zero default.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumElementRotateStyle
    {
        LOOP,
        REVERSE
    }
}
