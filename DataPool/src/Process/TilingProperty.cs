/*
 * Holds how a layout is split into tiles: either into an equal number of parts or at given
 * positions, plus how tiles overlap and the outer margin. The constructor defaults to a 3 by 3
 * equal split with overlap on all sides, and Clone copies the position lists item by item so the
 * copy's lists are independent.
 */
using System.Collections.Generic;
using System.Windows;

namespace DataPool.Process
{
    public class TilingProperty
    {
        public enum DivideTypeEnum
        {
            DivideByNumber = 1,         // 均等分割
            DivideByWidth = 2          // 幅を指定して分割
        }

        public enum OverlapTypeEnum
        {
            LeftTopPrior = 1,            //左上優先
            RightTopPrior = 2,           //右上優先
            AllAround = 3,              //四周
        }

        public DivideTypeEnum DivideType { get; set; }         // 分割方法

        /// <summary>
        /// Width and height of this Size hold the column and row counts for DivideByNumber; the
        /// default is 3 by 3.
        /// </summary>
        public Size DivideCount { get; set; }                 // 均等分割の場合の分割数

        /// <summary>
        /// Used with DivideByWidth; both position lists start empty.
        /// </summary>
        public List<double> HorizontalDividePoints { get; set; }      // 幅を指定して分割する場合の横分割位置

        public List<double> VerticalDividePoints { get; set; }        // 幅を指定して分割する場合の縦分割位置

        public OverlapTypeEnum OverlapType { get; set; }              //重なり方法

        public double OverlapWidth { get; set; }                    //重なりの幅

        public double OuterMargin { get; set; }                     //外周の余白長

        public TilingProperty()
        {
            this.DivideType = DivideTypeEnum.DivideByNumber;
            this.DivideCount = new Size(3.0, 3.0);
            this.HorizontalDividePoints = new List<double>();
            this.VerticalDividePoints = new List<double>();
            this.OverlapType = OverlapTypeEnum.AllAround;
            this.OverlapWidth = 10.0;
            this.OuterMargin = 10.0;
        }

        /// <summary>
        /// Each point list is rebuilt element by element, so adding or removing points on the copy
        /// leaves this instance's lists unchanged.
        /// </summary>
        public TilingProperty Clone()
        {
            TilingProperty newProperty = new TilingProperty();

            newProperty.DivideType = this.DivideType;
            newProperty.DivideCount = this.DivideCount;
            double val;
            foreach (double x in this.HorizontalDividePoints)
            {
                val = x;
                newProperty.HorizontalDividePoints.Add(val);
            }
            foreach (double y in this.VerticalDividePoints)
            {
                val = y;
                newProperty.VerticalDividePoints.Add(val);
            }
            newProperty.OverlapType = this.OverlapType;
            newProperty.OverlapWidth = this.OverlapWidth;
            newProperty.OuterMargin = this.OuterMargin;

            return newProperty;
        }
    }
}
