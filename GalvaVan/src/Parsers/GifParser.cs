/*
 * Turns a GIF file into elements for the canvas. A single shared parser registers itself in the
 * parser TypeDictionary under its ID. Import copies the chosen file into the user images folder
 * under a fresh temporary name and passes that copy to Parser.CreateUIElementList, which builds
 * the XElement list at the given point and size.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using System.Windows.Interop;
using System.IO;
using System.Windows.Controls;
using System.Windows.Ink;

namespace GalvaVan.Parsers
{
    public class GifParser : IParser
    {
        private const string EXTENTION = ".gif";
        public const string RegisterID = "GifParser";

        #region constructor
        private static GifParser instance;

        /// <summary>
        /// Declared above registerd because static field initializers run in textual order, so func
        /// is already set when Register receives it.
        /// </summary>
        public static Func<IParser> func = () => { return GifParser.Instance; };
        public static readonly bool registerd =
            TypeDictionary<IParser, string>.Instance.Register(GifParser.RegisterID, GifParser.func);

        private static GifParser Instance
        {
            get
            {
                if ( instance == null )
                {
                    instance = new GifParser();
                }
                return instance;
            }
        }
        #endregion /constructor

        #region interface functions
        public void Export(List<UIElement> uiElement, string filePath)
        {
        }

        public List<XElement> Import(Point pnt, Size size, string filePath)
        {
            // 画像にGifをセットする。
            string path = SpecialFolderUtility.UserImagesFolder() + TempFileNameUtility.GetFileName(EXTENTION);
            File.Copy(filePath, path);
            return Parser.CreateUIElementList(pnt, size, path);
        }
        #endregion /interface functions
    }
}
