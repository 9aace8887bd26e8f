/*
 * Tests the parsing of the sample magazine package in the data folder beside the test binaries.
 * PlistSerializer must fill the package models from Main.xml, FX.XML, StructInfo.xml, a page file
 * and a component file. MainInfoParser's steps are chained: each returns 0 on success, and later
 * steps take the models that earlier ones produced. PageXmlParser must join a page's component
 * paths to its folder. Broken or missing files must end in null, an exception or -1, each as
 * asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Model.ComponentModel;
using Model.ComponentModel.EnumConstants;
using Model.GeneralModel;
using Service;
using Service.PlistParser;
using Xunit;

namespace Tests
{
    public class CalroRenDataTests
    {
        /// <summary>
        /// Resolved from the test run's base directory, so the data folder has to sit beside the
        /// test assembly's output.
        /// </summary>
        static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        static readonly string Pack = Path.Combine(Data, "Sample");
        /// <summary>
        /// Horizontal page file of page 1, shared by three tests.
        /// </summary>
        static readonly string Page1H = Path.Combine(Pack, "JournalData", "Page", "Page_1", "Page_H.xml");

        // The shape of the 3D component model, which cannot load without WPF.
        [XmlRoot("Model")]
        public class Exfc3D
        {
            public string Function_Type { get; set; }
            public string _3DFilePath { get; set; }
            public LogoPos Logo_Pos { get; set; }
            /// <summary>
            /// Per these attributes, the list is read from item elements under an Animation_Array
            /// element.
            /// </summary>
            [XmlArray("Animation_Array"), XmlArrayItem("item")]
            public List<ImageModel> Animation_Array { get; set; }
        }

        [Fact]
        public void PlistSerializerReadsThePackageModels()
        {
            PlistSerializer ser = new PlistSerializer();
            // The target type can be given as a full type name string or as a Type; both forms are
            // exercised here.
            MainModel main = (MainModel)ser.Deserialize(Path.Combine(Pack, "Main.xml"), "Model.GeneralModel.MainModel");
            Assert.Equal(2, main.MagPage);
            Assert.Equal(MainModel.enumPageCotentType.JPG, main.PageCotentType);
            Assert.Equal("AdInfo.xml", main.AdPageInfoName);

            FXModel fx = (FXModel)ser.Deserialize(Path.Combine(Pack, "FX.XML"), typeof(FXModel));
            Assert.True(fx.EncryptedLogo);
            Assert.False(fx.EncryptedExfc);

            StructInfoModel info = (StructInfoModel)ser.Deserialize(Path.Combine(Pack, "JournalData", "StructInfo", "StructInfo.xml"), typeof(StructInfoModel));
            Assert.Equal(2, info.AdPageStartID);
            Assert.Equal(2, info.ArticleList.Count);
            Assert.Equal("Ad", info.ArticleList[1].AdTitle);

            PageXmlModel page = (PageXmlModel)ser.Deserialize(Page1H, typeof(PageXmlModel));
            // The page file keeps the component path relative; PageXmlParser joins it to the page
            // folder, as the next test checks.
            Assert.Equal(new List<string> { "Components/1.exfc" }, page.ExfcArray);
            Assert.Equal("PAGE", page.LinkArray[0].HotAreaType);

            Exfc3D exfc = (Exfc3D)ser.Deserialize(Path.Combine(Pack, "JournalData", "Page", "Page_1", "Components", "1.exfc"), typeof(Exfc3D));
            Assert.Equal("Components/1.obj", exfc._3DFilePath);
            Assert.Equal(LogoPos.LEFT_UPPER, exfc.Logo_Pos);
            Assert.Equal("OUT", exfc.Animation_Array[0].Animation_Action_Type);
        }

        [Fact]
        public void MainInfoParserListsThePagesWithTheirImages()
        {
            FXModel fx;
            MainModel main;
            StructInfoModel info;
            string pagePath, adPath, image;
            // ParseMainXml has to run before the later steps, since they take its MainModel.
            Assert.Equal(0, MainInfoParser.ParseFXXml(Pack, out fx));
            Assert.Equal(0, MainInfoParser.ParseMainXml(Pack, out main));
            Assert.Equal(72, main.Resolution);
            Assert.Equal(0, MainInfoParser.ParseStructInfo(Pack, main, out info));
            // One method resolves both the page folder and the ad folder, chosen by the "Page" or
            // "Ad" argument; the second call overwrites image, which is not checked.
            Assert.Equal(0, MainInfoParser.ParsePageAdInfo(Pack, main, "Page", out pagePath, out image));
            Assert.Equal(0, MainInfoParser.ParsePageAdInfo(Pack, main, "Ad", out adPath, out image));

            INIModel ini = new INIModel();
            ini.PreviewModel = new PreviewModel { PreviewHIDList = new[] { 1 } };
            ini.ThumbModel = new ThumbModel { ThumbVIDList = new[] { 2 } };
            ini.CoverModel = new CoverModel { CoverHID = 1 };
            // The title arrays pair by index: ID 2 takes the first rectangle and ID 1 the second,
            // so page 1's title rectangle is (5, 6, 70, 80).
            ini.TitleModel = new TitleModel { TitleHIDList = new[] { 2, 1 }, RectXpos = new[] { 0, 5 }, RectYpos = new[] { 0, 6 }, RectWidth = new[] { 1, 70 }, RectHeight = new[] { 1, 80 } };
            List<CebxPageModel> list;
            Assert.Equal(0, MainInfoParser.GetImgInfoCebxhas(Pack, main, pagePath, adPath, info, ini, out list));

            // Two pages each give an H and a V entry: page 1 H, page 1 V, page 2 H, page 2 V. Page
            // 2 is read from the Ad folder, since AdPageStartID is 2.
            Assert.Equal(4, list.Count);
            CebxPageModel p1H = list[0], p1V = list[1], p2V = list[3];
            Assert.Equal(Page1H, p1H.Pagemodel.CebxPath);
            Assert.True(p1H.HavePreviewImg && p1H.HaveCoverImg && p1H.HaveTitleImg && !p1H.HaveThumbImg);
            Assert.Equal(new System.Windows.Rect(5, 6, 70, 80), p1H.TitleImgRect);
            // Page 1's V entry gets no image, because ID 1 appears only in the H lists.
            Assert.False(p1V.HavePreviewImg || p1V.HaveCoverImg || p1V.HaveTitleImg || p1V.HaveThumbImg);
            Assert.Equal(Path.Combine(Pack, "JournalData", "Ad", "Page_2", "Page_V.xml"), p2V.Pagemodel.CebxPath);
            Assert.Equal(enumPageOrientation.V, p2V.Pagemodel.HV);
            // Page 2 V gets a thumbnail from ThumbVIDList { 2 }; TitleHIDList also holds 2, but as
            // an H list it gives the V entry no title image.
            Assert.True(p2V.HaveThumbImg && !p2V.HaveTitleImg);
        }

        [Fact]
        public void PageXmlParserJoinsTheExfcPathsToThePageFolder()
        {
            // Expected value: the page folder plus the relative path, with every forward slash
            // turned into a backslash.
            string exfc = (Path.GetDirectoryName(Page1H) + "/Components/1.exfc").Replace("/", @"\");
            PageModel page = PageXmlParser.ParseExfc(new PageModel { CebxPath = Page1H });
            Assert.Equal(new List<string> { exfc }, page.ExfcPath);
            Assert.Equal("1", page.AnimationIDList);
            Assert.Equal(new List<string> { exfc }, PageXmlParser.GetPageExFuncOptionsURI(Page1H));
            Assert.Equal(new System.Windows.Size(297, 210), PageXmlParser.GetPageSize(Page1H));
        }

        [Fact]
        public void MissingOrBrokenFilesTakeTheErrorPath()
        {
            string broken = Path.Combine(Data, "Broken");
            // Two different failures: the broken PageInfo.xml gives null, while the broken
            // Main.xml throws InvalidOperationException, so callers must handle both.
            Assert.Null(new PlistSerializer().Deserialize(Path.Combine(broken, "PageInfo.xml"), "Model.GeneralModel.PageInfoModel"));
            Assert.Throws<InvalidOperationException>(() => new PlistSerializer().Deserialize(Path.Combine(broken, "Main.xml"), typeof(MainModel)));

            MainModel main;
            FXModel fx;
            // ParseMainXml turns a broken file and a missing package alike into -1 instead of
            // throwing.
            Assert.Equal(-1, MainInfoParser.ParseMainXml(broken, out main));
            Assert.Equal(-1, MainInfoParser.ParseMainXml(Path.Combine(Data, "NoSuchPack"), out main));
            // A broken FX file still returns 0, with a model whose EncryptedExfc is true.
            Assert.Equal(0, MainInfoParser.ParseFXXml(broken, out fx));
            Assert.True(fx.EncryptedExfc);

            // A missing .cebx leaves cebxinitialed false and ExfcPath null instead of throwing.
            PageModel noCebx = CebxParser.ParseExfc(new PageModel { CebxPath = Path.Combine(broken, "Page_1.cebx") });
            Assert.False(noCebx.cebxinitialed);
            Assert.Null(noCebx.ExfcPath);
        }
    }
}
