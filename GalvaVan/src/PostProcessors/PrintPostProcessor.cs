/*
 * Prints a design through native GDI+ output wrappers. It first sets the thread culture and
 * converts every shape into a curve XElement and point lists, keyed by PropertyId. It then opens a
 * device context from the printer settings and starts a document and a page. It measures the
 * design extent and draws every visible shape once per copy through a handler chosen by
 * GraphicTypeName. Teardown runs in reverse: page, document, device context, token.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using DataPool;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using OutputProcessorClr;

namespace GalvaVan.PostProcessors
{
    public class PrintPostProcessor
    {
        public static void Excute(System.Drawing.Printing.PrinterSettings ps, OutputRawDataModel rawDataModel, double coefficient, int counter, List<Point> offsetCoords, double scaleX, double scaleY, int InkMode)
        {
            CultureInfo customCulture = new CultureInfo(DataPool.DataPool.Instance.Preference.Language);
            // A new NumberFormatInfo is culture-independent, so numbers format the same for every
            // language while the other culture data follows the preference.
            customCulture.NumberFormat = new NumberFormatInfo();
            Thread.CurrentThread.CurrentCulture = customCulture;
            Thread.CurrentThread.CurrentUICulture = customCulture;

            // Keyed by the PropertyId text. A duplicate PropertyId makes Add throw
            // ArgumentException.
            Hashtable pointCollectionHash = new Hashtable();
            Hashtable orignalHash = new Hashtable();

            foreach (XElement element in rawDataModel.ShapesDocument)
            {
                // Conversion is done once here, so the copy loop below reuses the same results for
                // every copy.
                XElement curveElement = ConvertToCurveDictionary.Instance[(element.Attribute("GraphicTypeName").Value)](element, true);
                IEnumerable<XElement> curves = curveElement.Elements("Curves");
                Point point = new Point();
                List<PointCollection> list = new List<PointCollection>();
                if(curves != null && curves.Count() > 0)
                {
                    foreach(XElement curve in curves)
                    {
                        list.Add(PointUtility.CreatePathPoint(curve, coefficient, coefficient, ref point));
                    }
                }
                pointCollectionHash.Add(element.Attribute("PropertyId").Value, list);
                orignalHash.Add(element.Attribute("PropertyId").Value, curveElement);
            }

            // The GDI+ token is started before the device context is created and ended after it is
            // deleted.
            CGdiplusToken.Start();
            CGdiplusDC.Create(ps.GetHdevnames(), ps.GetHdevmode());

            string outputName = "Output";
            CGdiplusOutputDocument.Start(ref outputName);
            CGdiplusOutputPage.Start();
            Point scale = new Point(scaleX, scaleY);
            // The page is the printer's printable area and the output is one copy of the design
            // (from the origin to the far edge of its shapes, scaled), both in device units.
            Point pageSize = new Point(ps.DefaultPageSettings.PrintableArea.Width, ps.DefaultPageSettings.PrintableArea.Height);
            Point designSize = new Point(0, 0);
            foreach (XElement element in rawDataModel.ShapesDocument)
            {
                Matrix m = PrintPostProcessDictinary.ShapeMatrix(element, 1.0);
                Size size = XElementUtility.GetXElementWidthHeight(element);
                // All four corners are transformed because the matrix may rotate or flip the
                // shape. A 100 x 50 shape moved by (20, 10) reaches (120, 60).
                foreach (Point corner in new[] { new Point(0, 0), new Point(size.Width, 0), new Point(0, size.Height), new Point(size.Width, size.Height) })
                {
                    Point p = m.Transform(corner);
                    designSize = new Point(System.Math.Max(designSize.X, p.X), System.Math.Max(designSize.Y, p.Y));
                }
            }
            // Hidden shapes are included in this extent even though the loop below does not draw
            // them.
            Point outputSize = new Point(designSize.X * scaleX * coefficient, designSize.Y * scaleY * coefficient);
            // Draws counter copies; offsetCoords must hold at least counter page origins, one per
            // copy.
            for (int loop = 0; loop < counter; ++loop)
            {
                foreach (XElement element in rawDataModel.ShapesDocument)
                {
                    string id = element.Attribute("PropertyId").Value;
                    if (XElementUtility.XParserBool(element, "IsVisible"))
                    {
                        var ff = orignalHash[id];
                        XElement x = ff as XElement;
                        List<PointCollection> l = pointCollectionHash[id] as List<PointCollection>;
                        // The handler receives the cached curve element and points, plus the
                        // scale, sizes, this copy's origin, the numeric id and the ink mode.
                        PrintPostProcessDictinary.Instance[(element.Attribute("GraphicTypeName").Value)](x, coefficient, new PrintPostProcessStructure(){scale = scale, outputSize = outputSize, pageSize = pageSize, pageOrigin = offsetCoords[loop], orignalID = int.Parse(id), inkMode = InkMode}, l);
                    }
                }
            }

            CGdiplusOutputPage.End();
            CGdiplusOutputDocument.End();
            CGdiplusDC.DeleteDC();

            CGdiplusToken.End();
        }
    }
}
