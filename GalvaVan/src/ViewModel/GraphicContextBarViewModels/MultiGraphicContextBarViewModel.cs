using GalvaVan.Commands.DesignCommands;
using GalvaVan.GraphicTool;
using GalvaVan.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.ViewModel.GraphicContextBarViewModels
{
    /// <summary>
    /// Context-bar view model for several selected shapes; every setter acts on the whole
    /// selection.
    /// </summary>
    public class MultiGraphicContextBarViewModel : ObjectContextBarViewModel
    {
        /// <summary>
        /// Style attributes and colour elements the combined shape takes over from its base shape.
        /// </summary>
        private static readonly string[] _styleAttributes = { "IsEdge", "EdgeLineType", "EdgeWidth", "FillType" };
        private static readonly string[] _styleElements = { "EdgeColors", "SolidFillColors", "Gradations" };

        public MultiGraphicContextBarViewModel(XElement x)
            : base(x)
        {
        }

        /// <summary>
        /// The width goes to every selected shape; shapes without an edge are skipped.
        /// </summary>
        public void SetMultiLineThickness(string str)
        {
            SetLineThickness(str);
        }

        /// <summary>
        /// Sets the line type of every selected shape as one undo step.
        /// </summary>
        public void SetMultiLineType(int index)
        {
            if (index < 0)
            {
                return;
            }

            var type = _lTypeDictionary[index];
            MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();
            foreach (var x in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                x.UpdateGraphic(() =>
                {
                    x.Attribute("EdgeLineType").SetAttribute(type);
                });
            }
        }

        public void SetMultiHorizontalMirror()
        {
            MirrorSelection(true);
        }

        public void SetMultiVerticalMirror()
        {
            MirrorSelection(false);
        }

        /// <summary>
        /// Reflects every selected shape across the centre line of the whole selection, the same
        /// way a group is mirrored.
        /// </summary>
        private void MirrorSelection(bool horizontal)
        {
            var selected = MasterDesignViewModel.GetInstance().SelectedDocument;
            if (selected.Count < 1)
            {
                return;
            }

            var result = XElementUtility.CalcuateMultiXBoundary(selected);
            double groupCenterX = result.Left + (result.Width / 2);
            double groupCenterY = result.Top + (result.Height / 2);

            foreach (var x in selected.ToList())
            {
                var bound = x.CalcuateXBoundary();
                var topLeft = x.GetXElementTopLeft();
                if (horizontal)
                {
                    var diff = topLeft.X - bound.Left;
                    x.SetXElementLeft((2 * groupCenterX) - (topLeft.X + bound.Width) + (2 * diff));
                    SetHorizontalMirror(x);
                }
                else
                {
                    var diff = topLeft.Y - bound.Top;
                    x.SetXElementTop((2 * groupCenterY) - (topLeft.Y + bound.Height) + (2 * diff));
                    SetVerticalMirror(x);
                }
            }
        }

        /// <summary>
        /// Aligns the selected shapes to the bounds of the whole selection. type: 0 left, 1 centre,
        /// 2 right (attribute "Left"); 3 top, 4 middle, 5 bottom (attribute "Top"). A grouped shape
        /// moves with its whole group.
        /// </summary>
        public void Alliment(int type, string attribute)
        {
            var items = new List<XElement>();
            foreach (var xe in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                var item = xe.IsGrouping() ? xe.GetGroupElement() : xe;
                if (item != null && !items.Contains(item))
                {
                    items.Add(item);
                }
            }
            if (items.Count < 2)
            {
                return;
            }

            var bounds = items.Select(x => x.CalcuateXBoundary()).ToList();
            var all = bounds[0];
            foreach (var b in bounds)
            {
                all.Union(b);
            }

            for (int i = 0; i < items.Count; i++)
            {
                var b = bounds[i];
                double delta;
                switch (type)
                {
                    case 0: delta = all.Left - b.Left; break;
                    case 1: delta = (all.Left + all.Width / 2) - (b.Left + b.Width / 2); break;
                    case 2: delta = all.Right - b.Right; break;
                    case 3: delta = all.Top - b.Top; break;
                    case 4: delta = (all.Top + all.Height / 2) - (b.Top + b.Height / 2); break;
                    default: delta = all.Bottom - b.Bottom; break;
                }

                var x = items[i];
                MoveAttribute(x, attribute, delta);
                //グループ要素は内包している要素にも適応
                if (x.Name.LocalName == "Group")
                {
                    foreach (var e in x.GetGroupWrapedElments())
                    {
                        MoveAttribute(e, attribute, delta);
                    }
                }
            }
        }

        private static void MoveAttribute(XElement x, string attribute, double delta)
        {
            x.UpdateGraphic(() =>
            {
                x.SetAttribute(attribute, x.XParserDouble(attribute) + delta);
            });
        }

        /// <summary>
        /// Combines the outlines of the selected shapes into one curve: mode 0 welds (union), 1
        /// subtracts the other shapes from the base shape, 2 keeps the overlap (intersection).
        /// baseIndex picks the base shape in document order; the curve takes over its style, and
        /// the combined shapes are removed. Shapes without an outline (images) are left as they
        /// are.
        /// </summary>
        public void Combine(int mode, int baseIndex)
        {
            var model = MasterDesignDataModel.GetInstance();
            var elements = MasterDesignViewModel.GetInstance().SelectedDocument
                .Where(x => GraphicEditor._extractionPathFigureDictionary.ContainsKey(x.GetXGraphicTypeName()))
                .OrderBy(x => model.DesignDocument.IndexOf(x))
                .ToList();
            if (elements.Count < 2 || baseIndex < 0 || baseIndex >= elements.Count)
            {
                return;
            }

            GeometryCombineMode combineMode = mode == 0 ? GeometryCombineMode.Union
                : mode == 1 ? GeometryCombineMode.Exclude : GeometryCombineMode.Intersect;

            var baseElement = elements[baseIndex];
            PathGeometry combined = CreateGeometry(baseElement);
            foreach (var x in elements)
            {
                if (x != baseElement)
                {
                    combined = Geometry.Combine(combined, CreateGeometry(x), combineMode, null);
                }
            }

            if (combined.Figures.Count < 1)
            {
                return;
            }

            var newGraphicShape = GraphicCurveTool.Instance.CreateXElement(combined.Bounds, combined.Figures, double.Parse(baseElement.Attribute("Center").Value), bool.Parse(baseElement.Attribute("IsKeepAspect").Value));
            foreach (var name in _styleAttributes)
            {
                newGraphicShape.SetAttribute(name, baseElement.GetAttribute(name));
            }
            foreach (var name in _styleElements)
            {
                var source = baseElement.Element(name);
                var target = newGraphicShape.Element(name);
                if (source != null && target != null)
                {
                    target.ReplaceWith(new XElement(source));
                }
            }

            model.DesignDocument.Add(newGraphicShape);

            // Only the combined shapes are deleted; the rest of the selection is let go first.
            var selected = MasterDesignViewModel.GetInstance().SelectedDocument;
            foreach (var x in selected.Except(elements).ToList())
            {
                selected.Remove(x);
            }
            DesignDeleteCommand.DeleteObject();
            MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();
            model.SendPropertyChanged(new string[] { "GroupDocument" });
        }

        private static PathGeometry CreateGeometry(XElement x)
        {
            var geometry = new PathGeometry();
            foreach (var figure in GraphicEditor._extractionPathFigureDictionary[x.GetXGraphicTypeName()](x))
            {
                geometry.Figures.Add(figure.Clone());
            }
            return geometry;
        }
    }
}
