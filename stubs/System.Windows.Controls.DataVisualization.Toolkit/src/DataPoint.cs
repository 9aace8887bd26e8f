// Stands in for DataPoint of the WPF Toolkit's System.Windows.Controls.DataVisualization.Toolkit
// assembly, which is not served: the target type of LineSeries.DataPointStyle, whose Background
// colours the series.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class DataPoint : Control
    {
    }
}
