/*
 * Edits the text-format properties of the first selected design element through a
 * TextGraphicPropertyViewModel. The constructor builds the view model from that element and the
 * inch-unit preference, hosts its preview graphic and fills the gap box and merge checkbox by
 * hand. It then registers the window as the active dialog, and Window_Closed clears that
 * registration. On OK the inputs are range-checked first, then the gap and merge values are copied
 * back, UpdateProperty applies the changes and the undo/redo calls surround it. Cancel closes
 * without calling UpdateProperty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

using GalvaVan;
using GalvaVan.Common;
using GalvaVan.ViewModel;
using GalvaVan.ViewModel.GraphicPropertyViewModels;
using GalvaVan.States;
using GalvaVan.Utilities;
using DataPool;

namespace GalvaVan.Graphic.PropertyDialog
{
    /// <summary>
    /// TextFormatDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class TextFormatDialog : Window
    {
        public TextFormatDialog()
        {
            InitializeComponent();

            // Only the first entry of the current selection is edited.
            XElement selected_xelement =
                MasterDesignViewModel.GetInstance()
                    .SelectedDocument[ 0 ];

            this.DataContext =
                new TextGraphicPropertyViewModel(
                        selected_xelement,
                        DataPool.DataPool.Instance.Preference.IsUnitInch
                    );

            // The view model supplies the preview graphic, so the canvas shows whatever that
            // object draws.
            this.format_canvas_textweight_preview
                .Children.Add( ( DataContext as TextGraphicPropertyViewModel ).PreviewTextGraphic );

            // The gap control is filled here rather than bound, and btn_OK_Click reads its inner
            // textBlock1 back.
            this.format_tbox_textgap.SetText( ( DataContext as TextGraphicPropertyViewModel ).Whitespace.ToString() );

            // The view model's IsOverlap is the inverse of the stored flag, and the stored flag
            // (non-zero fill) is what merges overlapping characters.
            this.format_check_merge_overlappingtext.IsChecked = !( DataContext as TextGraphicPropertyViewModel ).IsOverlap;

            // Window_Closed undoes this registration, so the pairing holds for OK, Cancel or any
            // other close.
            ActivateDialogState.SetActivityWindow( this );
        }

        private void btn_OK_Click( object sender, RoutedEventArgs e )
        {
            // Enter presses OK without moving the focus, so the box being typed in has not passed
            // its text to the view model yet; focusing OK makes it do so.
            this.bt_OK.Focus();

            // When a value fails its check, the dialog stays open with focus on the offending box.
            if( !CheckInputValue() )
            {
                return;
            }

            TextGraphicPropertyViewModel view_model = this.DataContext as TextGraphicPropertyViewModel;
            // CheckInputValue has already checked this text against GAP_LOWER..GAP_UPPER.
            view_model.Whitespace = int.Parse( this.format_tbox_textgap.textBlock1.Text );
            // The stored flag is the inverse of the checkbox, as in the constructor; a null
            // (indeterminate) IsChecked counts as unchecked, giving IsOverlap true.
            view_model.IsOverlap = this.format_check_merge_overlappingtext.IsChecked != true;

            // SetPreviousDocument runs before UpdateProperty writes the values and
            // TransitionUndoRedoList runs after it, so the two calls surround the edit.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            
            ( DataContext as TextGraphicPropertyViewModel ).UpdateProperty();
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            this.Close();
        }

        private void btn_Cancel_Click( object sender, RoutedEventArgs e )
        {
            this.Close();
        }

        private void Window_Closed( object sender, EventArgs e )
        {
            ActivateDialogState.ClearActivityWindow();
        }

        /// <summary>
        /// Checks width, height, gap and line space in that order and stops at the first failure,
        /// so only one box is reported at a time. When a check fails and hands back a non-NaN
        /// value, that value is written to the matching view-model property before focus moves to
        /// the box. Returns true only when all four pass.
        /// </summary>
        private bool CheckInputValue()
        {
            TextGraphicPropertyViewModel view_model = this.DataContext as TextGraphicPropertyViewModel;

            double default_value = 0;

            // Width and height must lie between SIZE_LOWER and SIZE_UPPER, 1 and 9999.
            if( !TextInputEstimateUtility.EstimateTextBoxInput
                    ( this.format_tbox_width, SIZE_LOWER, SIZE_UPPER, false, this, out default_value ) )
            {
                if( !Double.IsNaN( default_value ) )
                {
                    ( this.DataContext as TextGraphicPropertyViewModel ).CharWidth = default_value;
                }

                InputValueUtility.TextBoxFoucus( this.format_tbox_width );

                return false;
            }

            default_value = 0;

            if( !TextInputEstimateUtility.EstimateTextBoxInput
                    ( this.format_tbox_height, SIZE_LOWER, SIZE_UPPER, false, this, out default_value ) )
            {
                if( !Double.IsNaN( default_value ) )
                {
                    ( this.DataContext as TextGraphicPropertyViewModel ).CharHeight = default_value;
                }

                InputValueUtility.TextBoxFoucus( this.format_tbox_height );

                return false;
            }

            default_value = 0;

            // The gap is an up-down control, so its inner text block is checked with the numeric
            // variant instead of the text-box one.
            if( !TextInputEstimateUtility.EstimateNumericUpDown
                    ( this.format_tbox_textgap.textBlock1.Text, GAP_LOWER, GAP_UPPER, false, this, out default_value ) )
            {
                if( !Double.IsNaN( default_value ) )
                {
                    ( this.DataContext as TextGraphicPropertyViewModel ).Whitespace = default_value;
                }

                InputValueUtility.TextBoxFoucus( this.format_tbox_textgap.textBlock1 );

                return false;
            }

            default_value = 0;

            // Line space uses SPACE_LOWER and SPACE_UPPER, 0 and 999.
            if( !TextInputEstimateUtility.EstimateTextBoxInput
                ( this.format_tbox_linespace, SPACE_LOWER, SPACE_UPPER, false, this, out default_value ) )
            {
                if( !Double.IsNaN( default_value ) )
                {
                    ( this.DataContext as TextGraphicPropertyViewModel ).Linespace = default_value;
                }

                InputValueUtility.TextBoxFoucus( this.format_tbox_linespace );
                
                return false;
            }

            return true;
        }

        private void format_slider_textweight_ValueChanged( object sender, RoutedPropertyChangedEventArgs<double> e )
        {
            // The slider can raise ValueChanged while InitializeComponent is still running, before
            // DataContext is set; this check skips that call.
            if( DataContext == null )
            {
                return;
            }

            ( DataContext as TextGraphicPropertyViewModel ).ChangeWeightValue( this.format_slider_textweight.Value );
        }

        /// <summary>
        /// Bounds used by CheckInputValue; SIZE applies to character width and height, GAP to the
        /// whitespace control, SPACE to line space.
        /// </summary>
        private static double SIZE_LOWER = 1;

        private static double SIZE_UPPER = 9999;

        private static double GAP_LOWER = 0;

        private static double GAP_UPPER = 999;

        private static double SPACE_LOWER = 0;

        private static double SPACE_UPPER = 999;

    }
}
