/*
 * Holds one page's print settings: an ID, scale, page and output sizes, origin and ink mode.
 */
using System.Collections.Generic;
using System.Windows;

namespace GalvaVan.Dictionary
{
    public class PrintPostProcessStructure
    {
        public int orignalID;
        public Point scale;
        public Point pageSize;
        public Point outputSize;
        public Point pageOrigin;
        public int inkMode;
    }

}
