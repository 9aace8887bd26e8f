// Stand-in for CustomControls.WeiBo.WeiBoLoginWindow (the Weibo sign-in service of the component
// library, not available): a plain window that says the service is missing; nothing is stored.
using System.Windows;
using System.Windows.Controls;

namespace CustomControls.WeiBo
{
    public class WeiBoLoginWindow : Window
    {
        public WeiBoLoginWindow()
        {
            this.Width = 300;
            this.Height = 120;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public void ShowLogin()
        {
            this.Title = "微博";
            TextBlock textBlock = new TextBlock();
            textBlock.Text = "微博登录服务不可用";
            textBlock.HorizontalAlignment = HorizontalAlignment.Center;
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            this.Content = textBlock;
        }

        public void Logout()
        {
            // No sign-in is kept, so there is nothing to remove.
        }
    }
}
