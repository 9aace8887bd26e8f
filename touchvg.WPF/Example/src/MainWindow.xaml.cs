using System;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace TouchvgExample
{
    /// <summary>
    /// Places the drawing control over a page, loads the drawing from a .vg file (the first argument,
    /// else sample.vg beside the program) and saves it there when the window closes.
    /// </summary>
    public partial class MainWindow : Window
    {
        private string vgFile;

        public MainWindow()
        {
            InitializeComponent();
            string[] args = Environment.GetCommandLineArgs();
            vgFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.vg");
            vgControl.OnWPFTouchvgCloseHandler += Close;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The control's template is applied by now, so its view helper exists.
            vgControl.LoadVGFile(vgFile);
            vgText.Text = vgControl.VGData;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            vgControl.SaveVGFile(vgFile);
        }
    }
}
