/*
 * Command that replaces the anchor selection on a curve with all of that curve's anchor points,
 * and is enabled only while at least one anchor is already selected. It listens to the static
 * selected-anchor list, so any change to that list raises CanExecuteChanged and bound controls
 * query it again.
 */
using GalvaVan.Utilities;
using System.Linq;
using System.Windows.Input;

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    using GalvaVan.Graphic;
    using System;
    using System.Collections.Specialized;
    using System.Windows;

    public class SelectAllAnchorCommand : ICommand
    {
        const string ANCHORS = "AnchorPoints";

        public SelectAllAnchorCommand()
        {
            CurveGraphic.SelectAnchorList.CollectionChanged += new NotifyCollectionChangedEventHandler(this.SelectAnchorList_CollectionChanged);
        }

        private void SelectAnchorList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            bool result = true;
            if (CurveGraphic.SelectAnchorList.Count < 1)
            {
                result = false;
            }
            return result;
        }

        public void Execute(object parameter)
        {
            CurveGraphic curveG = SelectorUtility.Instance.SelectedItems[0] as CurveGraphic;
            // Only the first entry of SelectedItems is examined, and a first item that is not a
            // curve gives null and shows the message.
            if (curveG == null || CurveGraphic.SelectAnchorList.Count < 1)
            {
                MessageBox.Show("SelectAllAnchorCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }

            // 選択済みオブジェクトがないかチェック（あれば当然消す）
            CurveGraphic.SelectAnchorList.Clear();

            // 1.curveGraphic内の頂点要素を取得
            var e = ((curveG.DataContext) as System.Xml.Linq.XElement).Descendants(ANCHORS);

            // Each AnchorPoints descendant, at any depth, goes to the adorner; emptying the list
            // just before this raised CanExecuteChanged through the constructor's subscription.
            foreach (System.Xml.Linq.XElement ele in e)
            {
                (curveG.adorner as Adorners.CurveAdorner).SelectAnchor(ele);
            }
        }
    }
}
