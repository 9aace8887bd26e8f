/*
 * Two orientations, VERTICAL and HORIZONTAL; VERTICAL is the zero default.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumOrientation { VERTICAL, HORIZONTAL }
}
