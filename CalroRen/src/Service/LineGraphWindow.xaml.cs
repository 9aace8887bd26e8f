/*
 * Builds a line chart from a StatGraphVM, with one LineSeries per displayed item, bound to each
 * data entry's DataKey and DataVal, coloured with the item's brush and carrying its note as a
 * tooltip. Hovering a series adds a half-transparent filled polygon under its line to _RootGrid,
 * and leaving removes the first Polygon found there. On resize, _RootGrid keeps the
 * width-to-height ratio copied by InitData.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.DataVisualization.Charting;


namespace Service
{
    public partial class LineGraphWindow : UserControl
    {

        public double IniHeight { get; set; }
        public double IniWidth { get; set; }

        public LineGraphWindow()
        {
            InitializeComponent();
        }

        public void InitData(StatGraphVM statGraphVM)
        {
            IniWidth = statGraphVM.IniWidth;
            IniHeight = statGraphVM.IniHeight;

            foreach (LineItemVM item in statGraphVM.DisplayingItems)
            {
                LineSeries lineSeries = new LineSeries();
                lineSeries.ItemsSource = item.ItemDatas;
                lineSeries.IndependentValueBinding = new Binding("DataKey");
                lineSeries.DependentValueBinding = new Binding("DataVal");

                Style dataPointStyle = new Style(typeof(DataPoint));

                SolidColorBrush bkColor = item.ItemBkColor;

                Setter backgroundSetter = new Setter(DataPoint.BackgroundProperty, bkColor);
                dataPointStyle.Setters.Add(backgroundSetter);
                lineSeries.DataPointStyle = dataPointStyle;

                ToolTip tip = new ToolTip();
                tip.Content = item.Note;
                lineSeries.ToolTip = tip;

                // The brush is kept in Tag so MouseEnter_InLine can reuse it as the polygon fill.
                lineSeries.Tag = bkColor;

                lineSeries.MouseEnter += new MouseEventHandler(MouseEnter_InLine);
                lineSeries.MouseLeave += new MouseEventHandler(MouseLeave_InLine);
                
                LineChart.Series.Add(lineSeries);
            }
        }

        private void MouseEnter_InLine(object sender, MouseEventArgs e)
        {
            LineSeries target = sender as LineSeries;
            Polygon polygon = new Polygon();
            polygon.Stroke = System.Windows.Media.Brushes.Black;
            polygon.Fill = (SolidColorBrush)target.Tag;
            polygon.Opacity = 0.5;
            polygon.StrokeThickness = 0;
            polygon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            polygon.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            // These fixed offsets shift every series point before it is placed on _RootGrid.
            double adjustX = 26.0;
            double adjustY = -4.0;

            PointCollection polygonPoints = new PointCollection();
            foreach (Point point in target.Points)
            {
                polygonPoints.Add(new Point(point.X + adjustX, point.Y + adjustY));
            }

            // Both corners sit at the series height plus 4, below the line, so the polygon closes
            // under it; series points at x 10 and 50 give corners at x 36 and 76.
            Point startingPoint = new Point(target.Points[0].X + adjustX, target.ActualHeight - adjustY);
            Point EndPoint = new Point(target.Points[target.Points.Count-1].X + adjustX, target.ActualHeight - adjustY);

            polygonPoints.Insert(0, startingPoint);
            polygonPoints.Add(EndPoint);  
            polygon.Points = polygonPoints;

            _RootGrid.Children.Add(polygon);
        }

        private void MouseLeave_InLine(object sender, MouseEventArgs e)
        {
            foreach (var item in _RootGrid.Children)
            {
                if (item.GetType() == typeof(Polygon))
                {
                    // Only the first Polygon is removed, and the break stops the enumeration right
                    // after the collection changes.
                    _RootGrid.Children.Remove((Polygon)item);
                    break;
                }
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double nowWidth = this.ActualWidth;
            double nowHeight = this.ActualHeight;

            double ratio = IniWidth / IniHeight;

            // With an initial 400x200 (ratio 2) and a current 300x200, 200*2=400 > 300, so the
            // grid becomes 300 wide and 150 high.
            if (nowHeight * ratio > nowWidth)
            {
                _RootGrid.Width = nowWidth;
                _RootGrid.Height = nowWidth / ratio;
            }
            else
            {
                _RootGrid.Height = nowHeight;
                _RootGrid.Width = nowHeight * ratio;
            }
         }

    }
}
