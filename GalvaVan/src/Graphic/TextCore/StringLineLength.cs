using System.Collections.Generic;

namespace GalvaVan.Graphic.TextCore
{
    /// <summary>
    /// 行ごとの長さと文字数を集める
    /// </summary>
    public class StringLineLength
    {
        /// <summary>
        /// A newline closes the current row: its running length and character count are added
        /// to the list and both are reset for the next row. Any other text leaves them as they are.
        /// </summary>
        public static void CreateList(ref List<TextOnPathCommon.Row_Info> list, ref double length, string text, ref int count)
        {
            if ("\n" != text)
                return;
            list.Add(new TextOnPathCommon.Row_Info() { length = length, textcount = count });
            length = 0;
            count = 0;
        }
    }
}
