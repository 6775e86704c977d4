/*
 * Records which fill style applies, None, Solid, Gradation or Hatching, under a PropertyId; new
 * instances start with None and -1, and Clone copies both fields into a new instance.
 */
using DataPool.Common;

namespace DataPool.Renderer
{
    public class RenderProperty : IRWorksProperty
    {
        /// <summary>
        /// None is 0, so default(RenderTypeEnum) and the constructor's choice agree.
        /// </summary>
        public enum RenderTypeEnum
        {
            None = 0,
            Solid = 1,
            Gradation = 2,
            Hatching = 3
        }

        public int PropertyId { get; set; }

        public RenderTypeEnum RenderType { get; set; }

        public RenderProperty()
        {
            this.PropertyId = -1;

            this.RenderType = RenderTypeEnum.None;
        }

        public IRWorksProperty Clone()
        {
            RenderProperty newProperty = new RenderProperty();

            newProperty.PropertyId = this.PropertyId;
            newProperty.RenderType = this.RenderType;

            return newProperty;
        }
    }

    public class RenderProperties : TorvaTroProperties<RenderProperty>
    { 
    }
}
