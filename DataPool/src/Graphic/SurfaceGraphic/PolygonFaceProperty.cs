/*
 * Declares an empty class with no members, so its instances carry no data.
 */
namespace DataPool.Graphic.SurfaceGraphic
{
    public class PolygonFaceProperty
    {
    }
}
