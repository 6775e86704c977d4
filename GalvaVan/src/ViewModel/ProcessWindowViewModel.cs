/*
 * Singleton backing the print-and-cut preview. It sizes the sheet and design extent from a
 * PrintandCutProcessViewModel and keeps a list of Circulation copies, one per placement at the
 * given offsets, each sharing MasterDesignDataModel's ShapesDocument. Initialize must run before
 * use, since it stores the friend view model that Circulations, Mirror and the scale setters read.
 * Scales are the friend model's values divided by SCALE (100), and each copy's scale is updated
 * when ItemWidth or ItemHeight is set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.Windows;
using GalvaVan.Utilities;
using GalvaVan.ViewModel.Interface;

namespace GalvaVan.ViewModel
{
    /// <summary>
    /// プリント＆カットウィンドウのビューモデル
    /// このクラスはシングルトンで運用される
    /// </summary>
    public class ProcessWindowViewModel : TorvaTroDataModel, IDesignArea, IZoomValue, IBorderThickness
    {
        #region プロパティ

        private double _scaleX;
        public double ItemWidth
        {
            get
            {
                // Returns the scaled extent plus the gulf, e.g. width 200, scale 0.5 and gulf 10
                // give 110; the setter takes a percentage rather than a width, so reading back
                // does not return the value set.
                return _itemWidth * _scaleX + _gulf;
            }
            set
            {
                // Setting the width sets both scales to value/SCALE, e.g. 150 gives 1.5; both are
                // equal, so each copy gets the same X and Y scale. Copies are updated only after
                // Initialize has set friendviewmodel.
                _scaleX = value / SCALE;
                _scaleY = value / SCALE;
                if (friendviewmodel != null)
                {
                    foreach (var item in _circulations)
                    {
                        item.ScaleX = _scaleX;
                        item.ScaleY = _scaleX;  
                    }
                } 
            }
        }

        private double _scaleY;
        public double ItemHeight
        {
            get
            {
                return _itemHeight * _scaleY + _gulf;
            }
            set
            {
                // Only the vertical scale changes here.
                _scaleY = value / SCALE;
                if (friendviewmodel != null)
                {
                    foreach (var item in _circulations)
                    {
                        item.ScaleY = _scaleY;
                    }
                } 
            }
        }

        private double _itemWidth;
        private double _itemHeight;

        private double _gulf;
        public double Gulf
        {
            get
            {
                return _gulf;
            }
            set
            {
                _gulf = value;
            }
        }

        public Thickness Margin { get; set; }

        private ObservableCollection<Circulation> _circulations;
        public ObservableCollection<Circulation> Circulations
        {
            get
            {
                return _circulations;
            }
            set
            {
                // The assigned value is ignored; the copies are rebuilt from friendviewmodel only
                // after Initialize, and only when their count differs from the friend model's
                // Circulation count.
                if (_circulations == null || _circulations.Count == friendviewmodel.Circulation)
                {
                    return;
                }

                CreateCirculations(friendviewmodel.Circulation, friendviewmodel.OffsetCoords);
            }
        }

        public void CreateCirculations(int _circulation, List<Point> OffsetCoords)
        {
            if (_circulations == null)
            {
                return;
            }
            // Existing copies are discarded; OffsetCoords needs at least _circulation entries, or
            // the indexer throws ArgumentOutOfRangeException.
            _circulations.Clear();

            for (int i = 0; i < _circulation; ++i)
            {
                // ItemWidth and ItemHeight here are the getters' values, already scaled and
                // including the gulf. InkModeID is parsed from the key text, and int.Parse throws
                // FormatException on non-numeric text.
                _circulations.Add(new Circulation()
                {
                    ShapesDocument = MasterDesignDataModel.GetInstance().ShapesDocument,
                    ScaleX = _scaleX,
                    ScaleY = _scaleY,
                    Left = OffsetCoords[i].X,
                    Top = OffsetCoords[i].Y,
                    ItemWidth = ItemWidth,
                    ItemHeight = ItemHeight,
                    InkModeID = int.Parse(friendviewmodel.InkModeID.Key)
                });
            }
        }

        /// <summary>
        /// プロセスウィンドウＵＩ側にミラー軸を変更するプロパティ変更を伝播するために形だけ作った。
        /// ＵＩは何も操作しないので、値を返したり何もしなくて良い
        /// </summary>
        public double Mirror
        {
            get
            {
                return friendviewmodel.IsMirror ? -1 : 1;
            }
            set
            {
                // Any assignment only raises the change, so the UI re-reads the getter: -1 when
                // mirrored and 1 otherwise.
                SendPropertyChanged("Mirror");
            }
        }
        #endregion

        #region コンストラクタ

        // コンストラクタをprivateにして外部からの Newをできなくした
        private ProcessWindowViewModel() { }

        // singleton というstatic のメンバは、クラスのコンストラクタ内部で初期化される。たとえば:
        private static ProcessWindowViewModel singleton = new ProcessWindowViewModel();

        // これを外部に一本道として公開して管理
        public static ProcessWindowViewModel GetInstance()
        {
            return singleton;
        }
        #endregion

        public void Initialize(PrintandCutProcessViewModel _friendviewmodel)
        {
            friendviewmodel = _friendviewmodel;

            SheetSize = new Size(friendviewmodel.PrintableAreaWidth,
                            friendviewmodel.PrintableAreaHeight);

            // With no shapes, the extent is the whole sheet; otherwise it runs from the origin to
            // the shapes' right and bottom edges, e.g. left 30 and width 100 give 130.
            if (MasterDesignDataModel.GetInstance().ShapesDocument.Count == 0)
            {
                _itemWidth = SheetSize.Width;
                _itemHeight = SheetSize.Height;
            }
            else
            {
                var boundary = XElementUtility.CalcuateMultiXBoundary(MasterDesignDataModel.GetInstance().ShapesDocument);
                _itemWidth = boundary.Width + boundary.Left;
                _itemHeight = boundary.Height + boundary.Top;
            }

            // The scales are set before the copies are created, because each copy takes them.
            _scaleX = friendviewmodel.PrintableSizeScaleX / SCALE;
            _scaleY = friendviewmodel.PrintableSizeScaleY / SCALE;

            Margin = new Thickness(friendviewmodel.PositionLeft,
                                   friendviewmodel.PositionTop,
                                   0.0f,
                                   0.0f);

            // The gulf is set before the copies are created, since the ItemWidth and ItemHeight
            // stored in each copy include it.
            _gulf = friendviewmodel.Gulf;

            _circulations = new ObservableCollection<Circulation>();
            CreateCirculations(friendviewmodel.Circulation, friendviewmodel.OffsetCoords);

            // Zoom and border are set through their fields, so no change notification is raised
            // here.
            _zoom = 1.0;

            _borderThickness = new Thickness(1.0);
        }

        private const double SCALE = 100.0;
        public PrintandCutProcessViewModel friendviewmodel;

        #region プリント＆カットウィンドウの下に敷く紙のサイズ
        /// <summary>
        /// プリント＆カットウィンドウの下に敷く紙のサイズ
        /// </summary>
        private Size _sheetSize;
        public Size SheetSize
        {
            get
            {
                // Size is a struct, so callers get a copy and cannot change the stored sheet size
                // through it.
                return new Size(_sheetSize.Width, _sheetSize.Height);
            }
            set
            {
                _sheetSize = value;
            }
        }
        #endregion

        #region デザイン領域
        public int DesignAreaPropertyID { get; set; }
        #endregion

        #region ズーム
        private double _zoom;
        public double Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                _zoom = value;
                SendPropertyChanged("Zoom");
            }
        }

        private Thickness _borderThickness;
        public Thickness BorderThickness
        {
            get
            {
                return _borderThickness;
            }
            set
            {
                _borderThickness = value;

                SendPropertyChanged("BorderThickness");
            }
        }        
        #endregion 
    }
}
