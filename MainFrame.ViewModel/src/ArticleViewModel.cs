/*
 * Carries one article's channel, title, ad flag, title image, note and page list as plain
 * properties that raise no change notification and start unset.
 */
using System.Collections.Generic;
using MainFrame.Foundation;
using MainFrame.Model;

namespace MainFrame.ViewModel
{
    public class ArticleViewModel : BaseViewModel
    {
        public string ArticleChannel { get; set; } 
        public string ArticleTitle { get; set; } 
        public bool IsAds { get; set; } 
        public string TitleImage { get; set; } 
        public string Note { get; set; } 
        public List<PageModel> PageList { get; set; } 


        public ArticleViewModel()
        {
        }
    }
}
