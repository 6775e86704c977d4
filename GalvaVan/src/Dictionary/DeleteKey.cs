namespace GalvaVan.Dictionary
{
    /// <summary>
    /// What the object panel's delete removes, worked out from the kinds of the selected
    /// elements; the int values are the keys of ObjectManagerExcuteDeleteDictionary.
    /// </summary>
    public enum DeleteKey
    {
        /// <summary>Flexible layers.</summary>
        LAYER,
        /// <summary>Fixed layers.</summary>
        FIXEDLAYER,
        /// <summary>Groups of several graphics.</summary>
        GROUP,
        /// <summary>Graphics that stand alone.</summary>
        GRAPHIC,
        /// <summary>Graphics inside a group of several graphics.</summary>
        GRAPHICGROUP,
        /// <summary>A selection of more than one kind.</summary>
        MULTI,
    }
}
