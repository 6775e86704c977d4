using System;

namespace GalvaVan.PlugIn.PlugInTicket {
    public static class PlugInTicketInitiator {
        /// <summary>
        /// Reading each static registerd field forces that type's static initialiser, which
        /// registers its body factory; this must run before any body is created by id.
        /// </summary>
        public static void Do() {
            if (!PlugInTicketBody.registerd) {
                // Register returning false leaves the type unusable, so startup stops here rather
                // than failing later on lookup.
                throw new NotSupportedException();
            } // end of if
            if (!PlugInTicketGraphicBody.registerd) {
                throw new NotSupportedException();
            } // end of if
            if (!PlugInTicketParserBody.registerd) {
                throw new NotSupportedException();
            } // end of if
            if (!PlugInTicketProcessorBody.registerd) {
                throw new NotSupportedException();
            } // end of if
            if (!PlugInTicketSolutionBody.registerd) {
                throw new NotSupportedException();
            } // end of if
            if (!PlugInTicketDeviceBody.registerd) {
                throw new NotSupportedException();
            } // end of if
        } // end of Do
    } // end of PlugInTicketInitiator
}
