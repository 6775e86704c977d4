/*
 * Builds a Rect from two opposite corners given in any order, taking the smaller X and Y as the
 * top-left and the larger as the bottom-right.
 */
using System.Windows;
namespace GalvaVan.Utilities
{
    public class RegRectUtility
    {
        /// <summary>
        /// Example: corners (10,5) and (2,8) give point (2,5) and b (10,8), so the Rect sits at
        /// (2,5) and is 8 by 3.
        /// </summary>
        public static Rect Regularize(Point lefttop, Point rightbottom)
        {
            Point point = default(Point);
            Point b = default(Point);
            if (lefttop.X > rightbottom.X)
            {
                point.X = rightbottom.X;
                b.X = lefttop.X;
            }
            else
            {
                point.X = lefttop.X;
                b.X = rightbottom.X;
            }
            if (lefttop.Y > rightbottom.Y)
            {
                point.Y = rightbottom.Y;
                b.Y = lefttop.Y;
            }
            else
            {
                point.Y = lefttop.Y;
                b.Y = rightbottom.Y;
            }
            return new Rect(point, b);
        }
    }
}
