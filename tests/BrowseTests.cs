/*
 * Round-trips thumbnail streams through the browser's .dat file. AddElement puts each stream into
 * a Hashtable and returns its key; CreateOpen, Serialize and Close write the table, and ReadOpen,
 * GetHashTable and Close read it back. The utility is given only the bare name DatName, while the
 * tests delete the file at DatPath beside the utility's assembly, so cleanup depends on the
 * utility resolving the name to that folder. A missing file reads as an empty table, and a file
 * holding another serialized type is refused.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GalvaVan.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The thumbnail file the project browser reads. (Its items name WPF types, and the queries and
    /// commands go through DataPool.Instance, which needs PresentationCore: they do not run under
    /// Mono.)
    /// </summary>
    public class BrowseTests
    {
        private const string DatName = "BrowseTests.dat";

        private static string DatPath
        {
            // Built from the utility assembly's folder, not the working directory, because that is
            // where the deletes in both tests expect the file.
            get { return Path.Combine(Path.GetDirectoryName(typeof(TorvaTroThumsDatUtility).Assembly.Location), DatName); }
        }

        [Fact]
        public void ThumbnailsComeBackFromTheDatFileUnderTheirKeys()
        {
            try
            {
                var hash = new Hashtable();
                // An empty key asks the utility to make one, and the keys made for the first and
                // second streams must differ.
                string first = TorvaTroThumsDatUtility.AddElement(hash, new MemoryStream(new byte[] { 1, 2 }), "");
                string second = TorvaTroThumsDatUtility.AddElement(hash, new MemoryStream(new byte[] { 3 }), "");
                // A project that already names its key keeps it.
                Assert.Equal("7", TorvaTroThumsDatUtility.AddElement(hash, new MemoryStream(new byte[] { 4 }), "7"));
                Assert.NotEqual(first, second);

                // The write is closed before the file is reopened, so the read sees the whole
                // serialized table.
                FileStream fs = TorvaTroThumsDatUtility.CreateOpen(DatName);
                TorvaTroThumsDatUtility.Serialize(fs, hash);
                TorvaTroThumsDatUtility.Close(fs);
                fs = TorvaTroThumsDatUtility.ReadOpen(DatName);
                Hashtable back = TorvaTroThumsDatUtility.GetHashTable(fs);
                TorvaTroThumsDatUtility.Close(fs);

                // Each stream is compared by its bytes, widened to int so it matches the expected
                // int array.
                Assert.Equal(new[] { 1, 2 }, ((MemoryStream)back[first]).ToArray().Select(x => (int)x));
                Assert.Equal(new[] { 3 }, ((MemoryStream)back[second]).ToArray().Select(x => (int)x));
                // Three entries: the two generated keys and the kept key "7".
                Assert.Equal(3, back.Count);
            }
            finally
            {
                // Deleted in finally so a failed assertion leaves no file for the next test to
                // read.
                File.Delete(DatPath);
            }
        }

        [Fact]
        public void AMissingFileGivesNoThumbnailsAndAFileOfAnotherKindIsRefused()
        {
            // Makes sure the file is absent, whatever an earlier run left behind.
            File.Delete(DatPath);
            FileStream missing = TorvaTroThumsDatUtility.ReadOpen(DatName);
            Assert.Null(missing);
            // GetHashTable takes the null stream that ReadOpen returned and gives an empty table
            // instead of throwing.
            Assert.Empty(TorvaTroThumsDatUtility.GetHashTable(missing));

            try
            {
                using (var fs = new FileStream(DatPath, FileMode.Create))
                {
                    // A BinaryFormatter payload that is readable but holds a List<int>, not a
                    // Hashtable.
                    new BinaryFormatter().Serialize(fs, new List<int> { 1 });
                }
                FileStream other = TorvaTroThumsDatUtility.ReadOpen(DatName);
                try
                {
                    Assert.Throws<SerializationException>(() => TorvaTroThumsDatUtility.GetHashTable(other));
                }
                finally
                {
                    // Closed in finally so the open handle cannot block the File.Delete that
                    // follows.
                    TorvaTroThumsDatUtility.Close(other);
                }
            }
            finally
            {
                File.Delete(DatPath);
            }
        }
    }
}
