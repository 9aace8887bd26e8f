// Stand-in for CustomControls.Hylnk.HylnkView (the hyperlink component of the component library,
// not available): shows the link's page in a web browser control.
using System;
using System.Windows;
using System.Windows.Controls;

namespace CustomControls.Hylnk
{
    public class HylnkView : FrameworkElement
    {
        private readonly string url;

        public HylnkView(string url)
        {
            this.url = url;
        }

        public object GetContent
        {
            get
            {
                WebBrowser browser = new WebBrowser();
                browser.Navigate(new Uri(this.url));
                return browser;
            }
        }
    }
}
