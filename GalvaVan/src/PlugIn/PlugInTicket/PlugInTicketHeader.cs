/*
 * Plain fields of a ticket header, which LoadHeader reads on their own while Body is ignored.
 */
using DataPool;

namespace GalvaVan.PlugIn.PlugInTicket {
    public class PlugInTicketHeader {
        public string AssemblyName { get; set; }
        public string InitatorNameSpace { get; set; }
        public string Name { get; set; }
        public string CreateInstanceName { get; set; }
        public int PlugInDivision { get; set; }
        public int PlugInSpecies { get; set; }
    } // end of PlugInTicketHeader
}
