/*
 * Registers a BMP image importer in the shared parser dictionary under its key, through a factory
 * that returns one instance created on first use. Import copies the chosen file into the user
 * images folder under a generated .bmp name and builds the element list from that copy, not from
 * the source path.
 */
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GalvaVan.Parsers
{
    public class BmpParser : IParser
    {
        #region PROPERTIES

        private const string EXTENTION = ".bmp";

        public const string RegisterID = "BmpParser";

        private static BmpParser instance;
        private static BmpParser Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BmpParser();
                }
                return instance;
            }
        }

        #endregion

        #region CONSTRUCTORS

        public BmpParser()
        {
            // Construction throws unless the dictionary's Register call returned true while the
            // class's static fields were initialized.
            if (!registerd)
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region METODS

        public void Export(List<UIElement> uiElement, string filePath)
        {
        }

        public List<XElement> Import(Point pnt, Size size, string filePath)
        {
            string path = SpecialFolderUtility.UserImagesFolder() + TempFileNameUtility.GetFileName(EXTENTION);
            // File.Copy without the overwrite flag throws if the generated destination name
            // already exists.
            System.IO.File.Copy(filePath, path);
            return Parser.CreateUIElementList(pnt, size, path);
        }

        #endregion

        #region STATIC INITIALIZE

        public static Func<IParser> func = () => Instance;

        public static readonly bool registerd = TypeDictionary<IParser, string>.Instance.Register(RegisterID, func);

        #endregion
    }
}
