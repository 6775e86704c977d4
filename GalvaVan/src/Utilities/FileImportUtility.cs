/*
 * Supports image import. One method builds a file dialog whose caption and filter come from
 * localized string tables and whose start folder and filter index come from app settings. Another
 * method checks the path's extension against ParserSpecFactory, imports the parsed elements into
 * the design document, and selects and decorates them. It then picks a context bar from the
 * selection count and saves the folder and filter index for the next dialog.
 */
using System.Xml.Linq;
using Microsoft.Win32;
using GalvaVan.ViewModel;
using GalvaVan.Common;
using GalvaVan.SpecFactory;
using System.Linq;
using GalvaVan.Dictionary;

namespace GalvaVan.Utilities {

    /// <summary>
    /// ファイルからサンプルをインポートするユーティリティ
    /// </summary>
    public static class FileImportUtility {

        /// <summary>
        /// OpenFileDialogを開いて、パスを返却します。
        /// </summary>
        /// <param name="title"></param>
        /// <param name="filter"></param>
        /// <param name="initial"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static OpenFileDialog OpenFileImportDialog(string title, string filter, string initial, int index) {
            // Only configures the dialog. The caller must show it and read the chosen path.
            return new OpenFileDialog {
                Title = title,
                Filter = filter,
                InitialDirectory = initial,
                FilterIndex = index
            };
        }

        /// <summary>
        /// AdvanceImageファイル(*.png for now)のOpenFileDialogを開く
        /// </summary>
        /// <returns></returns>
        public static OpenFileDialog OpenImageImportDialog() {
            // MultiLanguageSupported 
            string Caption =
                (from y in new StringTableHolder("ImportDefault")
                 where y.Key == "ImportDialogCaption"
                 select y).First().Value;
            // Each lookup uses First, so a missing key throws InvalidOperationException.
            string PictureType =
                (from y in new StringTableHolder("ImportFileType")
                 where y.Key == "PictureFileType"
                 select y).First().Value;
            string AllType =
                (from y in new StringTableHolder("ImportFileType")
                 where y.Key == "AllFileType"
                 select y).First().Value;

            // The dialog reads the filter in description|pattern pairs, so each table value must
            // supply whole pairs for the combined string to be valid.
            var FilterString = PictureType + "|" + AllType;

            // Both values are written back by ImageImpoter after a successful extension check.
            return OpenFileImportDialog(Caption, FilterString,
                                                DataPool.DataPool.Instance.AppSetting.LastFolderOnImport,
                                                DataPool.DataPool.Instance.AppSetting.LastFileTypeOnImport);
        }

        /// <summary>
        /// ImageImporterを使ってインポートします。
        /// </summary>
        /// <param name="path">インポート</param>
        public static void ImageImpoter(string path, int index) {

            var sheetSize = MasterDesignViewModel.GetInstance().SheetSize;
            // If no parser accepts the extension, nothing is imported and the saved folder and
            // index stay unchanged.
            if (!ParserSpecFactory.Instance.SearchTicket(System.IO.Path.GetExtension(path),true))
              return; // cannot parse file

            // Elements are placed at the origin. The sheet size is passed on to the import.
            var doc = ParserSpecFactory.Instance.Parser.Import(new System.Windows.Point(0,0),sheetSize, path);

            // Each element is appended to the document and also added to the selection.
            foreach (var d in doc) {
                MasterDesignDataModel.GetInstance().DesignDocument.Add(d);
                MasterDesignViewModel.GetInstance().AddSelectedDocument(d);
            }

            // Covers the whole selection, including items selected before this import.
            foreach (var d in MasterDesignViewModel.GetInstance().SelectedDocument) {
                d.SetXElementIsDecorate(true);
            }

            // 選択状態に
            int selecteddoc = MasterDesignViewModel.GetInstance().SelectedDocument.Count;
            // One selected element chooses the bar by its local name, several choose the multi
            // bar, and an empty selection leaves the bar as it was.
            if (selecteddoc == 1) {
                XElement newdoc = MasterDesignViewModel.GetInstance().SelectedDocument[0];
                MasterDesignViewModel.GetInstance().SelectContextBar(newdoc.Name.LocalName);
            } else if (selecteddoc > 1) {
                MasterDesignViewModel.GetInstance().SelectContextBar(GraphicContextBarDictionary.Instance.Multi);
            }

            DataPool.DataPool.Instance.AppSetting.LastFolderOnImport = System.IO.Path.GetDirectoryName(path);
            DataPool.DataPool.Instance.AppSetting.LastFileTypeOnImport = index;

            return;
        }
    }
}
