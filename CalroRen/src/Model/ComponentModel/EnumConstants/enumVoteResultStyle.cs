/*
 * Vote results shown as COUNT or RATIO; COUNT is the zero default.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumVoteResultStyle { COUNT, RATIO }
}
