/*
 * Joins two curves into one at the anchors the user has selected, one anchor on each curve.
 * Execute reads the two anchors from the static CurveGraphic.SelectAnchorList and records where
 * they sit. It calls SetPreviousDocument and merges ShapesDocument[1] into ShapesDocument[0]. It
 * then drops the second shape from the selected and design documents, rebuilds the graphic's
 * anchors and reselects the two anchors at their new places. Finally it calls WapperJoint, which
 * either closes the curve or creates a joint, and then calls TransitionUndoRedoList.
 * CanExecuteChanged is raised on every change to the anchor selection, yet CanExecute itself
 * always returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using GalvaVan.ViewModel;
using GalvaVan.Graphic;
using GalvaVan.Utilities;

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    public class CurveCombineCommand : ICommand
    {
        /// <summary>
        /// The handlers live in a private delegate so that SelectAnchorList_CollectionChanged can
        /// raise the event.
        /// </summary>
        public event System.EventHandler CanExecuteChanged {
			add { this.event_CanExecuteChanged += value; }
			remove { this.event_CanExecuteChanged -= value; }
		}
		private EventHandler event_CanExecuteChanged;

        public CurveCombineCommand()
        {
            // The handler is attached to a static collection, and no code in this class removes
            // it.
            CurveGraphic.SelectAnchorList.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(SelectAnchorList_CollectionChanged);
        }
        void SelectAnchorList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // With no subscribers the delegate is null, so it is checked before it is invoked.
            if (event_CanExecuteChanged != null)
                event_CanExecuteChanged(this, EventArgs.Empty);
        }
        public bool CanExecute(object parameter)
        {
            // The real checks happen in Execute, which shows a message and returns when the
            // selection is unusable.
            return true;
        }

        public void Execute(object parameter)
        {
			// The two selected anchors, one on each curve, are the ones joined, the one on the
			// first shape first.
			List<System.Xml.Linq.XElement> selectedAnchors = CurveGraphic.SelectAnchorList.Select(x => x.DataContext as System.Xml.Linq.XElement)
				.OrderBy(x => x.Parent.Parent == MasterDesignDataModel.GetInstance().ShapesDocument[0] ? 0 : 1).ToList();

			// An empty selection yields null and is reported by the null check.
			CurveGraphic selectedCurveGraphic = SelectorUtility.Instance.SelectedItems.Cast<object>().FirstOrDefault() as CurveGraphic;
            // Exactly two anchors are required, because GenerateSelectAnchor and WapperJoint read
            // two entries.
            if (selectedCurveGraphic == null || selectedAnchors.Count != 2)
            {
                MessageBox.Show("AnchorDeleteCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }
			// index1 is in the first curve, index2 counts across both curves, so the second
			// anchor's place in its own curve comes after the first curve's anchors.
			int index1 = selectedAnchors[0].ElementsBeforeSelf("AnchorPoints").Count();
			// selectedAnchors[0].Parent is the first anchor's curve element. For example, with 5
			// anchors in that curve and 1 anchor before the second selected anchor in its own
			// curve, index2 = 5 + 1 = 6.
			int index2 = selectedAnchors[0].Parent.Elements("AnchorPoints").Count() + selectedAnchors[1].ElementsBeforeSelf("AnchorPoints").Count();

            // This runs before CombineCurves changes ShapesDocument[0], so it sees the state
            // before the combine.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            AnchorPointsUtility.CombineCurves(MasterDesignDataModel.GetInstance().ShapesDocument[0],
                                MasterDesignDataModel.GetInstance().ShapesDocument[1]);
            // The graphic is rebound to the merged shape, since the second shape is removed just
            // below.
            selectedCurveGraphic.DataContext = MasterDesignDataModel.GetInstance().ShapesDocument[0];

			// The indexes were taken before the combine; here they are mapped onto the curves of
			// the merged shape.
			List<System.Xml.Linq.XElement> anchorPoints = GenerateSelectAnchor(CurveGraphic.SelectAnchorList, index1, index2);
			// SelectedDocument[1] is taken as the absorbed shape and is removed from both the
			// selection and the design document.
			System.Xml.Linq.XElement comboliedElement = MasterDesignViewModel.GetInstance().SelectedDocument[1];
			MasterDesignViewModel.GetInstance().SelectedDocument.Remove(comboliedElement);
			MasterDesignDataModel.GetInstance().DesignDocument.Remove(comboliedElement);
			
			// Anchors are rebuilt after the combine, then the saved anchors replace the selection
			// for the joint step.
			selectedCurveGraphic.CreateAnchorList();
            AnchorPointsUtility.UpdateGraphic(selectedCurveGraphic);

			// Clearing and refilling the selection fires CollectionChanged, and so
			// CanExecuteChanged, for each change. WapperJoint reads entries [0] and [1] of this
			// list.
			CurveGraphic.SelectAnchorList.Clear();
			foreach(var item in anchorPoints)
			{
				CurveGraphic.SelectAnchorList.Add(new AnchorPoints() { DataContext = item });
			}
			WapperJoint(selectedCurveGraphic, index1, index2);

			// The document selection is emptied only after the joint is made.
			MasterDesignViewModel.GetInstance().SelectedDocument.Clear();


            // The object manager is refreshed from the updated design document before
            // ShapesDocument is announced as changed.
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);
            MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument");
        }

        /// <summary>
        /// Returns the anchor at index1 of the first "Curves" element and the anchor at index2
        /// minus the first curve's anchor count in the second. With 5 anchors in curve 0 and index2
        /// = 6, it picks anchor 1 of curve 1. ElementAt throws ArgumentOutOfRangeException if a
        /// position is past the end.
        /// </summary>
        private List<System.Xml.Linq.XElement> GenerateSelectAnchor(IEnumerable<AnchorPoints> select,int index1,int index2)
        {
			List<System.Xml.Linq.XElement> result = new List<System.Xml.Linq.XElement>();
			List<System.Xml.Linq.XElement> curvePoints = new List<System.Xml.Linq.XElement>(
											MasterDesignDataModel.GetInstance().ShapesDocument[0].Elements("Curves"));
			result.Add(curvePoints[0].Elements("AnchorPoints").ElementAt(index1));
			result.Add(curvePoints[1].Elements("AnchorPoints").ElementAt(index2 - curvePoints[0].Elements("AnchorPoints").Count()));
			return result;
        }

        /// <summary>
        /// If both selected anchors belong to the curve of the first one, that curve is closed
        /// after the adorner's anchor selection is cleared. Otherwise CreateJoint links them using
        /// frontindex and backindex. In both cases the selection is cleared, the graphic is redrawn
        /// and TransitionUndoRedoList is called.
        /// </summary>
        private void WapperJoint(CurveGraphic graphic, int frontindex, int backindex)
        {
            if (graphic == null)
            {
                MessageBox.Show("AnchorCurveJointCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }
            // Indexing [0] requires a non-empty selection; Execute fills it with two anchors just
            // before calling this method.
            System.Xml.Linq.XElement line = CurveGraphic.SelectAnchorList[0].DataContext as System.Xml.Linq.XElement;
            System.Xml.Linq.XElement curve = line.Parent;
            if (CurveGraphic.SelectAnchorList.Count == 2 &&
                curve.Elements("AnchorPoints").Contains(CurveGraphic.SelectAnchorList[0].DataContext as System.Xml.Linq.XElement) &&
                curve.Elements("AnchorPoints").Contains(CurveGraphic.SelectAnchorList[1].DataContext as System.Xml.Linq.XElement))
            {
                (graphic.adorner as Adorners.CurveAdorner).ClearSelectAnchor();
                AnchorPointsUtility.CloseAnchorPoint(graphic , curve , true);
            }
            else
                AnchorPointsUtility.CreateJoint(graphic, null, frontindex, backindex, true);
            CurveGraphic.SelectAnchorList.Clear();

            AnchorPointsUtility.UpdateGraphic(graphic);
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }
    }
}
