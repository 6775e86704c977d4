namespace GalvaVan.Parsers
{
    /// <summary>
    /// Declares no members, so it carries no state and no behaviour.
    /// </summary>
    public class ParserInitiator
    {
    }
}
