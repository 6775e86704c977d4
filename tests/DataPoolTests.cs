using System.IO;
using System.Xml.Serialization;
using DataPool.Common.PropertyInitiator;
using DataPool.Common.XmlLoadSave;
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
                Func = () => new XmlSerializer(typeof(Sample));
            }
        }

        [Fact]
        public void SavedListLoadsBackWithItsIds()
        {
            var sample = new Sample { Folders = new ProjectFolderProperties() };
            sample.Folders.AddProperty(12).Name = "Top";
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
            Assert.Same(existing, PropertyInitiator.Initialize(existing));
            Assert.NotNull(PropertyInitiator.Initialize<ProjectFolderProperties>(null));
        }

        [Fact]
        public void AutomaticIdsAreFreeAndCopiesAreApart()
        {
            var folders = new ProjectFolderProperties();
            folders.AddProperty(5).Folders.Add(1);
            var made = folders.AddProperty(-1);
            Assert.NotEqual(5, made.PropertyId);

            var copy = folders.CopyProperty(5, -1);
            copy.Folders.Add(2);
            Assert.Single(folders.FindProperty(5).Folders);
            Assert.Null(folders.CopyProperty(404, -1));

            folders.DeleteProperty(5);
            Assert.Null(folders.FindProperty(5));
            Assert.Equal(2, folders.Count);
        }
    }
}
