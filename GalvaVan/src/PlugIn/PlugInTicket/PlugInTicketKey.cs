using System;
using DataPool;

namespace GalvaVan.PlugIn.PlugInTicket {
    public class PlugInTicketKey : IComparable, IEquatable<PlugInTicketKey> {
        public string Name { get; set; }
        public int PlugInDivision { get; set; }
        public int PlugInSpecies { get; set; }
        /// <summary>
        /// Returns 0 only when species, division and name all match; any difference returns 1, so
        /// this gives equality, not an ordering.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj is PlugInTicketKey) {
                PlugInTicketKey key = (PlugInTicketKey)obj;
                if (PlugInSpecies.CompareTo(key.PlugInSpecies) == 0) {
                    if (PlugInDivision.CompareTo(key.PlugInDivision) == 0 && Name.CompareTo(key.Name) == 0) {
                        return 0;
                    } // end of if
                } // end of if
                return 1;
            } // end of if
            // Comparing with any other type, including null, throws rather than returning a sign.
            throw new NotSupportedException();
        } // end of CompareTo

        /// <summary>
        /// A null argument reaches CompareTo and throws NotSupportedException instead of returning
        /// false.
        /// </summary>
        public bool Equals(PlugInTicketKey other) {
            if (CompareTo(other) != 0) {
                return false;
            } // end of if

            return true;
        } // end of Equals

        /// <summary>
        /// Hashes on division alone, which keeps equal keys hashing equally; keys sharing a
        /// division share a bucket.
        /// </summary>
        public override int GetHashCode() {
            return PlugInDivision;
        } // end of GetHashCode

    } // end of PlugInTicketKey
}
