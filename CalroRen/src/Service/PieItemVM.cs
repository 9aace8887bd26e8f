/*
 * View-model for one pie slice: its name, value, note, tooltip, start and end angles, animation
 * timing and fill brush, all held as plain settable properties.
 */
using System;
using System.Windows.Media;


namespace Service
{
    public class PieItemVM : StatGraphItemVMBase
    {
        public String ItemName { get; set; }

        public Double ItemValue { get; set; }

        public String Note { get; set; }

        public String ItemToolTip { get; set; }

        public double ItemStartAngle { get; set; }

        public double ItemEndAngle { get; set; }

        public TimeSpan ItemAniDuration { get; set; }

        public TimeSpan ItemAniBeginTime { get; set; }

        public SolidColorBrush ItemBkColor { get; set; }
    }
}
