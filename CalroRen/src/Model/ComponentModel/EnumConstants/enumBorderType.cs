/*
 * Border choice, NONE or SOLID; NONE is the zero default.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumBorderType { NONE, SOLID }
}
