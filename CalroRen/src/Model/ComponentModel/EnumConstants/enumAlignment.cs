/*
 * Three alignment choices, LEFT, CENTER and RIGHT; LEFT is the zero default.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumAlignment { LEFT, CENTER, RIGHT }
}
