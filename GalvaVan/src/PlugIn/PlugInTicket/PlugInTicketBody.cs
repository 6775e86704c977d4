/*
 * Defines the ticket body base class and its five subclasses, one per plug-in kind. Each class has
 * a static registerd field whose initializer registers a factory with TypeDictionary under an int
 * key. Those keys are 0 for the base and REGIST_ID 1 to 5 for the subclasses. The initializer runs
 * when the type's statics are first initialised, which is why PlugInTicketInitiator.Do reads every
 * registerd field and throws NotSupportedException if any of them is false. To be written as Body,
 * a subclass instance needs a serializer built with its type, as PlugInTicket.GetBodySerializer
 * does.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DataPool;
using GalvaVan.Dictionary;

namespace GalvaVan.PlugIn.PlugInTicket {
    public class PlugInTicketBody {
        public PlugInTicketBody() {
        } // end of PlugInTicketBody


        /// <summary>
        /// Key 0 registers the base body itself.
        /// </summary>
        private const int BASE = 0;
        [XmlIgnore]
        public static readonly bool registerd = TypeDictionary<PlugInTicketBody, int>.Instance.Register(BASE, () => { return new PlugInTicketBody(); });
    }

    /// <summary>
    /// Body for graphic plug-ins, registered under key 1. It names the UI element type and the
    /// tool, object, processor and context bar entries.
    /// </summary>
    public class PlugInTicketGraphicBody : PlugInTicketBody {
        public const int REGIST_ID = 1;
        public string UIElementType { get; set; }
        public List<PlugInTicketProperty> ToolButtons { get; set; }
        public List<PlugInTicketProperty> DrawTools { get; set; }
        public PlugInTicketProperty SelectTool { get; set; }
        public PlugInTicketProperty EditTool { get; set; }
        public PlugInTicketProperty Object { get; set; }
        public PlugInTicketProperty Processer { get; set; }
        public List<PlugInTicketProperty> ContexrBars { get; set; }

        public PlugInTicketGraphicBody() {
        } // end of PlugInTicketGraphicBody

        [XmlIgnore]
        public static readonly bool registerd = TypeDictionary<PlugInTicketBody, int>.Instance.Register(REGIST_ID, () => { return new PlugInTicketGraphicBody(); });
    }

    
    /// <summary>
    /// Body for parser plug-ins, registered under key 2. It holds a file extension and the related
    /// graphic plug-ins.
    /// </summary>
    public class PlugInTicketParserBody : PlugInTicketBody {
        public const int REGIST_ID = 2;
        public string Extension { get; set; }
        public List<PlugInTicketProperty> FriendGraphicPlugins { get; set; }

        public PlugInTicketParserBody() {
        } // end of PlugInTicketParserBody

        [XmlIgnore]
        public static readonly bool registerd = TypeDictionary<PlugInTicketBody, int>.Instance.Register(REGIST_ID, () => { return new PlugInTicketParserBody(); });
    }
    
    
    /// <summary>
    /// Body for processor plug-ins, registered under key 3. The four Species constants take the
    /// values 0 to 3.
    /// </summary>
    public class PlugInTicketProcessorBody : PlugInTicketBody {
        public const int REGIST_ID = 3;
        public const int RenderSpecies = 0;
        public const int GraphicSpecies = 1;
        public const int ImageSpecies = 2;
        public const int SolidSpecies = 3;

        public PlugInTicketProperty Processor { get; set; }
        public PlugInTicketProperty ProcessorButton { get; set; }
        public PlugInTicketProperty ProcessorButtonSkin { get; set; }
        public PlugInTicketProperty ProcessorDialog { get; set; }
        public PlugInTicketProcessorBody() {
            
        } // end of PlugInTicketProcessorBody

        [XmlIgnore]
        public static readonly bool registerd = TypeDictionary<PlugInTicketBody, int>.Instance.Register(REGIST_ID, () => { return new PlugInTicketProcessorBody(); });
    }

    
    /// <summary>
    /// Body for solution plug-ins, registered under key 4, with a ribbon entry and a list of page
    /// entries.
    /// </summary>
    public class PlugInTicketSolutionBody : PlugInTicketBody {
        public const int REGIST_ID = 4;
        public PlugInTicketProperty ProcessRibbon { get; set; }
        public List<PlugInTicketProperty> ProcessPages { get; set; }
        public PlugInTicketSolutionBody() {
            
        } // end of PlugInTicketSolutionBody

        [XmlIgnore]
        public static readonly bool registerd = TypeDictionary<PlugInTicketBody, int>.Instance.Register(REGIST_ID, () => { return new PlugInTicketSolutionBody(); });
    }


    
    /// <summary>
    /// Body for device plug-ins, registered under key 5, with one post-processor entry.
    /// </summary>
    public class PlugInTicketDeviceBody : PlugInTicketBody {
        public const int REGIST_ID = 5;
        public PlugInTicketProperty PostProcessor { get; set; }

        public PlugInTicketDeviceBody() {
        } // end of PlugInTicketDeviceBody

        [XmlIgnore]
        public static readonly bool registerd = TypeDictionary<PlugInTicketBody, int>.Instance.Register(REGIST_ID, () => { return new PlugInTicketDeviceBody(); });
    }
}
