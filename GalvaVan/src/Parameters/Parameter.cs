namespace GalvaVan.Parameters
{
    /// <summary>
    /// Device values shared by the output dialogs.
    /// </summary>
    public static class Parameter
    {
        /// <summary>
        /// Ink set the printer reports in its private DEVMODE (printerInkType). 0 is not a member:
        /// it means the print head could not be read.
        /// </summary>
        public enum InkMode
        {
            CMYKMetallic = 1,
            CMYKW = 2,
            PigPlusCMYK_P = 3
        }

        /// <summary>
        /// Media type ids, the keys of the PrintandCutMediaType string tables.
        /// </summary>
        public enum MediaType
        {
            coated_film = 3
        }
    }
}
