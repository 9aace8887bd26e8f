// Stands in for LineSeries of the WPF Toolkit's System.Windows.Controls.DataVisualization.Toolkit
// assembly, which is not served: reads each item of ItemsSource through the two bindings and draws
// the line through its values, with a marker per point in the DataPointStyle's Background.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class LineSeries : Control
    {
        private const double MarkerRadius = 3.0;

        public LineSeries()
        {
            Points = new PointCollection();
        }

        /// <summary>
        /// A plain property here: setting ItemsSource, or changing its collection, does not redraw
        /// the series, unlike the toolkit's dependency property, which updates the series.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }

        public Binding IndependentValueBinding { get; set; }

        public Binding DependentValueBinding { get; set; }

        public Style DataPointStyle { get; set; }

        /// <summary>
        /// The drawn points, in the series' own coordinates (the series fills the plot area).
        /// </summary>
        public PointCollection Points { get; private set; }

        internal List<KeyValuePair<string, double>> ReadValues()
        {
            List<KeyValuePair<string, double>> values = new List<KeyValuePair<string, double>>();
            if (ItemsSource == null)
            {
                return values;
            }
            foreach (object item in ItemsSource)
            {
                object key = ReadPath(item, IndependentValueBinding);
                object value = ReadPath(item, DependentValueBinding);
                values.Add(new KeyValuePair<string, double>(Convert.ToString(key, CultureInfo.CurrentCulture),
                    Convert.ToDouble(value, CultureInfo.CurrentCulture)));
            }
            return values;
        }

        /// <summary>
        /// Follows only the dotted property path by reflection and ignores the binding's converter,
        /// source and other settings, unlike the toolkit, which evaluates the whole binding.
        /// </summary>
        private static object ReadPath(object item, Binding binding)
        {
            if (binding == null || binding.Path == null || string.IsNullOrEmpty(binding.Path.Path))
            {
                return item;
            }
            object value = item;
            foreach (string name in binding.Path.Path.Split('.'))
            {
                value = value.GetType().GetProperty(name).GetValue(value, null);
            }
            return value;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Points = new PointCollection();
            Chart chart = Parent as Chart;
            if (chart != null && chart.Categories.Count > 0)
            {
                foreach (KeyValuePair<string, double> value in ReadValues())
                {
                    double x = arrangeBounds.Width * (chart.Categories.IndexOf(value.Key) + 0.5) / chart.Categories.Count;
                    double y = arrangeBounds.Height * (chart.Maximum - value.Value) / (chart.Maximum - chart.Minimum);
                    Points.Add(new Point(x, y));
                }
            }
            return arrangeBounds;
        }

        protected override void OnRender(DrawingContext dc)
        {
            DataPoint dataPoint = new DataPoint();
            dataPoint.Style = DataPointStyle;
            Brush brush = dataPoint.Background ?? Brushes.Orange;
            Pen pen = new Pen(brush, 2);
            for (int i = 1; i < Points.Count; i++)
            {
                dc.DrawLine(pen, Points[i - 1], Points[i]);
            }
            foreach (Point point in Points)
            {
                dc.DrawEllipse(brush, new Pen(Brushes.Gray, 1), point, MarkerRadius, MarkerRadius);
            }
        }
    }
}
