/*
 * Static wrappers over WrapEndecode.dll for encrypting and decrypting files. Resource files are
 * handled by file name alone; the renderers decode a resource, read it, then encode the same path
 * again. Exfc text files are decoded into a separate output file with a fixed key, or copied
 * unchanged when not encrypted. The Encoded flags come from FXModel settings such as
 * EncryptedPluginRes.
 */
using Model.ComponentModel;
using System;
using Model.GeneralModel;
using Service;
using System.Runtime.InteropServices;
using System.IO;

namespace Service
{
    public static class EnDecode
    {
        // 资源文件DLL函数封装
        [DllImport("WrapEndecode.dll", EntryPoint = "_ResDecode@4", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern int ResDecode(string szFileName);
        [DllImport("WrapEndecode.dll", EntryPoint = "_ResEncode@4", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern int ResEncode(string szFileName);
        // 文本文件DLL函数封装
        [DllImport("WrapEndecode.dll", EntryPoint = "_TxtDecode@12", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern int TxtDecode(string inFilename, string outFilename, string key);
        [DllImport("WrapEndecode.dll", EntryPoint = "_TxtEncode@12", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int TxtEncode(string inFilename, string outFilename, string key);

        public static int ExfcEncode(string inFileName, string outFileName)
        {
            string key = "EXFC_KEY_PLACEHOLDER";
            TxtEncode(inFileName, outFileName, key);
            return 0;
        }

        /// <summary>
        /// The plain copy allows overwriting, so an existing output file is replaced; the method
        /// returns 0 in every case.
        /// </summary>
        public static int ExfcDecode(string inFileName, string outFileName, bool Encoded)
        {
            string key = "EXFC_KEY_PLACEHOLDER";
            if (Encoded)
            {
                TxtDecode(inFileName, outFileName, key);
            }
            else
            {
                File.Copy(inFileName, outFileName, true);
            }
            return 0;
        }

        public static int ResoEncode(string inFileName, bool Encoded)
        {
            // Slashes become backslashes before the native call; with Encoded false nothing else
            // happens.
            string path = inFileName.Replace("/", "\\");
            if (Encoded)
            {
                ResEncode(path);
            }
            return 0;
        }

        public static int ResoDecode(string inFileName, bool Encoded)
        {
            string path = inFileName.Replace("/", "\\");
            if (Encoded)
            {
                ResDecode(path);
            }
            return 0;
        }
    }
}
