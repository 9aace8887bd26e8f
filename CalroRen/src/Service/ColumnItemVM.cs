using System.Windows.Media;

namespace Service
{
    /// <summary>
    /// One column of a HISTOGRAM chart. StatGraphVM.ReCalcItemSize_Column sets its place and size,
    /// which the column templates bind to.
    /// </summary>
    public class ColumnItemVM : StatGraphItemVMBase
    {
        private double x;
        private double y;
        private double width;
        private double height;

        public double Count { get; set; }

        public Color Color { get; set; }

        public double X
        {
            get { return x; }
            set { x = value; NotifyPropertyChanged("X"); }
        }

        public double Y
        {
            get { return y; }
            set { y = value; NotifyPropertyChanged("Y"); }
        }

        public double Width
        {
            get { return width; }
            set { width = value; NotifyPropertyChanged("Width"); }
        }

        public double Height
        {
            get { return height; }
            set { height = value; NotifyPropertyChanged("Height"); }
        }
    }
}
