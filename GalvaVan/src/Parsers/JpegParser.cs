/*
 * Imports a JPEG by copying it into the user's images folder under a generated .jpg name, then
 * building elements from the copy; export does nothing. A factory returning one shared instance is
 * registered in the type dictionary during static field initialization.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;

namespace GalvaVan.Parsers
{
    using Graphic;
    using Dictionary;
    using Utilities;

    public class JpegParser : IParser
    {
        private const string EXTENTION = ".jpg";

        public const string RegisterID = "JpegParser";

        public static Func<IParser> func = () => { return Instance; };

        public static readonly bool registerd =
            TypeDictionary<IParser, string>.Instance.Register(RegisterID, func);

        static JpegParser instance;
        /// <summary>
        /// Created on first request, then reused by every call to the registered factory.
        /// </summary>
        static JpegParser Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new JpegParser();
                }
                return instance;
            }
        }

        public void Export(List<UIElement> uiElement, string filePath)
        {
        }

        public List<XElement> Import(System.Windows.Point pnt, System.Windows.Size size, string filePath)
        {
            string destinatoinPath = SpecialFolderUtility.UserImagesFolder() + TempFileNameUtility.GetFileName(EXTENTION);
            // File.Copy without overwrite throws if the generated destination already exists.
            System.IO.File.Copy(filePath, destinatoinPath);

            return Parser.CreateUIElementList(pnt, size, destinatoinPath);
        }
    }
}
