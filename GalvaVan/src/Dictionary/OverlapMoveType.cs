namespace GalvaVan.Dictionary
{
    /// <summary>
    /// How the overlap (drawing order) of the selected shapes changes; keys of
    /// ObjectManagerExcuteOverlapDictionary.
    /// </summary>
    public enum OverlapMoveType
    {
        /// <summary>One step to the front.</summary>
        FRONT = 0,
        /// <summary>One step to the back.</summary>
        BACK = 1,
        /// <summary>To the very front.</summary>
        BRINGFRONT = 2,
        /// <summary>To the very back.</summary>
        BRINGBACK = 3,
    }
}
