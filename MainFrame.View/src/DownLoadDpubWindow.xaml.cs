/*
 * A progress window that a Windows Forms timer polls until the bar is full, then closes itself,
 * while Cancel ends the whole process.
 */
using System;
using System.Windows;

namespace MainFrame.View
{
    /// <summary>
    /// DownLoadDpubWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DownLoadDpubWindow : Window
    {
        System.Windows.Forms.Timer comparevalue = new System.Windows.Forms.Timer();
        public DownLoadDpubWindow()
        {
            InitializeComponent();
            //定时器
            comparevalue.Tick += new EventHandler(readfilesize_Tick);
            comparevalue.Start();  
        }

        private void readfilesize_Tick(object sender, EventArgs e)
        {  
            // The nonzero check keeps a bar still at 0 of 0 from counting as full and closing the
            // window at once.
            if (progressBar1.Maximum==progressBar1.Value && progressBar1.Maximum!=0)
            {
                comparevalue.Stop();
                this.Close();
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            // Exit code 0 ends the whole application, not just this window.
            Environment.Exit(0);
        }

    }
}
