/*
 * Backs the preferences dialog. It loads unit, language, contents path and grid settings from the
 * data pool's preference object, exposes them with change notification and writes them back in
 * SaveProperty. Grid spacing is always stored in millimetres and converted in both directions when
 * the unit is inches. Changing Unit writes the inch flag into the preferences at once, and
 * RestoreProperty puts back the value read at load.
 */
using System.Linq;
using System.Windows;
using GalvaVan.Collections;
using GalvaVan.Utilities;

namespace GalvaVan.ViewModel
{
    public class PreferenceViewModel : TorvaTroDataModel
    {
        public enum UnitEnum
        {
            [VELTAFEN.Localize.LocalizationData("TorvaTro.Preference.Millimeter")]Millimeter,
            [VELTAFEN.Localize.LocalizationData("TorvaTro.Preference.Inch")]Inch
        }

        public enum GridTypeEnum
        {
            [VELTAFEN.Localize.LocalizationData("TorvaTro.Preference.DivisionLine")]Line,
            [VELTAFEN.Localize.LocalizationData("TorvaTro.Preference.ScaleMark")]Point
        }

        #region Member Variable
        protected bool _isInch;
        /// <summary>
        /// Inch flag as read from the preferences in LoadProperty; RestoreProperty writes it back.
        /// </summary>
        private bool _isInchOnInit;

        private UnitEnum _unit;
        private LanguageInfo _selectedLanguage;
        private string _contentsPath;
        private double _gridSpacingX;
        private double _gridSpacingY;
        private GridTypeEnum _gridType;

        #endregion Member Variable

        #region Property
        /// <summary>
        /// Setting this directly changes how the grid spacings are converted, but it neither raises
        /// notifications nor updates Unit.
        /// </summary>
        public bool IsInchUnit
        {
            get { return _isInch; }
            set { _isInch = value; }
        }
        public UnitEnum Unit
        {
            get { return _unit; }
            // Besides notifying, the setter writes the flag straight into the shared preferences
            // and notifies the grid spacings, whose displayed values depend on the unit. For
            // example, 5 mm stored reads as about 0.197 once Unit is Inch.
            set
            {
                if (_unit == value) { return; }
                _unit = value;
                SendPropertyChanged("Unit");
                _isInch = (value == UnitEnum.Inch);
                DataPool.DataPool.Instance.Preference.IsUnitInch = _isInch;
                SendPropertyChanged("IsInchUnit", "GridSpacingX", "GridSpacingY");
            }
        }
        public LanguageInfoCollection LanguageOptions { get; set; }
        public LanguageInfo SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                if (_selectedLanguage == value) { return; }
                _selectedLanguage = value;
                SendPropertyChanged("SelectedLanguage");
            }
        }
        public string ContentsPath
        {
            get { return _contentsPath; }
            set
            {
                if (_contentsPath == value) { return; }
                _contentsPath = value;
                SendPropertyChanged("ContentsPath");
            }
        }
        public double GridSpacingX
        {
            get { return _isInch ? _gridSpacingX / inchNum : _gridSpacingX; }
            set
            {
                // The spacing is stored in millimetres: in inch mode the input is multiplied by 25.4
                // before storing, so 0.5 is stored as 12.7, and the getter divides it back.
                double temp = value;
                if (_isInch) { temp *= inchNum; }
                // The comparison uses the stored millimetre value, so re-entering the same length
                // in either unit raises no notification.
                if (_gridSpacingX == temp) { return; }
                _gridSpacingX = temp;
                SendPropertyChanged("GridSpacingX");
            }
        }
        public double GridSpacingY
        {
            // Same conversion as GridSpacingX, applied to the vertical spacing.
            get { return _isInch ? _gridSpacingY / inchNum : _gridSpacingY; }
            set
            {
                double temp = value;
                if (_isInch) { temp *= inchNum; }
                if (_gridSpacingY == temp) { return; }
                _gridSpacingY = temp;
                SendPropertyChanged("GridSpacingY");
            }
        }
        public GridTypeEnum GridType
        {
            get { return _gridType; }
            set
            {
                if (_gridType == value) { return; }
                _gridType = value;
                SendPropertyChanged("GridType");
            }
        }
        #endregion Property

        #region Constructor
        public PreferenceViewModel()
            : base()
        {
            // _unit already defaults to Millimeter, so this assignment returns early and changes
            // nothing.
            this.Unit = UnitEnum.Millimeter;
            this.LanguageOptions = new LanguageInfoCollection();
            this.ContentsPath = "";
            // With the unit still millimetres, these store 5 unconverted; LoadProperty then
            // replaces them with the saved values.
            GridSpacingX = 5;
            GridSpacingY = 5;
            LoadProperty();
        }

        private static double inchNum = 25.4;
        #endregion Constructor
        
        #region Method
        private void LoadProperty()
        {
            var pref = DataPool.DataPool.Instance.Preference;
            // The saved flag is copied to _isInchOnInit before the Unit assignment below, whose
            // setter writes the flag back to the preferences.
            _isInchOnInit = _isInch = pref.IsUnitInch;
            Unit = _isInch ? UnitEnum.Inch : UnitEnum.Millimeter;
            SelectedLanguage = LanguageOptions.Where(lang => lang.LCID == pref.Language).First();
            ContentsPath = pref.ContentsPath;
            // Grid spacings are copied into the millimetre fields directly, bypassing the setters'
            // inch conversion and change notification.
            _gridSpacingX = pref.GridSpacing.Width;
            _gridSpacingY = pref.GridSpacing.Height;
            GridType = pref.GridType == DataPool.PreferenceProperty.GridTypeEnum.Line ? GridTypeEnum.Line : GridTypeEnum.Point;
        }

        public void SaveProperty(Window dlg)
        {
            var pref = DataPool.DataPool.Instance.Preference;
            // Compared before ContentsPath is written below, because afterwards the two would
            // always match.
            bool redisplay = ContentsPath != pref.ContentsPath;
            pref.IsUnitInch = Unit == UnitEnum.Inch;
            // The culture-change message is shown only when the language actually differs, and
            // before the new LCID is stored.
            if (pref.Language != SelectedLanguage.LCID) {
                ShowMessageUtility.ShowInfomationMessage("CultureChanged", dlg);
                pref.Language = SelectedLanguage.LCID;
            }
            pref.ContentsPath = ContentsPath;
            // Saved from the raw fields, so the preferences always receive millimetres.
            pref.GridSpacing = new Size(_gridSpacingX, _gridSpacingY);
            pref.GridType = (GridType == GridTypeEnum.Line) ? DataPool.PreferenceProperty.GridTypeEnum.Line : DataPool.PreferenceProperty.GridTypeEnum.Point;
            // Contents are reloaded only when their path changed.
            if (redisplay) {
                ContentsViewModel.GetInstance().LoadContents();
            }
        }

        /// <summary>
        /// Undoes only the unit flag that the Unit setter wrote early; the other settings reach the
        /// preferences only through SaveProperty.
        /// </summary>
        public void RestoreProperty()
        {
            var pref = DataPool.DataPool.Instance.Preference;
            pref.IsUnitInch = _isInchOnInit;
        }
        #endregion Method


    }
}
