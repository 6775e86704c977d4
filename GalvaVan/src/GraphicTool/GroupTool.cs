/*
 * Builds and edits group records kept as XElements in a flat list, where a group lists its member
 * ids as int children of Graphics. GetFunc finds records by PropertyId and is passed with the
 * container names to XElementUtility to add or delete member ids. RegexGroup strips a member id
 * from every record except the one with the given id. DeterminName renames a group from a number.
 */
using GalvaVan.Common;
using GalvaVan.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Windows = System.Windows;
using GalvaVan.Utilities;

namespace GalvaVan.GraphicTool
{
    public class GroupTool
    {
        private const string GroupTypeName = "Group";
        private const string Graphics = "Graphics";
        private const string GraphicsElement = "int";
        private const string Bounds = "Bounds";
        private const string BoundElement = "Bound";

        /// <summary>
        /// Every element with a PropertyId equal to id is returned, whatever its name. The grouping
        /// on the Group name only reorders them, with the groups in order of first appearance.
        /// </summary>
        public static Func<List<XElement>, int, IEnumerable<XElement>> GetFunc = (x, id) =>
        {
            List<XElement> r = new List<XElement>();
            
            IEnumerable<IGrouping<bool, XElement>> group = x.Where(y => id == XElementUtility.XParserInt(y, "PropertyId")).GroupBy(z => z.Name.LocalName == GroupTypeName); 

            foreach (IGrouping<bool, XElement> grp in group)
            {
                foreach (XElement element in grp)
                {
                    r.Add(element);
                }
            }
            return r;
        };

        /// <summary>
        /// The group gets a fresh id and holds childId as its only member. It has zero position and
        /// size, unit scale, and no rotation or skew. Its single Bound holds a default Rect, whose
        /// coordinates and sizes are all zero, stored as its text form.
        /// </summary>
        public static XElement CreateXElement(int childId)
        {
            int id = GraphicToolInnerUtility.MakeId();

            Windows.Rect bound = new Windows.Rect();

            return new XElement(GroupTypeName, new XAttribute("PropertyId", id),
                                    new XAttribute("Name", GroupTypeName),
                                    new XAttribute("GraphicTypeName", GroupTypeName),
                                    new XAttribute("Top", 0.0),
                                    new XAttribute("Left", 0.0),
                                    new XAttribute("Center", 0.0),
                                    new XAttribute("Width", 0.0),
                                    new XAttribute("Height", 0.0),
                                    new XAttribute("ScaleX", 1.0),
                                    new XAttribute("ScaleY", 1.0),
                                    new XAttribute("RotateAngle", 0.0),
                                    new XAttribute("SkewAngle", 0.0),
                                    new XAttribute("IsLocked", false),
                                    new XAttribute("IsVisible", true),
                                    new XAttribute("Opacity", 0.0),
                                    new XAttribute("IsHorizontalMirror", false),
                                    new XAttribute("IsVerticalMirror", false),
                                    new XAttribute("IsDecorate", false),
                                    new XAttribute("IsEditDecorate",false),
                                    new XElement(Graphics, new XElement(GraphicsElement,childId)),
                                    new XElement(Bounds, new XElement(BoundElement, bound))
                                );
        }

        public static void AddId(List<XElement> x, int id, int childId)
        {
            XElementUtility.AddId(GetFunc, x, id, childId, Graphics, GraphicsElement);
        }

        public static void DeleteId(List<XElement> x, int id, int childId)
        {
            XElementUtility.DeleteId(GetFunc, x, id, childId, Graphics, GraphicsElement);
        }

        public static void RegexGroup(List<XElement> x, int id, int childId)
        {
            // Every element except the one with this id is visited, not only groups; grouping by
            // name just sets the visiting order.
            var group = x.Where(y => id != XElementUtility.XParserInt(y, "PropertyId")).GroupBy(z => z.Name.LocalName == GroupTypeName);

            foreach (var grp in group)
            {
                foreach (XElement element in grp)
                {
                    IEnumerable<XElement> graphics = element.Elements(Graphics).Elements(GraphicsElement);
                    // Elements that lack childId in their Graphics list are skipped, and
                    // int.Parse throws on a non-numeric entry.
                    XElement match = graphics.Where(y => childId == int.Parse(y.Value)).FirstOrDefault();
                    // Only the first matching entry in each element is removed, so a duplicated
                    // childId leaves later copies in place.
                    if (match != null)
                    {
                        match.Remove();
                    }
                }
            }
        }

        public static void DeterminName(List<XElement> x, int id, int number)
        {
            // Sets the Name of the first record with this id to the type name plus the number; for
            // example, number 3 gives Group3. First throws when no record has the id.
            XElementUtility.SetAttribute(GetFunc(x, id).First(), "Name", GroupTypeName + number.ToString());
        }
    }
}
