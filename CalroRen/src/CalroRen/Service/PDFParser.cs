/*
 * Exposes a native PDF rasterizer to managed code through three stdcall imports. The static
 * wrappers forward their arguments and return the native Int32 result unchanged, so any status
 * check is left to the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace CalroRen.Service
{
    /// <summary>
    /// FreeRipPdf takes no handle, so the loaded PDF is state inside the native library. Load it,
    /// render its pages, then free it.
    /// </summary>
    public class PDFParser
    {

        [DllImport("RenderPDF.dll", EntryPoint = "_LoadRipPdf@4", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern Int32 LoadRipPdf(string Pdfpath);

        [DllImport("RenderPDF.dll", EntryPoint = "_RenderPdfByPage@12", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern Int32 RenderPdfByPage(string ImgPath, Int32 Dpi, Int32 nPageNum);    

        [DllImport("RenderPDF.dll", EntryPoint = "_FreeRipPdf@0", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern Int32 FreeRipPdf();


        public static Int32 RipPdfEnvInitial(string Pdfpath)
         {
             return LoadRipPdf( Pdfpath);
         }

         public static Int32 RenderPdf(string ImgPath, Int32 Dpi, Int32 nPageNum)
         {
             return RenderPdfByPage(ImgPath, Dpi, nPageNum);
        }

        public static Int32 RipPdfEnvDestroy()
        {
            return FreeRipPdf();
        }
    }

}
