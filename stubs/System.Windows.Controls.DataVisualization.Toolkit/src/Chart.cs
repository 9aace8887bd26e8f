// Stands in for Chart of the WPF Toolkit's System.Windows.Controls.DataVisualization.Toolkit
// assembly, which is not served: a plot area with a category axis (the independent values in
// order of appearance) and a value axis, on which every LineSeries in Series draws its line.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// Derives from Panel and lays out only LineSeries children, unlike the toolkit's Chart, which
    /// is a Control with a title and legend and whose Series collection holds any ISeries.
    /// </summary>
    public class Chart : Panel
    {
        private static readonly Thickness PlotMargin = new Thickness(26, 8, 8, 20);
        private readonly ObservableCollection<LineSeries> series = new ObservableCollection<LineSeries>();
        private readonly List<string> categories = new List<string>();
        private double minimum;
        private double maximum;

        public Chart()
        {
            series.CollectionChanged += OnSeriesChanged;
        }

        public Collection<LineSeries> Series
        {
            get { return series; }
        }

        internal IList<string> Categories
        {
            get { return categories; }
        }

        internal double Minimum
        {
            get { return minimum; }
        }

        internal double Maximum
        {
            get { return maximum; }
        }

        private void OnSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (LineSeries s in e.OldItems)
                {
                    Children.Remove(s);
                }
            }
            if (e.NewItems != null)
            {
                foreach (LineSeries s in e.NewItems)
                {
                    Children.Add(s);
                }
            }
            InvalidateMeasure();
            InvalidateVisual();
        }

        /// <summary>
        /// Collects the categories and the value range of all series; the value axis always holds 0.
        /// </summary>
        private void UpdateAxes()
        {
            categories.Clear();
            minimum = 0;
            maximum = 0;
            foreach (LineSeries s in series)
            {
                foreach (KeyValuePair<string, double> value in s.ReadValues())
                {
                    if (!categories.Contains(value.Key))
                    {
                        categories.Add(value.Key);
                    }
                    minimum = Math.Min(minimum, value.Value);
                    maximum = Math.Max(maximum, value.Value);
                }
            }
            if (maximum == minimum)
            {
                maximum = minimum + 1;
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            UpdateAxes();
            foreach (UIElement child in Children)
            {
                child.Measure(availableSize);
            }
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Rect plot = PlotRect(finalSize);
            foreach (UIElement child in Children)
            {
                // The axes may have changed with another series: each series redraws its points.
                child.InvalidateVisual();
                child.Arrange(plot);
            }
            return finalSize;
        }

        private static Rect PlotRect(Size size)
        {
            return new Rect(PlotMargin.Left, PlotMargin.Top,
                Math.Max(0, size.Width - PlotMargin.Left - PlotMargin.Right),
                Math.Max(0, size.Height - PlotMargin.Top - PlotMargin.Bottom));
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            Rect plot = PlotRect(RenderSize);
            Pen axisPen = new Pen(Brushes.Gray, 1);
            dc.DrawLine(axisPen, plot.TopLeft, plot.BottomLeft);
            dc.DrawLine(axisPen, plot.BottomLeft, plot.BottomRight);
            double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            Typeface typeface = new Typeface("Segoe UI");
            // The value axis always gets five evenly spaced ticks from minimum to maximum, where
            // the toolkit's linear axis picks its own interval.
            for (int i = 0; i <= 4; i++)
            {
                double value = minimum + (maximum - minimum) * i / 4;
                double y = plot.Bottom - plot.Height * i / 4;
                dc.DrawLine(axisPen, new Point(plot.Left - 3, y), new Point(plot.Left, y));
                FormattedText text = new FormattedText(value.ToString("0.##", CultureInfo.CurrentCulture), CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, typeface, 9, Brushes.Black, pixelsPerDip);
                dc.DrawText(text, new Point(plot.Left - 4 - text.Width, y - text.Height / 2));
            }
            for (int i = 0; i < categories.Count; i++)
            {
                double x = plot.Left + plot.Width * (i + 0.5) / categories.Count;
                FormattedText text = new FormattedText(categories[i], CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, typeface, 9, Brushes.Black, pixelsPerDip);
                dc.DrawText(text, new Point(x - text.Width / 2, plot.Bottom + 3));
            }
        }
    }
}
