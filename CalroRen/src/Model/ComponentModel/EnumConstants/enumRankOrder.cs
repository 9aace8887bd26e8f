/*
 * Two sort directions, ASCENDING and DESCENDING; ASCENDING is the zero default.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumRankOrder { ASCENDING, DESCENDING  }
}
