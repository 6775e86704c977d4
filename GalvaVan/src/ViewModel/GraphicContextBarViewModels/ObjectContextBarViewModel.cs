/*
 * Backs the context bar for selected graphics, whose data are XElement nodes of the design
 * document. Line width and line type are written to the EdgeWidth and EdgeLineType attributes,
 * mirroring flips rotation, skew and scale, and ConvertToCurve replaces the selection with
 * converted elements. Several edits act on MasterDesignViewModel's SelectedDocument rather than on
 * the one element passed to the constructor, and most changes are wrapped in UpdateGraphic. The
 * two Insert methods keep the drop-down lists sorted.
 */
using GalvaVan.Commands;
using GalvaVan.Commands.DesignCommands;
using GalvaVan.Dictionary;
using GalvaVan.States;
using GalvaVan.Thumbs;
using GalvaVan.Utilities;
using GalvaVan.ViewModel.Interface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace GalvaVan.ViewModel.GraphicContextBarViewModels
{
    public class ObjectContextBarViewModel : IGraphicContextBarViewModel
    {
        protected XElement _xData;
        public XElement XElem
        {
            get
            {
                return _xData;
            }
        }
        /// <summary>
        /// Thickness choices shown in the bar, kept in ascending point order by
        /// InsertLineThickItem.
        /// </summary>
        public ObservableCollection<String> _lineThickItems = new ObservableCollection<String>() { "1 pt", "2 pt" , "3 pt", "5 pt", "8 pt", "10 pt", "12 pt", "15 pt" };
        /// <summary>
        /// Maps a line-type list index to the EdgeLineType value written to the XML;
        /// GetLineTypeIndex maps back.
        /// </summary>
        protected Dictionary<int, String> _lTypeDictionary = new Dictionary<int, String>() {
            { 0, "SolidLine" },
            { 1, "DashedLine" },
            { 2, "DashedShortDashedLine" },
            { 3, "DashedDoubleShortDashedLine" }
        };
        /// <summary>
        /// A null element leaves _xData null, and the members that read it then have no element to
        /// act on.
        /// </summary>
        public ObjectContextBarViewModel(XElement x)
        {
            if (x == null)
            {
                return;
            }

            _xData = x;
        }
        public void SetLineThickness(string str)
        {

            var t = TextInputEstimateUtility.GetTextPointValue(str);

            // DeterminateUndoRedoList runs before the value is checked, so it happens even when a
            // zero or negative result then ends the method.
            MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();
            if (t <= 0.0)
            {
                return;
            }

            // Applied to every selected element, not only to _xData.
            foreach (var xml in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                SetLineThickness(xml, t);
            }

        }
        public void SetLineThickness(System.Xml.Linq.XElement xml, double d)
        {
            // Written directly, without UpdateGraphic, unlike the line type and mirror changes.
            xml.Attribute("EdgeWidth").SetAttribute(d);

        }
        public string GetLineThickness()
        {
            return _xData.GetAttribute("EdgeWidth");
        }
        public void SetLineType(int index)
        {
            // Negative indexes are ignored; indexes 0 to 3 map through _lTypeDictionary, and a
            // larger index throws KeyNotFoundException.
            if (index < 0)
            {
                return;
            }

            var type = _lTypeDictionary[index];
            SetLineType(_xData, type);
        }
        public void SetLineType(System.Xml.Linq.XElement xml, string type)
        {

            MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();

            // A single graphic is updated inside UpdateGraphic; for a Group the type goes to each
            // selected element instead, with decoration turned off during the write and back on
            // after it.
            if (xml.Name.LocalName != "Group")
            {
                xml.UpdateGraphic(() =>
                {
                    xml.Attribute("EdgeLineType").SetAttribute(type);
                });
                return;
            }

            foreach (var x in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                x.SetXElementIsDecorate(false);
                x.Attribute("EdgeLineType").SetAttribute(type);
                x.SetXElementIsDecorate(true);
            }
        }
        public int GetLineTypeIndex(string str)
        {
            var matched = from x in _lTypeDictionary where x.Value == str select x;
            // A value not in the dictionary leaves matched empty, and ElementAt(0) then throws.
            return matched.ElementAt(0).Key;
        }

        public void SetHorizontalMirror()
        {

            this.SetHorizontalMirror(_xData);

        }
        public void SetVerticalMirror()
        {

            this.SetVerticalMirror(_xData);
        }
        /// <summary>
        /// Running it twice restores the element: rotation and skew are negated twice, and scale X
        /// goes from 1 to -1 and back to 1.
        /// </summary>
        public void SetHorizontalMirror(XElement xml)
        {

            this.MirrorAngle(xml);
            double scaleX = xml.GetXElementScaleXY().X;
            scaleX *= -1;

            xml.UpdateGraphic(() =>
            {
        
                xml.SetXElementScaleX(scaleX);
            });
        }
        public void SetVerticalMirror(XElement xml)
        {
            this.MirrorAngle(xml);
            double scaleY = xml.GetXElementScaleXY().Y;
            scaleY *= -1;

            xml.UpdateGraphic(() =>
            {
           
                xml.SetXElementScaleY(scaleY);
            });
        }
        /// <summary>
        /// Reflects each member's position about the group's vertical centre line and then flips
        /// the member itself. Example: group bounds starting at 0 and 100 wide give a centre of 50;
        /// a member at left 10, width 20 and diff 0 gets left 100 - 30 = 70, so its span of 10 to
        /// 30 becomes 70 to 90.
        /// </summary>
        public void SetGroupHorizontalMirror(XElement xml)
        {
            var result = xml.CalcuateXBoundary();
            double groupCenterX = result.Left + (result.Width / 2);

            foreach (var x in xml.GetGroupWrapedElments())
            {
                var currnetLeft = x.GetXElementTopLeft().X;
                var w = x.CalcuateXBoundary().Width;
                var diff = currnetLeft - x.CalcuateXBoundary().Left;
                var left = (2 * groupCenterX) - (currnetLeft + w) + (2*diff);
                x.SetXElementLeft(left);
                this.SetHorizontalMirror(x);
            }
        }
        /// <summary>
        /// Same as the horizontal case on the Y axis, using top, height and the group's horizontal
        /// centre line.
        /// </summary>
        public void SetGroupVerticalMirror(XElement xml)
        {
            var result = xml.CalcuateXBoundary();
            double groupCenterY = result.Top + (result.Height / 2);

            foreach (var x in xml.GetGroupWrapedElments())
            {
                var currnetTop = x.GetXElementTopLeft().Y;
                var h = x.CalcuateXBoundary().Height;
                var diff = currnetTop - x.CalcuateXBoundary().Top;
                var top = (2 * groupCenterY) - (currnetTop + h) + (2*diff);
                x.SetXElementTop(top);
                this.SetVerticalMirror(x);
            }
        }
        private void MirrorAngle(XElement x)
        {
            // Angles that are whole multiples of 180, such as 0 or 180, are left alone and any
            // other is negated, e.g. 30 becomes -30; skew is handled the same way.
            double angle = x.GetXElementRotateAngle();
            if (angle % 180 != 0)
            {
                angle *= -1;
                x.SetXElementRotateAngle(angle);
            }

            double skew = x.GetXElementSkewAngle();
            if (skew % 180 != 0)
            {
                skew *= -1;
                x.SetXElementSkewAngle(skew);
            }
        }
        /// <summary>
        /// Converts each selected element with the converter registered for its GraphicTypeName,
        /// adds the result to DesignDocument and registers its node from the new element's
        /// PropertyId, Name and GraphicTypeName; DeleteObject runs and the context bars are cleared
        /// only after the loop ends.
        /// </summary>
        public void ConvertToCurve()
        {

            foreach (var x in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                var c = ConvertToCurveDictionary.Instance[x.Attribute("GraphicTypeName").Value](x,false);
                int id = int.Parse(c.Attribute("PropertyId").Value);
                string name = c.Attribute("Name").Value;
                string type = c.Attribute("GraphicTypeName").Value;

                MasterDesignDataModel.GetInstance().DesignDocument.Add(c);
                MasterDesignDataModel.GetInstance().AddDesignObjectNode(id, 3, name,type);
            }

            DesignDeleteCommand.DeleteObject();
            MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();
        }
        /// <summary>
        /// Returns the normalized "&lt;value&gt; pt" text and adds it to _lineThickItems at its
        /// sorted place unless it is already present. Example: "4" becomes "4 pt" and is inserted
        /// before "5 pt" at index 3, while 20 finds no larger item and is appended.
        /// </summary>
        public string InsertLineThickItem(string str) 
        {
            string unit = " pt";
            string rightText = str;

            var targetValue = TextInputEstimateUtility.GetTextPointValue(str);
            rightText = targetValue.ToString() + unit;

            if (_lineThickItems.Contains(rightText))
            {
                return rightText;
            }

            int index = 0;
            for (; index < _lineThickItems.Count; index++) 
            {
                var value = TextInputEstimateUtility.GetTextPointValue(_lineThickItems[index]);
                if (value > targetValue) 
                {
                    _lineThickItems.Insert(index, rightText);
                    break;
                }

            }

            // After an insert the list has grown, so index is below Count and this append does not
            // also run.
            if (index >= _lineThickItems.Count) 
            {
                _lineThickItems.Add(rightText);
            }

            return rightText;
        }
        /// <summary>
        /// Here index is the value to insert, not a position; e.g. 11 goes in front of 12 in the
        /// star vertex list, and a value already present is left as it is.
        /// </summary>
        public void InsertIntItem(ObservableCollection<int> collection, int index)
        {
            if (collection.Contains(index)) {
                return;
            }

            int i = 0;
            for(; i < collection.Count; i++) {
                if (collection[i] > index) {
                    collection.Insert(i, index);
                    break;
                }
            }

            if (i >= collection.Count) {
                collection.Add(index);
            }

        }


    }
}
