/*
 * View model for choosing the design area size. The constructor lists the preset areas from the
 * preference data and remembers the area in use; Selected picks one; and Direction, Width and
 * Height read and write the selected area's Size. Orientation is derived, not stored: a preset
 * whose size differs from its stored entry counts as Horizon, and choosing Horizon swaps the
 * stored width and height. Width and Height change only a Custom area, and the OK command pushes
 * the chosen area to MasterDesignViewModel and the design.
 */
using DataPool;
using GalvaVan.Commands;
using GalvaVan.Commands.DesignCommands;
using GalvaVan.Common;
using GalvaVan.Queries;
using GalvaVan.States;
using GalvaVan.Thumbs;
using GalvaVan.Dictionary;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace GalvaVan.ViewModel
{
    public class DesignAreaViewModel : TorvaTroDataModel
    {
        /// <summary>
        /// Chooses the unit for the Width and Height strings; switching it sends no change notice
        /// here.
        /// </summary>
        protected bool _isInch;
        public bool IsInchUnit
        {
            get { return _isInch; }
            set { _isInch = value; }
        }

        /// <summary>
        /// Millimetres per inch; when IsInchUnit is set, stored sizes are divided by it for display
        /// and typed values are multiplied by it.
        /// </summary>
        private static double inchNum = 25.4;

        private PrintDirectionEnum _direction;
        public PrintDirectionEnum Direction
        {
            get { return _direction; }
            set
            {
                if (_direction == value)
                {
                    return;
                }

                _direction = value;
                // Reached only when the direction really changes, so assigning the current value
                // does not reset the size.
                PropertyChange();
            }
        }
        /// <summary>
        /// Rebuilds the selected area's Size from the preference entry with the same PropertyId
        /// rather than from its current size, so any size typed in earlier is replaced by the
        /// stored one; if no entry matches, nothing changes and no notice is sent.
        /// </summary>
        private void PropertyChange()
        {
            DesignAreaProperty property;
            if (!SearchDesignAreaProperty(_selected.PropertyId, out property))
            {
                return;
            }

            // Horizon swaps the preset's width and height, giving landscape; any other direction
            // uses the preset as stored.
            if (_direction == PrintDirectionEnum.Horizon)
            {
                _selected.Size = new Size(property.Size.Height, property.Size.Width);
            }
            else
            {
                _selected.Size = new Size(property.Size.Width, property.Size.Height);
            }

            SendPropertyChanged("Direction", "Width", "Height");

        }

        /// <summary>
        /// _current is the area the design already uses, passed to the constructor; _selected is
        /// the entry chosen in the list and stays null until Selected is first set.
        /// </summary>
        private DesignAreaProperty _current;
        private DesignAreaProperty _selected;
        /// <summary>
        /// Holds the last formatted string; the getter rewrites it on every read.
        /// </summary>
        private string _width;
        public string Width
        {

            get
            {
                // Example: a stored width of 210 reads as "210.00", or as "8.268" in inch mode,
                // since 210 / 25.4 = 8.2677.
                double w = _selected.Size.Width;
                _width = _isInch ? string.Format("{0:f3}", (w / inchNum)) : string.Format("{0:f2}", w);
                return _width;
            }

            set
            {
                // Under Horizon the shown width and height are swapped compared with Size, so a
                // typed width has to keep the other dimension taken from the matching field.
                Func<double, Size> func = (w) => { return new Size(); };
                if (_direction == PrintDirectionEnum.Horizon)
                {
                    func = (w) =>
                    {

                        if (_isInch)
                        {
                            w *= inchNum;
                        }

                        return new Size(w, this._selected.Size.Width);
                    };
                }
                else
                {
                    func = (w) =>
                    {
                        if (_isInch)
                        {
                            w *= inchNum;
                        }

                        return new Size(w, this._selected.Size.Height);
                    };
                }

                // Input that does not parse as a double is ignored, and only a Custom selection
                // takes the new size, so typing into a preset leaves it unchanged.
                SetCustomDesignAreaSize(value, func, _width);

            }
        }
        private string _height;
        public string Height
        {
            get
            {
                double h = _selected.Size.Height;
                _height = _isInch ? string.Format("{0:f3}", (h / inchNum)) : string.Format("{0:f2}", h);
                return _height;
            }

            set
            {
                // Works like the Width setter: the typed height, converted from inches if needed,
                // is paired with a width taken from the current Size.
                Func<double, Size> func = (h) => { return new Size(); };
                if (_direction == PrintDirectionEnum.Horizon)
                {
                    func = (h) =>
                    {
                        if (_isInch) { h *= inchNum; }
                        return new Size(this._selected.Size.Height, h);
                    };
                }
                else
                {
                    func = (h) =>
                    {
                        if (_isInch)
                        {
                            h *= inchNum;
                        }
                        return new Size(this._selected.Size.Width, h);
                    };
                }

                SetCustomDesignAreaSize(value, func, _height);

            }

        }

        /// <summary>
        /// Holds the listed presets, filled once in the constructor and not refreshed afterwards.
        /// </summary>
        public ObservableCollection<DesignAreaProperty> PresetDesignArea { get; set; }
        public DesignAreaProperty Selected
        {
            get { return _selected; }
            set
            {
                if (this._selected == value)
                {
                    return;
                }

                // Matching by PropertyId rather than by reference makes choosing the preset in use
                // reuse _current, whose Size may be rotated, instead of the list's copy with the
                // stored size.
                if (value.PropertyId == this._current.PropertyId)
                {
                    this._selected = _current;
                }
                else
                {
                    this._selected = value;
                }



                // Direction is recomputed from the chosen size without calling PropertyChange, so
                // selecting an area does not alter its Size.
                _direction = JudgePrintDirection(this._selected.PropertyId, this._selected.Size);


                // Notifies every property that depends on the selection, including both enable
                // flags, so the bound controls refresh together.
                SendPropertyChanged("Selected", "IsEnableWidthHeight", "IsEnablePrintDirection", "Direction", "Width", "Height");
            }
        }
        /// <summary>
        /// Width and Height are editable only for Custom, and the direction choice only for other
        /// areas; with no selection these give false and true respectively.
        /// </summary>
        public bool IsEnableWidthHeight
        {
            get
            {
                return IsCustom();
            }
        }
        public bool IsEnablePrintDirection
        {
            get
            {
                return !IsCustom();
            }
        }

        public DesignAreaViewModel(DesignAreaProperty current)
        {
            if (PresetDesignArea == null)
            {
                PresetDesignArea = new ObservableCollection<DesignAreaProperty>();
            }

            // Looks up a display name by key in the "DesignAreaName" string table; First throws if
            // no entry has that key.
            Func<string, string> getName = delegate (string x)
            {
                return (from y in new StringTableHolder("DesignAreaName")
                        where y.Key == x
                        select y).First().Value;
            };

            foreach (var sheetSize in DataPool.DataPool.Instance.Preference.DesignAreas)
            {
                // Each list entry is a Clone of the preference entry and gets getName as its
                // NameHelper.
                var area1 = sheetSize.Clone() as DesignAreaProperty;
                area1.NameHelper = getName;
                PresetDesignArea.Add(area1);
            }

            // Only _current is set here; Selected has to be assigned before Width, Height or
            // Direction are used, because they read _selected.
            _current = current;
            _width = _current.Size.Width.ToString();
            _height = _current.Size.Height.ToString();
            // Example: a preset stored as 210 by 297 with a current size of 297 by 210 gives
            // Horizon.
            _direction = JudgePrintDirection(_current.PropertyId, _current.Size);
        }

        private void SetCustomDesignAreaSize(string str, Func<double, Size> func, string target)
        {
            double text;
            if (!double.TryParse(str, out text))
            {
                return;
            }

            target = str;
            if (_selected.PropertyId == (int)DesignAreaEnum.Custom)
            {
                _selected.Size = func.Invoke(double.Parse(target));
            }

        }

        private bool IsCustom()
        {
            if (Selected == null)
            {
                return false;
            }

            if (Selected.PropertyId == (int)DesignAreaEnum.Custom)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// src is compared with Size.Equals, so the test is exact with no tolerance; 210.0001 by
        /// 297 against a stored 210 by 297 already gives Horizon.
        /// </summary>
        private PrintDirectionEnum JudgePrintDirection(int id, Size src)
        {
            DesignAreaProperty property;
            if (!SearchDesignAreaProperty(id, out property))
            {
                return PrintDirectionEnum.NoDefined;
            }

            // A custom size has no orientation; for presets, any size other than the stored one
            // counts as Horizon.
            if (id == (int)DesignAreaEnum.Custom)
            {
                return PrintDirectionEnum.NoDefined;
            }

            if (!src.Equals(property.Size))
            {
                return PrintDirectionEnum.Horizon;
            }
            else
            {
                return PrintDirectionEnum.Vertical;
            }
        }

        /// <summary>
        /// Searches the preference list, not the entries in PresetDesignArea, and returns the first
        /// entry when several share an id.
        /// </summary>
        private bool SearchDesignAreaProperty(int id, out DesignAreaProperty result)
        {
            result = null;
            var value = from x in DataPool.DataPool.Instance.Preference.DesignAreas where x.PropertyId == id select x;
            if (value.Count() == 0)
            {
                return false;
            }

            result = value.First();
            return true;
        }
        private ICommand _ok;
        /// <summary>
        /// Created on the first read; the same instance is returned afterwards.
        /// </summary>
        public ICommand OK
        {
            get
            {
                if (_ok != null)
                {
                    return _ok;
                }

                _ok = new DesignAreaApplyCommand();
                return _ok;
            }
        }
    }

    /// <summary>
    /// Applies a chosen area; Execute reads its parameter as a DesignAreaProperty.
    /// </summary>
    class DesignAreaApplyCommand : ICommand
    {
        public DesignAreaApplyCommand() { }
        public bool CanExecute(object parameter)
        {
            // Always executable, and CanExecuteChanged is never raised, so bound controls stay
            // enabled.
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var masterDesignVM = MasterDesignViewModel.GetInstance();
            // Updates the view model's SheetSize and DesignAreaPropertyID first, then sends the
            // same id and size with the current DesignID through Design.SendDesignArea.
            masterDesignVM.SheetSize = (parameter as DesignAreaProperty).Size;
            masterDesignVM.DesignAreaPropertyID = (parameter as DesignAreaProperty).PropertyId;
            Design.SendDesignArea(MasterDesignDataModel.GetInstance().DesignID, (parameter as DesignAreaProperty).PropertyId, (parameter as DesignAreaProperty).Size);

            // When MouseInputState.Current() returns 5, the DrawTextThumb held under key 5 in
            // TypeDictionary is finalized, flagged and resized in that order, with a callback that
            // does nothing.
            if (MouseInputState.Current() == 5)
            {
                System.Action a = () => { return; };
                (TypeDictionary<System.Windows.UIElement, int>.Instance.Create(5) as DrawTextThumb).ThumbFinalize();
                (TypeDictionary<System.Windows.UIElement, int>.Instance.Create(5) as DrawTextThumb).InitializeFlgOn();
                (TypeDictionary<System.Windows.UIElement, int>.Instance.Create(5) as DrawTextThumb).InitializeSize(a);
            }

        }
    }
}
