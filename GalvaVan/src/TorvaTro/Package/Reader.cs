/*
 * Unpacks an OPC package: each part linked from the package root by the TorvaTroDocument
 * relationship type is written as a file, under its part path, in a folder beside the executing
 * assembly. Excute counts the matching relationships first, so it can raise WorkerProgress after
 * each part. ExtractPart resolves each output path against that folder and throws an IOException
 * if the path leaves it. Only then does it create folders and copy the part's stream through
 * Common.CopyStream.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using GalvaVan.PlugIn;

namespace TorvaTro.Package
{
    /// <summary>
    /// Class used to read zip-processed file
    /// </summary>
    public class Reader
    {
        /// <summary>
        /// Raised once per extracted part with a progress value and a status text; null when nobody
        /// subscribes.
        /// </summary>
        public static event PlugIn.WorkerHandler WorkerProgress;

        public static void Excute(string packagePath, string targetDirectory)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(targetDirectory);

            using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(packagePath, FileMode.Open, FileAccess.Read))
            {
                System.IO.Packaging.PackagePart part = null;
                Uri uri = null;
                // The relationship query runs twice, here only for the count used as the progress
                // divisor; with no matches the loop body never runs, so the division by zero is
                // not reached.
                int num = package.GetRelationshipsByType("http://schemas.microsoft.com/opc/2006/TorvaTroDocument").Count();
                int i = 1;
                foreach (System.IO.Packaging.PackageRelationship relationship in package.GetRelationshipsByType("http://schemas.microsoft.com/opc/2006/TorvaTroDocument"))
                {
                    // Relationship targets are relative to the package root, so resolving against
                    // "/" gives the absolute part URI that GetPart accepts.
                    uri = System.IO.Packaging.PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri);
                    part = package.GetPart(uri);
                    ExtractPart(part, targetDirectory);
                    // Progress runs from 0 to 18 over all parts, e.g. part 3 of 6 reports 9, to
                    // whoever follows it (the splash window while the plug-in tickets load).
                    if (WorkerProgress != null) WorkerProgress((((double)i) / num) * 18, "LoadPackage...");
                    i++;
                }
            }
        }

        private static void ExtractPart(System.IO.Packaging.PackagePart packagePart, string targetDirectory)
        {
            // The target directory is joined to the folder of this assembly, where the plug-in
            // reads the tickets, so it is expected to be relative.
            string cd = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string _hanpath = cd + "\\" + targetDirectory;

            // The leading slash is removed so the part path is combined below baseUri instead of
            // replacing its whole path, e.g. part /a/b.xml under C:\app\tickets\ gives
            // C:\app\tickets\a\b.xml.
            string temString = packagePart.Uri.ToString().TrimStart(new char[] { '/' });
            Uri uri = new Uri(temString, UriKind.Relative);
            Uri baseUri = new Uri(_hanpath, UriKind.Absolute);
            Uri uri2 = new Uri(baseUri, uri);

            // Resolving "." against baseUri gives the folder that relative URIs are really
            // combined into, since the last segment is dropped unless the path ends with a
            // separator; this is the root the output must stay within.
            string rootPath = Path.GetFullPath(new Uri(baseUri, ".").LocalPath);
            // The trailing separator keeps a sibling such as C:\app\tickets2 from matching the
            // prefix C:\app\tickets.
            if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                rootPath += Path.DirectorySeparatorChar;
            }
            string outputPath = Path.GetFullPath(uri2.LocalPath);
            // The comparison ignores case, as Windows paths do; a part resolving outside the root
            // fails here before anything is written.
            if (!outputPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Package part '" + packagePart.Uri + "' resolves outside the target directory.");
            }

            Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
            // FileMode.Create overwrites an existing file of the same name.
            using (FileStream fileStream = new FileStream(outputPath, FileMode.Create))
            {
                Common.CopyStream(packagePart.GetStream(), fileStream);
            }
        }
    }
}
