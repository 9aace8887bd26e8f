/*
 * Five animation speed levels; NORMAL comes first, so it is the default value 0.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumAnimationSpeed
    {
        NORMAL,
        VERY_FAST,
        FAST,
        SLOW,
        VERY_SLOW
    }
}
