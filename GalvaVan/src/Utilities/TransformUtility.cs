/*
 * Builds and looks up WPF transforms for graphics described by XML elements, and applies single
 * matrix operations to points. CreateRenderGeomTransGroup and CreateThumbnailGeomTransGroup read
 * size, rotation, skew and scale from the element and stack them in a TransformGroup. Both use
 * CreateMirrorTranslate to shift flipped curves back into place. The Get* helpers pull a transform
 * of one exact type out of an element's RenderTransform group, and the Affin* methods transform a
 * single point with a Matrix.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// Transformの共通関数
    /// </summary>
    public class TransformUtility
    {
        /// <summary>
        /// スキュー角度、回転角度を持ったTransformGroupを作成する
        /// </summary>
        /// <param name="Transforms">Skew、Rotateを持ったTransform</param>
        /// <returns>戻り値　TransForm</returns>
        public static TransformGroup AddTransformGroup(params Transform[] Transforms)
        {
            // The last SkewTransform and the last RotateTransform among the arguments win. Skew is
            // added before rotate whatever the argument order, and other transform types are
            // ignored.
            TransformGroup group = new TransformGroup();

            SkewTransform skew = null;
            RotateTransform rotate = null;

            foreach (Transform t in Transforms)
            {
                if (t is SkewTransform)
                {
                    skew = t as SkewTransform;
                }

                if (t is RotateTransform)
                {
                    rotate = t as RotateTransform;
                }
            }

            group.Children.Add(skew);
            group.Children.Add(rotate);

            return group;
        }

        /// <summary>
        /// Transformを取得する
        /// </summary>
        /// <param name="group">TransformGroup</param>
        /// <param name="type">取得したいTransformの型</param>
        /// <returns>戻り値　Transform</returns>
        public static Transform GetTransform(TransformGroup group, Type type)
        {
            if (group == null)
                return null;

            // Matching uses the exact runtime type, so a subclass of the requested type is not
            // found; the first non-null match is returned, or null.
            var transformList = group.Children.Where(x => x.GetType() == type);

            Transform transform = null;
            foreach (Transform t in transformList)
            {
                if (t != null)
                {
                    transform = t;
                    break;
                }
            }
            return transform;
        }

        /// <summary>
        /// Transfromの取得
        /// </summary>
        /// <typeparam name="T">FrameworkElement</typeparam>
        /// <param name="element">FrameworkElement</param>
        /// <returns>戻り値　TransFormGroup</returns>
        public static TransformGroup GetTransformGroup<T>(T element) where T: FrameworkElement
        {
            if (element == null)
                return null;

            // When RenderTransform is not a TransformGroup, a new empty group is returned that is
            // not attached to the element, so changes to it do not reach the element.
            TransformGroup group = element.RenderTransform as TransformGroup;
            if (group == null)
            {
                group = new TransformGroup();
            }

            return group;
        }

        /// <summary>
        /// CurveGraphic用のDrawing用のTransfomGroupを生成する
        /// </summary>
        /// <param name="xml">XML</param>
        /// <returns>戻り値　TransFormGroup</returns>
        public static TransformGroup CreateRenderGeomTransGroup(XElement xml)
        {
            //回転
            Size size = XElementUtility.GetXElementWidthHeight(xml);
            // Size is read first because the scale centre and the mirror shift both depend on it;
            // angles are in degrees, as WPF transforms take them.
            double dAngle = XElementUtility.XParserDouble(xml, "RotateAngle");
            RotateTransform rotateTransform = new RotateTransform(dAngle);

            //スキュ－
            double dSkewAngli = XElementUtility.XParserDouble(xml, "SkewAngle");
            SkewTransform skewTransform = new SkewTransform(dSkewAngli, 0);

            //ミラーリング
            Point scalePoint = XElementUtility.GetXElementScaleXY(xml);
            ScaleTransform scaleTransform = new ScaleTransform(scalePoint.X, scalePoint.Y);

            //中心位置を変更する
            string type = XElementUtility.GetXGraphicTypeName(xml);

            // Curves scale about the origin and get a separate mirror translate; other graphics
            // scale about the centre of their width and height, e.g. a 100 by 40 shape scales
            // about (50, 20).
            if (type == "CurveGraphic")
            {
                Point point = XElementUtility.GetXElementTopLeft(xml);
               
                scaleTransform.CenterX = scaleTransform.CenterY = 0;
            }
            else
            {
                scaleTransform.CenterX = size.Width / 2;
                scaleTransform.CenterY = size.Height / 2;
            }

            // WPF applies the children in insertion order: scale, then mirror shift, then skew,
            // then rotate, with skew and rotate both about the origin.
            TransformGroup group = new TransformGroup();

            //拡大縮小
            group.Children.Add(scaleTransform);

            

            //反転を補正TransformGroupに追加するかどうか
            TranslateTransform mirrorTranslate = CreateMirrorTranslate(type, scalePoint, size);
            if (mirrorTranslate != null)
            {
                group.Children.Add(mirrorTranslate);
            }
            

            //スキュー
            group.Children.Add(skewTransform);

            //回転
            group.Children.Add(rotateTransform); 

            return group;
        }

        /// <summary>
        /// ThumbNail用Transform
        /// </summary>
        /// <param name="xml">XML</param>
        /// <returns>戻り値　TransForm</returns>
        public static TransformGroup CreateThumbnailGeomTransGroup(XElement xml)
        {
            //拡大縮小
            Size size = XElementUtility.GetXElementWidthHeight(xml);

            //ミラーリング
            Point scalePoint = XElementUtility.GetXElementScaleXY(xml);
            ScaleTransform scaleTransform = new ScaleTransform(scalePoint.X, scalePoint.Y);

            //中心位置を変更する
            string type = XElementUtility.GetXGraphicTypeName(xml);

            // Thumbnail curves are recognised here under their own type name, and that name is
            // mapped to "CurveGraphic" for CreateMirrorTranslate below so they get the same mirror
            // shift.
            if (type == "CurveGraphicThumbnail")
            {
                Point point = XElementUtility.GetXElementTopLeft(xml);

                scaleTransform.CenterX = scaleTransform.CenterY = 0;
            }
            else
            {
                scaleTransform.CenterX = size.Width / 2;
                scaleTransform.CenterY = size.Height / 2;
            }

            // Only scale and the mirror shift go into the thumbnail group; rotation and skew are
            // not applied.
            TransformGroup group = new TransformGroup();

            //拡大縮小
            group.Children.Add(scaleTransform);

            //反転時の補正
            TranslateTransform mirrorTranslate = CreateMirrorTranslate(type == "CurveGraphicThumbnail" ? "CurveGraphic" : type, scalePoint, size);
            if (mirrorTranslate != null)
            {
                group.Children.Add(mirrorTranslate);
            }
            return group;
        }

        /// <summary>
        /// Translateを取得する
        /// </summary>
        /// <typeparam name="T">FrameworkElement</typeparam>
        /// <param name="element">FrameworkElement</param>
        /// <returns>戻り値 TranslateTransform</returns>
        public static Transform GetTranslateTransform<T>(T element) where T: FrameworkElement
        {
            TransformGroup group = GetTransformGroup<T>(element);

            // If the group holds no TranslateTransform, a new identity TranslateTransform that
            // belongs to no group is returned; the rotate and skew getters below follow the same
            // pattern.
            TranslateTransform transform = new TranslateTransform();
            Type type = transform.GetType();
            Transform t = GetTransform(group, type);

            if (t != null)
            {
                transform = t as TranslateTransform;
            }
            return transform;
        }

        /// <summary>
        /// Rotateを取得する
        /// </summary>
        /// <typeparam name="T">FrameworkElement</typeparam>
        /// <param name="element">FrameworkElement</param>
        /// <returns>戻り値 RotateTransform</returns>
        public static RotateTransform GetRotateTransform<T>(T element) where T: FrameworkElement
        {
            TransformGroup group = GetTransformGroup<T>(element);

            RotateTransform transform = new RotateTransform();
            Type type = transform.GetType();
            Transform t = GetTransform(group, type);

            if (t != null)
            {
                transform = t as RotateTransform;
            }
            return transform;
        }

        /// <summary>
        /// Skewを取得する
        /// </summary>
        /// <typeparam name="T">FrameworkElement</typeparam>
        /// <param name="element">FrameworkElement</param>
        /// <returns>戻り値 SkewTransform</returns>
        public static SkewTransform GetSkewTransform<T>(T element) where T:FrameworkElement
        {
            TransformGroup group = GetTransformGroup<T>(element);

            SkewTransform transform = new SkewTransform();
            Type type = transform.GetType();
            Transform t = GetTransform(group, type);

            if (t != null)
            {
                transform = t as SkewTransform;
            }
            return transform;
        }

        /// <summary>
        /// ScaleTransformを取得する
        /// </summary>
        /// <param name="group">TransfromGroup</param>
        /// <returns>戻り値　ScaleTransfrom</returns>
        public static ScaleTransform GetScaleTransform(TransformGroup group)
        {
            if (group == null)
                return null;

            ScaleTransform scale = new ScaleTransform();

            Type type = scale.GetType();
            // Unlike the translate, rotate and skew getters, this returns null when no
            // ScaleTransform is present.
            return GetTransform(group, type) as ScaleTransform;
        }

        public static Point AffinTransform(double scaleX,double scaleY,double rotate,double skewX,double skewY,Point center,Point target)
        { 
            Matrix matrix = new Matrix();
            // Matrix.Skew appends, so the target is first rotated by rotate degrees about center
            // and then skewed about the origin by skewX and skewY degrees.
            matrix.RotateAt(rotate, center.X, center.Y);
            matrix.Skew(skewX, skewY);
            return matrix.Transform(target);
        }

        public static Point AffinTransformBack(double scaleX, double scaleY, double rotate, double skewX, double skewY, Point center, Point target)
        {
            Matrix matrix = new Matrix();
            // Applies the negated angles in the same order: it rotates back about center, then
            // skews by the opposite angles about the origin.
            matrix.RotateAt(-rotate, center.X, center.Y);
            matrix.Skew(-skewX, -skewY);
            return matrix.Transform(target);
        }

        public static Point AffinScaleTransform(double scaleX, double scaleY, Point center, Point target)
        {
            Matrix matrix = new Matrix();
            // Scales about center: a scale of 2 by 2 about (10, 10) moves (15, 10) to (20, 10).
            matrix.ScaleAt(scaleX, scaleY, center.X, center.Y);
            return matrix.Transform(target);
        }

        /// <summary>
        /// ミラーリングのための補正用のトランスフォームを作成する
        /// </summary>
        /// <param name="type">グラフィックタイプ</param>
        /// <param name="scale">スケール</param>
        /// <param name="size">サイズ</param>
        /// <returns>戻り値TranslateTransform</returns>
        private static TranslateTransform CreateMirrorTranslate(string type, Point scale, Size size)
        {
            TranslateTransform translate = null;
            if (type == "CurveGraphic")
            {
                // With the origin as the scale centre, a flip on an axis leaves the shape in
                // negative coordinates, so the shift is the full extent on that axis. For example,
                // scale X of -1 and width 50 move x 10 to -10 and then to 40. Non-curve types and
                // unflipped curves get null and no shift.
                if (scale.X < 0 || scale.Y < 0)
                {
                    double x = 0;
                    double y = 0;
                    if (scale.X < 0)
                    {
                        x += size.Width;
                    }
                    if (scale.Y < 0)
                    {
                        y += size.Height;
                    }
                    translate = new TranslateTransform(x, y);
                }
            }

            return translate;
        }
    }
}
