using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
		
using System;
		
namespace GalvaVan.PrimitiveControls
{
    public class BorderCore:Border
    {

        /// <summary>
        /// None of these properties gives a default value, so each starts at its type's default:
        /// GridInterval at 0x0, the flag false, GridType 0 (lines).
        /// </summary>
        public static readonly DependencyProperty GridIntervalProperty =
            Register<Size, BorderCore>("GridInterval", OnGridIntervalPropertyChanged);

        public static readonly DependencyProperty IsGridVisiblityProperty =
            Register<bool, BorderCore>("IsGridVisiblity", null);

        public static readonly DependencyProperty GridColorProperty =
            Register<Brush, BorderCore>("GridColor", null);
        public static readonly DependencyProperty GridTypeProperty =
          Register<int, BorderCore>("GridType", OnGridTypePropertyChanged);

        //DPI96
        private const int DPI = 96;
        public BitmapSource source = null;
        public GeometryGroup dot = new GeometryGroup();
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // Grid and frame use Width and Height, not the actual size. When either is unset it is
            // NaN, every comparison against it is false, and no grid lines are drawn.
            // The sheet first, then the grid over it, then the frame over both.
            dc.DrawRectangle(this.Background, null, new Rect(new Point(0, 0), new Size(this.Width, this.Height)));
            CreateGridLine(new Pen(Brushes.LightGray, this.BorderThickness.Top), new Size(Width, Height), dc);

            dc.DrawRectangle(null, new Pen(Brushes.Black, this.BorderThickness.Top), new Rect(new Point(0, 0), new Size(this.Width, this.Height)));
        }

        private void CreateGridLine(Pen pen, Size drawAeria, DrawingContext drawingContext)
        {
            // Each loop advances by GridInterval, so a spacing that is not positive draws no grid.
            if (!IsGridVisiblity || !(GridInterval.Width > 0 && GridInterval.Height > 0))
                return;

            //線でグリッド生成
            if (GridType == 0)
            {
                // Lines start one interval in and stop before the edge, so none overlaps the
                // frame. For width 100 and interval 25 they fall at 25, 50 and 75.
                for (double xAxis = GridInterval.Width; xAxis < drawAeria.Width; xAxis += GridInterval.Width)
                    drawingContext.DrawLine(pen, new Point(xAxis, 0), new Point(xAxis, drawAeria.Height));
                for (double yAxis = GridInterval.Height; yAxis < drawAeria.Height; yAxis += GridInterval.Height)
                    drawingContext.DrawLine(pen, new Point(0, yAxis), new Point(drawAeria.Width, yAxis));
            }
            //点でグリッド生成
            else if (source != null)
                drawingContext.DrawImage(source, new Rect(0, 0, this.Width, this.Height));
        }

        //Method
        private static DependencyProperty Register<PropetyType, OwnerType>(string name, PropertyChangedCallback callback)
        {

            return DependencyProperty.Register(
                    name,
                    typeof(PropetyType),
                    typeof(OwnerType),
                    new FrameworkPropertyMetadata(callback)
                );
        }

        //Properties
        public Size GridInterval
        {
            get { return (Size)GetValue(GridIntervalProperty); }
            set { SetValue(GridIntervalProperty, value); }
        }

        public bool IsGridVisiblity
        {
            get { return (bool)GetValue(IsGridVisiblityProperty); }
            set { SetValue(IsGridVisiblityProperty, value); }
        }

        public Brush GridColor
        {
            get { return (Brush)GetValue(GridColorProperty); }
            set { SetValue(GridColorProperty, value); }
        }

        /// <summary>
        /// グリッドタイプ 　線 0　点 0以外
        /// </summary>
        public int GridType
        {
            get { return (int)GetValue(GridTypeProperty); }
            set { SetValue(GridTypeProperty, value); }
        }
        
        private static void OnGridIntervalPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // A point grid takes its dots at the new spacing.
            if ((obj as BorderCore).GridType != 0)
            {
                OnGridTypePropertyChanged(obj, args);
                return;
            }
            //定規表示再度読み込み
            (obj as BorderCore).InvalidateArrange();
            (obj as BorderCore).InvalidateVisual();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // A point grid takes its dots at the sheet's new size.
            if ((e.Property == WidthProperty || e.Property == HeightProperty) && GridType != 0)
                OnGridTypePropertyChanged(this, e);
        }

        /// <summary>
        /// The dot bitmap is rebuilt here, so it reflects Width, Height and GridInterval as they
        /// are when GridType changes, or, for a point grid, GridInterval, Width or Height.
        /// </summary>
        private static void OnGridTypePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as BorderCore).dot.Children.Clear();
            Size drawarea = new Size((obj as BorderCore).Width, (obj as BorderCore).Height);
            // Dots need a positive spacing to step by, and the bitmap a size of at least one pixel
            // (an unset Width or Height is NaN); until both are there the point grid has no bitmap.
            bool drawable = (obj as BorderCore).GridInterval.Width > 0 && (obj as BorderCore).GridInterval.Height > 0 && drawarea.Width >= 1 && drawarea.Height >= 1;

            (obj as BorderCore).dot.Children.Clear();
            for (double xAxis = (obj as BorderCore).GridInterval.Width; drawable && xAxis < drawarea.Width; xAxis += (obj as BorderCore).GridInterval.Width)
            {
                for (double yAxis = (obj as BorderCore).GridInterval.Height; yAxis < drawarea.Height; yAxis += (obj as BorderCore).GridInterval.Height)
                {
                    (obj as BorderCore).dot.Children.Add(new RectangleGeometry() { Rect = new Rect(xAxis - 0.05, yAxis - 0.05, 0.1, 0.1) });
                }
            }

            (obj as BorderCore).source = drawable ? CreateMemoryStream(drawarea, (obj as BorderCore).GridInterval, (obj as BorderCore).dot) : null;

            //定規表示再度読み込み
            (obj as BorderCore).InvalidateArrange();
            (obj as BorderCore).InvalidateVisual();
        }

        /// <summary>
        ///点でグリッド生成
        /// </summary>
        /// <param name="size"></param>
        /// <param name="interval"></param>
        /// <param name="dot"></param>
        /// <returns></returns>
        public static BitmapSource CreateMemoryStream(
            Size size,
            Size interval,
            GeometryGroup dot)
        {

            //ビットマップを生成
            PixelFormat pf = PixelFormats.BlackWhite;
            int bppp = 1;
            var cols = (int)(size.Width * bppp);
            var rows = (int)(size.Height * bppp);

            //ストライド
            var stride = (cols * pf.BitsPerPixel + 7) / 8;
            //ピクセル配列
            Byte[] pixels = new Byte[stride * rows];

            //ビットマップを描く
            // White (bit 1) everywhere; the leftmost pixel of each byte is its highest bit.
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < cols; x++)
                {
                    pixels[(y * stride) + (x / 8)] |= (byte)(0x80 >> (x % 8));
                }

            }
            // A black pixel (bit 0) at the centre of each dot, one interval apart.
            foreach (Geometry d in dot.Children)
            {
                int x = (int)(d.Bounds.X + d.Bounds.Width / 2), y = (int)(d.Bounds.Y + d.Bounds.Height / 2);
                if (x < cols && y < rows)
                    pixels[(y * stride) + (x / 8)] &= (byte)~(0x80 >> (x % 8));
            }

            //Create the final BitmapSource
            return BitmapSource.Create(cols, rows, DPI, DPI, pf, null, pixels, stride);
        }
    }
}
