/*
 * Registers a PNG image importer in the shared parser dictionary under its key, through a factory
 * that returns one instance created on first use. Import copies the source file into the user
 * images folder under a generated .png name and returns the elements built from the copy.
 */
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GalvaVan.Parsers
{

    public class PngParser : IParser
    {
        #region PROPERTIES

        private const string EXTENTION = ".png";

        public const string RegisterID = "PngParser";

        private static PngParser instance;
        private static PngParser Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PngParser();
                }
                return instance;
            }
        }

        #endregion

        #region METHODS

        public void Export(List<UIElement> uiElement, string filePath)
        {
        }

        public List<XElement> Import(Point pnt, Size size, string filePath)
        {
            string path = SpecialFolderUtility.UserImagesFolder() + TempFileNameUtility.GetFileName(EXTENTION);
            System.IO.File.Copy(filePath, path);
            return Parser.CreateUIElementList(pnt, size, path);
        }

        #endregion

        #region STATIC INITIALIZE

        public static Func<IParser> func = () => Instance;

        /// <summary>
        /// Static field initializers run in textual order, so func is already assigned when
        /// Register receives it.
        /// </summary>
        public static readonly bool registerd = TypeDictionary<IParser, string>.Instance.Register(RegisterID, func);

        #endregion
    }

}
