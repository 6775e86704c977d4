/*
 * Maps objects' public properties to and from XML by reflection, and rescales text graphic
 * geometry held in XML. ConvertTo writes each simple property as an attribute and each generic
 * (list) property as repeated child elements named after the property, recursing through one
 * private method. ConvertFrom walks the same shape back and parses attribute strings into objects
 * that already exist, using a converter table keyed by type name. List items are never created on
 * reading; list item i is read from the i-th child element. TextGraphicUtility scales anchor
 * points and character sizes by the ratio between two sizes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.Utilities
{
    public class XElementReplaceUtility
    {
        #region 文字列変更
        /// <summary>
        /// Entries override the XML per property name: a ShowResizeAdornerTrigger attribute is read
        /// as "false" whenever it is present.
        /// </summary>
        private static DefaultValueDictionary defaultValueDictionary = new DefaultValueDictionary();
        class DefaultValueDictionary : Dictionary<string, string>
        {
            public DefaultValueDictionary()
            {
                Add("ShowResizeAdornerTrigger", "false");
            }
        }
        /// <summary>
        /// Converters keyed by a type's short Name; each parses the attribute string and sets the
        /// property on the target object.
        /// </summary>
        private static ConvertDictionary convertDictionary = new ConvertDictionary();
        class ConvertDictionary : Dictionary<string, Action<PropertyInfo, object, string>>
        {
            Action<PropertyInfo, object, string> convert_string = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                x.SetValue(y, value, null);
            });
            Action<PropertyInfo, object, string> convert_int32 = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                x.SetValue(y, int.Parse(value), null);
            });
            Action<PropertyInfo, object, string> convert_double = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                x.SetValue(y, double.Parse(value), null);
            });
            Action<PropertyInfo, object, string> convert_point = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                // For "3,4" the split gives "3" and "4", so the result is Point(3, 4); only the
                // first and last parts are used, and double.Parse follows the current culture.
                var points = value.Split(',');
                x.SetValue(y, new Point(double.Parse(points.First()), double.Parse(points.Last())), null);
            });
            Action<PropertyInfo, object, string> convert_bool = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                x.SetValue(y, bool.Parse(value), null);
            });

            Action<PropertyInfo, object, string> convert_size = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                var sizes = value.Split(',');
                x.SetValue(y, new Size(double.Parse(sizes.First()), double.Parse(sizes.Last())), null);
            });
            Action<PropertyInfo, object, string> convert_enum = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                // Enum.Parse uses the property's own type, so this single entry serves every enum,
                // reached through the base-type lookup in ConvertFrom.
                x.SetValue(y, Enum.Parse(x.PropertyType, value), null);
            });
            Action<PropertyInfo, object, string> convert_color = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                x.SetValue(y, ColorConverter.ConvertFromString(value), null);
            });
            Action<PropertyInfo, object, string> convert_vector = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                var v = value.Split(',');
                x.SetValue(y, new System.Windows.Vector(double.Parse(v.First()), double.Parse(v.Last())), null);
            });
            Action<PropertyInfo, object, string> convert_char = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                x.SetValue(y, char.Parse(value), null);
            });
            Action<PropertyInfo, object, string> convert_pixelformat = new Action<PropertyInfo, object, string>((x, y, value) =>
            {
                x.SetValue(y, new PixelFormatConverter().ConvertFromString(value), null);
            });
            public ConvertDictionary()
            {
                Add(typeof(string).Name, convert_string);
                Add(typeof(int).Name, convert_int32);
                Add(typeof(double).Name, convert_double);
                Add(typeof(Point).Name, convert_point);
                Add(typeof(bool).Name, convert_bool);
                Add(typeof(Size).Name, convert_size);
                Add(typeof(Enum).Name, convert_enum);
                Add(typeof(Color).Name, convert_color);
                Add(typeof(System.Windows.Vector).Name, convert_vector);
                Add(typeof(char).Name, convert_char);
                Add(typeof(System.Windows.Media.PixelFormat).Name, convert_pixelformat);
            }
        }
        #endregion

        private const string _root = "root";

        /// <summary>
        /// Since buf_element returns null, the properties of every parameter become attributes on
        /// one element named element_name; when two parameters share a property name, the first
        /// value is kept.
        /// </summary>
        public static XElement ConvertTo(string element_name, params object[] parameters)
        {
            return XElementReplaceUtility.ConvertTo(element_name,
            () => { return null; },
          x =>
          {
              return x.GetType().GetProperties();
          },
          x => x
          , parameters);
        }
        /// <summary>
        /// buf_element supplies a fresh element per item, or null to write onto cur; infos_func
        /// picks the properties; paramtest turns the params array into the items to walk. An empty
        /// name gives null.
        /// </summary>
        static private XElement ConvertTo(string element_name,
          Func<XElement> buf_element,
          Func<object, PropertyInfo[]> infos_func,
          Func<object[], IList> paramtest,
          params object[] param)
        {
            if (element_name == "")
            {
                return null;
            }
            var cur = new XElement(element_name);
            foreach (var item in paramtest(param))
            {
                var infos = infos_func(item);
                var next_element = buf_element();
                if (next_element == null)
                {
                    next_element = cur;
                }
                foreach (var property in infos)
                {
                    if (property.PropertyType.IsGenericType)
                    {//ListType
                        var name = property.Name;
                        // The recursion builds a wrapper holding one element per list item, each
                        // named after the property, and only those children are copied here, so a
                        // list with two entries adds two sibling elements. The list arrives as the
                        // single entry of param, hence x.First().
                        var elem = ConvertTo(name, () =>
                            new XElement(property.Name),
                        x =>
                        {
                            return x.GetType().GetProperties();
                        },
                          x => x.First() as IList,
                          (IList)property.GetValue(item, null));
                        next_element.Add(elem.Elements().Select(x => x));
                    }
                    else
                    {
                        // A null property value makes this XAttribute constructor throw
                        // ArgumentNullException.
                        var xat = new XAttribute(property.Name, property.GetValue(item, null) as object);
                        // Attributes are compared by name only, so an attribute already on the
                        // element keeps its value.
                        if (!next_element.Attributes().Contains<XAttribute>(xat, new XAttributeComparer()))
                        {
                            next_element.Add(xat);
                        }
                    }
                }

                // Only list-item elements are nested into cur; at the top level next_element is
                // cur itself.
                if (buf_element() != null)
                {
                    cur.Add(next_element);
                }
            }
            return cur;
        }

        /// <summary>
        /// The constant hash code leaves every decision to Equals, which looks at the attribute
        /// name alone.
        /// </summary>
        class XAttributeComparer : IEqualityComparer<XAttribute>
        {
            public bool Equals(XAttribute x, XAttribute y)
            {
                if (x.Name == y.Name)
                {
                    return true;
                }
                return false;
            }

            public int GetHashCode(XAttribute obj)
            {
                return 1;
            }
        }

        /// <summary>
        /// At the top level, getvalue takes the first matching attribute and query returns all
        /// children, so every parameter reads the same values.
        /// </summary>
        static public void ConvertFrom(XElement element, params object[] parameters)
        {
            XElementReplaceUtility.ConvertFrom(element, x =>
            {
                return x.GetType().GetProperties();
            },
          x => x,
          (x, y) =>
          {
              return y;
          },
         (x, y) =>
         {
             return y.First().Value;
         }, parameters);
        }

        /// <summary>
        /// cur counts the items at the current level; in the list recursion it selects both the
        /// cur-th child element (query) and the cur-th matching attribute (getvalue).
        /// </summary>
        static private void ConvertFrom(XElement element,
          Func<object, PropertyInfo[]> infos_func,
          Func<object[], IList> paramtest,
          Func<int, IEnumerable<XElement>, IEnumerable<XElement>> query,
          Func<int, IEnumerable<XAttribute>, string> getvalue,
          params object[] param)
        {
            var element_childs = element.Elements().Select(x => x);

            IEnumerable<XAttribute> element_attributes;
            // The recursion wraps list children under a "root" element, so attributes are gathered
            // from all of them in document order; the i-th attribute with a property's name lines
            // up with the i-th child only when every child carries it.
            if (element.Name == _root)
            {
                element_attributes = element_childs.Attributes();
            }
            else
            {
                element_attributes = element.Attributes();
            }

            var cur = 0;
            foreach (var item in paramtest(param))
            {
                var infos = infos_func(item);
                foreach (var property in infos)
                {
                    if (property.PropertyType.IsGenericType) //ListType
                    {
                        // Within a list, query yields the children of the cur-th element, so a
                        // nested list reads from inside its own item.
                        var childs = query(cur, element_childs).Where(x => x.Name == property.Name).Select(x => x);
                        if (childs.Count() != 0)
                        {
                            XElement root = new XElement(_root);
                            root.Add(childs);
                            ConvertFrom(root,
                           x =>
                           {
                               return x.GetType().GetProperties();
                           },
                          x => x.First() as IList,
                          (x, y) =>
                          {
                              return y.ElementAt(x).Elements();
                          },
                            (x, y) =>
                            {
                                return y.ElementAt(x).Value;
                            },
                          (IList)property.GetValue(item, null));
                        }
                    }
                    else
                    {
                        var attributes = element_attributes.Where(x => x.Name == property.Name);
                        if (attributes.Count() != 0)
                        {
                            string key;
                            key = property.PropertyType.Name;
                            // An enum property has no entry under its own type name; its BaseType
                            // is System.Enum, so the "Enum" converter is used.
                            if (!convertDictionary.ContainsKey(key) &&
                                convertDictionary.ContainsKey(property.PropertyType.BaseType.Name))
                            {
                                key = property.PropertyType.BaseType.Name;
                            }
                            if (convertDictionary.ContainsKey(key))
                            {
                                // Properties with no matching attribute are left unchanged; only
                                // types missing from the table throw.
                                convertDictionary[key](property, item,
                                  defaultValueDictionary.ContainsKey(property.Name) ?
                                defaultValueDictionary[property.Name] : getvalue(cur, attributes));
                            }
                            else
                            {
                                throw new NotSupportedException("XElement変換Dictionaryにキーが存在しません。");
                            }
                        }
                    }
                }
                cur++;
            }
        }
    }

    public class TextGraphicUtility
    {
        /// <summary>
        /// Each anchor is scaled by the current size over orgSize: with orgSize 100x50, size 200x50
        /// and an anchor at Left 10, Top 20, the result is Left 20, Top 20. Throws if there is no
        /// Curves child.
        /// </summary>
        public static void ResizeFitCurve(XElement x, Size orgSize)
        {
            var size = XElementUtility.GetXElementWidthHeight(x);
            var anchors = x.Elements("Curves").First().Elements("AnchorPoints");

            var points = new List<Point>();
            foreach (var item in anchors)
            {
                points.Add(new Point(
                  XElementUtility.XParserDouble(item, "Left") * size.Width / orgSize.Width,
                  XElementUtility.XParserDouble(item, "Top") * size.Height / orgSize.Height));
            }

            {
                // Points are written back by index, in the same order in which the anchors were
                // read.
                int count = 0;
                foreach (var item in points)
                {
                    XElementUtility.SetAttribute(
                      x.Elements("Curves").First().Elements("AnchorPoints").ElementAt(count),
                            "Left", item.X);
                    XElementUtility.SetAttribute(
                      x.Elements("Curves").First().Elements("AnchorPoints").ElementAt(count),
                            "Top", item.Y);
                    count++;
                }
            }
        }
        public static void ResizeFitNone(XElement x, Size mementoGraphic,
          Size mementoChar, Size next)
        {
            // With mementoChar 10 wide and the graphic going from 100 to 150 wide, CharWidth
            // becomes 10 * 150 / 100 = 15; the height is scaled the same way.
            XElementUtility.SetAttribute(x, "CharWidth", mementoChar.Width * next.Width / mementoGraphic.Width);
            XElementUtility.SetAttribute(x, "CharHeight", mementoChar.Height * next.Height / mementoGraphic.Height);

        }
    }
}
