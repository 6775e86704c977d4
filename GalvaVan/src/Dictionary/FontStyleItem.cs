/*
 * Pairs a settable text with an integer ID and holds no logic.
 */
namespace GalvaVan.Dictionary
{
    public class FontStyleItem
    {
        public string Text { get; set; }
        public int ID { get; set; }
    }
}
