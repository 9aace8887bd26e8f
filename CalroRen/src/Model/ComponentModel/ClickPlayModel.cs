/*
 * Describes a click-to-play media component read from an exfc file and renders its static image
 * onto a page. Rendering first checks that the lyric, note icon and audio paths are set and that
 * the bar style is not negative, yet only the player background image is drawn. That image file is
 * decoded with EnDecode.ResoDecode, read fully into memory and encoded again in a finally block.
 * It is then drawn, uniformly scaled, into the component's bound box. ResolveResourcePath joins a
 * base directory and a relative path and throws when the result leaves that directory.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows;
using Service;
using System.Windows.Media;

namespace Model.ComponentModel
{
    [ModelName( "CLICKPLAY" )]
    [XmlRoot( "Model" )]
    public class ClickPlayModel : CommonBaseModel
    {
        #region Click组件属性

        /// <summary>
        /// 歌词文件URL
        /// </summary>
        public string Lrc_Loc
        {
            get;
            set;
        }
        /// <summary>
        /// 播放器背景URL
        /// </summary>
        public string Play_BG_Img_Loc
        {
            get;
            set;
        }
        /// <summary>
        /// 进度条区域
        /// </summary>
        public string Bar_Bound_Box
        {
            get;
            set;
        }
        /// <summary>
        /// 进度条样式(0 百分比，1 图片)
        /// </summary>
        public int Bar_Style
        {
            get;
            set;
        }
        /// <summary>
        /// 音符ICON
        /// </summary>
        public string Music_Note_Icon_Loc
        {
            get;
            set;
        }
        /// <summary>
        /// 音频文件URL
        /// </summary>
        public string Audio_Loc
        {
            get;
            set;
        }
        /// <summary>
        /// 自动播放
        /// </summary>
        public bool Auto_Play
        {
            get;
            set;
        }
        /// <summary>
        /// 迟延(s)
        /// </summary>
        public float Delay_Time
        {
            get;
            set;
        }

        #endregion

        protected override void RenderComponentCore( DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, string JournalPath, GeneralModel.FXModel fxxml )
        {
            #region 参数判断

            if ( this.Lrc_Loc == null ||
                 this.Bar_Style < 0 ||
                this.Music_Note_Icon_Loc == null ||
                this.Audio_Loc == null )
            {
                throw new System.Exception( "错误信息：exfc文件中占位图路径或名称或宽高属性值异常!" );
            }
            #endregion

            #region 读取图片文件

          
            // A null background path ends in the bare exception of the else branch, so this
            // component cannot render without a background image even when the other checks pass.
            if ( Play_BG_Img_Loc != null )
            {
                string picPath = ResolveResourcePath( JournalPath, Play_BG_Img_Loc ); // 图片的路径

                  // 解密成功后的路径
                EnDecode.ResoDecode( picPath, fxxml.EncryptedPluginRes );
                BitmapImage bm = new BitmapImage();
                try
                {
                    // All bytes are read before the file is encoded again, so the bitmap is built
                    // from in-memory data and the re-encoding in finally does not affect it.
                    MemoryStream ms = new MemoryStream( File.ReadAllBytes( picPath ) );
                    bm.BeginInit();
                    bm.StreamSource = ms;
                    bm.EndInit();
                    bm.Freeze();
                }
                finally
                {
                    // Runs even when reading or decoding the image throws, so the file is put back
                    // in its encoded state either way.
                    EnDecode.ResoEncode( picPath, fxxml.EncryptedPluginRes ); 
                }
                #region 绘图操作
                // 1. 计算绘图范围
                Rect ImageRect = ServiceFun.BoundBox2PixelRect( this.Bound_Box, fxxml.MainDpi );
                // 3. 显示图片
                ImageProcess.DrawImageSource( dc, bm, ImageRect, Stretch.Uniform );
                #endregion
            }
            else
            {
                throw new System.Exception();
            }
            #endregion
        }

        /// <summary>
        /// Concatenates without adding a separator, so baseDir is expected to end with one: C:\j\
        /// plus img\a.png gives C:\j\img\a.png, which starts with the root and is returned, while
        /// ..\a.png normalizes to C:\a.png and throws. An empty base is checked against the current
        /// directory, the comparison ignores case, and the joined string is returned as given, not
        /// its full path.
        /// </summary>
        internal static string ResolveResourcePath( string baseDir, string relativePath )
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
