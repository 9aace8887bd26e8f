/*
 * Names five logo positions: the center and the four corners.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum LogoPos { CENTER, LEFT_UPPER, LEFT_DOWN, RIGHT_UPPER, RIGHT_DOWN }
}
