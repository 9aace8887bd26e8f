/*
 * Plain data holders for a piece of text: its content, font size, RGB color, alignment string and
 * integer position and size, with no behavior of their own.
 */
namespace Model.GeneralModel
{
    public class ExfcTextModel
    {
        public string TextContent { get; set; }
        public int FontSize { get; set; }
        public RGBColor TextColor { get; set; }
        public string TextAlign { get; set; }
        public int TextLeft { get; set; }
        public int TextTop { get; set; }
        public int TextWidth { get; set; }
        public int TextHeight { get; set; }
    }
    /// <summary>
    /// Channels are plain ints, and no range is enforced here.
    /// </summary>
    public class RGBColor
    {
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
    }
}
