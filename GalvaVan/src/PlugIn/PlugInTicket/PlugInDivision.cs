namespace GalvaVan.PlugIn.PlugInTicket {
    /// <summary>
    /// Values of a ticket header's PlugInDivision: the REGIST_ID of the body type the ticket carries.
    /// </summary>
    public static class PlugInDivision {
        public const int GRAPHIC = PlugInTicketGraphicBody.REGIST_ID;
        public const int Parser = PlugInTicketParserBody.REGIST_ID;
    } // end of PlugInDivision
}
