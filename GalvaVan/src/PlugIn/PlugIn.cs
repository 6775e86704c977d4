/*
 * Loads plug-ins from a ticket package. Load unpacks the package beside the assembly and reads
 * each ticket XML under ticket\content\ into a PlugInTicket stored by name, division and species.
 * It then loads the assembly each ticket names and creates one instance of its initiator type.
 * Tickets must be read before plug-ins are loaded, because LoadPlugin walks the dictionary that
 * LoadPlugInTicket fills. Progress goes out through workerChanged, from 18 to 51 for tickets and
 * from 51 to 85 for plug-ins, and tickets can then be fetched by key or filtered by division.
 */
using TorvaTro.Package;
using GalvaVan.Dictionary;
using GalvaVan.PlugIn.PlugInTicket;
using GalvaVan.Utilities;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Linq;

namespace GalvaVan.PlugIn
{
    public class PlugIn
    {
        private static PlugIn instance;
        private const string _ticket = @"\ticket\";
        private const string _content = @"content\";
        private const string _ticket_wildcard = "*.xml";

        /// <summary>
        /// Raised directly without a null check, so a handler must be attached before Load runs.
        /// </summary>
        public event WorkerHandler workerChanged;

        private static string packagePath = @"TorvaTroTicket.package";

        private Dictionary<PlugInTicket.PlugInTicketKey, PlugInTicket.PlugInTicket> ticket_dictionary = new Dictionary<PlugInTicketKey, PlugInTicket.PlugInTicket>();

        private PlugIn()
        {
        }

        /// <summary>
        /// Removes the unpacked ticket\content\ folder, with everything in it, when the single
        /// instance is finalized.
        /// </summary>
        ~PlugIn()
        {
            string path = Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().Location);
            path += _ticket + _content;
            var directory = new System.IO.DirectoryInfo(path);
            if(directory.Exists)
            {
                directory.Delete(true);
            }
        }

        public static PlugIn Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new PlugIn();
                }
                return instance;
            }
        }

        public void Load()
        {
            // The handler is detached first so that it is attached once however often Load runs.
            Reader.WorkerProgress -= Reader_WorkerProgress;
            Reader.WorkerProgress += Reader_WorkerProgress;
            // The package must be unpacked before the ticket XML files under ticket\content\ are
            // listed. The package lies beside the assembly, where the tickets are unpacked and read.
            Reader.Excute(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), packagePath), _ticket);
            LoadPlugInTicket();
            LoadPlugin();
        }

        /// <summary>
        /// Forwards the reader's progress unchanged to workerChanged subscribers.
        /// </summary>
        private void Reader_WorkerProgress(double parcent, string messeage)
        {
            workerChanged(parcent, messeage);
        }

        /// <summary>
        /// チケットを元に、プラグインをロードする。
        /// </summary>
        private void LoadPlugin()
        {
            Type type = null;
            Assembly assembly = null;

            int count = 1;
            // Example: with two tickets, progress reports 1/2*34+51 = 68 after the first and 85
            // after the second.
            foreach ( var item in ticket_dictionary )
            {
                // Any failure loading the assembly or resolving the type is rethrown as
                // NotSupportedException, which ends loading for the remaining tickets.
                try
                {
                    type = null;
                    assembly = null;
                    assembly = Assembly.Load(item.Value.Header.AssemblyName);

                    if(assembly != null)
                    {
                        // GetType yields null when no such type exists, and that ticket is then
                        // skipped without creating anything.
                        type = assembly.GetType(
                            item.Value.Header.InitatorNameSpace + "." + item.Value.Header.CreateInstanceName);
                    }
                }
                catch(Exception)
                {
                    throw new System.NotSupportedException();
                }

                try
                {
                    if ( type != null )
                    {
                        // The created object is not kept; constructing it is the only effect.
                        System.Activator.CreateInstance(type);
                    }
                }
                catch ( Exception )
                {
                    throw new System.NotSupportedException();
                }

                this.workerChanged((double)count / ticket_dictionary.Count() * 34.0d + 51.0d, "LoadPlugin...");
                count++;
            }
        }

        private string[] CreatePlugInTicketList()
        {
            string path = Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().Location);
            // _ticket begins with a separator, so the result is the assembly folder followed by
            // \ticket\content\.
            path += _ticket + _content;
            return Directory.GetFiles(path, _ticket_wildcard);
        }

        private void LoadPlugInTicket()
        {
            PlugInTicketInitiator.Do();

            string[] files = CreatePlugInTicketList();
            int count = 1;

            if(files == null)
            {
                return;
            }

            foreach( string item in files )
            {
                // Each file gets a fresh ticket whose placeholder body is replaced below once the
                // header tells which body type to use.
                PlugInTicket.PlugInTicket ticket = new PlugInTicket.PlugInTicket();
                ticket.Body = new PlugInTicketGraphicBody();

                // ヘッダーからプラグイン区分を取得しクリエイトを行う。
                ticket.LoadHeader(item);
                // The header must be loaded first, because the body type is chosen from its
                // PlugInDivision, and LoadAll then fills that body.
                ticket.Body = TypeDictionary<PlugInTicketBody, int>.Instance.Create(ticket.Header.PlugInDivision);
                ticket.LoadAll(item);
                this.SetTicket(ticket);
                // Example: with three files, progress reports 29, 40 and 51.
                this.workerChanged((double)count / files.Count() * 33.0d + 18.0d, "LoadPlugInTicket...");
                count++;
            }
        }

        public PlugInTicket.PlugInTicket GetTicket(string name, int division, int species)
        {
            PlugInTicketKey key = new PlugInTicketKey()
            {
                Name = name,
                PlugInDivision = division,
                PlugInSpecies = species
            };

            // An unknown combination of name, division and species is reported as
            // NotSupportedException rather than KeyNotFoundException.
            if (!ticket_dictionary.ContainsKey(key) )
            {
                throw new System.NotSupportedException();
            }

            return this.ticket_dictionary[key];

        }

        private void SetTicket(PlugInTicket.PlugInTicket ticket)
        {
            PlugInTicketKey key = new PlugInTicketKey()
            {
                Name = ticket.Header.Name,
                PlugInDivision = ticket.Header.PlugInDivision,
                PlugInSpecies = ticket.Header.PlugInSpecies
            };

            // Add, unlike the indexer, throws when an equal key is already present, so a second
            // ticket with the same key stops loading.
            this.ticket_dictionary.Add(key, ticket);
        }

        public IEnumerable<KeyValuePair<PlugInTicketKey, PlugInTicket.PlugInTicket>> SearchDivisionTicket(int division)
        {
            IEnumerable<KeyValuePair<PlugInTicketKey, PlugInTicket.PlugInTicket>> arg = 
                this.ticket_dictionary.Where(x => x.Key.PlugInDivision == division);
            // Empty when nothing matches, so callers can chain queries on it; the returned query
            // is lazy and rereads the dictionary each time it is enumerated.
            return arg;
        }

        public delegate void WorkerHandler(double parcent, string messeage);
    }
}
