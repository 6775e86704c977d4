/*
 * Builds an OPC package from a list of files. CreateTargetList reads an XML-serialized list of
 * paths, from a file in the current directory, into the static _ticketlist. Each listed file is
 * then copied into a text/xml part and linked from the package root with the TorvaTroDocument
 * relationship type that Reader looks for. Excute fills the list before the loop reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Xml.Serialization;

namespace TorvaTro.Package
{
    /// <summary>
    /// Class used to write zip-processed file
    /// </summary>
    public class Writer
    {
        /// <summary>
        /// Filled by CreateTargetList and read by Excute; replaced on each call.
        /// </summary>
        private static List<string> _ticketlist;

        public static void Excute(string packagePath, string targetlistname)
        {
            // FileMode.Create replaces an existing package at packagePath.
            using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(packagePath, FileMode.Create))
            {
                CreateTargetList(targetlistname);

                foreach (string ticketFile in _ticketlist)
                {
                    CopytoPackage(package, ticketFile);
                }

            }
        }

        private static void CopytoPackage(System.IO.Packaging.Package package, string targetPath)
        {
            // The listed path also becomes the part name, so paths must be relative and distinct;
            // CreatePartUri adds the leading slash, e.g. tickets/a.xml becomes /tickets/a.xml.
            Uri partUriDocument = System.IO.Packaging.PackUriHelper.CreatePartUri(new Uri(targetPath, UriKind.Relative));
            System.IO.Packaging.PackagePart part = package.CreatePart(partUriDocument, "text/xml");

            using (FileStream fileStream = new FileStream(targetPath, FileMode.Open, FileAccess.Read))
            {
                Common.CopyStream(fileStream, part.GetStream());
            }

            package.CreateRelationship(part.Uri, TargetMode.Internal, "http://schemas.microsoft.com/opc/2006/TorvaTroDocument");
        }

        private static void CreateTargetList(string targetlistname)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<string>));

            // The list file is looked up in the process's current directory, and the relative
            // paths it lists are opened from there as well.
            string cd = Directory.GetCurrentDirectory();
            
            string _hanPath = cd + "\\" + targetlistname;
            using (FileStream fileStream = new FileStream(_hanPath, FileMode.Open))
            {

                _ticketlist = serializer.Deserialize(fileStream) as List<string>;

            }
        }


    }
}
