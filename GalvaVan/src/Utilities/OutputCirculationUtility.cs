/*
 * Lays out repeated copies of a design on an output area. CalculateOffsetCoords counts how many
 * copies fit across and down, caps the requested count at that grid, and replaces coords with
 * their top-left positions. Each axis is counted in two steps: a rough division by design plus
 * gap, then one extra copy when the leftover space still holds a design, since the last copy needs
 * no trailing gap. Positions are filled row by row from the margin corner.
 */
using System.Collections.Generic;
using System.Windows;

namespace GalvaVan.Utilities
{
    public class OutputCirculationUtility
    {
        /// <summary>
        /// オフセット座標を計算します。
        /// </summary>
        /// <param name="output">出力枚数。</param>
        /// <param name="design">対象デザイン。</param>
        /// <param name="margin">余白。</param>
        /// <param name="gulf">オフセット量。</param>
        /// <param name="counter">行数。</param>
        /// <param name="coords">座標リスト。</param>
        public static void CalculateOffsetCoords(Point output, Point design, Point margin, double gulf, ref int counter, ref List<Point> coords)
        {
            // A null list ends the call before counter is touched.
            if (coords == null)
            {
                return;
            }

            var widthCounter = CalculateDefaultCounter(output.X, margin.X, design.X, gulf);
            var heightCounter = CalculateDefaultCounter(output.Y, margin.Y, design.Y, gulf);
            widthCounter = AdjustDefaultCounter(output.X, margin.X, design.X, gulf, widthCounter);
            heightCounter = AdjustDefaultCounter(output.Y, margin.Y, design.Y, gulf, heightCounter);
            // The capped count is written back to the caller's counter.
            counter = AdjustInputCounter(widthCounter, heightCounter, counter);

            coords = CreateOffsetCoords(margin, design, widthCounter, heightCounter, counter, gulf);
        }

        /// <summary>
        /// デフォルトの行数を計算します。
        /// </summary>
        /// <param name="output">出力枚数。</param>
        /// <param name="margin">余白。</param>
        /// <param name="design">対象デザイン。</param>
        /// <param name="gulf">加算したオフセット量。</param>
        /// <returns>行数。</returns>
        private static int CalculateDefaultCounter(double output, double margin, double design, double gulf)
        {
            // Truncates toward zero and never returns less than 1, so at least one copy is placed
            // even when the design is larger than the area; e.g. (100 - 10) / (20 + 5) = 3.6 gives
            // 3.
            return (int)System.Math.Max(((output - margin) / (design + gulf)), 1);
        }

        /// <summary>
        /// デフォルトの行数を調整します。
        /// </summary>
        /// <param name="output">出力枚数。</param>
        /// <param name="margin">余白。</param>
        /// <param name="design">対象デザイン。</param>
        /// <param name="gulf">加算したオフセット量。</param>
        /// <param name="counter">行数。</param>
        /// <returns>行数。</returns>
        private static int AdjustDefaultCounter(double output, double margin, double design, double gulf, int counter)
        {
            // 実行する条件
            // ①「(デザインの幅) < (出力紙) and ((デザイン配置していない場合の右余白) > design or    ((余白-offsetサイズ) < 0 and 縦のカウンター数が０)
            if (design < output)
            {
                // 右余白を算出
                double noLayStanceSpace = output - ((design + gulf) * counter) - margin;

                // Example: output 65, margin 0, design 20, gap 2 gives 2 from the division; the
                // leftover 65 - 44 - 0 = 21 still holds a design, so 3 fit (20 * 3 + 2 * 2 = 64).
                if ((noLayStanceSpace >= design) || ((noLayStanceSpace - gulf < 0) && (counter == 0)))
                {
                    return counter += 1;
                }
            }

            return counter;
        }

        /// <summary>
        /// 入力された行数を調整します。
        /// </summary>
        /// <param name="widthCounter">横行数。</param>
        /// <param name="heightCounter">縦行数。</param>
        /// <param name="inputCounter">入力行数。</param>
        /// <returns>行数。</returns>
        private static int AdjustInputCounter(int widthCounter, int heightCounter, int inputCounter)
        {
            // Example: a 3 by 2 grid holds 6, so a request of 10 becomes 6 while a request of 4
            // stays 4.
            if (inputCounter > widthCounter * heightCounter)
            {
                return widthCounter * heightCounter;
            }

            return inputCounter;
        }

        /// <summary>
        /// オフセット座標を作成します。
        /// </summary>
        /// <param name="margin">余白。</param>
        /// <param name="design">対象デザイン。</param>
        /// <param name="widthCounter">横行数。</param>
        /// <param name="heightCounter">縦行数。</param>
        /// <param name="counter">カウンター。</param>
        /// <param name="gulf">オフセット量。</param>
        private static List<Point> CreateOffsetCoords(Point margin, Point design, int widthCounter, int heightCounter, int counter, double gulf)
        {
            var list = new List<Point>();
            Point pt = new Point();  // デフォルト座標

            pt.X = margin.X;
            pt.Y = margin.Y;

            int count = 0;  
            for (var i = 0; i < heightCounter; i++)
            {
                for (var j = 0; j < widthCounter; j++)
                {
                    // Point is a struct, so each Add stores a copy and later changes to pt leave
                    // stored entries unchanged.
                    list.Add(pt);
                    pt.X += design.X + +gulf; // X座標をデザインのサイズを足した座標に変更
                    count++;

                    // A counter of zero or less never matches here, so the whole grid is filled.
                    if (count == counter)
                    {
                        // Pushing i to heightCounter ends the outer loop after this row's reset;
                        // e.g. margin (10,10), design (20,30), gap 5, 3 across and counter 4 give
                        // (10,10), (35,10), (60,10), (10,45).
                        i = heightCounter;
                        break;
                    }
                }

                pt.X = margin.X;                 
                pt.Y += gulf + design.Y;
            }
            
            return list;
        }
    }
}
