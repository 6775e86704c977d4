using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GraphicProcessorClr
{
    /// <summary>
    /// Traces the outlines of the dark areas of an image.
    /// </summary>
    public class CImageContourAdapter
    {
        /// <summary>
        /// Largest distance, in pixels, between a traced outline and its Béziers.
        /// </summary>
        private const double FitTolerance = 1.0;

        /// <summary>
        /// Keeps corners sharper than this turn (degrees); the staircase of pixel edges turns by
        /// 45 degrees at most except at one-pixel features.
        /// </summary>
        private const double CornerAngle = 60.0;

        /// <summary>
        /// Outlines enclosing less than this many square pixels (a lone pixel) are dropped.
        /// </summary>
        private const double MinimumArea = 1.0;

        private int _width;
        private int _height;

        /// <summary>
        /// Grey level of each pixel, 0 (black) to 1 (white), row by row.
        /// </summary>
        private double[] _gray;

        /// <summary>
        /// Keeps the grey levels of the image: the same weights as the contour dialog's grey
        /// matrix, with transparent parts taken as white.
        /// </summary>
        public void CreateSourceDib(ref BitmapImage img)
        {
            FormatConvertedBitmap bgra = new FormatConvertedBitmap(img, PixelFormats.Bgra32, null, 0);
            _width = bgra.PixelWidth;
            _height = bgra.PixelHeight;
            int stride = _width * 4;
            byte[] pixels = new byte[stride * _height];
            bgra.CopyPixels(pixels, stride, 0);

            _gray = new double[_width * _height];
            for (int i = 0; i < _gray.Length; i++)
            {
                double b = pixels[i * 4] / 255.0;
                double g = pixels[i * 4 + 1] / 255.0;
                double r = pixels[i * 4 + 2] / 255.0;
                double a = pixels[i * 4 + 3] / 255.0;
                double level = 0.298912 * r + 0.586611 * g + 0.114478 * b;
                _gray[i] = level * a + (1.0 - a);
            }
        }

        /// <summary>
        /// Pixels whose grey level is at or below threshold (0 to 1) are the dark areas. Each
        /// outline between dark and light, traced by marching squares through the midpoints of the
        /// pixel edges, becomes a closed figure of PolyBezierSegments in pixel coordinates.
        /// Diagonal dark pixels count as joined. Returns false when no outline is found.
        /// </summary>
        public bool DetectImageContour(double threshold, ref PathFigureCollection contours)
        {
            if (_gray == null) return false;

            // The grid runs one pixel beyond each side, all light, so every outline closes.
            int gw = _width + 2;
            int gh = _height + 2;
            bool[] dark = new bool[gw * gh];
            for (int y = 0; y < _height; y++)
            {
                for (int x = 0; x < _width; x++)
                {
                    dark[(y + 1) * gw + (x + 1)] = _gray[y * _width + x] <= threshold;
                }
            }

            // next[key] is the crossing that follows crossing key along its outline.
            Dictionary<int, int> next = new Dictionary<int, int>();
            for (int j = 0; j < gh - 1; j++)
            {
                for (int i = 0; i < gw - 1; i++)
                {
                    AddCellSegments(dark, gw, i, j, next);
                }
            }

            foreach (List<Point> loop in TraceLoops(next, gw))
            {
                if (System.Math.Abs(Area(loop)) < MinimumArea) continue;
                PathFigure figure = CurveFitter.FitFigure(loop, FitTolerance, CornerAngle, true);
                if (figure != null)
                {
                    contours.Add(figure);
                }
            }
            return contours.Count > 0;
        }

        /// <summary>
        /// Crossings are named by the pair of grid points they lie between: 2 * index of the left
        /// or upper point, plus 1 for a vertical pair.
        /// </summary>
        private static int HorizontalKey(int gw, int i, int j) { return (j * gw + i) * 2; }
        private static int VerticalKey(int gw, int i, int j) { return (j * gw + i) * 2 + 1; }

        /// <summary>
        /// Adds the outline pieces of the cell whose corners are grid points (i,j) to (i+1,j+1),
        /// each directed so the dark side is on its left on screen.
        /// </summary>
        private static void AddCellSegments(bool[] dark, int gw, int i, int j, Dictionary<int, int> next)
        {
            bool tl = dark[j * gw + i];
            bool tr = dark[j * gw + i + 1];
            bool br = dark[(j + 1) * gw + i + 1];
            bool bl = dark[(j + 1) * gw + i];
            if (tl == tr && tr == br && br == bl) return;

            // Cell edges clockwise from the top; each edge runs from corner a to corner b.
            int[] keys =
            {
                HorizontalKey(gw, i, j),
                VerticalKey(gw, i + 1, j),
                HorizontalKey(gw, i, j + 1),
                VerticalKey(gw, i, j)
            };
            bool[] corner = { tl, tr, br, bl };

            // An edge going from light to dark is where the outline enters the cell, from dark to
            // light where it leaves.
            List<int> ins = new List<int>();
            List<int> outs = new List<int>();
            for (int e = 0; e < 4; e++)
            {
                bool a = corner[e];
                bool b = corner[(e + 1) % 4];
                if (!a && b) ins.Add(e);
                if (a && !b) outs.Add(e);
            }

            if (ins.Count == 1)
            {
                next[keys[ins[0]]] = keys[outs[0]];
                return;
            }

            // Two dark corners facing each other: join them through the cell, so each entry
            // leaves by the exit just before it going clockwise.
            foreach (int e in ins)
            {
                next[keys[e]] = keys[(e + 3) % 4];
            }
        }

        private static List<List<Point>> TraceLoops(Dictionary<int, int> next, int gw)
        {
            List<List<Point>> loops = new List<List<Point>>();
            HashSet<int> visited = new HashSet<int>();
            foreach (int start in next.Keys)
            {
                if (visited.Contains(start)) continue;
                List<Point> loop = new List<Point>();
                int key = start;
                while (visited.Add(key))
                {
                    loop.Add(KeyPoint(key, gw));
                    key = next[key];
                }
                loops.Add(loop);
            }
            return loops;
        }

        /// <summary>
        /// Grid point (i,j) is the centre of pixel (i-1,j-1), at (i-0.5, j-0.5) in pixel
        /// coordinates; a crossing lies halfway to the next grid point, on the pixel edge.
        /// </summary>
        private static Point KeyPoint(int key, int gw)
        {
            int index = key / 2;
            int i = index % gw;
            int j = index / gw;
            if (key % 2 == 0) return new Point(i, j - 0.5);
            return new Point(i - 0.5, j);
        }

        private static double Area(List<Point> loop)
        {
            double area = 0;
            for (int k = 0; k < loop.Count; k++)
            {
                Point p = loop[k];
                Point q = loop[(k + 1) % loop.Count];
                area += p.X * q.Y - q.X * p.Y;
            }
            return area / 2;
        }
    }
}
