/*
 * Holds a target position and moves the current selection so that a chosen point of its joint
 * bounds lands on it. The offset is worked out once from the bounds of all selected shapes and
 * applied to each one, so the shapes keep their places relative to one another.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Windows;
using GalvaVan.Utilities;

namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
    public class GraphicMoveViewModel
    {
        private double _posX;
        private double _posY;

        public double PositionX
        {
            get
            {
                return _posX;
            }
            set
            {
                _posX = value;
            }
        }

        public double PositionY
        {
            get
            {
                return _posY;
            }
            set
            {
                _posY = value;
            }
        }

        public GraphicMoveViewModel()
        {
            _posX = 0.0;
            _posY = 0.0;


        }

        /// <summary>
        /// Moves the selected shapes so that one point of their joint bounds lands on
        /// (PositionX, PositionY). ratioX and ratioY pick the point: 0 left/top, 0.5 centre,
        /// 1 right/bottom. A grouped shape moves with its whole group.
        /// </summary>
        public void MoveSelectedDocument(double ratioX, double ratioY)
        {
            var selected = MasterDesignViewModel.GetInstance().SelectedDocument;
            if (selected.Count < 1)
            {
                return;
            }

            var bounds = XElementUtility.CalcuateMultiXBoundary(selected);
            // Example: bounds with Left 10 and Width 20, ratioX 0.5 and PositionX 50 give an X
            // offset of 50 - 20 = 30.
            var offset = new Point(_posX - (bounds.Left + bounds.Width * ratioX),
                                   _posY - (bounds.Top + bounds.Height * ratioY));

            var items = new List<XElement>();
            foreach (var xe in selected)
            {
                // A selected group member is replaced by its group. Each element is moved once
                // even when several members of one group are selected, and a null group element is
                // skipped.
                var item = xe.IsGrouping() ? xe.GetGroupElement() : xe;
                if (item != null && !items.Contains(item))
                {
                    items.Add(item);
                }
            }

            foreach (var x in items)
            {
                x.UpdateGraphic(() => x.OffsetXElementTopLeft(offset));
                //グループ要素は内包している要素にも適応
                if (x.Name.LocalName == "Group")
                {
                    // Each element wrapped by a Group is offset by the same amount as the group
                    // itself.
                    foreach (var e in x.GetGroupWrapedElments())
                    {
                        e.UpdateGraphic(() => e.OffsetXElementTopLeft(offset));
                    }
                }
            }
        }


    }


}
