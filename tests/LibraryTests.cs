using System.IO;
using System.Linq;
using GalvaVan.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The library pairs thumbnail and entity files by their names without the last extension.
    /// (GetFileNames asks the parser tickets through a class that names WPF types, so it does not
    /// run under Mono.)
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void FilesAreKeptByTheirNameWithoutTheLastExtension()
        {
            string dir = Path.Combine(Path.GetTempPath(), "LibraryTests");
            Directory.CreateDirectory(dir);
            foreach (string name in new[] { "logo.v2.png", "a.png", "a.ai", "b.png", "README" })
            {
                File.WriteAllText(Path.Combine(dir, name), "");
            }

            var kept = LibraryUtility.MakeFileInfo(new[] { "logo.v2", "a", "README" }.ToList(), new DirectoryInfo(dir).GetFiles());

            // "logo.v2" keeps its inner period; a name with no extension is never kept.
            Assert.Equal(new[] { "a.ai", "a.png", "logo.v2.png" }, kept.Select(f => f.Name).OrderBy(n => n));
            Directory.Delete(dir, true);
        }
    }
}
