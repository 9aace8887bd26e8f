using System.Net;

namespace MainFrame.Service
{
    public class DownLoadDpub
    {
        /// <summary>
        /// The size in bytes the server gives for the file at url (-1 when it gives none).
        /// </summary>
        public static double GetUrlFileSize(string url)
        {
            WebRequest request = WebRequest.Create(url);
            request.Method = "HEAD";
            using (WebResponse response = request.GetResponse())
            {
                return response.ContentLength;
            }
        }

        /// <summary>
        /// Downloads url into file and returns when the download is complete.
        /// </summary>
        public static void DownLoaddpub(string url, string file)
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, file);
            }
        }
    }
}
