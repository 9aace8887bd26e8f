/*
 * Describes an HTML5 quiz component and renders a snapshot of its start page onto a page. When the
 * resolved Index_Loc is a directory, every media file under it is decoded first, and the same
 * files are encoded again in a finally block after drawing. The start page is turned into a file
 * URI and rendered to a GDI bitmap by SaveWebImage.GetQuizHtmlImage at the pixel size of the bound
 * box. That bitmap is converted to a WPF BitmapSource and drawn uniformly scaled. Bad or missing
 * input ends in exceptions whose message says the quiz package does not exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.IO;
using Service;
using System.Windows.Interop;
using System.Drawing;
using Model.GeneralModel;

namespace Model.ComponentModel
{
    [ModelName( "QUIZ" )]
    [XmlRoot( "Model" )]
    public class QuizModel : CommonBaseModel
    {
        /// <summary>
        /// Extensions are lower-cased before comparison, so .JPG or .Mp4 match as well.
        /// </summary>
        private static readonly string[] MediaFile = new []{ ".mp3", ".jpg", ".gif", ".png",".mp4" };

        #region Quiz组件属性

        /// <summary>
        /// HTML5测验导航起始页URL
        /// </summary>
        public string Index_Loc
        {
            get;
            set;
        }
        /// <summary>
        /// 容许在Safari浏览器中打开 
        /// </summary>
        public bool Allow_Safari
        {
            get;
            set;
        }
        /// <summary>
        /// 适应浏览器页面宽
        /// </summary>
        public bool Scale_To_Fit
        {
            get;
            set;
        }
        /// <summary>
        /// 显示浏览器导航条
        /// </summary>
        public bool Need_Nav_Bar
        {
            get;
            set;
        }
        /// <summary>
        /// 允许交互
        /// </summary>
        public bool Allow_Interact
        {
            get;
            set;
        }


        #endregion

        protected override void RenderComponentCore( DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, string JournalPath, FXModel fxxml )
        {
            #region 媒体解密

            // Resolution happens before the blank check further down; a null Index_Loc
            // concatenates as empty, so path is then JournalPath itself.
            string path = ResolveResourcePath( JournalPath, this.Index_Loc );
            IEnumerable<string> FileList=null;
            // If path is a file rather than a directory, nothing is decoded and FileList stays
            // null, which the finally block checks for.
            if ( Directory.Exists( path ) )
            {
                // GetFiles runs once here; the deferred Where filter reruns over that same array
                // in both loops, so the decode and encode loops visit the same files.
                FileList= Directory.GetFiles( path, "*.*", SearchOption.AllDirectories ).Where( s => MediaFile.Contains( Path.GetExtension( s ).ToLower() ) );
                foreach ( string cFileName in FileList )
                {
                    EnDecode.ResoDecode( cFileName, fxxml.EncryptedPluginRes ); 
                }
            }

            #endregion
            // The media are encrypted again in finally, even when reading or drawing throws.
            try
            {
                #region 读取Quiz组件信息及地址处理
          
                if ( string.IsNullOrWhiteSpace( Index_Loc) )
                {
                    throw new System.Exception( "错误信息：exfc文件中网址属性值异常!" );
                }
                Uri uri = null;
                // Matches file: followed by zero or more backslashes anywhere in the string, since
                // the pattern is not anchored.
                string sExp = @"file:\\*";

                // The file: prefix is added in a local, so the property keeps the value read.
                string indexLoc = "file:\\" + JournalPath + this.Index_Loc;
                if ( Regex.IsMatch( indexLoc, sExp, RegexOptions.IgnoreCase ) )
                {
                    try
                    {
                        // With JournalPath C:\j\ and Index_Loc quiz\index.html the string is
                        // file:\C:\j\quiz\index.html; any Uri parse failure is rethrown with the
                        // missing-package message.
                        uri = new Uri( indexLoc );
                    }
                    catch ( Exception )
                    {
                        throw new Exception( "错误信息：给定的测验包不存在!" );
                    }
                }
                else
                {
                    throw new System.Exception( "错误信息：给定的测验包不存在!" );
                }
                #endregion
                #region 绘图操作

                // 1. 计算绘图范围
                Rect ImageRect = ServiceFun.BoundBox2PixelRect( this.Bound_Box, fxxml.MainDpi );
                // 2. 显示图片
                using ( Bitmap webImage = SaveWebImage.GetQuizHtmlImage( uri, 20, (int)ImageRect.Height, (int)ImageRect.Width ) )
                {
                    // A null snapshot is reported as a missing quiz package.
                    if ( webImage==null)
                    {
                     throw new System.Exception( "错误信息：给定的测验包不存在!" );
                    }

                    // GetHbitmap creates a GDI handle that the garbage collector does not free.
                    // CreateBitmapSourceFromHBitmap copies the pixels, so DeleteObject can release
                    // the handle right after, while the using block disposes the Bitmap itself.
                    IntPtr hBitmap = webImage.GetHbitmap();
                    BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    new Int32Rect( 0, 0, webImage.Width, webImage.Height ),
                    BitmapSizeOptions.FromEmptyOptions() );
                    DeleteObject( hBitmap );

                    ImageProcess.DrawImageSource( dc, source, ImageRect, Stretch.Uniform );
                }
                #endregion
            }
            finally
            {
                #region 休整加密媒体

                // FileList is null when Index_Loc was not a directory, in which case nothing was
                // decoded.
                if ( FileList!=null)
                {
                    foreach ( string cFileName in FileList )
                    {
                        EnDecode.ResoEncode( cFileName, fxxml.EncryptedPluginRes ); 
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Joins the two strings without adding a separator and throws when the normalized result
        /// does not start with the normalized baseDir, ignoring case.
        /// </summary>
        private static string ResolveResourcePath( string baseDir, string relativePath )
        {
            string fullPath = baseDir + relativePath;
            string root = Path.GetFullPath( string.IsNullOrEmpty( baseDir ) ? "." + Path.DirectorySeparatorChar : baseDir );
            if ( !Path.GetFullPath( fullPath ).StartsWith( root, StringComparison.OrdinalIgnoreCase ) )
            {
                throw new System.ArgumentException( "组件资源路径超出所在目录！" );
            }
            return fullPath;
        }

     }

}
