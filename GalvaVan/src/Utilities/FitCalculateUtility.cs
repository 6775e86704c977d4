/*
 * Computes a zoom that fits a frame rectangle inside a parent size and scrolls a viewer to show
 * it. FitWithScrollOffset gets the zoom from FitCalculation, clamps it to MIN through MAX, and
 * uses the isHorizontal flag that FitCalculation sets to choose which scroll axis is centred on
 * the frame. NonShapeScrollOffset scrolls to fixed offsets instead, for previews without shapes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalvaVan.Commands.MultipurposeViewerCommands;

namespace GalvaVan.Utilities
{
    public class FitCalculateUtility
    {
        public const double MIN = 0.01;         //最低ズーム値
        public const double MAX = 10;           //最高ズーム値
        public const double INCREMENT = 0.25;   //増減用ズーム値
        /// <summary>
        /// Added to both scroll offsets, so with zoom 2 and rect.Left 100 the horizontal target
        /// starts from 100 * 2 + 200 = 400.
        /// </summary>
        private const double MARGIN = 200;      //マージン

        /// <summary>
        /// 図郭が収まるズーム値を計算する
        /// </summary>
        /// <param name="viewer">TorvaTroViewer</param>
        /// <param name="rect">図郭のRect</param>
        /// <param name="parent">図郭</param>
        public static void FitWithScrollOffset(IFitCalculation viewer, Rect rect, Size parent)
        {
            var isHorizontal = false;
            // The flag is set by FitCalculation. When it is true, the vertical scroll is centred
            // on the frame; otherwise the horizontal scroll is centred.
            double zoomValue = FitCalculation(parent, rect.Size, ref isHorizontal);

            //最大ズーム値、最低ズーム値に調整
            zoomValue = Math.Max(Math.Min(zoomValue, MAX), MIN);

            //図郭が全体に収まるズーム値を代入
            viewer.SliderValue = zoomValue;

            //スクロールバーを中央によせる
            viewer.ScrollViewer.ScrollToHorizontalOffset(
                isHorizontal ?
                (rect.Left * zoomValue + MARGIN) - SystemParameters.VerticalScrollBarWidth :
                (rect.Left * zoomValue + MARGIN) - (viewer.ScrollViewer.ViewportWidth - rect.Width * zoomValue) / 2);

            //見切れるのを防止するため、horizontal=trueの時はScrollViewerが差し替わったことによるバグの調整
            viewer.ScrollViewer.ScrollToVerticalOffset(
                isHorizontal ?
                (rect.Top * zoomValue + MARGIN + SystemParameters.VerticalScrollBarWidth) - (viewer.ScrollViewer.ViewportHeight - rect.Height * zoomValue) / 2 :
                (rect.Top * zoomValue + MARGIN) - SystemParameters.VerticalScrollBarWidth);
        }

        /// <summary>
        /// 図郭が収まるズーム値を計算する
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="isHorizontal"></param>
        /// <returns></returns>
        public static double FitCalculation(Size parent, Size child, ref bool isHorizontal)
        {
            //正方形は縦横比を判別できないので、分岐を別にする
            if (child.Width == child.Height)
            {
                // A square child cannot tell which side limits the zoom, so the parent's shorter
                // side decides. With a parent of 800x600 and a child of 100x100, the flag is false
                // and the zoom is 600 / 100 = 6.
                isHorizontal = parent.Width < parent.Height;
                if (parent.Width < parent.Height)
                {
                    //親図郭が縦長画像
                    return parent.Width / child.Width;
                }
                else
                {
                    //親図郭が横長画像
                    return parent.Height / child.Height;
                }
            }

            // isHorizontal is true when the width sets the zoom, as in the square branch above.
            double byWidth = parent.Width / child.Width;
            // A zero child side gives an infinite ratio here. FitWithScrollOffset's clamp then
            // reduces that to MAX.
            double byHeight = parent.Height / child.Height;
            // The smaller ratio wins so that both sides fit. With a parent of 800x600 and a child
            // of 400x200, byWidth is 2 and byHeight is 3, so the flag is true and the zoom is 2.
            isHorizontal = byWidth < byHeight;
            return Math.Min(byWidth, byHeight);
        }

        /// <summary>
        /// プレビュー画面にImageDrawingを表示する際、文字の大きさや表示画像によるスクロールバーの位置を調整する
        /// </summary>
        /// <param name="viewer">TorvaTroViewer</param>
        /// <param name="isHorizontal">横長判定</param>
        public static void NonShapeScrollOffset(IFitCalculation viewer, bool isHorizontal)
        {
            // Every branch below overwrites both offsets, so these zero starting values are never
            // used as they stand.
            var horizontalOffset = 0d;
            var verticalOffset = 0d;
            // Fixed offsets for previews without shapes; the 150 and 50 values differ from the
            // shared 200 margin depending on the border's orientation.
            if (isHorizontal)
            {
                if (viewer.Border.Width > viewer.Border.Height)
                {
                    horizontalOffset = MARGIN;
                    verticalOffset = 150;
                }
                else
                {
                    horizontalOffset = 50;
                    verticalOffset = MARGIN;
                }
            }
            else
            {
                horizontalOffset = MARGIN;
                verticalOffset = 50;
            }
            // The scroll bar's size is taken off each offset before scrolling.
            viewer.ScrollViewer.ScrollToHorizontalOffset(horizontalOffset - SystemParameters.HorizontalScrollBarHeight);
            viewer.ScrollViewer.ScrollToVerticalOffset(verticalOffset - SystemParameters.VerticalScrollBarWidth);
        }
    }
}
