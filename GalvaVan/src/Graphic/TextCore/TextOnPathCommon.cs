/*
 * Holds shared definitions: a per-row record that pairs a length with a text count, a font point
 * factor, and a default point size of 24. The class holds no state and its constructor does
 * nothing.
 */
namespace GalvaVan.Graphic.TextCore
{
    /// <summary>
    /// パスに沿わせて文字列を描く
    /// </summary>
    public class TextOnPathCommon
    {
        public struct Row_Info
        {
            public double length;
            public int textcount;
        }

        /// <summary>
        /// フォントポイントの計算に使う
        /// </summary>
        public const double FONTPOINT_FACTOR = 0.3527777777777777777777777777778;

        /// <summary>
        /// デフォルトの文字ポイント
        /// </summary>
        public const double DEFAULT_FONTPOINT = 24;

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TextOnPathCommon()
        {

        }
        #endregion
    }
}
