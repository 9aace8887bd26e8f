/*
 * Page orientation codes H and V, passed as the HV argument to component rendering.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumPageOrientation { H, V }
}
