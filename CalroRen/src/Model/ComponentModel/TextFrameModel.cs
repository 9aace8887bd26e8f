/*
 * Describes a text input frame component and renders only its background image onto a page.
 * Input_BG_Path must be non-blank. It is resolved under the journal directory, decoded, read fully
 * into memory, encoded again in a finally block and drawn uniformly scaled into the bound box.
 * Input_Mode takes no part in rendering.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows;
using Service;
using Model.GeneralModel;
using System.Windows.Media;

namespace Model.ComponentModel
{
    [XmlRoot( "Model" )]
    [ModelName( "TEXTFRAME" )]
    public class TextFrameModel : CommonBaseModel
    {

        /// <summary>
        /// 输入显示模式
        /// </summary>
        public string Input_Mode
        {
            get;
            set;
        }

        /// <summary>
        /// 输入背景图片URL
        /// </summary>
        public string Input_BG_Path
        {
            get;
            set;
        }

        protected override void RenderComponentCore( DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, string JournalPath, FXModel fxxml )
        {
           
            
            string strInputBGPath=null;
            // Null, empty or whitespace-only paths throw before any file is touched.
            if ( !string.IsNullOrWhiteSpace(Input_BG_Path) )
            {
                strInputBGPath=ResolveResourcePath( JournalPath, Input_BG_Path );
            }
            else
            {
                throw new System.Exception( "错误信息：exfc文件中图片路径属性值异常!" );
            }

            // 解密成功后的路径
            EnDecode.ResoDecode( strInputBGPath, fxxml.EncryptedPluginRes ); 
            #region 绘图操作
            // 1.读取图片文件
            BitmapImage bm = new BitmapImage();
            try
            {
                bm.BeginInit();
                // Reading all bytes first means the bitmap holds its data in memory, so
                // re-encoding the file afterwards does not change the drawn image.
                bm.StreamSource = new MemoryStream( File.ReadAllBytes( strInputBGPath ) );
                bm.EndInit();
                bm.Freeze();
            }
            finally
            {
                // Runs even when reading fails, so the file is not left decoded.
                EnDecode.ResoEncode( strInputBGPath, fxxml.EncryptedPluginRes );
            }
            // 2. 计算绘图范围
            Rect ImageRect = ServiceFun.BoundBox2PixelRect( this.Bound_Box, fxxml.MainDpi );
            // 3. 显示图片
            ImageProcess.DrawImageSource( dc, bm, ImageRect, Stretch.Uniform );
            #endregion
        }

        /// <summary>
        /// Joins without adding a separator, so JournalPath is expected to end with one; throws
        /// when the normalized result falls outside it.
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
