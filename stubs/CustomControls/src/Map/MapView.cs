// Stand-in for CustomControls.Map.MapView (the map component of the component library, an
// online map engine, not available): shows the map's annotation and centre as text.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CustomControls.Map
{
    public class MapView : FrameworkElement
    {
        private readonly string text;

        public MapView(string annotationText, double centerLatitude, double centerLongitude, double regionSizeInKM)
        {
            this.text = annotationText + "\n" + centerLatitude + ", " + centerLongitude + " (" + regionSizeInKM + " km)";
        }

        public object GetContent(double width, double height)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.Text = this.text;
            textBlock.HorizontalAlignment = HorizontalAlignment.Center;
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            Border border = new Border();
            border.Width = width;
            border.Height = height;
            border.Background = Brushes.White;
            border.Child = textBlock;
            return border;
        }
    }
}
