// Stand-in for CustomControls.Quiz.QuizView (the HTML quiz component of the component library,
// not available): shows the quiz's start page in a web browser control.
using System;
using System.Windows;
using System.Windows.Controls;

namespace CustomControls.Quiz
{
    public class QuizView : FrameworkElement
    {
        private readonly string indexPath;

        public QuizView(string indexPath)
        {
            this.indexPath = indexPath;
        }

        public object GetContent()
        {
            WebBrowser browser = new WebBrowser();
            browser.Navigate(new Uri(this.indexPath));
            return browser;
        }
    }
}
