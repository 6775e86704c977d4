/*
 * Reads and writes T as XML through the serializer returned by the static Func, which must be set
 * before either call; XMLLoad builds a new T from a file and XMLSave writes this instance.
 */
using System;

namespace GalvaVan.Common {
    public class XMLLoadSave<T> {
        /// <summary>
        /// Static, so one value is shared by every instance with the same T, and the last
        /// assignment wins.
        /// </summary>
        protected static Func<System.Xml.Serialization.XmlSerializer> Func {
            get;
            set;
        } // end of Func


        public static T XMLLoad(string filename) {
            using (System.IO.StreamReader sr = new System.IO.StreamReader(filename)) {
                var serializer = Func();
                return (T)serializer.Deserialize(sr);
            }
        } // end of Load

        public bool XMLSave(string filename) {
            using (System.IO.Stream fs = new System.IO.FileStream(filename, System.IO.FileMode.Create)) {
                System.Xml.Serialization.XmlSerializer serializer = Func();
                serializer.Serialize(fs, this);
            }
            return true;
        } // end of Save
    } // end of XMLLoadSave
}
