/*
 * Renders the master design as thumbnail items and keeps rendered thumbnails in a hashtable saved
 * to a dat file. CreateDesignSheetFromMaster deep-copies each master shape, appends "Thumbnail" to
 * its GraphicTypeName and binds the copies to an ItemsControl using the core style.
 * CreateThumbnail loads the table, renders that control into a memory stream, stores it under the
 * project's ThumbnailId and rewrites the file. DuplicateThumbnail adds a project's existing
 * thumbnail under a new key and returns that key. Each table change is read, closed, then saved
 * again by reopening with CreateOpen.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using GalvaVan.Queries;
using GalvaVan.TemplateSelector;
using GalvaVan.ViewModel;

namespace GalvaVan.Utilities
{
    public class ThumbnailImageUtility
    {
        private const string THUMBNAIL = "Thumbnail";

        /// <summary>
        /// 設計書類からサムネイル用のItemsControlを作成する
        /// </summary>
        /// <returns>サムネイルの要素を追加したcontrols</returns>
        public static ItemsControl CreateDesignSheetFromMaster()
        {
            var controls = new ItemsControl();
            controls.ItemTemplateSelector = new GraphicTemplateSelector();
            controls.Style = (System.Windows.Style)Application.Current.FindResource("ItemsControlCoreStyle");
            controls.DataContext = MasterDesignDataModel.GetInstance();

            //サムネイルを作る前準備なので、コピーを行い、コピーから作成する。
            var copys = new ObservableCollection<XElement>();
            var masterDatas = MasterDesignDataModel.GetInstance().ShapesDocument;
            foreach (XElement x in masterDatas)
            {
                // new XElement(x) makes a deep copy, so changing GraphicTypeName below leaves the
                // master shapes untouched.
                copys.Add(new XElement(x));
            }

            //サムネイルのXElementを書き換えている
            string typeName;       //XMLとして設定されている名前の語尾に、"Thumbnail"を付ける
            foreach (XElement x in copys)
            {
                // Example: an element named Group gets GraphicTypeName "GroupThumbnail", the name
                // the template selector then sees.
                typeName = x.Name.LocalName + THUMBNAIL;
                XElementUtility.SetAttribute(x.Attribute("GraphicTypeName"), typeName);
            }
            controls.ItemsSource = copys;

            return controls;
        }

        public static void CreateThumbnail(string datName,
                                            ItemsControl itemsControl,
                                            System.Windows.Size sheetSize,
                                            int designId)
        {
            //既存のハッシュテーブルを取得
            var fs = TorvaTroThumsDatUtility.ReadOpen(datName);
            // The read stream is closed before the table is written, since the same file is
            // reopened with CreateOpen for the save.
            var hashTable = TorvaTroThumsDatUtility.GetHashTable(fs);
            TorvaTroThumsDatUtility.Close(fs);
            //サムネイルを作成し、ハッシュテーブルに格納
            var thumbnail = TorvaTroThumsDatUtility.CreateMemoryStream(itemsControl, sheetSize);
            var project = Queries.Project.FindFromDesign(designId);
            // An existing entry is overwritten, so the project keeps its key.
            if (hashTable.Contains(project.ThumbnailId))
            {
                hashTable[project.ThumbnailId] = thumbnail;
            }
            else
            {
                // A new entry's key from AddElement is stored on the project only for
                // "TorvaTroThumbs.dat"; for any other file ThumbnailId is unchanged.
                var newOrderKey = TorvaTroThumsDatUtility.AddElement(hashTable, thumbnail, project.ThumbnailId);
                //RWTでの実行のみアイテムのキーを格納する
                if (datName == "TorvaTroThumbs.dat")
                {
                    project.ThumbnailId = newOrderKey;
                }
            }
            //ファイルをクリアしてシリアライズ
            fs = TorvaTroThumsDatUtility.CreateOpen(datName);
            TorvaTroThumsDatUtility.Serialize(fs, hashTable);
            TorvaTroThumsDatUtility.Close(fs);
        }

        public static string DuplicateThumbnail(string datName, int projectId)
        {
            //初めはリネームされていない状態
            string renamedKey = "";

            var fs = TorvaTroThumsDatUtility.ReadOpen(datName);
            var hashTable = TorvaTroThumsDatUtility.GetHashTable(fs);
            TorvaTroThumsDatUtility.Close(fs);

            // renamedKey stays "" and the file is left untouched when the project has no thumbnail
            // in the table.
            var project = Queries.Project.Find(projectId);

            //サムネイルがある場合、サムネイルを複製して新しいキーを入れる
            if (hashTable.Contains(project.ThumbnailId))
            {
                // The same MemoryStream object is passed to AddElement with an empty key, and the
                // returned key is what the caller receives.
                var thumbnail = hashTable[project.ThumbnailId] as MemoryStream;
                //リネームしたキーを取得
                renamedKey = TorvaTroThumsDatUtility.AddElement(hashTable, thumbnail, "");
                fs = TorvaTroThumsDatUtility.CreateOpen(datName);
                TorvaTroThumsDatUtility.Serialize(fs, hashTable);
                TorvaTroThumsDatUtility.Close(fs);
                return renamedKey;
            }
            return renamedKey;
        }
    }
}
