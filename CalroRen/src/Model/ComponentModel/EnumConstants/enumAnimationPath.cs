/*
 * Six animation directions: from or to the center, and four axis directions.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumAnimationPath
    {
        FROM_CENTER,TO_CENTER,LEFT_TO_RIGHT,RIGHT_TO_LEFT,UP_TO_DOWN,DOWN_TO_UP
    }
}
