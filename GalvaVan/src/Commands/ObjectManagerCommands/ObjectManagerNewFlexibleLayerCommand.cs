/*
 * Command that adds a new flexible layer under the fixed layer selected in the object manager
 * tree. OnCanExecute allows it only when exactly one node is selected and that node is a fixed
 * layer, and mirrors the result into the add-layer enable state. OnExecute finds the FixedLayer
 * element whose PropertyId matches the selected node's ID, creates a flexible layer element and
 * adds it to the design document. It then records the new element's id under FlexibleLayers and
 * refreshes the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Common;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    /// <summary>
    /// オブジエクトマネージャで選択した階層にフレキシブルレイヤを登録するコマンド.
    /// </summary>
    public class ObjectManagerNewFlexibleLayerCommand : ExecutorCommand
    {
        /// <summary>
        /// 可能性をチェックする.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">CanExecuteRoutedEventArgs</param>
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The base result is computed first; the checks below can only turn it off, never on.
            base.OnCanExecute(sender, e);
            List<DesignObjectTreeNode> nodes = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;

            // 複数選択している場合は不可.
            if (nodes.Count != 1 || nodes.First().State != (int)NodeState.FixedLayer)
            {
                e.CanExecute = false;
            }
            ObjectManagerUtility.SetAddLayerEnable(e.CanExecute);
        }

        /// <summary>
        /// 新たなflexiblelayerの登録
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">ExecuteRoutedEventArgs</param>
        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // XElementのFixedLayerを検索
            var fixedlayerXe = MasterDesignDataModel.GetInstance().DesignDocument.Where(
                                x => x.Name.LocalName == "FixedLayer"
                              && XElementUtility.XParserInt(x, "PropertyId") == MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode.First().ID);

            // Nothing is created when no FixedLayer element carries the selected node's ID.
            if (fixedlayerXe == null || fixedlayerXe.Count() == 0)
            {
                return;
            }

            // 新しいflexiblelayerを作成
            var flexiblelayerId = fixedlayerXe.Elements("FlexibleLayers").First().Elements("int").Count() + 1;
            // Built from flexiblelayerId, which is one more than the number of int entries in the
            // first FlexibleLayers element; with two entries listed, the new layer gets 3.
            var flexiblelayerX = GraphicTool.FlexibleLayerTool.CreateXElement(flexiblelayerId);

            // 新しいflexiblelayerを保存
            MasterDesignDataModel.GetInstance().DesignDocument.SimpleAdd(flexiblelayerX);

            // flexiblelayerのlistに新しいIDを保存
            var id = XElementUtility.XParserInt(flexiblelayerX, "PropertyId");
            // The id recorded is the PropertyId read back from the created element, not
            // flexiblelayerId.
            fixedlayerXe.Elements("FlexibleLayers").First().Add(new XElement("int", id));

            // TreeView更新
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);
        }
    }
}
