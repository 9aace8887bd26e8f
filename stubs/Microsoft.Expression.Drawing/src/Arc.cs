// Stands in for Microsoft.Expression.Shapes.Arc of the Microsoft.Expression.Drawing assembly:
// a pie wedge from StartAngle to EndAngle (degrees, 0 at the top, clockwise) filling the
// element's size.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Expression.Shapes
{
    /// <summary>
    /// Builds its geometry from the centre of RenderSize, giving a full ellipse when the sweep is
    /// 360 degrees or more and nothing at zero sweep or zero size; unlike the library's Arc, it has
    /// no ArcThickness or ArcThicknessUnit properties, so it cannot draw a ring band.
    /// </summary>
    public class Arc : Shape
    {
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register(
            "StartAngle", typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register(
            "EndAngle", typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(90.0, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender));

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The wedge takes whatever room it is given.
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            base.ArrangeOverride(finalSize);
            return finalSize;
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double sweep = EndAngle - StartAngle;
                Size size = RenderSize;
                if (sweep == 0 || size.Width <= 0 || size.Height <= 0)
                {
                    return Geometry.Empty;
                }
                Point center = new Point(size.Width / 2, size.Height / 2);
                if (Math.Abs(sweep) >= 360)
                {
                    return new EllipseGeometry(center, center.X, center.Y);
                }
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    ctx.BeginFigure(center, true, true);
                    ctx.LineTo(PointAt(center, StartAngle), true, false);
                    ctx.ArcTo(PointAt(center, EndAngle), new Size(center.X, center.Y), 0,
                        Math.Abs(sweep) > 180, sweep > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true, false);
                }
                geometry.Freeze();
                return geometry;
            }
        }

        private static Point PointAt(Point center, double angle)
        {
            double rad = angle * Math.PI / 180;
            return new Point(center.X + center.X * Math.Sin(rad), center.Y - center.Y * Math.Cos(rad));
        }
    }
}
