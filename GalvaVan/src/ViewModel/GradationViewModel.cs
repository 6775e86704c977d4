using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using DataPool.Graphic.VectorGraphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel.GraphicPropertyViewModels;

namespace GalvaVan.ViewModel
{
    /// <summary>
    /// グラデーションのカラーダイアログ
    /// The dialog edits a copy of the gradation of the first selected vector graphic (or of the
    /// default gradation). The colour editor of the base class works on one stop at a time, the
    /// selected stop; the decided gradation goes to every selected vector graphic and becomes the
    /// default for new shapes.
    /// </summary>
    public class GradationViewModel : ColorDialogViewModel
    {
        private static GradationViewModel _instance;

        public static GradationViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GradationViewModel();
                }
                return _instance;
            }
        }

        private Gradation _gradation;
        private int _stopIndex;

        private GradationViewModel()
        {
            // Gradation stops are plain colours.
            this.IsUseMetallicInk = false;
            _gradation = new Gradation();
            _stopIndex = 0;
            // Every change of the shown colour is the new colour of the selected stop.
            this.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "SpecifiedColor")
                {
                    StoreStopColor();
                }
            };
        }

        /// <summary>
        /// The gradation being edited.
        /// </summary>
        public Gradation Gradation
        {
            get { return _gradation; }
        }

        /// <summary>
        /// Index of the stop that the colour editor works on.
        /// </summary>
        public int StopIndex
        {
            get { return _stopIndex; }
        }

        /// <summary>
        /// Linear or radial. Switching resets the geometry to the default of the new kind: linear
        /// from (0,0) to (1,1), radial centred at (0.5,0.5) with radii 0.5.
        /// </summary>
        public bool IsLinear
        {
            get { return _gradation.IsLinear; }
            set
            {
                if (_gradation.IsLinear == value)
                {
                    return;
                }
                _gradation.IsLinear = value;
                _gradation.StartPoint = value ? new Point(0.0, 0.0) : new Point(0.5, 0.5);
                _gradation.EndPoint = value ? new Point(1.0, 1.0) : new Point(0.5, 0.5);
                _gradation.Highlight = new Point(0.5, 0.5);
                SendPropertyChanged("IsLinear", "Gradation");
            }
        }

        /// <summary>
        /// Opens the gradation dialog over dlg and applies the gradation when it is decided.
        /// </summary>
        /// <param name="dlg">the window that owns the dialog</param>
        public override void DecideColor(Window dlg)
        {
            Gradation source = null;
            var selection = MasterDesignViewModel.GetInstance().SelectedDocument.Where(x => XElementUtility.IsVectorGraphic(x));
            if (selection.Count() > 0)
            {
                source = XElementUtility.GetXElementGradation(selection.First());
            }
            if (source == null)
            {
                source = DataPool.DataPool.Instance.AppSetting.GetDefaultGradation();
            }
            _gradation = source.Clone();
            // A gradation needs two stops; missing ones run from white at 0 to black at 1.
            while (_gradation.ColorStops.Count < 2)
            {
                bool isFirst = _gradation.ColorStops.Count == 0;
                _gradation.ColorStops.Add(new ColorStop(isFirst ? Colors.White : Colors.Black, isFirst ? 0.0 : 1.0));
            }

            this.IsSpecialColor = false;
            this.GenerateRecentColors(MasterDesignViewModel.GetInstance().RecentFillColors);
            SelectStop(0);
            SendPropertyChanged("IsLinear", "Gradation");

            var window = new ColorDialogWindow(this, false, false);
            if (dlg != null && dlg.IsVisible)
            {
                window.Owner = dlg;
            }
            if (window.ShowDialog() == true)
            {
                this.ApplyGraphicColor(false);
            }
        }

        /// <summary>
        /// Makes the stop at index the one the colour editor works on; the index is kept within
        /// the stops.
        /// </summary>
        public void SelectStop(int index)
        {
            _stopIndex = Math.Max(0, Math.Min(index, _gradation.ColorStops.Count - 1));
            ColorStop stop = _gradation.ColorStops[_stopIndex];
            this.ColorInfo.Offset = stop.Offset;
            this.UpdateSpecifiedColor(stop.Color);
            SendPropertyChanged("StopIndex");
        }

        /// <summary>
        /// Moves the selected stop; the offset is kept within 0 and 1.
        /// </summary>
        public void SetStopOffset(double offset)
        {
            offset = Math.Max(0.0, Math.Min(offset, 1.0));
            this.ColorInfo.Offset = offset;
            _gradation.ColorStops[_stopIndex].Offset = offset;
            SendPropertyChanged("Gradation");
        }

        /// <summary>
        /// Adds a stop of the selected stop's colour halfway to the next stop on its right (or to
        /// the end), and selects it.
        /// </summary>
        public void AddStop()
        {
            ColorStop current = _gradation.ColorStops[_stopIndex];
            double next = _gradation.ColorStops.Where(x => x.Offset > current.Offset).Select(x => x.Offset).DefaultIfEmpty(1.0).Min();
            _gradation.ColorStops.Insert(_stopIndex + 1, new ColorStop(current.Color, (current.Offset + next) / 2));
            SelectStop(_stopIndex + 1);
            SendPropertyChanged("Gradation");
        }

        /// <summary>
        /// Removes the selected stop while more than two are left.
        /// </summary>
        public void RemoveStop()
        {
            if (_gradation.ColorStops.Count <= 2)
            {
                return;
            }
            _gradation.ColorStops.RemoveAt(_stopIndex);
            SelectStop(_stopIndex);
            SendPropertyChanged("Gradation");
        }

        /// <summary>
        /// Writes the gradation into the selected vector graphics and keeps it as the default.
        /// </summary>
        /// <param name="isTransparent">true to make the selected stop transparent first</param>
        public override void ApplyGraphicColor(bool isTransparent)
        {
            _gradation.ColorStops[_stopIndex].Color = this.CreateApplyColor(isTransparent);

            // The undo point is taken before the shapes change.
            GraphicToolbarUtility.SetColorUndoRedo();
            foreach (XElement element in MasterDesignViewModel.GetInstance().SelectedDocument.Where(x => XElementUtility.IsVectorGraphic(x)))
            {
                XElement gradations = element.Element(XElementUtility.Gradations);
                if (gradations != null)
                {
                    gradations.ModifyGradationXElement(_gradation);
                }
            }
            DataPool.DataPool.Instance.AppSetting.SetDefaultGradation(_gradation.Clone());

            foreach (ColorStop stop in _gradation.ColorStops)
            {
                if (stop.Color != Colors.Transparent && !this.BasicColors.Contains(stop.Color))
                {
                    MasterDesignViewModel.GetInstance().AddRecentFillColor(stop.Color);
                }
            }
            GraphicToolbarUtility.NotifyUpdateStates();
        }

        /// <summary>
        /// Stores the shown colour in the selected stop.
        /// </summary>
        private void StoreStopColor()
        {
            if (_stopIndex >= _gradation.ColorStops.Count)
            {
                return;
            }
            _gradation.ColorStops[_stopIndex].Color = this.SpecifiedColor;
            SendPropertyChanged("Gradation");
        }
    }
}
