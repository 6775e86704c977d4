/*
 * Computes twice the signed area of triangle pqr: positive when counter-clockwise, zero when
 * collinear.
 */
namespace GraphicProcessor
{
    public class Area2d
    {
        public static double GetArea(Vector2d p, Vector2d q, Vector2d r)
        {
            return (p.X - r.X) * (q.Y - r.Y) - (q.X - r.X) * (p.Y - r.Y);
        }
    }
}
