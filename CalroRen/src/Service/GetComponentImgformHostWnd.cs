/*
 * Creates a HostWindow with the given size, component type and option file path, hands it the
 * output image path through ClipBMP and shows it modally.
 */
using System.Windows;
using Model.GeneralModel;

namespace Service
{
    public static class GetComponentImgformHostWnd
    {
        public static int GenerateExtendedFunctionStaticEffectImage( string szImagePath, int nWidth, int nHeight,string szOptionFilePath,string szType , bool IsAbsPath=false)
        {
             
            HostWindow win = new HostWindow();
            win.Init( nWidth, nHeight, szType, szOptionFilePath, IsAbsPath );
            win.ClipBMP( szImagePath );
            // ShowDialog blocks until the window closes; the method then returns 0 in every case,
            // so its result does not signal success.
            win.ShowDialog();
            return 0;
        }
    }
     
}
