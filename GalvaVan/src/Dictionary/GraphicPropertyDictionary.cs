/*
 * Keeps one shared table that maps string keys to actions, each of which builds and shows a modal
 * property dialog, so a caller looks up one of the key constants and invokes the result. The same
 * instance also carries an offset value, an internal flag and top/bottom and left/right gap
 * values, all starting at zero or false, which stay on the instance between calls.
 */
using GalvaVan.Dictionary;
using System;
using System.Collections.Generic;

namespace GalvaVan.Dictionary
{
    public class GraphicPropertyDictionary : Dictionary<string, System.Action>
    {
        #region 싱글톤
        /// <summary>
        /// Built once when the type is first used; with the constructor private, this field, read
        /// through Instance, holds the only instance.
        /// </summary>
        private static GraphicPropertyDictionary singleton = new GraphicPropertyDictionary ( );
        #endregion
        #region 구조체

        /// <summary>
        /// These strings are the dictionary keys, so callers should index with the constants to
        /// match the keys registered in the constructor.
        /// </summary>
        public const string _keyObjTransform = "ObjectProperty";
        public const string _keyMoveObject = "MoveObject";
        public const string _keyImageContour = "ImageContour";
        public const string _keyOffsetShape = "OffsetShape";
        public const string _keyTextFormat = "TextFormat";
        public const string _keyTBGap = "TBGap";
        public const string _keyLRGap = "LRGap";

        #endregion

        #region 접근자

        public static GraphicPropertyDictionary Instance
        {
            get
            {
                return singleton;
            }
        }

        public double OffsetValue
        {
            get;
            set;
        }

        public bool IsInternal
        {
            get;
            set;
        }

        public double TBGapValue
        {
            get;
            set;
        }

        public double LRGapValue
        {
            get;
            set;
        }

        #endregion

        #region 생성자
        /// <summary>
        /// Instance field initializers run before this body, so the action fields below are already
        /// assigned when Add stores them.
        /// </summary>
        private GraphicPropertyDictionary ( )
            : base ( )
        {
            // Add throws ArgumentException on a repeated key, so every key constant must stay
            // distinct.
            Add ( _keyObjTransform, object_PropertyDlg );
            Add ( _keyMoveObject, object_MoveDlg );
            Add ( _keyImageContour, image_ContourDlg );
            Add ( _keyOffsetShape, offset_ShapeDlg );
            Add ( _keyTextFormat, text_FormatDlg );
            Add ( _keyTBGap, tb_GapDlg );
            Add ( _keyLRGap, lr_GapDlg );

            // These assignments match the values the properties would already hold by default.
            OffsetValue = 0;
            IsInternal = false;
            TBGapValue = 0;
            LRGapValue = 0;
        }
        #endregion
        #region 메서드
        #endregion

        #region 이벤트 핸들러
        /// <summary>
        /// Each call creates a fresh dialog and blocks in ShowDialog until the user closes it, and
        /// nothing is returned to the caller.
        /// </summary>
        private Action object_PropertyDlg = ( ) =>
        {
            Graphic.PropertyDialog.ObjectPropertyDialog dlg = new Graphic.PropertyDialog.ObjectPropertyDialog ( );
            dlg.ShowDialog ( );
        };

        private Action object_MoveDlg = ( ) =>
        {
            Graphic.PropertyDialog.MoveObjectDialog dlg = new Graphic.PropertyDialog.MoveObjectDialog ( );
            dlg.ShowDialog ( );
        };

        private Action image_ContourDlg = ( ) =>
        {
            Graphic.PropertyDialog.ImageContourDialog dlg = new Graphic.PropertyDialog.ImageContourDialog ( );
            dlg.ShowDialog ( );
        };

        private Action offset_ShapeDlg = ( ) =>
        {
            Graphic.PropertyDialog.OffsetShapeDialog dlg = new Graphic.PropertyDialog.OffsetShapeDialog ( );
            dlg.ShowDialog ( );
        };

        private Action text_FormatDlg = ( ) =>
        {
            Graphic.PropertyDialog.TextFormatDialog dlg = new Graphic.PropertyDialog.TextFormatDialog ( );
            dlg.ShowDialog ( );
        };

        private Action tb_GapDlg = ( ) =>
        {
            Graphic.PropertyDialog.TBGapDialog dlg = new Graphic.PropertyDialog.TBGapDialog ( );
            dlg.ShowDialog ( );
        };

        private Action lr_GapDlg = ( ) =>
        {
            Graphic.PropertyDialog.LRGapDialog dlg = new Graphic.PropertyDialog.LRGapDialog ( );
            dlg.ShowDialog ( );
        };
        #endregion
    }
}
