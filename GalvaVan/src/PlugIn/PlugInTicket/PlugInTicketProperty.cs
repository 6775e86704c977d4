/*
 * Holds ManagerName and ObjectName, the two strings of each ticket entry.
 */
using DataPool;

namespace GalvaVan.PlugIn.PlugInTicket {
    public class PlugInTicketProperty {
        public string ManagerName { get; set; }
        public string ObjectName { get; set; }
    }
}
