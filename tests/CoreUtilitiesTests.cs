/*
 * Exercises process-wide helpers: the TypeDictionary factory registry, property id making, plug-in
 * ticket save and load, package writing and unpacking, copy layout, fit zoom and grid snap.
 * Several of them share state across the whole process: the TypeDictionary and
 * CurrentPositionUtility singletons, the static Reader.WorkerProgress event and the current
 * working directory. Tests that change this state restore it in finally blocks. Tickets are loaded
 * in two steps: the header first, then a body object chosen from the header's division, and only
 * then the full ticket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;
using GalvaVan.Dictionary;
using GalvaVan.PlugIn.PlugInTicket;
using GalvaVan.Utilities;
using TorvaTro.Package;
using Xunit;

namespace Tests
{
    public class CoreUtilitiesTests
    {
        /// <summary>
        /// A private type, so the TypeDictionary&lt;Made, string&gt; instance belongs to this test
        /// alone and the key "made" starts unregistered.
        /// </summary>
        private class Made
        {
        }

        [Fact]
        public void TypeDictionaryRefusesATakenKeyAndCallsTheFactoryOnEachCreate()
        {
            // Counts factory runs, to show that Create runs the factory on every call and does not
            // cache the object.
            int calls = 0;
            var registry = TypeDictionary<Made, string>.Instance;
            Assert.True(registry.Register("made", () => { calls++; return new Made(); }));
            // The second Register of the same key returns false, and the null-returning factory is
            // not used: the two Creates below still return objects and raise calls to 2.
            Assert.False(registry.Register("made", () => null));

            Assert.NotNull(registry.Create("made"));
            Assert.NotNull(registry.Create("made"));
            Assert.Equal(2, calls);
            // An unknown key gives null rather than an exception.
            Assert.Null(registry.Create("never registered"));
        }

        [Fact]
        public void MadeIdsAvoidUsedIdsAndTheirNegations()
        {
            // As DesignPasteCommand does: each new id goes into the used list negated.
            var used = new List<int> { 1, -2, 3 };
            // Collects every id made, so any repeat across the 500 calls fails the Add.
            var made = new HashSet<int>();
            for (int i = 0; i < 500; i++)
            {
                // The used list holds a mix of signs, and the check against absolute values shows
                // MakeId avoids 2 even though the list only holds -2.
                int id = PropertyIdUtility.MakeId(used);
                Assert.True(id > 0);
                Assert.DoesNotContain(id, used.Select(Math.Abs));
                Assert.True(made.Add(id));
                used.Add(-id);
            }
        }

        [Fact]
        public void TicketBodyIsChosenByTheDivisionInItsHeader()
        {
            PlugInTicketInitiator.Do();
            var saved = new PlugInTicket
            {
                Header = new PlugInTicketHeader { Name = "PngParser", PlugInDivision = PlugInDivision.Parser, AssemblyName = "TorvaTroCore" },
                Body = new PlugInTicketParserBody
                {
                    Extension = ".png",
                    FriendGraphicPlugins = new List<PlugInTicketProperty> { new PlugInTicketProperty { ObjectName = "ImageGraphic" } }
                }
            };
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The save goes to a random temp file name, so separate runs cannot collide.
            try
            {
                Assert.True(saved.Save(path));

                var loaded = new PlugInTicket();
                // Only the header is read first, since the body type is unknown until its division
                // is known.
                Assert.True(loaded.LoadHeader(path));
                Assert.Equal("PngParser", loaded.Header.Name);
                loaded.Body = TypeDictionary<PlugInTicketBody, int>.Instance.Create(loaded.Header.PlugInDivision);
                // LoadAll fills the body object that was created from the header's division.
                Assert.True(loaded.LoadAll(path));

                // IsType demands exactly the parser body type, not merely a PlugInTicketBody.
                var body = Assert.IsType<PlugInTicketParserBody>(loaded.Body);
                Assert.Equal(".png", body.Extension);
                Assert.Equal("ImageGraphic", body.FriendGraphicPlugins[0].ObjectName);
            }
            finally
            {
                File.Delete(path);
            }

            // The division names must pick the body types the factories search for.
            Assert.IsType<PlugInTicketGraphicBody>(TypeDictionary<PlugInTicketBody, int>.Instance.Create(PlugInDivision.GRAPHIC));
        }

        [Fact]
        public void PackagedTicketsUnpackBesideTheAssembly()
        {
            string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Where the unpacked tickets must land, beside the Reader's assembly. The finally
            // block removes it.
            string unpacked = Path.Combine(Path.GetDirectoryName(typeof(Reader).Assembly.Location), "ticket");
            // Saved because SetCurrentDirectory changes the directory for the whole process.
            string previous = Directory.GetCurrentDirectory();
            // Built as the writer builds it, so it names the same file on every platform.
            string listPath = work + "\\" + "list.xml";
            var progress = new List<double>();
            // Records each progress value that the reader reports.
            GalvaVan.PlugIn.PlugIn.WorkerHandler handler = (p, m) => progress.Add(p);
            Directory.CreateDirectory(Path.Combine(work, "content"));
            try
            {
                // The writer reads its list and the listed files from the working directory.
                Directory.SetCurrentDirectory(work);
                File.WriteAllText(Path.Combine(work, "content", "a.xml"), "<a />");
                using (var list = new FileStream(listPath, FileMode.Create))
                {
                    // The list is an XmlSerializer List<string> of paths relative to the working
                    // directory.
                    new XmlSerializer(typeof(List<string>)).Serialize(list, new List<string> { "content/a.xml" });
                }
                string package = Path.Combine(work, "t.package");
                Writer.Excute(package, "list.xml");
                // Another folder as working directory: the tickets must still land beside the assembly.
                Directory.SetCurrentDirectory(Path.GetTempPath());

                Reader.WorkerProgress += handler;
                // The target folder is given relative to the assembly, as the assertion on
                // unpacked shows.
                Reader.Excute(package, @"\ticket\");

                Assert.Equal("<a />", File.ReadAllText(Path.Combine(unpacked, "content", "a.xml")));
                // Exactly one report, of 18.
                Assert.Equal(new List<double> { 18 }, progress);
            }
            finally
            {
                // Detached from the static event so later Reader calls do not write into this
                // list.
                Reader.WorkerProgress -= handler;
                Directory.SetCurrentDirectory(previous);
                // Deleted on its own because, on a platform whose separator is not a backslash,
                // this path names a file beside work rather than inside it.
                File.Delete(listPath);
                Directory.Delete(work, true);
                if (Directory.Exists(unpacked)) Directory.Delete(unpacked, true);
            }
        }

        [Fact]
        public void CopiesAreLaidOutInRowsAndCappedAtWhatFits()
        {
            int counter = 100;
            var coords = new List<Point>();
            // Worked: copies 50 wide with a gap of 5 start at x 10, 65 and 120 (ending at 170); a
            // fourth would end at 225, past 210. Rows start at y 10 and 55 (ending at 95); a third
            // would end at 140, past 100. So 6 copies fit, and counter drops from 100 to 6.
            OutputCirculationUtility.CalculateOffsetCoords(new Point(210, 100), new Point(50, 40), new Point(10, 10), 5, ref counter, ref coords);

            Assert.Equal(6, counter);
            Assert.Equal(new[] { new Point(10, 10), new Point(65, 10), new Point(120, 10), new Point(10, 55), new Point(65, 55), new Point(120, 55) }, coords);

            counter = 4;
            // Fewer requested than fit: placement follows row order and stops at 4. coords ends
            // with only these four, so the call replaces the earlier six rather than appending to
            // them.
            OutputCirculationUtility.CalculateOffsetCoords(new Point(210, 100), new Point(50, 40), new Point(10, 10), 5, ref counter, ref coords);
            Assert.Equal(new[] { new Point(10, 10), new Point(65, 10), new Point(120, 10), new Point(10, 55) }, coords);
        }

        [Fact]
        public void TheLastCopyNeedsNoGapAfterIt()
        {
            // 40 + 20 + 40 = 100 fits, although two copies with their gaps would need 120.
            int counter = 10;
            var coords = new List<Point>();
            OutputCirculationUtility.CalculateOffsetCoords(new Point(100, 40), new Point(40, 40), new Point(0, 0), 20, ref counter, ref coords);

            Assert.Equal(2, counter);
            Assert.Equal(new[] { new Point(0, 0), new Point(60, 0) }, coords);
        }

        [Fact]
        public void FitTellsWhetherTheWidthSetTheZoom()
        {
            bool isHorizontal = false;
            // The zoom is the smaller of the width ratio and the height ratio, and the flag is set
            // true when the width ratio gives it. Here 500/100 = 5 against 1000/100 = 10.
            Assert.Equal(5, FitCalculateUtility.FitCalculation(new Size(500, 1000), new Size(100, 100), ref isHorizontal));
            Assert.True(isHorizontal);

            // 500/400 = 1.25 against 1000/100 = 10, so the width sets the zoom again.
            Assert.Equal(1.25, FitCalculateUtility.FitCalculation(new Size(500, 1000), new Size(400, 100), ref isHorizontal));
            Assert.True(isHorizontal);

            // A portrait shape in a landscape view is fitted by its height.
            Assert.Equal(1.25, FitCalculateUtility.FitCalculation(new Size(1000, 500), new Size(200, 400), ref isHorizontal));
            Assert.False(isHorizontal);

            // A landscape shape squarer than its landscape view is fitted by its height too.
            Assert.Equal(500.0 / 300, FitCalculateUtility.FitCalculation(new Size(1000, 500), new Size(400, 300), ref isHorizontal), 9);
            Assert.False(isHorizontal);
        }

        [Fact]
        public void GridSnapMovesToTheNearestGridPointOnlyWhenOn()
        {
            // A shared singleton: snap mode is switched back off in finally so other tests see it
            // off.
            var positions = CurrentPositionUtility.Instance;
            try
            {
                Assert.Equal(new Point(12.4, 7.6), positions.Style.GetPosition(new Point(12.4, 7.6), new Size(5, 5)));
                positions.UpdateCurrentPositionMode(true);
                // With a 5 × 5 grid, 12.4 and 7.6 both round to the nearest multiple, 10.
                Assert.Equal(new Point(10, 10), positions.Style.GetPosition(new Point(12.4, 7.6), new Size(5, 5)));
            }
            finally
            {
                positions.UpdateCurrentPositionMode(false);
            }
        }
    }
}
