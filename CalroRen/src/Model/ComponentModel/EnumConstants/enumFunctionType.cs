/*
 * Fourteen function type codes; _360VW begins with an underscore because identifiers cannot start
 * with digits.
 */
namespace Model.ComponentModel.EnumConstants
{
    public enum enumFunctionType
    {
        PANOR, VIDEO, AUDIO, PANIM, SLIDE, _360VW, IMCMP, LABEL, HYLNK, ICOAN, STATS, MAGICPIC, PUZZLE, VOTING
    }
}
