/*
 * A plug-in ticket is a header plus a body whose runtime type depends on the plug-in kind, stored
 * as XML through XMLLoadSave. Each load or save first sets the shared static Func, so the
 * serializer matches the request. LoadHeader ignores Body, while LoadAll and Save use a serializer
 * that knows Body's runtime type. Load then copies Header and Body from the deserialized ticket
 * into this instance. Since Func is static, calls on different tickets share it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GalvaVan.Common;

namespace GalvaVan.PlugIn.PlugInTicket {
    public class PlugInTicket : XMLLoadSave<PlugInTicket>{
        public static void Main() {
            
        } // end off Main

        public PlugInTicket() {
        } // end of PlugInTicket

        private static readonly object serializerLock = new object();
        private static XmlSerializer headerSerializer;
        private static readonly Dictionary<Type, XmlSerializer> bodySerializers = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Caches one serializer for each body type, with the lock guarding the dictionary. Passing
        /// bodyType as an extra type lets the serializer read and write that subclass in the Body
        /// property.
        /// </summary>
        private static XmlSerializer GetBodySerializer(Type bodyType) {
            lock (serializerLock) {
                XmlSerializer s;
                if (!bodySerializers.TryGetValue(bodyType, out s)) {
                    s = new XmlSerializer(typeof(PlugInTicket), new System.Type[] { bodyType });
                    bodySerializers.Add(bodyType, s);
                }
                return s;
            }
        }

        #region "公開プロパティ"

        public PlugInTicketHeader Header {
            get;
            set;
        } // end of Header

        /// <summary>
        /// (継承させんな)
        /// </summary>
        public PlugInTicketBody Body {
            get;
            set;
        } // end of Body
        #endregion "公開プロパティ"

        #region "ロード関数"
        public bool LoadHeader(string filename) {
            XmlAttributeOverrides xOver = new XmlAttributeOverrides();
            XmlAttributes xAttrs1 = new XmlAttributes();
            xAttrs1.XmlIgnore = true;
            // Only the first call's overrides are used, because headerSerializer is built once and
            // then reused.
            xOver.Add(typeof(PlugInTicket), "Body", xAttrs1);

            Func = () => {
                lock (serializerLock) {
                    if (headerSerializer == null) {
                        headerSerializer = new XmlSerializer(typeof(PlugInTicket), xOver);
                    }
                    return headerSerializer;
                }
            };
            return Load(filename);
        } // end of LoadHeader

        public bool LoadAll(string filename) {
            // Body must already hold an instance of the expected subtype before LoadAll, or
            // Body.GetType() throws when Func runs.
            Func =() => {
                return GetBodySerializer(Body.GetType());
            };
            return Load(filename);
        } // end of LoadAll

        private bool Load(string filename) {
            var ticket = XMLLoad(filename);
            // On null the current Header and Body stay unchanged.
            if (ticket == null) {
                return false;
            }
            Header = ticket.Header;
            Body = ticket.Body;
            return true;
        } // end of Load
        #endregion "ロード関数"

        #region "セーブ関数"
        public bool Save(string filename) {
            // Body must not be null here. The serializer is chosen by Body's current runtime type.
            Func = () => {
                return GetBodySerializer(Body.GetType());
            };
            return XMLSave(filename);
        } // end of Save

        #endregion "セーブ関数"
    } // end of PlugInTicket
}
