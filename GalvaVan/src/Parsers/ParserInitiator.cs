using System;

namespace GalvaVan.Parsers
{
    /// <summary>
    /// Created by the plug-in loader from a parser ticket; reading each parser's static registerd
    /// field forces that type's static initialiser, which registers its parser under its name.
    /// </summary>
    public class ParserInitiator
    {
        public ParserInitiator()
        {
            // Register returning false leaves the parser unusable, so loading stops here rather
            // than failing later on import.
            if (!BmpParser.registerd)
            {
                throw new NotSupportedException();
            }
            if (!GifParser.registerd)
            {
                throw new NotSupportedException();
            }
            if (!JpegParser.registerd)
            {
                throw new NotSupportedException();
            }
            if (!PngParser.registerd)
            {
                throw new NotSupportedException();
            }
        }
    }
}
