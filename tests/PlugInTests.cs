using System;
using System.Collections.Generic;
using System.Linq;
using GalvaVan.PlugIn.PlugInTicket;
using Xunit;

namespace Tests
{
    public class PlugInTests
    {
        [Fact]
        public void ShippedPackageGivesOneTicketPerExtensionAndRefusesTheSameTicketsAgain()
        {
            var plugIn = GalvaVan.PlugIn.PlugIn.Instance;
            var progress = new List<double>();
            // Attached for good, as the splash's handler is: the package reader reports through it.
            plugIn.workerChanged += (p, m) => progress.Add(p);

            // Creating the parsers needs PresentationCore (their signatures name WPF types); where it
            // is missing, as under Mono, Load reports that the way it reports any plug-in failure.
            Exception failure = Record.Exception(() => plugIn.Load());
            Assert.True(failure == null || failure is NotSupportedException, failure?.ToString());

            // Unpacking ends at 18 and the tickets at 51, rising all the way.
            Assert.Contains(progress, p => Math.Abs(p - 18) < 1e-9);
            Assert.Contains(progress, p => Math.Abs(p - 51) < 1e-9);
            Assert.Equal(progress.OrderBy(p => p), progress);
            // One parser ticket per image extension, each typed by its division and naming its parser.
            var bodies = plugIn.SearchDivisionTicket(PlugInDivision.Parser)
                .ToDictionary(x => ((PlugInTicketParserBody)x.Value.Body).Extension, x => x.Value.Header.Name);
            Assert.Equal(new[] { ".bmp", ".gif", ".jpeg", ".jpg", ".png" }, bodies.Keys.OrderBy(x => x));
            Assert.Equal("JpegParser", bodies[".jpeg"]);
            Assert.Equal("PngParser", bodies[".png"]);

            // Loading again meets every ticket key a second time.
            Assert.Throws<ArgumentException>(() => plugIn.Load());
        }
    }
}
