/*
 * Tests that the data pool's property lists save to XML and load back, are built only when
 * missing, give out free ids, and copy their entries apart from the originals. They also check
 * that copies keep geometry, opacity and print settings, and that each media spec list makes its
 * own spec type.
 */
using System.IO;
using System.Xml.Serialization;
using DataPool.Common.PropertyInitiator;
using DataPool.Common.XmlLoadSave;
using DataPool.Graphic;
using DataPool.Media;
using DataPool.Product.PrintAndCutProduct;
using DataPool.Project;
using Xunit;

namespace Tests
{
    public class DataPoolTests
    {
        public class Sample : XmlLoadSave<Sample>
        {
            public ProjectFolderProperties Folders { get; set; }

            static Sample()
            {
                // The serializer factory that XmlLoadSave uses for this wrapper type.
                Func = () => new XmlSerializer(typeof(Sample));
            }
        }

        [Fact]
        public void SavedListLoadsBackWithItsIds()
        {
            var sample = new Sample { Folders = new ProjectFolderProperties() };
            sample.Folders.AddProperty(12).Name = "Top";
            // A random name in the temp folder keeps runs apart, and the finally block deletes the
            // file even when an assert fails.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                Assert.True(sample.SaveXml(path));
                var loaded = Sample.LoadXml(path);
                Assert.Equal("Top", loaded.Folders.FindProperty(12).Name);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void InitializeMakesOnlyWhatIsMissing()
        {
            var existing = new ProjectFolderProperties();
            // An existing instance comes back as the same object, while null gets a new one.
            Assert.Same(existing, PropertyInitiator.Initialize(existing));
            Assert.NotNull(PropertyInitiator.Initialize<ProjectFolderProperties>(null));
        }

        [Fact]
        public void AutomaticIdsAreFreeAndCopiesAreApart()
        {
            var folders = new ProjectFolderProperties();
            folders.AddProperty(5).Folders.Add(1);
            // Id -1 asks for an automatic id, which must not take the 5 already in use.
            var made = folders.AddProperty(-1);
            Assert.NotEqual(5, made.PropertyId);

            // Adding to the copy's folders leaves the original with its single entry, so the two
            // lists are not shared. Copying an unknown id gives null.
            var copy = folders.CopyProperty(5, -1);
            copy.Folders.Add(2);
            Assert.Single(folders.FindProperty(5).Folders);
            Assert.Null(folders.CopyProperty(404, -1));

            folders.DeleteProperty(5);
            Assert.Null(folders.FindProperty(5));
            // Two remain after deleting 5: the entry with the automatic id and the copy.
            Assert.Equal(2, folders.Count);
        }

        [Fact]
        public void CopiesKeepGeometryOpacityAndPrintSettings()
        {
            // Undo snapshots and pasted designs are made from these copies.
            var groups = new GroupProperties();
            var group = groups.AddProperty(3);
            group.Width = 40;
            group.RotateAngle = 30;
            group.Opacity = 0.5;
            group.IsHorizontalMirror = true;
            // CopyProperties copies the whole list, and each entry keeps its id, so 3 finds the
            // copy.
            var groupCopy = groups.CopyProperties().FindProperty(3);
            Assert.Equal(40, groupCopy.Width);
            Assert.Equal(30, groupCopy.RotateAngle);
            Assert.Equal(0.5, groupCopy.Opacity);
            Assert.True(groupCopy.IsHorizontalMirror);

            var graphics = new GraphicProperties();
            graphics.AddProperty(4).Opacity = 0.3;
            Assert.Equal(0.3, graphics.CopyProperties().FindProperty(4).Opacity);

            var layouts = new PrintAndCutLayoutProperties();
            var layout = layouts.AddProperty(5);
            layout.OverPrint = 2;
            layout.InkModeID = 3;
            var layoutCopy = layouts.CopyProperty(5, -1);
            Assert.Equal(2, layoutCopy.OverPrint);
            Assert.Equal(3, layoutCopy.InkModeID);
        }

        [Fact]
        public void EachMediaSpecListHoldsItsOwnSpec()
        {
            Assert.IsType<ImpactPrintMediaSpec>(new ImpactPrintMediaSpecs().AddProperty(1));
            Assert.IsType<PrintEngraveMediaSpec>(new PrintEngraveMediaSpecs().AddProperty(1));
        }
    }
}
