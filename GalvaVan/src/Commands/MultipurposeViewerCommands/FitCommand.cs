/*
 * Fits the viewer's zoom and scroll position to the drawing, sized to the scroll viewer's viewport
 * less both scroll bar sizes and a 10-unit margin. With no shapes it fits the sheet border; with
 * shapes but no selection, the bounds of all shapes; otherwise, the bounds of the selected shapes.
 * Results go back through the IFitCalculation parameter.
 */
using System;
using System.Windows;
using System.Windows.Input;

using GalvaVan.Utilities;
using GalvaVan.ViewModel;


namespace GalvaVan.Commands.MultipurposeViewerCommands
{
    public class FitCommand : ICommand
    {
        // クエリー参照
        public bool CanExecute(object parameter)
        {
            return true;
        }

        // イベントを発生させる
        public event EventHandler CanExecuteChanged = delegate { };

        // コマンドを実行
        public void Execute(object parameter)
        {
            // The parameter must implement IFitCalculation; anything else gives null and a
            // NullReferenceException below.
            IFitCalculation fitCalculation = parameter as IFitCalculation;
            //ScrollViewerから有効キャンパスサイズ(上下スクロールバーの横幅を減らし、左右スクロールバーを減らしたサイズ)算出
            Size scrollViewSize = new Size(fitCalculation.ScrollViewer.ViewportWidth - SystemParameters.HorizontalScrollBarHeight - 10,
                                           fitCalculation.ScrollViewer.ViewportHeight - SystemParameters.VerticalScrollBarWidth - 10);
            //Viewerの矩形を求める
            if (MasterDesignDataModel.GetInstance().ShapesDocument.Count == 0)
            {
                // The flag starts false, is filled in by FitCalculation through ref, then passed
                // on so the scroll offset step uses the same result.
                Boolean isShortStrokeNg = false;
                fitCalculation.SliderValue = FitCalculateUtility.FitCalculation(scrollViewSize, new Size(fitCalculation.Border.Width, fitCalculation.Border.Height), ref isShortStrokeNg);
                FitCalculateUtility.NonShapeScrollOffset(fitCalculation, isShortStrokeNg);
            }
            else if (MasterDesignViewModel.GetInstance().SelectedDocument.Count == 0)
            {
                // Nothing is selected, so the fit covers the combined bounds of every shape.
                FitCalculateUtility.FitWithScrollOffset(fitCalculation, XElementUtility.CalcuateMultiXBoundary(MasterDesignDataModel.GetInstance().ShapesDocument)
                                            , scrollViewSize);
            }
            else
            {
                // A selection takes precedence over the whole drawing.
                FitCalculateUtility.FitWithScrollOffset(fitCalculation, XElementUtility.CalcuateMultiXBoundary(MasterDesignViewModel.GetInstance().SelectedDocument), scrollViewSize);
            }
        }
    }
}
