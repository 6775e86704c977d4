using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using DataPool.Graphic.VectorGraphic;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using GalvaVan.ViewModel.GraphicPropertyViewModels;

namespace GalvaVan.ViewModel
{
    /// <summary>
    /// Colour dialog for one solid colour of the selected shapes (fill or line). The dialog starts
    /// on the colour of the first selected vector graphic, or on the default colour when none is
    /// selected; the decided colour goes to every selected vector graphic and becomes the default
    /// for new shapes.
    /// </summary>
    public abstract class SolidColorDialogViewModel : ColorDialogViewModel
    {
        /// <summary>
        /// true for the fill colour, false for the line colour.
        /// </summary>
        private readonly bool _isFill;

        protected SolidColorDialogViewModel(bool isFill)
        {
            _isFill = isFill;
        }

        /// <summary>
        /// Name of the colour element of a shape ("SolidFillColors" or "EdgeColors").
        /// </summary>
        protected abstract string ColorElementName { get; }

        protected abstract SolidColor GetDefaultColor();

        protected abstract void SetDefaultColor(SolidColor color);

        protected abstract List<Color> GetRecentColors();

        protected abstract void AddRecentColor(Color color);

        /// <summary>
        /// Opens the colour dialog over dlg and applies the colour when it is decided.
        /// </summary>
        /// <param name="dlg">the window that owns the colour dialog</param>
        public override void DecideColor(Window dlg)
        {
            this.SetColorInformation(GetDefaultColor, _isFill);
            // SetColorInformation switches the spot colour list and its index; the type and the
            // name shown in the dialog follow them.
            this.SpecialColorType = MetallicColorDictionary.Instance.CurrentIndex;
            this.SpecialColorName = (this.IsSpecialColor && this.SpecialColors != null && this.SpecialColorIndex < this.SpecialColors.Count)
                ? this.SpecialColors.Keys.ElementAt(this.SpecialColorIndex)
                : "";
            this.GenerateRecentColors(GetRecentColors());

            var window = new ColorDialogWindow(this, this.IsUseMetallicInk, true);
            if (dlg != null && dlg.IsVisible)
            {
                window.Owner = dlg;
            }
            if (window.ShowDialog() == true)
            {
                this.ApplyGraphicColor(window.IsTransparent);
            }
        }

        /// <summary>
        /// Writes the dialog's colour into the selected vector graphics and keeps it as the default.
        /// </summary>
        /// <param name="isTransparent">true to apply the transparent colour</param>
        public override void ApplyGraphicColor(bool isTransparent)
        {
            // The transparent colour is never a spot colour.
            var solid = isTransparent
                ? new SolidColor(this.CreateApplyColor(true), SolidColor.SpotNone, "")
                : new SolidColor(this.CreateApplyColor(false), this.CreateSpecialColorType(), this.CreateSpecialColorName());

            // The undo point is taken before the shapes change.
            GraphicToolbarUtility.SetColorUndoRedo();
            foreach (XElement element in MasterDesignViewModel.GetInstance().SelectedDocument.Where(x => XElementUtility.IsVectorGraphic(x)))
            {
                element.Element(ColorElementName).ModifySolidColorXElement(solid);
            }
            SetDefaultColor(solid);

            if (!isTransparent && this.IsColorToRecent())
            {
                AddRecentColor(solid.Color);
            }
            GraphicToolbarUtility.NotifyUpdateStates();
        }
    }

    /// <summary>
    /// 塗りつぶし色のカラーダイアログ
    /// </summary>
    public class SolidFillColorViewModel : SolidColorDialogViewModel
    {
        private static SolidFillColorViewModel _instance;

        public static SolidFillColorViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SolidFillColorViewModel();
                }
                return _instance;
            }
        }

        private SolidFillColorViewModel()
            : base(true)
        {
        }

        protected override string ColorElementName
        {
            get { return XElementUtility.SolidFillColors; }
        }

        protected override SolidColor GetDefaultColor()
        {
            return DataPool.DataPool.Instance.AppSetting.GetDefaultSolidFillColor();
        }

        protected override void SetDefaultColor(SolidColor color)
        {
            DataPool.DataPool.Instance.AppSetting.SetDefaultSolidFillColor(color);
        }

        protected override List<Color> GetRecentColors()
        {
            return MasterDesignViewModel.GetInstance().RecentFillColors;
        }

        protected override void AddRecentColor(Color color)
        {
            MasterDesignViewModel.GetInstance().AddRecentFillColor(color);
            MasterDesignViewModel.GetInstance().LastFillColor = color;
        }
    }

    /// <summary>
    /// 線の色のカラーダイアログ
    /// </summary>
    public class SolidLineColorViewModel : SolidColorDialogViewModel
    {
        private static SolidLineColorViewModel _instance;

        public static SolidLineColorViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SolidLineColorViewModel();
                }
                return _instance;
            }
        }

        private SolidLineColorViewModel()
            : base(false)
        {
        }

        protected override string ColorElementName
        {
            get { return XElementUtility.EdgeColors; }
        }

        protected override SolidColor GetDefaultColor()
        {
            return DataPool.DataPool.Instance.AppSetting.GetDefaultLineColor();
        }

        protected override void SetDefaultColor(SolidColor color)
        {
            DataPool.DataPool.Instance.AppSetting.SetDefaultLineColor(color);
        }

        protected override List<Color> GetRecentColors()
        {
            return MasterDesignViewModel.GetInstance().RecentLineColors;
        }

        protected override void AddRecentColor(Color color)
        {
            MasterDesignViewModel.GetInstance().AddRecentLineColor(color);
            MasterDesignViewModel.GetInstance().LastLineColor = color;
        }
    }
}
