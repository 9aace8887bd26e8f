/*
 * Three object type values, IMAGE, PAGE and INTERACT; IMAGE is zero.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumObjectType { IMAGE, PAGE, INTERACT }
}
