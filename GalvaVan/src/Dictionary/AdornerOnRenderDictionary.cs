/*
 * Gives the selection adorner a draw routine for each kind of graphic. A caller looks up the
 * graphic's type name in the one shared instance and calls the action with the element, a drawing
 * context and whether a handle is held. Most kinds share a routine that outlines the element's box
 * with a dashed pen only while captured. Text also draws the curve it is fitted to. Both pens are
 * frozen and used by every call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using GalvaVan.Graphic;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// What a selection adorner draws over each kind of graphic, by the graphic's type name: while
    /// a handle is held the item's box is outlined, and a text laid on a curve shows that curve.
    /// </summary>
    public class AdornerOnRenderDictionary : Dictionary<string, Action<UIElement, DrawingContext, bool>>
    {
        private static AdornerOnRenderDictionary singleton = new AdornerOnRenderDictionary();

        public static AdornerOnRenderDictionary Instance
        {
            get { return singleton; }
        }

        /// <summary>
        /// The lambdas read these pens only when they run. So the singleton, which is built before
        /// these fields are set, still draws with them.
        /// </summary>
        private static readonly Pen _capturePen = CreateCapturePen();
        private static readonly Pen _curvePen = CreateCurvePen();

        private Action<UIElement, DrawingContext, bool> render_box = (element, dc, isCaptured) =>
        {
            if (!isCaptured) return;
            // Rect(RenderSize) starts at 0,0 in the element's own coordinates, so the box matches
            // its laid-out size.
            dc.DrawRectangle(null, _capturePen, new Rect(element.RenderSize));
        };

        private Action<UIElement, DrawingContext, bool> render_text = (element, dc, isCaptured) =>
        {
            var text = element as TextGraphic;
            // The curve is drawn whether or not the text is captured. A text that is not fitted
            // (FIT_NONE), or has no curve, skips it.
            if (text.target.FitCurveState != DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_NONE && text.target.CurveGraphic != null)
            {
                dc.DrawGeometry(Brushes.Transparent, _curvePen, text.target.CurveGraphic.targetPath.Data);
            }
            if (isCaptured)
            {
                dc.DrawRectangle(null, _capturePen, new Rect(element.RenderSize));
            }
        };

        private AdornerOnRenderDictionary()
        {
            // Dictionary.Add throws on a duplicate key, so each TypeName must differ.
            this.Add(RectangleGraphic.TypeName, render_box);
            this.Add(EllipseGraphic.TypeName, render_box);
            this.Add(StarGraphic.TypeName, render_box);
            this.Add(PolygonGraphic.TypeName, render_box);
            this.Add(CurveGraphic.TypeName, render_box);
            this.Add(ImageGraphic.TypeName, render_box);
            this.Add(GroupGraphic.TypeName, render_box);
            this.Add(TextGraphic.TypeName, render_text);
        }

        private static Pen CreateCapturePen()
        {
            var pen = new Pen(Brushes.DodgerBlue, 0.1) { DashStyle = DashStyles.Dash };
            pen.Freeze();
            return pen;
        }

        private static Pen CreateCurvePen()
        {
            var pen = new Pen(Brushes.Red, 0.1);
            pen.Freeze();
            return pen;
        }
    }
}
