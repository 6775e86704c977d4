/*
 * Builds and edits flexible layer records kept as XElements in a flat list, each identified by a
 * PropertyId attribute. Lookup goes through GetFunc, which the add, delete and insert helpers pass
 * to XElementUtility along with the Groups container name and its int child name. Those helpers
 * therefore act on the child ids held by the matching layer.
 */
using GalvaVan.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GalvaVan.Queries;
using GalvaVan.Utilities;

namespace GalvaVan.GraphicTool
{
    public class FlexibleLayerTool
    {
        private const string FlexibleLayerName = "FlexibleLayer";

        private const string Groups = "Groups";
        private const string GroupElement = "int";

        /// <summary>
        /// Returns every element whose PropertyId equals id, whatever its name. The grouping only
        /// reorders them so that elements with the same name test sit together, with the groups in
        /// order of first appearance.
        /// </summary>
        public static Func<List<XElement>, int, IEnumerable<XElement>> GetFunc = (x, id) =>
        {
            List<XElement> r = new List<XElement>();

            IEnumerable<IGrouping<bool, XElement>> group = x.Where(y => id == XElementUtility.XParserInt(y, "PropertyId")).GroupBy(z => z.Name.LocalName == FlexibleLayerName);

            foreach (IGrouping<bool, XElement> grp in group)
            {
                foreach (XElement element in grp)
                {
                    r.Add(element);
                }
            }
            return r;
        };

        public static void AddId(List<XElement> x, int id, int childId)
        {
            XElementUtility.AddId(GetFunc, x, id, childId, Groups, GroupElement);
        }

        public static void DeleteId(List<XElement> x, int id, int childId)
        {
            XElementUtility.DeleteId(GetFunc, x, id, childId, Groups, GroupElement);
        }

        public static void AddAfterSelf(List<XElement> x, int id, int addafter, int childId)
        {
            XElementUtility.AddAfterSelf(GetFunc, x, id, addafter, childId, Groups, GroupElement);
        }

        public static void AddBeforeSelf(List<XElement> x, int id, int addafter, int childId)
        {
            XElementUtility.AddBeforeSelf(GetFunc, x, id, addafter, childId, Groups, GroupElement);
        }

        /// <summary>
        /// The new record gets a fresh id and a name from FlexibleLayer.NewName for the given
        /// count. It starts unlocked and visible, with an empty Groups list ready for child ids.
        /// </summary>
        public static XElement CreateXElement(int regsterdCount)
        {
            int id = GraphicToolInnerUtility.MakeId();

            return new XElement(FlexibleLayerName, new XAttribute("PropertyId", id),
                                        new XAttribute("Name", FlexibleLayer.NewName(regsterdCount)),
                                        new XAttribute("GraphicTypeName", FlexibleLayerName),
                                        new XAttribute("IsLocked", false),
                                        new XAttribute("IsVisible", true),
                                        new XElement(Groups)
                                        );
        }
    }
}
