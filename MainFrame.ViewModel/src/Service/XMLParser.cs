using System;
using MainFrame.Model;
using Service.PlistParser;

namespace MainFrame.Service
{
    /// <summary>
    /// Reads the package's plist files into the viewer's models through CalroRen's plist reader.
    /// </summary>
    public class XMLParser
    {
        public static object GenerateMainModel(string path)
        {
            return GenerateModel(path, typeof(MainModel));
        }

        public static object GenerateStructInfoModel(string path)
        {
            return GenerateModel(path, typeof(StructInfoModel));
        }

        public static object GeneratePageInfoModel(string path)
        {
            return GenerateModel(path, typeof(PageInfoModel));
        }

        public static object GenerateAdInfoModel(string path)
        {
            return GenerateModel(path, typeof(AdInfoModel));
        }

        public static object GenerateFxModel(string path)
        {
            return GenerateModel(path, typeof(FXModel));
        }

        private static object GenerateModel(string path, Type type)
        {
            PlistSerializer ser = new PlistSerializer();
            return ser.Deserialize(path, type);
        }
    }
}
