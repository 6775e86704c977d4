/*
 * Defines a picture frame record whose only data is an id, copied into a new instance by Clone,
 * and a TorvaTroProperties collection of such records.
 */
using DataPool.Common;

namespace DataPool.Content
{
    public class PictureFrameEntity : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public PictureFrameEntity()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            PictureFrameEntity entity = new PictureFrameEntity();

            entity.PropertyId = PropertyId;

            return entity;
        }
    }
    public class PictureFrameEntities : TorvaTroProperties<PictureFrameEntity>
    {
    }
}
