/*
 * Stores four double coordinates, X, Y, Z and A, which can be set only through the constructors;
 * the default constructor zeroes all four.
 */
namespace DataPool.Common
{
    public class Point4d
    {
        private double X { get; set; }

        private double Y { get; set; }
        
        private double Z { get; set; }

        private double A { get; set; }

        public Point4d()
        {
            X = Y = Z = A = 0.0;
        }

        public Point4d(double x, double y, double z, double a)
        {
            X = x;
            Y = y;
            Z = z;
            A = a;
        }
        
        /// <summary>
        /// Reads the other point's private members, which C# allows within the same class; passing
        /// a null point throws NullReferenceException.
        /// </summary>
        public Point4d(Point4d point)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
            A = point.A;
        }
    }
}
