/*
 * Enumerates print directions and design area sizes; A2 to A5 take the values 0 to 3, and Custom
 * is fixed at 99.
 */
namespace DataPool
{
    public enum PrintDirectionEnum
    {
        Vertical,
        Horizon,
        NoDefined
    }

    public enum DesignAreaEnum
    {
        A2,
        A3,
        A4,
        A5,
        Custom = 99 
    }
}
