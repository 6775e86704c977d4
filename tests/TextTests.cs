/*
 * Checks the text-on-path layout helpers. RowsOf builds row records the way text creation does, by
 * feeding each character to StringLineLength.CreateList. Centres walks a row through the early and
 * late alignment progress holders, each returning a fraction of PathLength; the early step reaches
 * a character's centre and the late step its end. The tests cover row splitting, the row offset
 * for each alignment, Even spacing and the records written by CreateChars. The holders take the
 * character index through static CharCount fields, which Centres sets before each lookup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GalvaVan.Graphic.TextCore;
using GalvaVan.GraphicTool;
using Xunit;

namespace Tests
{
    public class TextTests
    {
        /// <summary>
        /// The holders return progress as a fraction of this length, so multiplying by it gives
        /// positions in path units.
        /// </summary>
        private const double PathLength = 200;

        /// <summary>
        /// Walks one row's characters as GraphicTextTool.CreateRenderGeometry does and returns
        /// each character's centre along the path, in path units.
        /// </summary>
        private static List<double> Centres(int aliment, List<TextOnPathCommon.Row_Info> rows, int row, double[] widths)
        {
            var centres = new List<double>();
            double progress = 0;
            for (int i = 0; i < widths.Length; i++)
            {
                // The character index reaches the holder only through this static, so it must be
                // set before each lookup.
                LineAlimentEarlyProgressHolder.CharCount = i;
                // Worked: a 10-wide character on a 200 path adds 5/200 = 0.025 here, which puts
                // its centre at 5.
                progress += LineAlimentEarlyProgressHolder.Instance[aliment](rows, row, widths[i], PathLength);
                centres.Add(progress * PathLength);
                LineAlimentLateProgressHolder.CharCount = i;
                progress += LineAlimentLateProgressHolder.Instance[aliment](rows, row, widths[i], PathLength);
            }
            // The last entry is where the row ends, after the final late step.
            centres.Add(progress * PathLength);
            return centres;
        }

        private static List<TextOnPathCommon.Row_Info> RowsOf(params string[] lines)
        {
            // As GraphicTextTool.CreaateFormattedText does, with every character 10 wide.
            var rows = new List<TextOnPathCommon.Row_Info>();
            double width = 0;
            int count = 0;
            foreach (var ch in string.Join("\n", lines))
            {
                // A newline adds no width to its row.
                width += "\n" == ch.ToString() ? 0 : 10;
                StringLineLength.CreateList(ref rows, ref width, ch.ToString(), ref count);
                // Newlines are not counted, so a row's textcount holds only its visible
                // characters.
                if ('\n' != ch)
                    count++;
            }
            // A final newline closes the last row. This is why the trailing "" in the next test
            // still gives a third row, with textcount 0.
            StringLineLength.CreateList(ref rows, ref width, "\n", ref count);
            return rows;
        }

        [Fact]
        public void RowsCloseAtEachNewlineAndAtTheEnd()
        {
            var rows = RowsOf("abcd", "ab", "");
            Assert.Equal(3, rows.Count);
            Assert.Equal(40, rows[0].length);
            Assert.Equal(4, rows[0].textcount);
            Assert.Equal(20, rows[1].length);
            Assert.Equal(2, rows[1].textcount);
            Assert.Equal(0, rows[2].textcount);
        }

        [Fact]
        public void CharactersSitMidAdvanceAndShorterRowsShiftToTheRightOrCentre()
        {
            var rows = RowsOf("abcd", "ab");
            var centres = Centres(LineAlimentHolder.LeftID, rows, 1, new double[] { 10, 10 });
            // Left row 1: centres at 5 and 15, and the row ends at 20.
            Assert.Equal(new double[] { 5, 15, 20 }, centres, new Near());

            Assert.Equal(0, LineAlimentHolder.Instance.Aliment(LineAlimentHolder.LeftID, rows, 1));
            // Right offsets row 1 by the longest row's 40 minus its own 20; Center offsets it by
            // half that, 10.
            Assert.Equal(20, LineAlimentHolder.Instance.Aliment(LineAlimentHolder.RightID, rows, 1));
            Assert.Equal(10, LineAlimentHolder.Instance.Aliment(LineAlimentHolder.CenterID, rows, 1));
            // The same advance whatever the alignment; only the row offset differs.
            Assert.Equal(centres, Centres(LineAlimentHolder.RightID, rows, 1, new double[] { 10, 10 }), new Near());
        }

        [Fact]
        public void EvenSpreadsAShortRowToTheLongestRowWithoutGapsAtItsEnds()
        {
            var rows = RowsOf("abcde", "abc");
            var centres = Centres(LineAlimentHolder.EvenID, rows, 1, new double[] { 10, 10, 10 });
            // 20 of spare length gives two gaps of 10: centres 5, 25, 45 and the end at 50.
            Assert.Equal(new double[] { 5, 25, 45, 50 }, centres, new Near());
            // Even spreads the row to full length, so it needs no row offset.
            Assert.Equal(0, LineAlimentHolder.Instance.Aliment(LineAlimentHolder.EvenID, rows, 1));

            // The longest row, a one-character row and a row past the list take no gaps.
            Assert.Equal(new double[] { 5, 15, 25, 35, 45, 50 }, Centres(LineAlimentHolder.EvenID, rows, 0, new double[] { 10, 10, 10, 10, 10 }), new Near());
            Assert.Equal(new double[] { 5, 10 }, Centres(LineAlimentHolder.EvenID, RowsOf("abcde", "a"), 1, new double[] { 10 }), new Near());
            // Row 5 is past the list, so no gaps are added.
            Assert.Equal(new double[] { 5, 10 }, Centres(LineAlimentHolder.EvenID, rows, 5, new double[] { 10 }), new Near());
        }

        [Fact]
        public void CreateCharsWritesEachCharacterOnceAndALineRecordPerLine()
        {
            // A record that already has a line gets lines up to the string's line count; every
            // character, line breaks included, gets one record, in order.
            var element = new XElement("TextGraphic", GraphicTextTool.CreateLine());
            // Two newlines give three lines, and the record added by CreateLine counts among them.
            GraphicTextTool.CreateChars(element, "ab\ncd\ne");
            Assert.Equal("ab\ncd\ne", string.Concat(element.Elements("TextCharacters").Select(x => x.Attribute("TextCharacter").Value)));
            Assert.Equal(3, element.Elements("TextLines").Count());
        }

        /// <summary>
        /// Tolerant equality for comparing double lists. GetHashCode returns 0 for every value, so
        /// near values never land in different hash buckets.
        /// </summary>
        private class Near : IEqualityComparer<double>
        {
            public bool Equals(double x, double y)
            {
                return System.Math.Abs(x - y) < 1e-9;
            }

            public int GetHashCode(double obj)
            {
                return 0;
            }
        }
    }
}
