/*
 * Describes a popup component read from an exfc file and renders it onto a page. Rendering
 * requires the multi-status info and its status array, then draws every icon in ICO_Array into its
 * own box. When Show_First_Status is set, the objects of the first status are drawn too. Images
 * come straight from the journal directory. Interactive objects are handled by decoding the nested
 * exfc file to a temporary copy and rendering that copy through
 * MainFrame.ComponentParser.RenderSingleComponent. Each decoded resource is encoded again, or its
 * copy deleted, in a finally block, so a drawing failure does not leave it decoded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using Service;
using Model.GeneralModel;

namespace Model.ComponentModel
{
    [XmlRoot( "Model" )]
    [ModelName( "POPUP" )]
    public class PopupModel : CommonBaseModel
    {
        /// <summary>
        /// ico的数量
        /// </summary>
        public int ICO_Num
        {
            get;
            set;
        }
        /// <summary>
        /// ico的集合
        /// </summary>
        [XmlArray( "ICO_Array" )]
        [XmlArrayItem( "item" )] 
        public List<ICOModel> ICO_Array
        {
            get;
            set;
        }
        /// <summary>
        /// 多状态信息
        /// </summary>
        public MultiStatusModel Multi_Status_Info
        {
            get;
            set;
        }
        /// <summary>
        /// 真假
        /// </summary>
        public bool ICO_Flash
        {
            get;
            set;
        }
        protected override void RenderComponentCore( DrawingContext dc, string Exfcfilepath, EnumConstants.enumPageOrientation HV, string JournalPath, FXModel fxxml )
        {
            if ( Multi_Status_Info == null || Multi_Status_Info.Status_Array == null )
            {
                throw new System.ArgumentException( "组件属性值异常！" );
            }
             // A null ICO_Array is treated as empty, so no icons are drawn and rendering moves on
             // to the status objects.
             int icoCount = 0;
             if (ICO_Array != null)
             {
                 icoCount = ICO_Array.Count;
             }
             if ( icoCount != 0)
             {
                 for ( int i = 0; i < icoCount; i++ )
                 {
                     // A null path or box on any icon throws; icons before it in the list have
                     // already been drawn into dc.
                     if ( ICO_Array[i].ICO_Path==null ||ICO_Array[i].ICO_Box ==null)
                     {
                         throw new System.ArgumentException( "组件ICO_Array属性值异常！" );
                     }
                     Rect ICO_Rect = ServiceFun.BoundBox2PixelRect( ICO_Array[i].ICO_Box, fxxml.MainDpi );
                     string ICO_Path = ResolveResourcePath( JournalPath, ICO_Array[i].ICO_Path );
                     // 解密成功后的路径
                     EnDecode.ResoDecode( ICO_Path, fxxml.EncryptedPluginRes );

                     try
                     {
                         ImageProcess.DrawImageFile( dc, ICO_Path, ICO_Rect, Stretch.Uniform );
                     }
                     catch ( Exception e )
                     {
                         throw new System.ArgumentException( "绘制组件图片失败，请检查图片文件！" );
                     }
                     finally
                     {
                         EnDecode.ResoEncode( ICO_Path, fxxml.EncryptedPluginRes ); 
                     }
                 }
             }
             int objectCount = 0;
             bool bShowFirst = false;
             if ( Multi_Status_Info != null )
             {
                 // Status_Array must hold at least one entry or the indexer throws; Object_Num of
                 // that first status sets the loop count, so its Object_Array needs at least that
                 // many items.
                 objectCount = Multi_Status_Info.Status_Array[0].Object_Num;
                 bShowFirst = Multi_Status_Info.Show_First_Status;
             }
              if ( objectCount != 0)
              {
                  if ( bShowFirst == true)
                  {
                      StatusModel item = Multi_Status_Info.Status_Array[0];
                      for ( int i = 0; i < objectCount; i++ )
                      {
                          // Objects whose type is neither IMAGE nor INTERACT are skipped without
                          // error.
                          if ( item.Object_Array[i].Object_Type == EnumConstants.enumObjectType.IMAGE )
                          {
                              Rect ImageRect = ServiceFun.BoundBox2PixelRect( item.Object_Array[i].Object_Box, fxxml.MainDpi );
                               string ImagePath = ResolveResourcePath( JournalPath, item.Object_Array[i].Object_Path );
                                 // 解密成功后的路径
                                   EnDecode.ResoDecode( ImagePath, fxxml.EncryptedPluginRes ); 
                                   try
                                   {
                                       ImageProcess.DrawImageFile( dc, ImagePath, ImageRect, Stretch.Uniform );
                                   }
                                   catch ( Exception e )
                                   {
                                       throw new System.ArgumentException( "绘制组件图片失败，请检查图片文件！" );
                                    }
                                  finally
                                   {
                                       EnDecode.ResoEncode( ImagePath, fxxml.EncryptedPluginRes ); 
                                   }
                          }
                          else if ( item.Object_Array[i].Object_Type == EnumConstants.enumObjectType.INTERACT )
                          {
                              // Keeps the exfc file's directory including its trailing backslash:
                              // D:\book\a.exfc gives D:\book\. With no backslash LastIndexOf
                              // returns -1, the result is an empty string, and the path is then
                              // checked against the current directory.
                              string FcSrcPath = Exfcfilepath.Substring( 0, Exfcfilepath.LastIndexOf( "\\" ) + 1 );
                              string InterctPath = ResolveResourcePath( FcSrcPath, item.Object_Array[i].Object_Path );
                              // The decoded exfc is written beside the original with .bak
                              // appended, so the encoded original is left untouched and only this
                              // copy needs cleanup.
                              string String_Decode_Tpath=InterctPath+ ".bak";
                              // EXFC组件或者时复合组件
                              // 解密成功后的路径
                                  EnDecode.ExfcDecode( InterctPath, String_Decode_Tpath,fxxml.EncryptedExfc);
                                  try
                                  {
                                      MainFrame.ComponentParser.RenderSingleComponent( dc, String_Decode_Tpath, null, JournalPath, fxxml, HV,true );
                                  }
                                   finally
                                   {
                                       // The temporary copy is deleted whether or not the nested
                                       // render succeeds.
                                       File.Delete( String_Decode_Tpath );
                                   }
                          }
                      }
                  }
              }
        }

        /// <summary>
        /// Same check as in the other component models: both arguments are joined as given, and an
        /// ArgumentException is thrown when the normalized result does not start with the
        /// normalized baseDir.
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
