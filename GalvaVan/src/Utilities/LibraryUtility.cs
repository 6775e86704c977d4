/*
 * Pairs files in a thumbnail directory with files in an entity directory by their name without
 * extension, and filters the pairs by extension and through ParserSpecFactory.SearchTicket. It
 * also builds button images from pack URIs and passes enabled flags to the UI through static
 * Action delegates, which the set methods call only once outside code has assigned them. The
 * remaining methods check for, link to and test the ISIGN_STOCK folder, using directory names, a
 * path substring or the first clipart item in ContentsViewModel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalvaVan.SpecFactory;
using GalvaVan.Collections;
using System.Linq;
using System.Windows.Documents;
using System.Diagnostics;
using System.Windows.Controls;
using GalvaVan.ViewModel;
using System.Windows.Media.Imaging;
using System.Windows;

namespace GalvaVan.Utilities
{
	public class LibraryUtility
	{
		#region field

		private static string PNG_EXTENSION = "png";
		private static string ISIGN_STOCK = "isignstock";
		private static string ISIGN_STOCK_URL = "http://www.isignstock.com/?affiliate=16&/welsalioPromo_en";
		/// <summary>
		/// Pack URI base; CreateButtonImage appends the image name to it directly.
		/// </summary>
		private static string _imagePath = "pack://application:,,,/GalsaVio;component/DesignPage/Images/";

		/// <summary>
		/// Assigned by outside code; SetIsEnableUpMove and SetIsignStockLink do nothing while these
		/// are null.
		/// </summary>
		public static Action<bool> IsEnableUpMove = null;
		public static Action<bool> IsignstockLink = null;

		#endregion field
		#region method

		/// <summary>
		///許可された拡張子を持つファイルの一覧取得
		/// </summary>
		public static bool GetFileInfoSource(DirectoryInfo diThumb, DirectoryInfo diEntity, 
			ref List<FileInfo> listThumb, ref List<FileInfo> listEntity)
		{
			FileInfo[] thumbInfo = diThumb.GetFiles();
			FileInfo[] entityInfo = diEntity.GetFiles();

			if (thumbInfo == null || entityInfo == null)
				return false;

			var thumbNames = GetFileNames(thumbInfo, PNG_EXTENSION);
			var entityNames = GetFileNames(entityInfo, "");
			var fileNames = new List<string>();

			// Keeps only names found in both lists: thumbnail "a.png" and entity "a.svg" both
			// reduce to "a", so "a" is kept, while "b.png" with no matching entity is dropped.
			foreach (string name in thumbNames)
			{
				if (entityNames.Contains(name))
					fileNames.Add(name);
			}

			thumbNames.Clear();
			entityNames.Clear();

			// Each directory's files are filtered separately, in that directory's listing order,
			// so the two output lists are not aligned by index.
			listThumb = MakeFileInfo(fileNames, thumbInfo);
			listEntity = MakeFileInfo(fileNames, entityInfo);

			return true;
		}

		/// <summary>
		/// 拡張子が、登録されているファイルの一覧から、ファイル名(拡張子無し)を返す
		/// </summary>
		public static List<string> GetFileNames(FileInfo[] infos, string ext)
		{
			// Path.GetExtension returns the dot, so the wanted extension is compared with a
			// leading period and without regard to case.
			string extWithPeriod = ".";
			List<string> fileNames = new List<string>();

			if (ext != "")
				extWithPeriod += ext;

			for (int i = 0; i < infos.Count(); i++) 
			{
				// A name is listed only when its extension is the given one (any, when none is
				// given) and passes SearchTicket.
				if((ext == "" || String.Compare(Path.GetExtension(infos[i].Name), extWithPeriod, true) == 0)
					&& ParserSpecFactory.Instance.SearchTicket(Path.GetExtension(infos[i].Name), false))
					fileNames.Add(Path.ChangeExtension(infos[i].Name, null));
			}

			return fileNames;
		}

		/// <summary>
		/// 指定のFileInfo[]から、listにあるファイル名の, FileInfo一覧を作成して返す
		/// </summary>
		public static List<FileInfo> MakeFileInfo(List<string> names, FileInfo[] infos)
		{
			List<FileInfo> retInfos = new List<FileInfo>();

			for (int i = 0; i < infos.Count(); i++)
			{

				string name = infos[i].Name;
				// Files without a dot are skipped; the name is everything before the last dot, so
				// "a.b.png" gives "a.b", the same result as ChangeExtension in GetFileNames.
				int offset = name.LastIndexOf(".");

				if (offset < 0)
					continue;

				var file = name.Remove(offset);

				if (names.Contains(file))
					retInfos.Add(infos[i]);

			}

			return retInfos;
		}

		/// <summary>
		/// イメージ生成
		/// </summary>
		public static BitmapImage CreateButtonImage(string name)
		{
			string path = _imagePath + name;
			BitmapImage result = new BitmapImage();

			// UriSource must be set between BeginInit and EndInit for the bitmap to use it.
			result.BeginInit();
			result.UriSource = new Uri(path);
			result.EndInit();

			return result;
		}

		/// <summary>
		///　上の階層へ戻るボタンの有効/無効化
		/// </summary>
		public static void SetIsEnableUpMove(bool isEnable)
		{
			if (IsEnableUpMove == null)
				return;

			IsEnableUpMove(isEnable);
		}

		/// <summary>
		/// isignstockリンクの有効/無効化
		/// </summary>
		public static void SetIsignStockLink(string path)
		{
			if (IsignstockLink == null)
				return;

			bool isEnable = false;

			// Case-sensitive substring test anywhere in the path, not just in the last folder
			// name.
			if (path.Contains(ISIGN_STOCK))
				isEnable = true;

			IsignstockLink(isEnable);
		}

		public static bool IsExistiSignStockFolder(DirectoryInfo[] thumbs, DirectoryInfo[] entities)
		{
			IEnumerable<DirectoryInfo> isign1 = thumbs.Where(x => x.Name == ISIGN_STOCK);
			IEnumerable<DirectoryInfo> isign2 = entities.Where(x => x.Name == ISIGN_STOCK);
			// The result is false only when neither array has exactly one directory with that
			// name.
			if (isign1.Count() != 1 && isign2.Count() != 1)
				return false;

			return true;

		}

		public static void IsignstockLinker()
		{
			Hyperlink hyperlink = new Hyperlink { NavigateUri = new Uri(ISIGN_STOCK_URL) };
			Paragraph paragraph = new Paragraph();
			paragraph.Inlines.Add(hyperlink);

			// The address is opened by the system's default handler through Process.Start; the
			// hyperlink only carries the URI.
			Process.Start(hyperlink.NavigateUri.ToString());
		}

		public static bool IsisignstockFolder()
		{
			bool ret = false;

			// Only the first clipart item is examined, and an empty list yields false.
			if (ContentsViewModel.GetInstance().Cliparts.Count < 1)
				return ret;

			ContentsInfo ci = ContentsViewModel.GetInstance().Cliparts[0];

			if (ci.EntityPath.Contains(ISIGN_STOCK) && ci.Type != ContentsTypeEnum.Folder)
				ret = true;

			return ret;
		}

		#endregion method
	}
}
