/*
 * Interaction styles NONE, DISPERSE and GATHER; NONE is the zero default.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumInteractionStyle
    {
        NONE,
        DISPERSE,
        GATHER
    }
}
