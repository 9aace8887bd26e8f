// Stand-in for touchvg.view.WPFGraphView, the WPF view of the touchvg drawing core (a renderer,
// not available here): it keeps the canvas it draws on and lets it go on Dispose.
using System;
using System.Windows.Controls;

namespace touchvg.view
{
    public class WPFGraphView : IDisposable
    {
        private Canvas _canvas;

        public WPFGraphView(Canvas canvas)
        {
            _canvas = canvas;
        }

        public void Dispose()
        {
            _canvas = null;
        }
    }
}
