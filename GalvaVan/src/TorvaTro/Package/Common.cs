/*
 * Package helpers: a relationship-type constant and CopyStream, which copies from the source's
 * current position to its end.
 */
using System.Xml.Serialization;
using System.IO;

namespace TorvaTro.Package
{
    class Common
    {
        public const string PackageRelationshipType = "http://schemas.microsoft.com/opc/2006/TorvaTroDocument";
        public static void CopyStream(System.IO.Stream source, System.IO.Stream target)
        {
            const int bufSize = 0x1000;
            byte[] buf = new byte[bufSize];
            int bytesRead = 0;
            // Writes only bytesRead bytes, so a short last read adds no stale data.
            while ((bytesRead = source.Read(buf, 0, bufSize)) > 0){ target.Write(buf, 0, bytesRead);}
        }
        
    }
}
