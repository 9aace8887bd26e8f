/*
 * Tests the viewer's services against the sample package. XMLParser must read the package files
 * into the viewer models and give null for a missing file. Helper must read a COPYDATASTRUCT in
 * two calls, first for the length and then for the bytes. DownLoadDpub must fetch a zipped copy of
 * the package from a local HttpListener, and FastZip must unpack it intact.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using MainFrame.Model;
using MainFrame.Service;
using Xunit;

namespace Tests
{
    public class ViewerServiceTests
    {
        static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        static readonly string Pack = Path.Combine(Data, "Sample");

        /// <summary>
        /// Mirrors the Win32 COPYDATASTRUCT layout that Helper reads through the pointer; the
        /// sequential layout and the field order matter, and dwData stays zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct CopyData
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [Fact]
        public void XmlParserReadsThePackageIntoTheViewerModels()
        {
            string journal = Path.Combine(Pack, "JournalData");
            MainModel main = (MainModel)XMLParser.GenerateMainModel(Path.Combine(Pack, "Main.xml"));
            Assert.Equal(MainModel.enumPageCotentType.JPG, main.PageCotentType);
            Assert.Equal("2", main.PageDirection);

            // The path is built from DocBaseLoc and DocInfoName of the Main.xml read just above,
            // so this step depends on that model.
            StructInfoModel info = (StructInfoModel)XMLParser.GenerateStructInfoModel(Path.Combine(journal, main.DocBaseLoc, main.DocInfoName));
            Assert.Equal(EnumPageMainDirection.LANDSCAPE, info.PageMainDirection);
            // IsAd stays a string, "false" or "true", and is not turned into a bool.
            Assert.Equal(new[] { "false", "true" }, info.ArticleList.Select(a => a.IsAd));
            Assert.Equal("1 2", info.BGMusicList[0].PageNumRange);
            Assert.True(info.BGMusicList[0].PlayLoop);

            PageInfoModel page = (PageInfoModel)XMLParser.GeneratePageInfoModel(Path.Combine(journal, main.PageBaseLoc, main.PageInfoName));
            // PagePathName comes back null, and the # placeholders in the path patterns are left
            // unexpanded.
            Assert.Null(page.PagePathName);
            Assert.Equal("Page_#/Page_#.xml", page.PageXMLPathName);
            AdInfoModel ad = (AdInfoModel)XMLParser.GenerateAdInfoModel(Path.Combine(journal, main.AdBaseLoc, main.AdPageInfoName));
            Assert.Equal("Page_#/Page_#.jpg", ad.AdImagePathName);
            FXModel fx = (FXModel)XMLParser.GenerateFxModel(Path.Combine(Pack, "FX.XML"));
            Assert.Equal("feixiang", fx.AppName);
            Assert.True(fx.EncryptedLogo && !fx.EncryptedExfc);
        }

        [Fact]
        public void XmlParserGivesNullForAMissingPackageFile()
        {
            Assert.Null(XMLParser.GenerateStructInfoModel(Path.Combine(Pack, "JournalData", "StructInfo", "None.xml")));
        }

        [Fact]
        public void CopyDataGivesTheLengthFirstThenThePayload()
        {
            // UTF-16 text: these 13 characters give 26 bytes, which becomes cbData.
            byte[] payload = Encoding.Unicode.GetBytes(@"D:\mag\a.magH");
            IntPtr data = Marshal.AllocHGlobal(payload.Length);
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CopyData)));
            try
            {
                Marshal.Copy(payload, 0, data, payload.Length);
                Marshal.StructureToPtr(new CopyData { cbData = payload.Length, lpData = data }, lParam, false);
                uint length = 0;
                // A first call with a null buffer only reports the needed size through length and
                // returns zero or less; a second call with a buffer of that size copies the bytes
                // and returns 0.
                Assert.True(Helper.GetDataFromCOPYDATASTRUCT(lParam, null, ref length) <= 0);
                Assert.Equal((uint)payload.Length, length);
                byte[] buffer = new byte[length];
                Assert.Equal(0, Helper.GetDataFromCOPYDATASTRUCT(lParam, buffer, ref length));
                Assert.Equal(@"D:\mag\a.magH", Encoding.Unicode.GetString(buffer));
            }
            finally
            {
                Marshal.FreeHGlobal(data);
                Marshal.FreeHGlobal(lParam);
            }
        }

        [Fact]
        public void DownLoadDpubFetchesAPackageThatFastZipUnpacks()
        {
            // A random temporary folder, removed with everything in it in the finally block.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string served = Path.Combine(dir, "served.dpub");
            new FastZip().CreateZip(served, Pack, true, "");
            byte[] body = File.ReadAllBytes(served);

            // Binding to port 0 lets the OS pick a free port; the probe stops at once so that
            // HttpListener can take the port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Thread server = new Thread(() =>
            {
                // The thread serves two requests, the size query and the download, and then ends.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    // ContentLength64 is set for every request, so a HEAD request reports the size
                    // without a body.
                    context.Response.ContentLength64 = body.Length;
                    if (context.Request.HttpMethod != "HEAD")
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            server.Start();
            try
            {
                // The size reported must equal the zip's byte count.
                Assert.Equal(body.Length, DownLoadDpub.GetUrlFileSize(url + "a.dpub"));
                string dpub = Path.Combine(dir, "a.dpub");
                string unzip = Path.Combine(dir, "a");
                DownLoadDpub.DownLoaddpub(url + "a.dpub", dpub);
                Directory.CreateDirectory(unzip);
                new FastZip().ExtractZip(dpub, unzip, "");
                // Matching bytes of Main.xml show that the download arrived whole and unpacks.
                Assert.Equal(File.ReadAllBytes(Path.Combine(Pack, "Main.xml")), File.ReadAllBytes(Path.Combine(unzip, "Main.xml")));
            }
            finally
            {
                listener.Close();
                Directory.Delete(dir, true);
            }
        }
    }
}
