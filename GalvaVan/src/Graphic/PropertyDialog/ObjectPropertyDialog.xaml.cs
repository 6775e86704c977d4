/*
 * Lets the user edit size, rotation, slant and corner radii of the selected graphic objects in a
 * modal window. The constructor picks a view model for one object or for several objects, switches
 * off inputs that do not apply, labels the units from the user's preference and registers the
 * window as the active dialog. OK checks every box in a fixed order and stops at the first bad
 * one. If all pass, it stores the previous document, applies the view model and records an undo
 * step before closing. Closing the window by any route clears the active-dialog registration.
 */
using GalvaVan.States;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.ViewModel.GraphicPropertyViewModels;
using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.Graphic.PropertyDialog
{
    public partial class ObjectPropertyDialog : Window
    {
        public ObjectPropertyDialog()
        {
            InitializeComponent();

            if (MasterDesignViewModel.GetInstance().IsMultiSelected())
            {
                InitializedForMultiObjects();
            }
            else
            {
                InitializedForSingleObject();
            }

            if (this.DataContext == null)
            {
                // With nothing selected there is nothing to edit; the dialog closes once shown,
                // since a window closed here could not be shown.
                this.ContentRendered += (sender, e) => this.Close();
                return;
            }

            (this.DataContext as ObjectPropertyViewModel).IsInchUnit = DataPool.DataPool.Instance.Preference.IsUnitInch;
            string unit = DataPool.DataPool.Instance.Preference.IsUnitInch ? "inch" : "mm";
            obj_size_width_unit.Text = obj_size_height_unit.Text = obj_round_corner_horizontal_unit.Text = obj_round_corner_vertical_unit.Text = unit;
            obj_rotate_unit.Text = obj_slant_unit.Text = "\u00B0";
            // Paired with ClearActivityWindow in Window_Closed, so the registration lasts exactly
            // as long as the window.
            ActivateDialogState.SetActivityWindow(this);
        }

        private void InitializedForSingleObject()
        {
            // With zero selected documents this returns before setting DataContext, which makes
            // the constructor close the dialog once it has rendered.
            if (MasterDesignViewModel.GetInstance().SelectedDocument.Count != 1)
            {
                return;
            }

            // The guard above ensures index 0 is the only selected document.
            var graphicGroup = MasterDesignViewModel.GetInstance().SelectedDocument[0];
            this.DataContext = new SingleObjectPropertyViewModel(graphicGroup);

            // The toggle shows the inverse of Aspect, so a false Aspect is shown as a checked
            // toggle.
            bool isAspect = (this.DataContext as ObjectPropertyViewModel).Aspect;
            if (!isAspect)
            {
                tb_aspect.IsChecked = true;
            }
            (this.DataContext as ObjectPropertyViewModel).Aspect = isAspect;

            if (graphicGroup.Attribute("GraphicTypeName").Value.ToString() != "RectangleGraphic")
            {
                //  Disable corner element for other graphic than rectangle graphic
                obj_round_corner_horizontal.IsEnabled = false;
                obj_round_corner_vertical.IsEnabled = false;
            }
        }

        private void InitializedForMultiObjects()
        {
            // Aspect starts true here, which matches the toggle's unchecked state under the same
            // inverse mapping.
            this.DataContext = new MultiObjectsPropertyViewModel(this.tb_aspect);
            (this.DataContext as ObjectPropertyViewModel).Aspect = true;

            //  Disable skew element because AffineTransform doesn't have skew attribute.
            obj_slant.IsEnabled = false;

            //  Disable corner element because AffineTransform doesn't have corner attribute.
            obj_round_corner_horizontal.IsEnabled = false;
            obj_round_corner_vertical.IsEnabled = false;
        }

        /// <summary>
        /// Checked maps to Aspect false and unchecked maps to Aspect true, matching the mapping set
        /// up when the dialog opened.
        /// </summary>
        private void tb_aspect_Click(object sender, RoutedEventArgs e)
        {
            //  Be careful about to begin Aspect = true.
            bool isChecked = (bool)this.tb_aspect.IsChecked;
            (this.DataContext as ObjectPropertyViewModel).Aspect = !isChecked;
        }

        /// <summary>
        /// Width, height and corner bounds are checked with the user's inch flag, while rotation
        /// and slant bounds are in degrees and always checked with the flag false.
        /// </summary>
        private static double OBJECT_MIN = 0;
        private static double OBJECT_MAX = 10000;
        private static double ROTATE_MIN = -360;
        private static double ROTATE_MAX = 360;
        private static double SLANT_MIN = -75;
        private static double SLANT_MAX = 75;
        private static double CORNER_MIN = 0;
        private static double CORNER_MAX = 10000;

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Enter presses OK without moving the focus, so the box being typed in has not passed
            // its text to the view model yet; focusing OK makes it do so.
            this.bt_OK.Focus();
            if (!CheckInputValue())
            {
                return;
            }

            // The prior document is stored before UpdateProperty changes anything, and the
            // undo/redo list is advanced only afterwards, so the undo step spans exactly this
            // edit.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            (this.DataContext as ObjectPropertyViewModel).UpdateProperty();
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            this.Close();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without UpdateProperty leaves the document unchanged and adds no undo step.
            this.Close();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            ActivateDialogState.ClearActivityWindow();
        }

        /// <summary>
        /// Boxes are checked in the order width, height, rotation, slant, horizontal corner,
        /// vertical corner, and only the first failure is reported. On a failure, the value the
        /// estimator returns, if it is a number rather than NaN, is written to the matching view
        /// model property. Focus then moves to that box and the method returns false. Disabled
        /// boxes, such as corners on a non-rectangle, are still checked.
        /// </summary>
        private bool CheckInputValue()
        {
            double value = 0;
            bool isUnitInch = DataPool.DataPool.Instance.Preference.IsUnitInch;
            if (!TextInputEstimateUtility.EstimateTextBoxInput(this.obj_size_width, OBJECT_MIN, OBJECT_MAX, isUnitInch, this, out value))
            {
                if (!double.IsNaN(value))
                {
                    (this.DataContext as ObjectPropertyViewModel).SizeX = value;
                }
                InputValueUtility.TextBoxFoucus(this.obj_size_width);
                return false;
            }
            value = 0;
            if (!TextInputEstimateUtility.EstimateTextBoxInput(this.obj_size_height, OBJECT_MIN, OBJECT_MAX, isUnitInch, this, out value))
            {
                if (!double.IsNaN(value))
                {
                    (this.DataContext as ObjectPropertyViewModel).SizeY = value;
                }
                InputValueUtility.TextBoxFoucus(this.obj_size_height);
                return false;
            }
            value = 0;
            // The inch flag is false because rotation is measured in degrees.
            if (!TextInputEstimateUtility.EstimateTextBoxInput(this.obj_rotate, ROTATE_MIN, ROTATE_MAX, false, this, out value))
            {
                if (!double.IsNaN(value))
                {
                    (this.DataContext as ObjectPropertyViewModel).Rotate = value;
                }
                InputValueUtility.TextBoxFoucus(this.obj_rotate);
                return false;
            }
            value = 0;
            // Slant is checked even when its box is disabled for a multi-object selection.
            if (!TextInputEstimateUtility.EstimateTextBoxInput(this.obj_slant, SLANT_MIN, SLANT_MAX, false, this, out value))
            {
                if (!double.IsNaN(value))
                {
                    (this.DataContext as ObjectPropertyViewModel).Skew = value;
                }
                InputValueUtility.TextBoxFoucus(this.obj_slant);
                return false;
            }
            value = 0;
            if (!TextInputEstimateUtility.EstimateTextBoxInput(this.obj_round_corner_horizontal, CORNER_MIN, CORNER_MAX, isUnitInch, this, out value))
            {
                if (!double.IsNaN(value))
                {
                    (this.DataContext as ObjectPropertyViewModel).CornerRadiusX = value;
                }
                InputValueUtility.TextBoxFoucus(this.obj_round_corner_horizontal);
                return false;
            }
            value = 0;
            if (!TextInputEstimateUtility.EstimateTextBoxInput(this.obj_round_corner_vertical, CORNER_MIN, CORNER_MAX, isUnitInch, this, out value))
            {
                if (!double.IsNaN(value))
                {
                    (this.DataContext as ObjectPropertyViewModel).CornerRadiusY = value;
                }
                InputValueUtility.TextBoxFoucus(this.obj_round_corner_vertical);
                return false;
            }
            return true;
        }
    }
}
