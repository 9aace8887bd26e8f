using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Model.ComponentModel;
using Model.ComponentModel.EnumConstants;
using Service.PlistParser;

namespace Service
{
    /// <summary>
    /// View model of a statistics chart. Reads the items of Model.Data_Path and lays them out as
    /// columns (Items), pie slices or lines (DisplayingItems). IsContinue stays false when the
    /// model is missing or its data cannot be read.
    /// </summary>
    public class StatGraphVM
    {
        public StatGraphModel Model { get; private set; }

        public double IniWidth { get; private set; }

        public double IniHeight { get; private set; }

        public bool IsContinue { get; private set; }

        /// <summary>
        /// Columns of a HISTOGRAM chart.
        /// </summary>
        public ObservableCollection<ColumnItemVM> Items { get; private set; }

        /// <summary>
        /// PieItemVM for a ROUND chart, LineItemVM for a LINE chart.
        /// </summary>
        public List<StatGraphItemVMBase> DisplayingItems { get; private set; }

        /// <summary>
        /// Without isAbsPath, Data_Path is relative to the folder that holds the component's Page
        /// folder, as the other component resources are.
        /// </summary>
        public StatGraphVM(StatGraphModel model, double h, double w, string cfgFile, bool isAbsPath)
        {
            Model = model;
            IniHeight = h;
            IniWidth = w;
            Items = new ObservableCollection<ColumnItemVM>();
            DisplayingItems = new List<StatGraphItemVMBase>();
            if (model == null)
            {
                return;
            }
            try
            {
                string dataPath = model.Data_Path;
                if (!isAbsPath)
                {
                    dataPath = cfgFile.Substring(0, cfgFile.LastIndexOf("Page") - 5) + dataPath;
                }
                PlistSerializer ser = new PlistSerializer();
                StatGraphDataModel data = (StatGraphDataModel)ser.Deserialize(dataPath, typeof(StatGraphDataModel));
                if (data == null || data.Items == null || data.Items.Count == 0)
                {
                    return;
                }
                switch (model.Style)
                {
                    case enumStatGraphStyle.HISTOGRAM:
                        CreateColumnItems(data.Items);
                        break;
                    case enumStatGraphStyle.ROUND:
                        CreatePieItems(data.Items);
                        break;
                    case enumStatGraphStyle.LINE:
                        CreateLineItems(data.Items);
                        break;
                }
            }
            catch (Exception)
            {
                return;
            }
            IsContinue = true;
        }

        private void CreateColumnItems(List<StatGraphItemModel> items)
        {
            foreach (StatGraphItemModel item in items)
            {
                ColumnItemVM vm = new ColumnItemVM();
                vm.Item = item;
                vm.Parent = this;
                vm.Count = item.Value;
                vm.Color = ToColor(item.ItemColor);
                Items.Add(vm);
            }
            ReCalcItemSize_Column(IniWidth, IniHeight);
        }

        /// <summary>
        /// Slices follow each other clockwise from the top, each sweeping its share of 360 degrees
        /// and of the animation time that Model.Speed sets.
        /// </summary>
        private void CreatePieItems(List<StatGraphItemModel> items)
        {
            double total = items.Sum(i => i.Value);
            TimeSpan duration = AnimationDuration(Model.Speed);
            double startAngle = 0;
            TimeSpan beginTime = TimeSpan.Zero;
            foreach (StatGraphItemModel item in items)
            {
                double share = item.Value / total;
                PieItemVM vm = new PieItemVM();
                vm.Item = item;
                vm.Parent = this;
                vm.ItemName = item.Name;
                vm.ItemValue = item.Value;
                vm.Note = item.Note;
                vm.ItemToolTip = item.Name + ": " + item.Value.ToString(CultureInfo.CurrentCulture) + " (" + share.ToString("P1", CultureInfo.CurrentCulture) + ")";
                vm.ItemStartAngle = startAngle;
                vm.ItemEndAngle = startAngle + 360 * share;
                vm.ItemAniBeginTime = beginTime;
                vm.ItemAniDuration = TimeSpan.FromTicks((long)(duration.Ticks * share));
                vm.ItemBkColor = new SolidColorBrush(ToColor(item.ItemColor));
                startAngle = vm.ItemEndAngle;
                beginTime += vm.ItemAniDuration;
                DisplayingItems.Add(vm);
            }
        }

        private void CreateLineItems(List<StatGraphItemModel> items)
        {
            foreach (StatGraphItemModel item in items)
            {
                LineItemVM vm = new LineItemVM();
                vm.Item = item;
                vm.Parent = this;
                vm.ItemDatas = item.ItemDatas;
                vm.ItemBkColor = new SolidColorBrush(ToColor(item.ItemColor));
                vm.Note = item.Note;
                DisplayingItems.Add(vm);
            }
        }

        /// <summary>
        /// Lays the columns out in a w by h area: one slot per item along the category direction,
        /// the bar taking the middle 60% of its slot and a length proportional to its count, the
        /// largest count filling the area. HORIZONTAL bars grow from the left, VERTICAL ones from
        /// the bottom.
        /// </summary>
        public void ReCalcItemSize_Column(double w, double h)
        {
            double max = Items.Max(i => i.Count);
            for (int i = 0; i < Items.Count; i++)
            {
                ColumnItemVM vm = Items[i];
                double ratio = max > 0 ? Math.Max(vm.Count, 0) / max : 0;
                if (Model.Orientation == enumOrientation.HORIZONTAL)
                {
                    double slot = h / Items.Count;
                    vm.X = 0;
                    vm.Y = slot * i + slot * 0.2;
                    vm.Height = slot * 0.6;
                    vm.Width = w * ratio;
                }
                else
                {
                    double slot = w / Items.Count;
                    vm.X = slot * i + slot * 0.2;
                    vm.Width = slot * 0.6;
                    vm.Height = h * ratio;
                    vm.Y = h - vm.Height;
                }
            }
        }

        private static TimeSpan AnimationDuration(enumAnimationSpeed speed)
        {
            switch (speed)
            {
                case enumAnimationSpeed.VERY_FAST:
                    return TimeSpan.FromSeconds(0.5);
                case enumAnimationSpeed.FAST:
                    return TimeSpan.FromSeconds(1);
                case enumAnimationSpeed.SLOW:
                    return TimeSpan.FromSeconds(3);
                case enumAnimationSpeed.VERY_SLOW:
                    return TimeSpan.FromSeconds(4);
                default:
                    return TimeSpan.FromSeconds(2);
            }
        }

        /// <summary>
        /// ItemColor is a colour as XAML writes it ("#RRGGBB", "#AARRGGBB" or a colour name).
        /// </summary>
        private static Color ToColor(string color)
        {
            return (Color)ColorConverter.ConvertFromString(color);
        }
    }
}
