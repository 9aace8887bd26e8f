using System;
using System.Collections.Generic;
using System.Windows.Media;
using Model.ComponentModel;

namespace Service
{
    /// <summary>
    /// One line of a LINE chart: its points (DataKey, DataVal), colour and tooltip note.
    /// </summary>
    public class LineItemVM : StatGraphItemVMBase
    {
        public List<ItemData> ItemDatas { get; set; }

        public SolidColorBrush ItemBkColor { get; set; }

        public String Note { get; set; }
    }
}
