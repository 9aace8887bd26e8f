// Stand-in for touchvg.view.WPFViewHelper, the helper of the touchvg drawing core's WPF view (not
// available here): the shapes are kept as the drawing's text, read from and written to .vg files;
// the pen and command settings are stored as given.
using System;
using System.IO;
using System.Windows.Media;

namespace touchvg.view
{
    public class WPFViewHelper : IDisposable
    {
        private WPFGraphView _view;

        public WPFViewHelper(WPFGraphView view)
        {
            _view = view;
            Content = string.Empty;
        }

        public string Content { get; set; }

        public string Command { get; set; }

        public int LineStyle { get; set; }

        public Color LineColor { get; set; }

        public int LineAlpha { get; set; }

        public float LineWidth { get; set; }

        public bool ContextEditing { get; set; }

        public bool Load(string vgFile)
        {
            if (!File.Exists(vgFile))
                return false;
            Content = File.ReadAllText(vgFile);
            return true;
        }

        public bool Save(string vgFile)
        {
            File.WriteAllText(vgFile, Content ?? string.Empty);
            return true;
        }

        public void Dispose()
        {
            _view = null;
        }
    }
}
